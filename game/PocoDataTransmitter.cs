using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A transmitter totem of the quanta network. Without a packet it draws one from an adjacent node
/// one tree level nearer the source; holding one, it passes it on to a node further out that asks
/// for it. A packet that reaches it can be gathered by a tap, for gems of the totem's weather.
/// Fermions of its weather may work at it, each one speeding packets into it. It owns the tethers
/// to its parents.
/// </summary>
public class PocoDataTransmitter : PocoDataNode
{
	public const string PROGRESS_MENU_PREFAB = "PFB_TotemProgressMenu";

	private static int lastFlowUpdateFrame = -1;

	private PocoDataNodeVisualWrapper visuals;
	private float harvestTimerMultiplier = 1f;
	private readonly List<PocoDataConnectionGraphEdge> parentEdges = new List<PocoDataConnectionGraphEdge>();

	public PocoDataTransmitter(PocoShrine parentShrine, WeatherTotemData data) : base(parentShrine, data)
	{
	}

	/// <summary>
	/// Moves the network's packets once a frame, however many nodes ask.
	/// </summary>
	public static void UpdateFlowsOncePerFrame()
	{
		if (lastFlowUpdateFrame == Time.frameCount)
		{
			return;
		}
		lastFlowUpdateFrame = Time.frameCount;
		PocoDataFlowManager.Instance().Update();
	}

	/// <summary>
	/// Seconds until the incoming packet arrives at the present rate; 0 when none is coming.
	/// </summary>
	public float TimeRemaining()
	{
		if (!IsGainingDataPacket)
		{
			return 0f;
		}
		return Mathf.Max(0f, totalDataTransferTime - harvestTimer) / Mathf.Max(harvestTimerMultiplier, 0.0001f);
	}

	/// <summary>
	/// Seconds a whole transfer into this totem takes at the present rate.
	/// </summary>
	public float TimeTotal()
	{
		return totalDataTransferTime / Mathf.Max(harvestTimerMultiplier, 0.0001f);
	}

	public override void Start()
	{
		OnEnable();
	}

	/// <summary>
	/// Leaving the network drops the totem's level first, so the rebuild closes its flows; its
	/// tethers and any packet it holds go with it.
	/// </summary>
	public override void OnDisable()
	{
		treeLevel = INVALID_TREE_LEVEL;
		base.OnDisable();
		DeleteParentEdges();
		packetState = PacketState.None;
		GetNodeVisuals().DestroyDataPacket();
	}

	/// <summary>
	/// A packet the totem holds or grows goes with it.
	/// </summary>
	public override void OnMove()
	{
		OnChange();
		GetNodeVisuals().SetQuantaPosition(IdealPacketPosition());
	}

	public override void Update()
	{
		UpdateFlowsOncePerFrame();

		// Each fermion working here speeds the gathering up by one more time the base rate.
		SetHarvestTimerMultiplier(1f + CountWorkingFermions());

		for (int i = 0; i < parentEdges.Count; i++)
		{
			parentEdges[i].UpdateConnection();
		}

		// A closed flow into a totem further out leaves it waiting for nothing.
		if (packetState == PacketState.Gaining && GetIncomingFlow() == null)
		{
			packetState = PacketState.None;
		}

		if (packetState == PacketState.None && treeLevel >= FIRST_TREE_LEVEL && !IsBeingMoved())
		{
			RequestPacketFromParent();
		}
	}

	/// <summary>
	/// Fermions of the totem's weather may work at it.
	/// </summary>
	public override bool IsValidDragTarget(PocoFermion fermion)
	{
		return fermion != null && fermion.FermionDef != null && fermion.FermionDef.defaultSkill == data.condition;
	}

	private int CountWorkingFermions()
	{
		PocoManager manager = PocoManager.Instance();
		if (!manager)
		{
			return 0;
		}
		ShrineBehaviour shown = Shrine.ShrineBehaviour;
		if (!shown)
		{
			return 0;
		}
		int working = 0;
		foreach (PocoFermion fermion in manager.GetPocoOfType<PocoFermion>())
		{
			if (fermion.IsInState<Fermion.DOJOB>() && fermion.ShrineTarget == shown)
			{
				working++;
			}
		}
		return working;
	}

	private PocoDataPacketFlow GetIncomingFlow()
	{
		foreach (PocoDataPacketFlow flow in PocoDataFlowManager.Instance().dataFlows)
		{
			if (flow.destNode == this)
			{
				return flow;
			}
		}
		return null;
	}

	/// <summary>
	/// Starts a flow from the first parent that can give a packet; from a source the packet is
	/// created here and grows in place.
	/// </summary>
	private void RequestPacketFromParent()
	{
		foreach (PocoDataNode parent in adjacentNodes)
		{
			if (parent.treeLevel != treeLevel - 1 || !parent.HasDataPacket || parent.IsBeingMoved())
			{
				continue;
			}
			if (!parent.IsDataSource && parent.IsLosingDataPacket)
			{
				continue;
			}

			PocoDataPacketFlow flow = new PocoDataPacketFlow(parent, this);
			PocoDataFlowManager.Instance().dataFlows.Add(flow);
			if (parent.IsDataSource)
			{
				flow.CreateDataPacketForFlow();
			}
			return;
		}
	}

	public override bool CanConnectToNode(PocoDataNode node)
	{
		if (node == null || node == this)
		{
			return false;
		}
		return MathUtil.DistanceXZ(Position, node.Position) <= Mathf.Max(Radius, node.Radius);
	}

	/// <summary>
	/// Keeps one tether to each adjacent node one level nearer the source.
	/// </summary>
	public override void OnTreeLevelUpdated()
	{
		List<PocoDataNode> parents = new List<PocoDataNode>();
		if (treeLevel > 0)
		{
			foreach (PocoDataNode node in adjacentNodes)
			{
				if (node.treeLevel == treeLevel - 1)
				{
					parents.Add(node);
				}
			}
		}

		for (int i = parentEdges.Count - 1; i >= 0; i--)
		{
			if (!parents.Contains(parentEdges[i].parentNode))
			{
				parentEdges[i].DeleteEdge();
				parentEdges.RemoveAt(i);
			}
		}

		foreach (PocoDataNode parent in parents)
		{
			if (parentEdges.Exists(e => e.EdgeConnects(parent, this)))
			{
				continue;
			}
			PocoDataConnectionGraphEdge edge = new PocoDataConnectionGraphEdge(parent, this);
			parentEdges.Add(edge);
			edge.Resize();
		}
	}

	private void DeleteParentEdges()
	{
		foreach (PocoDataConnectionGraphEdge edge in parentEdges)
		{
			edge.DeleteEdge();
		}
		parentEdges.Clear();
	}

	/// <summary>
	/// The tethers are parented to the totem, so they are rebuilt when it is shown again.
	/// </summary>
	public override void OnShow()
	{
		foreach (PocoDataConnectionGraphEdge edge in parentEdges)
		{
			edge.Resize();
		}
	}

	public override bool IsBeingMoved()
	{
		Dragging.DragManager dragManager = Dragging.DragManager.Instance;
		return dragManager != null && dragManager.DraggedPoco == parentShrine;
	}

	public override float GetHarvestTimer()
	{
		return harvestTimer;
	}

	public override float GetHarvestTimerMultiplier()
	{
		return harvestTimerMultiplier;
	}

	public override void SetHarvestTimerMultiplier(float value)
	{
		harvestTimerMultiplier = value;
	}

	public override int GetQuantaPacketSize()
	{
		return data.quantaPacketSize;
	}

	/// <summary>
	/// Empties the totem; the packet's visual goes with it.
	/// </summary>
	public override void TakePacket()
	{
		if (!HasDataPacket)
		{
			return;
		}
		packetState = PacketState.None;
		GetNodeVisuals().DestroyDataPacket();
	}

	public override PocoDataNodeVisualWrapper GetNodeVisuals()
	{
		if (visuals == null)
		{
			visuals = new PocoDataNodeVisualWrapper(this);
		}
		return visuals;
	}

	/// <summary>
	/// A tap gathers a packet the totem holds; otherwise it shows the totem's progress
	/// (PFB_TotemProgressMenu).
	/// </summary>
	public override void HandleTouchTapOnRoot(GameObject whatWasActuallyTapped = null)
	{
		if (HasDataPacket)
		{
			GatherPacket();
			return;
		}

		GameObject prefab = Resources.Load<GameObject>(PROGRESS_MENU_PREFAB);
		if (prefab)
		{
			GameObject menu = Object.Instantiate(prefab);
			TotemProgressMenu progressMenu = menu.GetComponent<TotemProgressMenu>();
			if (progressMenu)
			{
				// A tap on the menu switches its display mode.
				UnityEngine.UI.Button flipButton = menu.GetComponent<UnityEngine.UI.Button>();
				if (flipButton)
				{
					flipButton.onClick.AddListener(progressMenu.Flip);
				}
				progressMenu.Init(this);
			}
		}
	}

	/// <summary>
	/// The packet becomes gems of the totem's weather.
	/// </summary>
	private void GatherPacket()
	{
		int amount = GetQuantaPacketSize();
		TakePacket();

		WeatherGemDefinitionData gem = WeatherManager.Instance().GetWeatherGemDataForCondition(data.condition);
		if (gem != null && amount > 0)
		{
			gem.AddToUser(amount);
			if (QuestManager.Instance())
			{
				QuestManager.Instance().SomethingHappened(BrasarixEvent.Collect, Shrine.Descriptor, gem.name, amount);
			}
		}
		CoreController.Instance().QueueSaveLevel();
	}

	public override string GetShrineFunctionAsString()
	{
		return "TOTEM";
	}

	public override string GetDebugStatusText()
	{
		return "TRANSMITTER " + data.condition + "\nlevel " + treeLevel + "\n" + ToString();
	}
}
