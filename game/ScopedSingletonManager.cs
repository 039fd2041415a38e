/*
 * Keeps a list of registered scoped singletons. On request it calls OnDestroy on each one in
 * registration order and then empties the list. It can also log the type name of each entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScopedSingletonManager : Singleton<ScopedSingletonManager> {

    private List<IScopedSingleton> listOfSingletons = new List<IScopedSingleton>();

    public ScopedSingletonManager() {
    }

    public void RegisterScopedSingleton(IScopedSingleton singleton) {
        // Duplicates are not checked, so a singleton registered twice has OnDestroy called twice.
        listOfSingletons.Add(singleton);
    }

    public void UnRegisterScopedSingleton(IScopedSingleton singleton)
    {
        listOfSingletons.Remove(singleton);
    }
	
	public void DestroyScopedSingletons()
	{
		for (int i = 0; i < listOfSingletons.Count; i++)
		{
			listOfSingletons[i].OnDestroy();
		}
		
		listOfSingletons.Clear();
	}

    public void LogSingletons() {
		int count = listOfSingletons.Count;
        for(int i = 0; i < count; i++) {
			Debug.Log("Singleton: " + listOfSingletons[i].GetType().ToString());
        }
    }

}
