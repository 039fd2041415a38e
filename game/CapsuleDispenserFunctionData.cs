/*
 * Stores a capsule dispenser's tuning as a ScriptableObject asset: capsule name and costs, three
 * loot tables, ad period, cap and reset time, loot counts, meteor prefabs, reset timer and
 * placement offsets, and store sprites. It holds no logic, so the code that reads these fields
 * decides how they apply.
 */
using UnityEngine;

public class CapsuleDispenserFunctionData : ScriptableObject
{
	public string capsuleObjectName;
	public int capsuleCost = 100;

	public GameObject cometTrail;
	public GameObject superCometTrail;
	public GameObject breakableMeteor;

    public LootTypeTable regularLootTable;
    public LootTypeTable superLootTable;
    public LootTypeTable searchLootTable;

    public float videoAdPeriod = 4 * 60 * 60; // 4 hours
    public int adLimit = 5;
    [TimeString]
    public float adResetTime = 1.0f * 60.0f;
    public int numRegularLoot = 1;
    public int numSuperLoot = 3;
    public int regularCost = 25;
    public int superCost = 100;

    [TimeString]
    public float meteorResetTime = 4 * 60 * 60; // 4 hours

    public float centerDistanceOffset;
    public float craterBottomOffset;
    public float minDragDistance;

    public Sprite regularMeteorSprite; 
    public Sprite superMeteorSprite; 
    public Vector3 ghostOffset = Vector3.zero;

    public Sprite storeSprite1; 
    public Sprite storeSprite2; 
    public Sprite storeSprite3;
}
