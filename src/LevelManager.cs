/*
 * Ends the level. Each frame it checks whether every character in PlayerController's list is
 * finished, and if so asks LoadingData to jump to the next scene. A fail request reloads the
 * current scene by name. Because the list is shared with PlayerController, finished flags set by
 * doors are seen here without any extra call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : SingletonBase<LevelManager>
{

    [Header("Level Settings")]
    [SerializeField] private SceneId m_CurrentScene;
    [SerializeField] private SceneId m_NextScene;

    [Header("Dependency")]
    private LoadingData m_LoadingData;

    private List<CharacterHandler> m_Characters = new List<CharacterHandler>();

    private void Start()
    {
        InitializeLevelManager();
    }

    private void Update()
    {
        if (CheckAllFinished())
        {
            SuccessLevel();
        }
    }

    /// <summary>
    /// Initialize level manager
    /// </summary>
    private void InitializeLevelManager()
    {
        m_LoadingData = LoadingData.Instance;
        // This is the same list instance that PlayerController exposes, not a copy.
        m_Characters = SingletonBase<PlayerController>.Instance.Characters;
    }

    /// <summary>
    /// Function to set level state
    /// </summary>
    /// <param name="_levelState"></param>
    public void SetLevelState(LevelStates _levelState)
    {
        if (_levelState == LevelStates.Fail)
        {
            FailLevel();
        }
        else if (_levelState == LevelStates.Success)
        {
            SuccessLevel();
        }
    }
    /// <summary>
    /// Success level, it needs all characters
    /// </summary>
    private void SuccessLevel()
    {
        LoadingData.Instance.JumpToScene(m_NextScene);
    }

    /// <summary>
    /// Fail level, it needs one character die
    /// </summary>
    private void FailLevel()
    {
        // Loads by the SceneId member's name, so that name must match a scene name in the build.
        SceneManager.LoadScene(m_CurrentScene.ToString());
    }

    private bool CheckAllFinished()
    {
        // An empty list passes this loop, so it counts as all finished.
        for (int i = 0; i < m_Characters.Count; i++)
        {
            if (!m_Characters[i].IsFinished)
            {
                return false;
            }
        }
        return true;
    }
}
