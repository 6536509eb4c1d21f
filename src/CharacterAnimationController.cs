using UnityEngine;

/// <summary>
/// Class to handle the animations of a character
/// </summary>
public class CharacterAnimationController : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Animator m_Animator;

    /// <summary>
    /// Function to play the animator state named after the given state
    /// </summary>
    /// <param name="_animationState"></param>
    public void SetAnimation(AnimationStates _animationState)
    {
        m_Animator.Play(_animationState.ToString());
    }
}
