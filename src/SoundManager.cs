/*
 * Declares a SoundManager singleton that has no members of its own.
 */
using UnityEngine;

public class SoundManager : SingletonBase<SoundManager>
{
    
}
