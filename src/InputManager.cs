using UnityEngine;

/// <summary>
/// Class to read the player's input
/// </summary>
public class InputManager : SingletonBase<InputManager>
{
    /// <summary>
    /// Function to get the raw horizontal and vertical axes
    /// </summary>
    /// <returns></returns>
    public Vector2 GetMoveInput()
    {
        return new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
    }

    /// <summary>
    /// Function to know if the switch key is pressed this frame
    /// </summary>
    /// <returns></returns>
    public bool GetCharacterSwitchInput()
    {
        return Input.GetKeyDown(KeyCode.Tab);
    }
}
