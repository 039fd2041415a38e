using UnityEngine;
using System;

namespace Poco
{
	/// <summary>
	/// Poco creator.
	/// 
	/// These guys are in charge of instantiating Poco classes.
	/// </summary>
	public class PocoShrineFactory : IPocoFactory
	{
		public PocoShrineFactory () {}

		//Hmmm, on second thought, maybe I should just be receiving the data
		//from the widget but -not- the widget itself.
		public IPoco CreateFromData(ScriptableObject data, Vector3 pos, float angle)
		{
			// Only a ShrineData asset is valid here; the cast throws InvalidCastException for any
			// other ScriptableObject type.
			return new PocoShrine((ShrineData)data, pos, angle);
		}
		
		public IPoco CreateFromStorageObject(IStorageObject storageObject)
		{

			// The "as" cast passes null to the constructor when the stored object is not a
			// PocoShrine.StorageObject.
			return new PocoShrine(storageObject as PocoShrine.StorageObject); 
		}

		public GameObject InstantiateFromIPoco(IPoco ipoco)
		{
			var shrine = (PocoShrine)ipoco;
			
			string prefab = ""; 
			// BasePrefab takes priority over MainPrefab whenever it is non-empty, so a record with
			// both set spawns the base.
			if(shrine.Data.BasePrefab.Length != 0)
			{
				prefab = shrine.Data.BasePrefab;
			}else{
				prefab = shrine.Data.MainPrefab;
			}
			
			// An empty path means there is nothing to load, so null is returned and no object is
			// spawned or registered.
			if (prefab.Length > 0)
			{
				UnityEngine.Object loadedPrefab = Resources.Load(prefab);
				var newGameObject = GameObject.Instantiate(loadedPrefab, Vector3.zero, Quaternion.identity) as GameObject;

			// End Cistern instantiate, it's been established that this is a poco from data. Here then
			var shrineBehavior = newGameObject.GetComponent<ShrineBehaviour>();
			if(shrineBehavior != null)
			{
				// The behaviour is initialised from the record before it joins the sim list, so
				// simulation never sees an uninitialised shrine.
				shrineBehavior.InitFromPoco(shrine);
				CoreController.Instance().AddToSimList(shrineBehavior);
				
				AudioManager.Instance().CreateAudioSourceOnObject(newGameObject);

				return newGameObject;
			}
			}
			
			// Null also comes back when the prefab has no ShrineBehaviour, though the instance has
			// already been created.
			return null;
		}

		
	}
}
