/*
 * Represents a piece of meteor loot that glows by time of day, can be dragged out of its crater,
 * and becomes an item in the world when dropped far enough away. InitFromPoco links the object to
 * its PocoMeteorLoot and takes the item from it; until then LateUpdate does nothing. Drag input
 * goes to DragManager along with that poco. OnDragEnd places the item, and while the normal-loot
 * quest lock is on it swaps the item for a tutorial flower. It then reports the event, resets the
 * crater and destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using Dragging;

public class MeteorLootBehaviour : MonoBehaviour, IInputHandler, IDragInputHandler {

    [HideInInspector]
    public PocoMeteorLoot pocoMeteorLoot;

    [HideInInspector]
    public ItemBaseInfo itemToSpawn;

    float duration = 2.0f;
    float t = 0;
    bool toggleNight;
    Material glowMaterial;

    /// <summary>
    /// When toggleNight is true, the next fade to run is black to green at night. A daytime spawn
    /// leaves it false, so the first fade it shows is green to black during the day.
    /// </summary>
    public void Awake(){
        DayNightController.DayPhase phase = DayNightController.Instance().currentPhase;

        if(phase == DayNightController.DayPhase.Night){
            toggleNight = true;
        }
    }

    void LateUpdate(){
        if(pocoMeteorLoot != null){

            Transform child = gameObject.transform.GetChild(0);
            // The glow is set on the first child's renderer. Reading .material gives this renderer
            // its own material copy, destroyed with this object.
            Material material = glowMaterial = child.gameObject.GetComponent<Renderer>().material;

            DayNightController.DayPhase phase = DayNightController.Instance().currentPhase;
                
            // t rises by deltaTime divided by duration, so each fade lasts about two seconds. When
            // t reaches 1, the flag flips and t resets, so the opposite fade waits for the other
            // phase.
            if(phase == DayNightController.DayPhase.Night){
                if(toggleNight){
                    material.color = Color.Lerp(Color.black, Color.green, t);
                    if (t < 1f) {
                        t += Time.deltaTime / duration;
                    }
                    if(t >=1f){
                        toggleNight = false;
                        t = 0f;
                    }
                }
                
            } else {
                if(!toggleNight){
                    material.color = Color.Lerp(Color.green, Color.black, t);
                    if (t < 1f) {
                        t += Time.deltaTime / duration;
                    }
                    if(t >=1f){
                        toggleNight = true;
                        t = 0f;
                    }
                }
            }

        }

    }

    /// <summary>
    /// The check also skips the destroy when LateUpdate never ran because no poco was set.
    /// </summary>
    void OnDestroy(){
        if(glowMaterial){
            Destroy(glowMaterial);
        }
    }

    public void InitFromPoco(PocoMeteorLoot poco) {
        transform.position = poco.Position;
        pocoMeteorLoot = poco;
        itemToSpawn = pocoMeteorLoot.ItemInfoAndVisual.itemToSpawn;
    }

    #region IInputHandler

    public void HandleTapnHoldDrag(TouchOnObject touch) {
        DragManager.Instance.OnStart(pocoMeteorLoot, touch.touchPos);
    }

    public void HandleTapnHoldDragEnd() {
        DragManager.Instance.OnDragDone();
    }

    public void HandleTouchTapOnRoot(GameObject whatWasActuallyTapped = null) {

    }

    #endregion

    #region IDragInputHandler

    public void HandleTapnHoldPlaceOnScreen(Vector2 touchpos) {
        DragManager.Instance.OnDrag(pocoMeteorLoot, touchpos);
    }

    public void HandlePanRecognizedGameObj(Vector2 touchpos) {
        DragManager.Instance.OnDrag(pocoMeteorLoot, touchpos);
    }

    public void HandlePanCompleteGameObj(Vector2 touchLocation) {
        DragManager.Instance.OnDragDone();
    }

    public void InventoryObjectDraggingOnYou(UIManager.InventoryItemOnYou item) {
    }

    public void InventoryObjectDroppedOnYou(UIManager.InventoryItemOnYou itemDrop) {
    }

    #endregion

    /// <summary>
    /// With minDragDistance 3, a drop 2.5 units from craterPos returns false, and OnDragEnd then
    /// spawns nothing.
    /// </summary>
    private bool FarEnoughFromCrater(Vector3 checkPosition) {
        float dist = Vector3.Distance(checkPosition, pocoMeteorLoot.craterPos);
        if(dist >= pocoMeteorLoot.minDragDistance) {
            return true;
        }
        return false;
    }

    public void OnDragEnd(Vector3 groundHitPos, bool validDrag) {
        //if valid and pocoDrag exists
        //place the loot
        if(validDrag && FarEnoughFromCrater(groundHitPos) && pocoMeteorLoot != null) {
            // The rarity is written before any quest substitution, so a substituted flower does
            // not receive it.
            itemToSpawn.itemRarity = pocoMeteorLoot.Data.meteorRarity;

			if (QuestLocks.Locked (QuestLocks.LockType.NormalLoot)) {
				// Ordering by BestToWorst puts the current condition first with key -1, then the
				// others by falling intensity: 80% gives key 20 and comes before 30%, which gives
				// key 70. The first condition with no harvesting flower chooses its tutorial
				// flower. If every condition already has one, the item stays unchanged.
				var orderedConditions = WeatherManager.Instance().gatherableConditions.OrderBy(c=> BestToWorst(c));

				foreach (WeatherManager.Condition c in orderedConditions) {
					if (!HasFlowerOfType (c)) {
						FlowerDefinitionData nextFlowerNeeded = QuestManager.Instance().questData.ftueFlowers.Find(flower => flower.WeatherCondition == c);

						itemToSpawn = nextFlowerNeeded;
						break;
					}
				}

			}

            QuestManager.Instance().SomethingHappened(BrasarixEvent.DragOutPrize, string.Empty, string.Empty, 1);
			GroundPlaneTouchHandler.CreateItemInWorld(itemToSpawn, groundHitPos, true);
			pocoMeteorLoot.ResetCrater();
			Destroy(gameObject);
        }
	
	}

	private static float BestToWorst(WeatherManager.Condition c)
	{

		if (c == WeatherManager.Instance ().GetCurrentCondition ()) {
			return -1;
		} else {
			return 100 - WeatherHelpers.GetWeatherIntensityPct (c);
		}

	}

	public bool HasFlowerOfType(WeatherManager.Condition condition)
	{
		// Returns on the first flower function whose conditionToHarvest matches. The Debug.Log
		// calls run for each one checked.
		List<PocoFlowerFunction> pocoFlowers = PocoManager.Instance ().GetPocoShrineFunctions<PocoFlowerFunction> ();

		Debug.Log ("flowers:" + pocoFlowers.Count);
		foreach (PocoFlowerFunction flower in pocoFlowers) {
			Debug.Log ("flower1:" + flower.conditionToHarvest);
			Debug.Log ("flower2:" + condition);
			if (flower.conditionToHarvest == condition) {
				return true;
			}
		}

		return false;
	}
}
