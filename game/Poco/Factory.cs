using System;
using UnityEngine;

namespace Poco
{
	/// <summary>
	/// Makes and removes the world's pocos. A poco is built by the factory of its data's or record's
	/// kind (shrine, fermion, meteor loot), then joins the PocoManager and the terrain chunk where it
	/// stands, which shows and hides it; without terrain it is shown at once.
	/// </summary>
	public static class Factory
	{
		static readonly IPocoFactory shrineFactory = new PocoShrineFactory();
		static readonly IPocoFactory fermionFactory = new PocoFermionFactory();
		static readonly IPocoFactory meteorLootFactory = new PocoMeteorLootFactory();

		public static IPoco CreateFromData(ScriptableObject data, Vector3 pos, float angle)
		{
			IPocoFactory factory = FactoryFor(data);
			return AddToWorld(factory.CreateFromData(data, pos, angle));
		}

		public static IPoco CreateFromStorageObject(IStorageObject storageObject)
		{
			IPocoFactory factory = FactoryFor(storageObject);
			return AddToWorld(factory.CreateFromStorageObject(storageObject));
		}

		/// <summary>
		/// Takes the poco out of its chunk and the PocoManager, then lets it remove its scene object.
		/// </summary>
		public static void DestroyPoco(IPoco poco)
		{
			TerrainManager terrain = TerrainManager.Instance();
			if (terrain)
			{
				terrain.RemovePoco(poco);
			}
			PocoManager.Instance().Remove(poco);
			poco.OnRemove();
		}

		static IPoco AddToWorld(IPoco poco)
		{
			PocoManager.Instance().AddPoco(poco);
			TerrainManager terrain = TerrainManager.Instance();
			if (terrain)
			{
				terrain.AddPoco(poco);
			}
			else
			{
				poco.Show();
			}
			return poco;
		}

		static IPocoFactory FactoryFor(object dataOrStorageObject)
		{
			if (dataOrStorageObject is ShrineData || dataOrStorageObject is PocoShrine.StorageObject)
			{
				return shrineFactory;
			}
			if (dataOrStorageObject is FermionData || dataOrStorageObject is PocoFermion.StorageObject)
			{
				return fermionFactory;
			}
			if (dataOrStorageObject is MeteorLootData || dataOrStorageObject is PocoMeteorLoot.StorageObject)
			{
				return meteorLootFactory;
			}
			throw new ArgumentException("Poco.Factory: no poco is made from " + dataOrStorageObject);
		}
	}
}
