using UnityEngine;

/// <summary>
/// One live instance per component type. Instance is the component that woke last; before one has
/// woken it is the one in the loaded scene, and when the scene has none a new GameObject gets one.
/// A destroyed instance reads as null, so after a scene load Instance finds the new one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }

    public virtual void Awake()
    {
        instance = this as T;
    }
}
