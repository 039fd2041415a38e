/*
 * Generic MonoBehaviour singleton that lazily finds its single scene instance and caches it in a
 * static field until Destroy clears it.
 */
using UnityEngine;

public class ScopedSingletonBehaviour<T> : MonoBehaviour where T : ScopedSingletonBehaviour<T>
{
    public static T Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed cached object as null, so the
            // scene is searched again.
            if (_instance == null)
            {
                T[] instances = FindObjectsOfType<T>();

                // With no instance in the scene the getter returns null and caches nothing.
                if (instances.Length == 0)
                    return _instance;

                if (instances.Length == 1)
                {
                    if (_instance == null)
                    {
                        Debug.Log("#ScopedSingletonBehaviour#Create Instance ScopedSingletonBehaviour: " + typeof(T));
                    }
                    _instance = instances[0];
                    _instance.gameObject.name = typeof(T).Name;
                    return _instance;
                }

                // Every duplicate is destroyed and nothing is cached, so this call returns null.
                Debug.LogError("You have more than one " + typeof(T).Name + " in the scene. You only need 1, it's a singleton!");
                foreach (T instance in instances)
                {
                    Destroy(instance.gameObject);
                }
            }

            return _instance;
        }
    }

    protected void Destroy()
    {
        Debug.Log("#ScopedSingletonBehaviour#Destroy " + typeof(T).Name);
        _instance = null;
    }

    private static T _instance;
}
