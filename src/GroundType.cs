/// <summary>
/// Ground kinds; the footstep clip list follows this order
/// </summary>
public enum GroundType
{
    None,
    Stone,
    Wood
}
