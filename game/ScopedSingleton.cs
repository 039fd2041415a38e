/*
 * Gives each derived type T one lazily created static instance. On creation the instance is
 * registered with the scoped singleton manager, which can tear it down later. Destroy clears the
 * slot, so the next access creates a fresh instance.
 */
using UnityEngine;

public class ScopedSingleton<T> where T : ScopedSingleton<T>, IScopedSingleton, new()  {

    protected static T _instance ;

    public ScopedSingleton() {
    }

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
				Debug.Log("#SCOPEDSINGLETON#Create Instance ScopedSingleton: " + typeof(T).Name);
                _instance = new T();
                Singleton<ScopedSingletonManager>.Instance.RegisterScopedSingleton(_instance);
            }
            return _instance;
        }
    }
	
	/// <summary>
	/// Works the same as Instance and differs only in the text it logs.
	/// </summary>
	public static T InstanceForBracketMethodCalls
    {
        get
        {
            if (_instance == null)
            {
				Debug.Log("#SCOPEDSINGLETON#Create InstanceForBracketMethodCalls: " + typeof(T).Name);
                _instance = new T();
                Singleton<ScopedSingletonManager>.Instance.RegisterScopedSingleton(_instance);
            }
            return _instance;
        }
    }
	
	public void Destroy()
	{
		Debug.Log("#SCOPEDSINGLETON#Destroy " + typeof(T).Name);
		_instance = null;
	}
}
