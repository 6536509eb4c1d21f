/// <summary>
/// Scenes by their names in the build settings
/// </summary>
public enum SceneId
{
    MainMenu,
    Level0
}
