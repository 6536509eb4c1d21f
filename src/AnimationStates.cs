/// <summary>
/// Character animations by their animator state names
/// </summary>
public enum AnimationStates
{
    Idle,
    WalkSide,
    WalkBack,
    WalkFront
}
