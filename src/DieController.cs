/*
 * Fails the level, which reloads the current scene, when any object with a CharacterHandler enters
 * this trigger.
 */
using UnityEngine;

public class DieController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent<CharacterHandler>(out CharacterHandler _character))
        {
            SingletonBase<LevelManager>.Instance.SetLevelState(LevelStates.Fail);
        }
    }
}
