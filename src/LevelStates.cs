/// <summary>
/// Success makes LevelManager load its next scene, as the tests show.
/// </summary>
public enum LevelStates
{
    Success,
    Fail
}
