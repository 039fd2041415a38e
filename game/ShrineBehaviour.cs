using UnityEngine;

/// <summary>
/// The shown shrine. It sits on the root of a shrine prefab, places the object where its PocoShrine
/// stands, and passes touches, inventory drops, animation events and time simulation on to the
/// poco and its functions. A draggable shrine can be picked up with a tap and hold.
/// </summary>
public class ShrineBehaviour : MonoBehaviour, ITimeSimable
{
	private PocoShrine poco;
	private ProceduralMeshNode proceduralMeshNode;

	/// <summary>
	/// The plant mesh builder in the prefab, or null.
	/// </summary>
	public ProceduralMeshNode ProceduralMeshNode
	{
		get
		{
			if (!proceduralMeshNode)
			{
				proceduralMeshNode = GetComponentInChildren<ProceduralMeshNode>(true);
			}
			return proceduralMeshNode;
		}
	}

	public void InitFromPoco(PocoShrine shrine)
	{
		poco = shrine;
		poco.ShrineBehaviour = this;
		transform.position = shrine.Position;
		transform.rotation = Quaternion.Euler(0f, shrine.Angle, 0f);
		if (shrine.Data)
		{
			gameObject.name = shrine.Data.name;
		}

		foreach (IPocoShrineFunction function in shrine.shrineFunctions.ToArray())
		{
			function.OnShow();
		}
	}

	void OnDestroy()
	{
		if (poco != null && poco.ShrineBehaviour == this)
		{
			poco.ShrineBehaviour = null;
		}
	}

	/// <summary>
	/// True when one of the shrine's functions has a job for this fermion.
	/// </summary>
	public bool IsValidDragTarget(PocoFermion fermion)
	{
		if (poco == null || !poco.IsFunctional())
		{
			return false;
		}
		foreach (IPocoShrineFunction function in poco.shrineFunctions)
		{
			if (function.IsValidDragTarget(fermion))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Animation events go to the prefab's handlers (the level-up smoke); true when one handled it.
	/// </summary>
	public bool AnimEventRecieved(string eventString)
	{
		bool handled = false;
		foreach (ShrineLevelUp levelUp in GetComponentsInChildren<ShrineLevelUp>(true))
		{
			handled |= levelUp.eventHandler(eventString);
		}
		return handled;
	}

	/// <summary>
	/// Puts an effect on a shrine object, at offset from its origin, so it moves and goes with it.
	/// </summary>
	public static void AttachEffectToGameObject(GameObject effect, GameObject target, Vector3 offset)
	{
		if (!effect || !target)
		{
			return;
		}
		effect.transform.SetParent(target.transform, true);
		effect.transform.localPosition = offset;
	}

	#region input (SendMessage from TouchHandler and UIManager)

	public void HandleTouchTapOnRoot(GameObject whatWasActuallyTapped = null)
	{
		if (poco == null)
		{
			return;
		}
		foreach (IPocoShrineFunction function in poco.shrineFunctions.ToArray())
		{
			function.HandleTouchTapOnRoot(whatWasActuallyTapped);
		}
	}

	public void HandleTapnHoldPlaceOnScreen(Vector2 touchpos)
	{
		if (poco == null)
		{
			return;
		}
		foreach (IPocoShrineFunction function in poco.shrineFunctions.ToArray())
		{
			function.HandleTapnHoldPlaceOnScreen(touchpos);
		}
	}

	public void HandleTapnHoldDragPlaceOnScreen(Vector2 touchpos)
	{
		if (CanBeDragged)
		{
			Dragging.DragManager.Instance.OnStart(poco, touchpos);
		}
	}

	public void HandlePanRecognizedGameObj(Vector2 touchpos)
	{
		if (poco == null)
		{
			return;
		}
		if (IsBeingDragged)
		{
			Dragging.DragManager.Instance.OnDrag(poco, touchpos);
		}
		foreach (IPocoShrineFunction function in poco.shrineFunctions.ToArray())
		{
			function.HandlePanRecognizedGameObj(touchpos);
		}
	}

	public void HandlePanCompleteGameObj(Vector2 touchLocation)
	{
		if (poco == null)
		{
			return;
		}
		if (IsBeingDragged)
		{
			Dragging.DragManager.Instance.OnDragDone();
		}
		foreach (IPocoShrineFunction function in poco.shrineFunctions.ToArray())
		{
			function.HandlePanCompleteGameObj(touchLocation);
		}
	}

	public void HandleTapnHoldDragEnd()
	{
		if (IsBeingDragged)
		{
			Dragging.DragManager.Instance.OnDragDone();
		}
	}

	public void InventoryObjectDraggingOnYou(UIManager.InventoryItemOnYou item)
	{
		if (poco == null)
		{
			return;
		}
		foreach (IPocoShrineFunction function in poco.shrineFunctions.ToArray())
		{
			function.InventoryObjectDraggingOnYou(item);
		}
	}

	public void InventoryObjectDroppedOnYou(UIManager.InventoryItemOnYou item)
	{
		if (poco == null)
		{
			return;
		}
		foreach (IPocoShrineFunction function in poco.shrineFunctions.ToArray())
		{
			function.InventoryObjectDroppedOnYou(item);
		}
	}

	private bool CanBeDragged
	{
		get { return poco != null && poco.Draggable && poco.IsFunctional() && Dragging.DragManager.Instance; }
	}

	private bool IsBeingDragged
	{
		get
		{
			Dragging.DragManager dragManager = Dragging.DragManager.Instance;
			return dragManager && poco != null && dragManager.DraggedPoco == poco;
		}
	}

	#endregion

	#region ITimeSimable (the CoreController's sim list)

	/// <summary>
	/// Only the behaviour now showing the shrine passes time on, so a shrine shown more than once
	/// (and so listed more than once) is simulated once.
	/// </summary>
	private bool ShowsItsShrine
	{
		get { return poco != null && poco.ShrineBehaviour == this; }
	}

	public void StartSim()
	{
		if (ShowsItsShrine)
		{
			poco.StartSim();
		}
	}

	public void SimTime(float deltaTime)
	{
		if (ShowsItsShrine)
		{
			poco.SimTime(deltaTime);
		}
	}

	public void EndSim()
	{
		if (ShowsItsShrine)
		{
			poco.EndSim();
		}
	}

	#endregion
}
