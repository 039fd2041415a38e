using System.Collections.Generic;
using Dragging;
using UnityEngine;

/// <summary>
/// On the ground. Inventory items dragged from the hub over open ground are carried by the drag
/// manager, and one dropped at a valid spot is paid for and created in the world there.
/// UIManager and TouchHandler message the root of the object under the finger, so this sits on the
/// terrain's root, above its chunks.
/// </summary>
public class GroundPlaneTouchHandler : MonoBehaviour, IInputHandler
{
	void Awake()
	{
		// UIManager only messages roots that carry a drop target.
		gameObject.EnsureComponent<InventoryItemDropTarget>();
	}

	/// <summary>
	/// Creates the world object of an item at the ground point of position: the shrine (tree,
	/// flower, shelter, mill, decoration, totem) its data names, or a sludge bomb's cleared circle.
	/// Unless free (meteor loot), the item's cost is paid, and nothing is created when it cannot be.
	/// Returns the new object, or null.
	/// </summary>
	public static IPoco CreateItemInWorld(ItemBaseInfo item, Vector3 position, bool free)
	{
		ShrineData shrineData = GetShrineData(item);
		SludgeBombDefinitionData bomb = item as SludgeBombDefinitionData;
		if (shrineData == null && bomb == null)
		{
			Debug.LogWarning("CreateItemInWorld: " + item.name + " has nothing to place in the world");
			return null;
		}

		List<CurrencyCost> cost = free || ShopMenu.everythingFree ? new List<CurrencyCost>() : item.GetCost();
		if (!CurrencyCost.CanAfford(cost))
		{
			Debug.Log("CreateItemInWorld: cannot afford " + item.name);
			return null;
		}

		Vector3 groundPos = LandUtil.GetGroundPos(position);
		if (bomb != null)
		{
			// A sludge bomb places no shrine: a circle of its radius grows into the entanglement
			// field there, and the world is saved with it.
			CurrencyCost.RemoveFromUser(cost);
			EntanglementField.Instance().AddEntanglementGenerator(new BombGenerator(groundPos, bomb.Radius), bomb.growTime);
			Debug.Log("Cleared the overgrowth at " + groundPos);
			CoreController.Instance().QueueSaveLevel();
			UIManager.Instance().UpdatePremiumCurrencyDisplay();
			return null;
		}
		IPoco poco = Poco.Factory.CreateFromData(shrineData, groundPos, 0f);
		CurrencyCost.RemoveFromUser(cost);
		Debug.Log("Placed " + item.name + " at " + groundPos);

		SeedDefinitionData seed = item as SeedDefinitionData;
		if (seed != null && seed.seedPlacementAudioId.HasValue() && AudioManager.Instance())
		{
			AudioManager.Instance().PlayAudioAtLocation(groundPos, seed.seedPlacementAudioId, -1);
		}

		// A shelter brings a new fermion of its type, made and set beside it as a hero tile's is; the shelter takes it in.
		ShelterDefinitionData shelter = item as ShelterDefinitionData;
		if (shelter != null)
		{
			FermionData fermData = ScriptableObject.CreateInstance<FermionData>();
			fermData.fermionDefinitionIndex = CoreController.Instance().coreControllerData.fermionDefinitionData.GetFermionDefinitionIndexFromType(shelter.type);
			Poco.Factory.CreateFromData(fermData, LandUtil.GetGroundPos(groundPos + Vector3.right * 5f), 0f);
		}

		if (QuestManager.Instance() != null)
		{
			QuestManager.Instance().SomethingHappened(seed != null ? BrasarixEvent.Plant : BrasarixEvent.BuildShrine,
				poco != null ? poco.Descriptor : item.name, string.Empty, 1);
		}

		if (UIManager.Instance())
		{
			UIManager.Instance().UpdatePremiumCurrencyDisplay();
		}

		return poco;
	}

	/// <summary>
	/// The shrine an item becomes when placed; null for items that stay in storage (gems,
	/// currencies).
	/// </summary>
	static ShrineData GetShrineData(ItemBaseInfo item)
	{
		if (item is ShrineDefinitionData) return ((ShrineDefinitionData)item).shrineData;
		if (item is SeedDefinitionData) return ((SeedDefinitionData)item).treeShrineData;
		if (item is FlowerDefinitionData) return ((FlowerDefinitionData)item).shrineData;
		if (item is DecorationDefinitionData) return ((DecorationDefinitionData)item).shrineData;
		if (item is MillDefinitionData) return ((MillDefinitionData)item).shrineData;
		if (item is ShelterDefinitionData) return ((ShelterDefinitionData)item).shrineData;
		if (item is SludgeBombDefinitionData) return ((SludgeBombDefinitionData)item).shrineData;
		if (item is TotemWeatherEventDefinitionData) return ((TotemWeatherEventDefinitionData)item).shrineData;
		return null;
	}

	#region IInputHandler

	/// <summary>
	/// Entangled open ground is a shrine's special drop location, and the overgrowth, where the
	/// price for that distance can be paid (shown in its cost menu), a sludge bomb's; for other
	/// items the item's own GroundPlacable decides.
	/// </summary>
	public void InventoryObjectDraggingOnYou(UIManager.InventoryItemOnYou item)
	{
		DragManager.Instance.OnDrag(item);
		Vector3 at = DragManager.Instance.GhostPosition;
		bool entangled = EntanglementField.Instance().IsEntangled(at);
		// Open: the ground is the first thing the drag ray meets.
		RaycastHit first;
		bool open = Physics.Raycast(DragManager.Instance.GetDragRay(Camera.main), out first) && first.collider.transform.root == transform;
		SludgeBombDefinitionData bomb = item.item as SludgeBombDefinitionData;
		DragManager.Instance.ValidSpecialDropLocation = item.item is ShrineDefinitionData ? open && entangled : bomb != null && !entangled && bomb.UpdateCostIfCanAfford(at);
	}

	/// <summary>
	/// The drag ends where the ghost is; if that spot is valid, the item is created there once
	/// its ghost has settled.
	/// </summary>
	public void InventoryObjectDroppedOnYou(UIManager.InventoryItemOnYou itemDrop)
	{
		ItemBaseInfo item = itemDrop.item;
		DragManager.Instance.ValidSpecialDropLocation = false;
		DragManager.Instance.OnDragDone(itemDrop, () => CreateItemInWorld(item, DragManager.Instance.GhostPosition, false));
	}

	// The ground itself does nothing when tapped, held or panned over.
	public void HandleTouchTapOnRoot(GameObject whatWasActuallyTapped = null) { }
	public void HandleTapnHoldPlaceOnScreen(Vector2 touchpos) { }
	public void HandlePanRecognizedGameObj(Vector2 touchpos) { }
	public void HandlePanCompleteGameObj(Vector2 touchLocation) { }

	#endregion
}
