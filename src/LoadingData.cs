using UnityEngine.SceneManagement;

/// <summary>
/// Class to move between scenes
/// </summary>
public class LoadingData
{
    public static LoadingData Instance { get; } = new LoadingData();

    /// <summary>
    /// Function to load the scene named after the given id
    /// </summary>
    /// <param name="_sceneId"></param>
    public void JumpToScene(SceneId _sceneId)
    {
        SceneManager.LoadScene(_sceneId.ToString());
    }
}
