/*
 * Tracks a loot item sitting in a meteor crater, apart from its scene object. The factory builds
 * it from MeteorLootData for a new drop, or from a saved StorageObject. One of the two Decide
 * methods then sets ItemInfoAndVisual. CreateMeteorBehavior spawns the first visual, after which
 * Show and Hide rebuild or remove it as its terrain chunk turns on and off. ResetCrater runs a
 * registered callback before the factory destroys the object.
 */
using UnityEngine;
using System;
using LitJson;

public class PocoMeteorLoot : IPoco, IPositionable, IPocoStorable, ITimeSimable {

	/// <summary>
	/// Set only when loading. It names the item chosen before saving, taken from
	/// ItemInfoAndVisual.type, so the same item can be looked up again.
	/// </summary>
	private string lootSubType;
    public struct StorageObject : IStorageObject {
        public MeteorLootData.StorageObject lootData;
        public float locationX;
        public float locationY;
        public float locationZ;
        public string id;

		public string lootSubType;
    }

    public MeteorLootData Data { get; private set; }
    public Vector3 Position { get; private set; }

    public Guid Id { get; private set; }

    public string HeroTileUniqueName { get; set; }
    /// <summary>
    /// Null whenever no behaviour exists, such as before the first spawn or after Hide.
    /// </summary>
    public GameObject GameObject { get { return meteorLootBehaviour ? meteorLootBehaviour.gameObject : null; } }
    public bool Sludged { get; set; }
    public string Descriptor { get { return "meteor"; } }

    public ItemBaseInfoList.ItemInfoAndVisual ItemInfoAndVisual { get; private set; }

    public float Angle {
        get {
            return 0f;
        }
    }
    public bool Draggable {
        get {
            return false;
        }
    }

    private MeteorLootBehaviour meteorLootBehaviour;
    public Vector3 ghostOffset;
    /// <summary>
    /// MeteorLootBehaviour counts a drop only when it lands at least minDragDistance from
    /// craterPos.
    /// </summary>
    public Vector3 craterPos;
    public float minDragDistance;

	private Action<PocoMeteorLoot> resetCraterAction;

	/// <summary>
	/// While this stays true, Show creates nothing. A loaded object keeps it true until
	/// CreateMeteorBehavior runs, so the factory's InstantiateFromIPoco returns a null GameObject
	/// before that.
	/// </summary>
	private bool isStillInsideMeteor = true;

	public PocoMeteorLoot( MeteorLootData data, Vector3 position ) {
        Data = data;
        Position = position;
        Id = Guid.NewGuid();
    }

	public PocoMeteorLoot( StorageObject storageObject) {
        Data = new MeteorLootData(storageObject.lootData);
        Position = new Vector3(storageObject.locationX, storageObject.locationY, storageObject.locationZ);
        // The id saved as a string by ToStorageObject is parsed back here, so reloads keep the
        // same Guid.
        Id = new Guid(storageObject.id);
		lootSubType = storageObject.lootSubType;
		HeroTileUniqueName = string.Empty;
    }

    /// <summary>
    /// A flower's item depends on Data.meteorRarity, so the rarity must be decided before this
    /// call. Other loot types leave ItemInfoAndVisual as it was.
    /// </summary>
    public void DecideTypeAndVisual(LootTypeTable lootTypeTable) {
        LootTypes meteorLootType = Data.lootType;
        if (meteorLootType == LootTypes.TREE) {
            DecideTreeType(lootTypeTable.treeTypeList);
        }
        else if(meteorLootType == LootTypes.FLOWER) {
            DecideFlowerType(lootTypeTable.flowerTypeList);
        }
        else if (meteorLootType == LootTypes.DECORATION) {
            DecideDecorationType(lootTypeTable.flowerTypeList);
        }
    }

	public void DecideTypeAndVisualFromStorageObject(LootTypeTable lootTypeTable) {
		LootTypes meteorLootType = Data.lootType;
		if (meteorLootType == LootTypes.TREE) {
			// Looks up the saved subtype by name instead of rolling again.
			ItemInfoAndVisual = lootTypeTable.treeTypeList.GetInfoAndVisual (lootSubType);
		}
		else if(meteorLootType == LootTypes.FLOWER) {
			ItemInfoAndVisual = lootTypeTable.flowerTypeList.GetInfoAndVisual (lootSubType);
		}
		else if (meteorLootType == LootTypes.DECORATION) {
			DecideDecorationType(lootTypeTable.flowerTypeList);
		}
	}

    /// <summary>
    /// After a successful spawn, isStillInsideMeteor turns false, which lets Show rebuild the
    /// object later. A missing visual, or a behaviour that already exists, only logs.
    /// </summary>
    public void CreateMeteorBehavior() {
        //try to instantiate the most proper object
        if(ItemInfoAndVisual.visualObject != null && meteorLootBehaviour == null) {
            // Each spawn gets a random yaw between 0 and 360 degrees, so a rebuilt object may face
            // a new way.
            GameObject meteorGameObj = MonoBehaviour.Instantiate(ItemInfoAndVisual.visualObject, Position, Quaternion.Euler(0,UnityEngine.Random.value * 360,0));
            meteorLootBehaviour = meteorGameObj.GetComponentInChildren<MeteorLootBehaviour>();
            meteorLootBehaviour.InitFromPoco(this);
			this.isStillInsideMeteor = false;
        }
        else {
            Debug.Log("No proper type setup, loot setup is incorrect.");
        }
    }

    private void DecideTreeType(ItemBaseInfoList itemInfoList) {
        // Unity's integer Range excludes the top, so with 4 rewards the index is 0 to 3. The
        // meteor's rarity plays no part in this choice.
        int randIndex = UnityEngine.Random.Range(0, itemInfoList.allRarityRewards.Count);
        ItemInfoAndVisual = itemInfoList.allRarityRewards[randIndex];
    }

    private void DecideFlowerType(ItemBaseInfoList itemInfoList) {
		ItemInfoAndVisual = itemInfoList.GetRandomInfoAndVisual(Data.meteorRarity);
    }

    private void DecideDecorationType(ItemBaseInfoList itemInfoList) {
        throw new System.NotImplementedException("Decoration loot in crater not setup");
    }

	public void Show(){
		if (!isStillInsideMeteor && meteorLootBehaviour == null) {
			GameObject meteorGameObj = MonoBehaviour.Instantiate (ItemInfoAndVisual.visualObject, Position, Quaternion.Euler (0, UnityEngine.Random.value * 360, 0));
			meteorLootBehaviour = meteorGameObj.GetComponentInChildren<MeteorLootBehaviour> ();
			meteorLootBehaviour.InitFromPoco (this);
		}
	} 

	/// <summary>
	/// Only the scene object goes away. Clearing the reference lets Show build it again.
	/// </summary>
	public void Hide(){
		if (meteorLootBehaviour != null) {
			MonoBehaviour.Destroy (meteorLootBehaviour.gameObject);
			meteorLootBehaviour = null;
		}
	}


	/// <summary>
	/// The callback sees this object before the factory destroys it.
	/// </summary>
	public void ResetCrater(){

		if (this.resetCraterAction != null) {
			this.resetCraterAction (this);
		}
		Poco.Factory.DestroyPoco (this);

	}

	public void SetResetAction(Action<PocoMeteorLoot> action){
		this.resetCraterAction = action;
	}


    #region IPoco methods
    /// <summary>
    /// The object is destroyed here, but the reference is not cleared.
    /// </summary>
    public void OnRemove() {
        if ( meteorLootBehaviour ) {
            MonoBehaviour.Destroy( meteorLootBehaviour.gameObject );
        }
    }
    #endregion

    #region IPositionable methods
    public void Start() { 
    }

    public void Update() { 
    }

    public void OnMove( Vector3 position ) {
    }

    public void OnChunkChange( TerrainChunk chunk ) {
		// With no chunk, visibility stays as it is.
		if ( chunk == null ) {
			return;
		}
		if ( chunk.isActiveAndEnabled ) {
			Show();
		} else {
			Hide();
		}
    }

    #endregion

    #region IDataRetrievalFunctions methods

    public void ReceiveOnLevelUpBroadcast( bool success = true ) {
    }

    #endregion

    #region IPocoStorable methods

    public StorageObject ToStorageObject() {
        return new StorageObject {
            lootData = Data.ToStorageObject(),
            locationX = Position.x,
            locationY = Position.y,
            locationZ = Position.z,
            id = Id.ToString(),
			lootSubType = this.ItemInfoAndVisual.type
        };
    }

    public string ToStorageString() {
        StorageObject storageObject = ToStorageObject();
        return JsonMapper.ToJson( storageObject );
    }
    #endregion

    #region ITimeSimable methods

    public void StartSim() {
        
    }

    public void SimTime( float deltaTime ) {
        
    }

    public void EndSim() {
        
    }

    #endregion
}

namespace Poco {
    public class PocoMeteorLootFactory : IPocoFactory {

        public IPoco CreateFromData( ScriptableObject data, Vector3 pos, float angle ) {
            // Passing any other ScriptableObject type throws InvalidCastException here.
            MeteorLootData dropData = (MeteorLootData)data;

            return new PocoMeteorLoot( dropData, pos );
        }

        public IPoco CreateFromStorageObject( IStorageObject storageObject ) {
            PocoMeteorLoot.StorageObject drop = (PocoMeteorLoot.StorageObject)storageObject;
			return new PocoMeteorLoot (drop);
        }
        
        /// <summary>
        /// Show may create nothing, so the returned GameObject can be null.
        /// </summary>
        public GameObject InstantiateFromIPoco( IPoco poco ) {
            poco.Show();
            return poco.GameObject;
        }
    }
}
