/*
 * Gives other scripts one place to reach a character's sound and animation controllers, rigidbody
 * and sprite renderer, all assigned in the inspector.
 */
using UnityEngine;

/// <summary>
/// Class to hold the important references to any characters
/// </summary>
public class CharacterHandler : MonoBehaviour
{
    public CharacterSoundController CharacterSoundController => m_CharacterSoundController;
    public CharacterAnimationController CharacterAnimationController => m_CharacterAnimationController;
    public Rigidbody2D Rigidbody2D => m_Rigidbody2D;


    [Header("Class References")]
    [SerializeField] private CharacterSoundController m_CharacterSoundController;
    [SerializeField] private CharacterAnimationController m_CharacterAnimationController;

    [Header("Component References")]
    [SerializeField] private Rigidbody2D m_Rigidbody2D;
    public SpriteRenderer SpriteRenderer;
    /// <summary>
    /// Set by a finish door, and read to end the level and to refuse switching onto a finished
    /// character.
    /// </summary>
    public bool IsFinished;
}
