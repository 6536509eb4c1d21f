/*
 * Shows a door as closed or open by swapping its sprite, and turns its collider into a trigger
 * when open so characters can pass through. A finish door also marks an entering character
 * finished, sets it to idle and hands control to the next character through PlayerController.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorController : MonoBehaviour
{
    [Header("Door Settings")]
    [SerializeField] private List<Sprite> m_DoorSprites = new List<Sprite>();
    [SerializeField] private bool m_IsFinishDoor;

    [Header("Door References")]
    [SerializeField] private SpriteRenderer m_DoorSR;
    [SerializeField] private Collider2D m_DoorCollider;

    public void ToggleDoorState(bool _state)
    {
        // Index 1 is the sprite for state true and index 0 the one for false, so the list needs at
        // least two entries.
        m_DoorSR.sprite = _state ? m_DoorSprites[1] : m_DoorSprites[0];
        m_DoorCollider.isTrigger = _state;
    }

    /// <summary>
    /// Function to finish the level
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent<CharacterHandler>(out CharacterHandler _character))
        {
            if (!m_IsFinishDoor) return;
            _character.IsFinished = true;
            _character.CharacterAnimationController.SetAnimation(AnimationStates.Idle);
            SingletonBase<PlayerController>.Instance.SwitchCharacter();
        }
    }
}
