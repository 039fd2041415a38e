using System.Collections.Generic;
using Dragging;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// An item's button in the hub: its icon, name, amount held and cost. Dragging it out carries the
/// item into the world (UIManager and DragManager), where a drop target places it; an item that may
/// not be placed now (its pre-drag check, its maximum, its cost) says why instead.
/// </summary>
public class InventoryItemButtonInfo : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public ItemBaseInfo buttonItemBaseInfo;

	private bool dragging;

	public void SetItem(ItemBaseInfo item)
	{
		buttonItemBaseInfo = item;
		Refresh();
	}

	void OnEnable()
	{
		Refresh();
	}

	void Refresh()
	{
		ItemBaseInfo item = buttonItemBaseInfo;
		if (!item)
		{
			return;
		}

		Image icon = gameObject.Search<Image>("ico_Item");
		if (icon)
		{
			icon.sprite = item.normalIcon;
		}
		Text nameText = gameObject.Search<Text>("txt_ItemName");
		if (nameText)
		{
			nameText.text = item.displayName;
		}
		Text amountText = gameObject.Search<Text>("txt_ItemAmount");
		if (amountText)
		{
			amountText.text = item.GetUserAmount().ToString();
		}
		Text costText = gameObject.Search<Text>("txt_ItemCost");
		if (costText)
		{
			costText.text = CostString(item.GetCost());
		}
	}

	static string CostString(List<CurrencyCost> cost)
	{
		if (ShopMenu.everythingFree || cost == null || cost.Count == 0)
		{
			return "Free";
		}
		List<string> parts = new List<string>();
		foreach (CurrencyCost c in cost)
		{
			parts.Add(c.amount + " " + (c.item ? c.item.displayName : string.Empty));
		}
		return string.Join(", ", parts.ToArray());
	}

	/// <summary>
	/// Whether the item may be dragged out now; when not, title and message say why.
	/// </summary>
	bool CanDragOut(out string title, out string message)
	{
		ItemBaseInfo item = buttonItemBaseInfo;
		title = string.Empty;
		message = string.Empty;
		if (!item.ItemPreDragCheck(ref title, ref message))
		{
			return false;
		}
		if (item.MaxReached())
		{
			title = item.displayName;
			message = "You have as many as you can have for now.";
			return false;
		}
		if (!ShopMenu.everythingFree && !CurrencyCost.CanAfford(item.GetCost()))
		{
			title = item.displayName;
			message = "You can't afford this yet: it costs " + CostString(item.GetCost()) + ".";
			return false;
		}
		return true;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!buttonItemBaseInfo)
		{
			return;
		}
		string title, message;
		if (!CanDragOut(out title, out message))
		{
			GenericMenuHandler.ShowOneButtonMenu(title, message, "OK");
			return;
		}

		DragManager.Instance.SetActiveInventoryItem(this);
		dragging = true;
		UIManager.Instance().ItemStartDrag(buttonItemBaseInfo);
		UIManager.Instance().ItemDrag(eventData.position);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (dragging)
		{
			UIManager.Instance().ItemDrag(eventData.position);
		}
	}

	/// <summary>
	/// The drop goes to what is under the finger; let go over the UI, or where nothing took it,
	/// the carried item vaporizes.
	/// </summary>
	public void OnEndDrag(PointerEventData eventData)
	{
		if (!dragging)
		{
			return;
		}
		dragging = false;
		if (TouchHandler.Instance().TouchOverUI)
		{
			UIManager.Instance().ItemCancelDrag();
		}
		else
		{
			UIManager.Instance().ItemStopDrag(eventData.position);
		}
		if (DragManager.Instance.InDragState)
		{
			DragManager.Instance.CancelDrag();
		}
		Refresh();
	}

	/// <summary>
	/// Drops this button's drag (another item's drag has taken over).
	/// </summary>
	public void ClearDrag()
	{
		if (dragging)
		{
			dragging = false;
			UIManager.Instance().ItemCancelDrag();
		}
		Refresh();
	}
}
