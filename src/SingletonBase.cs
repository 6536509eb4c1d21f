using UnityEngine;

/// <summary>
/// Base class for the managers and controllers that live once in a scene
/// </summary>
public class SingletonBase<T> : MonoBehaviour where T : SingletonBase<T>
{
    /// <summary>
    /// The live instance, set when its object awakes.
    /// </summary>
    public static T Instance { get; private set; }

    private void Awake()
    {
        Instance = (T)this;
    }
}
