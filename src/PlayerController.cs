/*
 * Drives whichever character is selected from an inspector list. On each physics step it reads
 * move input from InputManager and sets that character's animation, sprite flip and rigidbody
 * velocity. Each frame it moves a selection marker to follow that character. Switching, whether
 * from input or from a finish door, stops the current character and moves the index to the next
 * one, wrapping around. LevelManager and other scripts share the same list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class to handle the player
/// </summary>
public class PlayerController : SingletonBase<PlayerController>
{

    public List<CharacterHandler> Characters => m_Characters;

    [Header("References")]
    [SerializeField] private List<CharacterHandler> m_Characters = new List<CharacterHandler>();

    [Header("Character Settings")]
    [SerializeField] private int m_CurrentCharacterIndex;
    [SerializeField] private Vector3 m_Offset;

    [Header("Movement Settings")]
    [SerializeField] private float m_MoveSpeed;
    [SerializeField] private GameObject m_SelectedObject;


    #region Initialization
    #endregion

    #region Main Methods
    private void Update()
    {
        if (SingletonBase<InputManager>.Instance.GetCharacterSwitchInput())
        {
            SwitchCharacter();
        }

        // Runs every frame so the marker tracks the controlled character, offset by m_Offset.
        m_SelectedObject.transform.position = m_Characters[m_CurrentCharacterIndex].transform.position + m_Offset;
    }

    private void FixedUpdate()
    {
        Vector2 moveInput = SingletonBase<InputManager>.Instance.GetMoveInput();

        // With no input the character idles and its velocity is zeroed, so it stops at once
        // instead of drifting.
        if (moveInput == Vector2.zero)
        {
            m_Characters[m_CurrentCharacterIndex].CharacterAnimationController.SetAnimation(AnimationStates.Idle);
            m_Characters[m_CurrentCharacterIndex].Rigidbody2D.linearVelocity = Vector2.zero;

            return;
        }

        // Only purely horizontal input uses the side walk. Any vertical component picks the back
        // or front walk instead, so (1, 1) plays WalkBack and leaves the flip unchanged.
        if (moveInput.y == 0) // y = 0 if side
        {
            m_Characters[m_CurrentCharacterIndex].CharacterAnimationController.SetAnimation(AnimationStates.WalkSide);

            if (moveInput.x < 0)
            {
                m_Characters[m_CurrentCharacterIndex].SpriteRenderer.flipX = true;
            }
            else
            {
                m_Characters[m_CurrentCharacterIndex].SpriteRenderer.flipX = false;
            }
        }
        else if (moveInput.y != 0) // else not 0
        {
            if (moveInput.y > 0)
            {
                m_Characters[m_CurrentCharacterIndex].CharacterAnimationController.SetAnimation(AnimationStates.WalkBack);
            }
            else
            {
                m_Characters[m_CurrentCharacterIndex].CharacterAnimationController.SetAnimation(AnimationStates.WalkFront);
            }
        }

        SetCharacterRotation(moveInput);

        m_Characters[m_CurrentCharacterIndex].Rigidbody2D.linearVelocity = moveInput * m_MoveSpeed;
    }

    private void SetCharacterRotation(Vector2 _input)
    {
    }
    #endregion

    #region Custom Methods
    /// <summary>
    /// Method to switch current character
    /// </summary>
    public void SwitchCharacter()
    {
        // The index wraps: with three characters, index 2 moves to (2 + 1) % 3 = 0. If that next
        // character is finished, nothing changes and control stays where it is.
        if (m_Characters[(m_CurrentCharacterIndex + 1) % m_Characters.Count].IsFinished)
        {
            return;
        }

        // The current body is zeroed first so the released character does not keep moving at its
        // last velocity.
        ResetCharacter(m_CurrentCharacterIndex);
        m_CurrentCharacterIndex = (m_CurrentCharacterIndex + 1) % m_Characters.Count;
    }

    /// <summary>
    /// Method to reset before switching
    /// </summary>
    /// <param name="_characterIndex"></param>
    private void ResetCharacter(int _characterIndex)
    {
        m_Characters[m_CurrentCharacterIndex].Rigidbody2D.linearVelocity = Vector2.zero;
        m_Characters[m_CurrentCharacterIndex].Rigidbody2D.angularVelocity = 0;
    }
    #endregion
}
