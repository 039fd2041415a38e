using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps track of PocoDataPacketFlow's, updates them after each DT, 
/// handles adjusting for harvesting intensity, and packet state
/// </summary>
public partial class PocoDataFlowManager
{
    private static PocoDataFlowManager mInstance;
    public List<PocoDataPacketFlow> dataFlows = new List<PocoDataPacketFlow>();

    public static PocoDataFlowManager Instance()
    {
        if (mInstance == null)
        {
            mInstance = new PocoDataFlowManager();
        }
        return mInstance;
    }

    public void Update()
    {
        //have to dispose of data flows in a loop after we're done going
        //through the list of active ones.
        var nodesToUpdate = new List<PocoDataNode>();
        var flowsToDelete = new List<PocoDataPacketFlow>();

        foreach (var df in dataFlows)
        {
            var harvestingIntensity = CalculateHarvestingIntensity(df);
            // The intensity is passed as the time step, so it scales the speed of every flow.
            df.Update(harvestingIntensity, nodesToUpdate, flowsToDelete);
        }

        // Removal happens after the loop because changing a List during foreach throws.
        foreach (var flow in flowsToDelete)
        {
            RemoveDataFlowFromList(flow);
        }


        if (CoreController.Instance().dataSourceTransmitterDebugDrawVisible)
        {
            DebugDrawDataFlowBlueLines();
        }
    }

    /// <summary>
    /// How far a flow moves this frame: the frame time scaled by the receiving node's harvest
    /// timer multiplier.
    /// </summary>
    float CalculateHarvestingIntensity(PocoDataPacketFlow flow)
    {
        return Time.deltaTime * flow.destNode.GetHarvestTimerMultiplier();
    }

    void DebugDrawDataFlowBlueLines()
    {
        foreach (var df in dataFlows)
        {
            df.DebugDraw();
        }
    }

    /// <summary>
    /// Removes only the first reference-equal entry. Does nothing if the flow is absent.
    /// </summary>
    public void RemoveDataFlowFromList(PocoDataPacketFlow flow)
    {
        for (int i = 0; i < dataFlows.Count; i++)
        {
            if (flow == dataFlows[i])
            {
                dataFlows.RemoveAt(i);
                return;
            }
        }
    }

    public void CloseInvalidDataConnection()
    {
        for (var i = 0; i < dataFlows.Count; i++)
        {
            var flow = dataFlows[i];
            var flowClosed = CloseSpecificDataConnection(flow);

            if (flowClosed)
            {
                dataFlows.RemoveAt(i);
                // Step back so the element shifted into index i is not skipped.
                i--;
            }
        }
    }

    /// <summary>
    /// Returning true tells the caller to remove the flow; this method leaves dataFlows untouched.
    /// A losing source gets its packet back at its resting position. Only a gaining destination fed
    /// by a data source, where the packet grows, loses its packet.
    /// </summary>
    public bool CloseSpecificDataConnection(PocoDataPacketFlow flow)
    {
        var source = flow.sourceNode;
        var dest = flow.destNode;

        if (!flow.IsConnectedAndTransmitting())
        {
            if (source.packetState == PocoDataNode.PacketState.Losing)
            {
                source.packetState = PocoDataNode.PacketState.Gained;
                source.GetNodeVisuals().quantaGO.transform.position = source.IdealPacketPosition();
            }

            if (source.IsDataSource && dest.packetState == PocoDataNode.PacketState.Gaining)
            {
                dest.packetState = PocoDataNode.PacketState.None;
                dest.GetNodeVisuals().DestroyDataPacket();
            }

            return true;
        }
        return false;
    }
}
