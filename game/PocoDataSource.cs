using UnityEngine;

/// <summary>
/// The root of the quanta network: a source totem. It is always at tree level 0 and never runs
/// dry, so every adjacent level 1 transmitter without a packet can draw one from it.
/// </summary>
public class PocoDataSource : PocoDataNode
{
	private PocoDataNodeVisualWrapper visuals;
	private float harvestTimerMultiplier = 1f;

	public PocoDataSource(PocoShrine parentShrine, WeatherTotemData data) : base(parentShrine, data)
	{
		treeLevel = DATA_SOURCE_TREE_LEVEL;
		packetState = PacketState.Gained;
	}

	/// <summary>
	/// A source always has data to give.
	/// </summary>
	public override bool HasDataPacket
	{
		get { return true; }
	}

	/// <summary>
	/// Joins the network when the shrine starts.
	/// </summary>
	public override void Start()
	{
		OnEnable();
	}

	public override void OnEnable()
	{
		treeLevel = DATA_SOURCE_TREE_LEVEL;
		base.OnEnable();
	}

	/// <summary>
	/// Leaving the network drops the source's level first, so the rebuild closes the flows it fed.
	/// </summary>
	public override void OnDisable()
	{
		treeLevel = INVALID_TREE_LEVEL;
		base.OnDisable();
	}

	public override void OnMove()
	{
		OnChange();
	}

	public override void Update()
	{
		PocoDataTransmitter.UpdateFlowsOncePerFrame();

		// A finished transfer leaves the source empty; it is ready again at once.
		if (packetState == PacketState.None)
		{
			packetState = PacketState.Gained;
		}
	}

	/// <summary>
	/// Sources feed transmitters only, within the larger of the two reaches.
	/// </summary>
	public override bool CanConnectToNode(PocoDataNode node)
	{
		if (node == null || node == this || node.IsDataSource)
		{
			return false;
		}
		return MathUtil.DistanceXZ(Position, node.Position) <= Mathf.Max(Radius, node.Radius);
	}

	public override void OnTreeLevelUpdated()
	{
		if (treeLevel != INVALID_TREE_LEVEL)
		{
			treeLevel = DATA_SOURCE_TREE_LEVEL;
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
	/// A source is never emptied: taking from it leaves it holding data.
	/// </summary>
	public override void TakePacket()
	{
		packetState = PacketState.Gained;
	}

	public override PocoDataNodeVisualWrapper GetNodeVisuals()
	{
		if (visuals == null)
		{
			visuals = new PocoDataNodeVisualWrapper(this);
		}
		return visuals;
	}

	public override string GetShrineFunctionAsString()
	{
		return "DATASOURCE";
	}

	public override string GetDebugStatusText()
	{
		return "DATA SOURCE\nlevel " + treeLevel + "\nlinks " + adjacentNodes.Count;
	}
}
