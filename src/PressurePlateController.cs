using System.Collections.Generic;
using UnityEngine;

public class PressurePlateController : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private DoorController m_DoorController;
    [SerializeField] private List<Sprite> m_PressureSprites = new List<Sprite>();
    [SerializeField] private SpriteRenderer m_SpriteRenderer;
    [SerializeField] private AudioClip m_PressureClip;
    [SerializeField] private AudioSource m_As;

    private int m_CharactersOnPlate;

    public void OnStepped()
    {
        // Stepping opens the linked door; index 1 of the plate sprites is the pressed sprite.
        m_DoorController.ToggleDoorState(true);
        m_SpriteRenderer.sprite = m_PressureSprites[1];
        m_As.PlayOneShot(m_PressureClip);
    }

    public void SteppedOver()
    {
        // Leaving closes the door and shows sprite 0, so the sprite list needs at least two
        // entries.
        m_DoorController.ToggleDoorState(false);
        m_SpriteRenderer.sprite = m_PressureSprites[0];
        m_As.PlayOneShot(m_PressureClip);
    }

    /// <summary>
    /// Function to control interactions with characters
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only characters listed in PlayerController press the plate; other objects entering the
        // trigger are ignored.
        for (int i = 0; i < SingletonBase<PlayerController>.Instance.Characters.Count; i++)
        {
            if (collision.gameObject == SingletonBase<PlayerController>.Instance.Characters[i].gameObject)
            {
                m_CharactersOnPlate++;
                OnStepped();
            }
        }
    }

    /// <summary>
    /// Function to roll back the configurations
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Only the last character to leave triggers SteppedOver and plays the clip; the door
        // stays open while another still stands on the plate.
        for (int i = 0; i < SingletonBase<PlayerController>.Instance.Characters.Count; i++)
        {
            if (collision.gameObject == SingletonBase<PlayerController>.Instance.Characters[i].gameObject)
            {
                m_CharactersOnPlate--;
                if (m_CharactersOnPlate == 0) SteppedOver();
            }
        }
    }
}
