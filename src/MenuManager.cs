using System.Collections.Generic;
using UnityEngine;

public class MenuManager : SingletonBase<MenuManager>
{

    [Header("Panel Area")]
    [Header("References")]
    [SerializeField] private List<GameObject> m_MenuPanels = new List<GameObject>();

    [Header("Settings")]
    [SerializeField] private int m_MenuPanelIndex;
    public bool xd;

    private void Start()
    {
        InitializeMenuManager();
    }

    /// <summary>
    /// Initialize manager right at the start
    /// </summary>
    private void InitializeMenuManager()
    {
        // The menu starts on panel 0, so that panel must exist in the list.
        OpenAPanel(0);
    }

    // Function to loop all panels and deactivate them
    private void CloseAllPanels()
    {
        for (int i = 0; i < m_MenuPanels.Count; i++)
        {
            // Inactive panels are skipped, so this only deactivates what is currently shown.
            if (m_MenuPanels[i].activeSelf)
            {
                m_MenuPanels[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Open a panel with given index
    /// </summary>
    /// <param name="_panelIndex"></param>
    private void OpenAPanel(int _panelIndex)
    {
        // While xd is set, panel changes are ignored entirely.
        if (xd) return;
        CloseAllPanels();

        m_MenuPanelIndex = _panelIndex;
        // The index is not range-checked; it must be a valid position in m_MenuPanels.
        m_MenuPanels[m_MenuPanelIndex].SetActive(true);

    }

    /// <summary>
    /// Function to play game
    /// </summary>
    public void BTN_PlayGame()
    {
        // Play always starts at Level0, through LoadingData rather than a direct scene load.
        LoadingData.Instance.JumpToScene(SceneId.Level0);
    }

    /// <summary>
    /// Function to open panel
    /// </summary>
    /// <param name="_panelIndex"></param>
    public void BTN_OpenPanel(int _panelIndex)
    {
        OpenAPanel(_panelIndex);
    }

    /// <summary>
    /// Function to quit
    /// </summary>
    public void BTN_QuitApp()
    {
        // Application.Quit has no effect when running inside the editor.
        Application.Quit();
    }
}
