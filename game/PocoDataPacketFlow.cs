/*
 * Animates one data packet from sourceNode to destNode over a timed transfer. The constructor
 * stores the transfer time on the destination node, marks the source Losing and the destination
 * Gaining, and resets the destination's harvestTimer. Each Update advances that timer and then
 * either slides the packet between totems or grows and pulses it at the first totem. Once the
 * timer passes the transfer time plus two, CompleteDataTransmission settles both node states, and
 * the flow queues itself and its nodes in caller-supplied lists instead of touching the manager's
 * list, which the caller is still iterating.
 */
using System.Collections.Generic;
using UnityEngine;
using Drawing;

public class PocoDataPacketFlow
{
    public const float QUANTA_FULL_SIZE = 2f;
    public const float QUANTA_GAINED_XL_SIZE = 6f;
    public const float QUANTA_GAINED_S_SIZE = 1f;
    public const float QUANTA_INITIAL_START_GROW_SIZE = .1f;

    public PocoDataNode sourceNode;
    public PocoDataNode destNode;
    /// <summary>
    /// Set only by CompleteDataTransmission; after that, IsConnectedAndTransmitting returns false
    /// for this flow.
    /// </summary>
    bool completed;

    public PocoDataPacketFlow(PocoDataNode source, PocoDataNode dest)
    {
        sourceNode = source;
        destNode = dest;

        PocoDataSource dataSource = sourceNode as PocoDataSource;
        if (dataSource != null)
        {
            // The timing lives on destNode rather than on the flow, and Update,
            // PacketTransitPosition and PacketTransitSize all read it from there.
            destNode.totalDataTransferTime = CoreController.Instance().GetSourceToTotemDataFlowTime();
        }
        else
        {
            destNode.totalDataTransferTime = CoreController.Instance().GetBetweenTotemsDataFlowTime();
        }

        sourceNode.packetState = PocoDataNode.PacketState.Losing;
        destNode.packetState = PocoDataNode.PacketState.Gaining;
        destNode.harvestTimer = 0;

        // Sound
        AudioManager.Instance().PlayAudioOnPoco(sourceNode.parentShrine, "QUANTA_MOVE", -1, AudioManager.Instance().proximityMixerGrp);
    }

    /// <summary>
    /// Example with totalDataTransferTime 3: at timer 1.5 the size is 1, at 3.0 it jumps to 6, just
    /// above 3.3 up to 3.35 it drops to 1, from just above 3.35 to 5 it is 2, and past 5 the
    /// transfer completes.
    /// </summary>
    void SpecialTransitionForSourcePacket(List<PocoDataNode> nodesToUpdate, List<PocoDataPacketFlow> flowsToDelete)
    {
        // Grows linearly from 0 to QUANTA_FULL_SIZE as the timer goes from 0 to
        // totalDataTransferTime.
        var packetSize = PacketTransitSize();

        //Flash white for a brief second between...
        if (destNode.harvestTimer >= destNode.totalDataTransferTime)
        {
            packetSize = QUANTA_GAINED_XL_SIZE;
        }
        if (destNode.harvestTimer > destNode.totalDataTransferTime + .3f && destNode.harvestTimer <= destNode.totalDataTransferTime + .35f)
        {
            packetSize = QUANTA_GAINED_S_SIZE;
        }

        //..for one full second
        if (destNode.harvestTimer > destNode.totalDataTransferTime + .35f && destNode.harvestTimer <= destNode.totalDataTransferTime + 2f)
        {
            packetSize = QUANTA_FULL_SIZE;
        }

        if (destNode.harvestTimer > destNode.totalDataTransferTime + 2f)
        {
            packetSize = QUANTA_FULL_SIZE;
            destNode.GetNodeVisuals().DestroyQuantaGlow();
            CompleteDataTransmission();
            nodesToUpdate.Add(sourceNode);
            nodesToUpdate.Add(destNode);
            // Removal is deferred this way so the caller's foreach over its flow list is not
            // modified mid-loop.
            flowsToDelete.Add(this);
        }

        destNode.GetNodeVisuals().SetQuantaParticleSize(packetSize);
    }



    void NormalTransitionBetweenTotems(List<PocoDataNode> nodesToUpdate, List<PocoDataPacketFlow> flowsToDelete)
    {
        // Vector3.Lerp clamps its factor at 1, so once the timer reaches the transfer time the
        // packet rests at the destination for the remaining two seconds.
        sourceNode.GetNodeVisuals().SetQuantaPosition(PacketTransitPosition());

        if (destNode.harvestTimer > destNode.totalDataTransferTime + 2f)
        {
            CompleteDataTransmission();
            nodesToUpdate.Add(sourceNode);
            nodesToUpdate.Add(destNode);
            flowsToDelete.Add(this);
        }
    }

    public void Update(float dt, List<PocoDataNode> nodesToUpdate, List<PocoDataPacketFlow> flowsToDelete)
    {
        // dt is whatever the caller passes; the manager passes frame time scaled by the
        // destination's harvest multiplier.
        destNode.harvestTimer += dt;
        // Sources at tree level 0 or below take the grow-in-place path; deeper nodes take the
        // sliding path.
        if (sourceNode.treeLevel > 0)
        {
            // normal transition btwn totems
            NormalTransitionBetweenTotems(nodesToUpdate, flowsToDelete);
        }
        else
        {
            // transition thats only between first source to first totem
            SpecialTransitionForSourcePacket(nodesToUpdate, flowsToDelete);
        }
    }

    void CompleteDataTransmission()
    {
        completed = true;

        sourceNode.Log("trans complete");
        destNode.Log("trans complete");
        sourceNode.packetState = PocoDataNode.PacketState.None;
        destNode.packetState = PocoDataNode.PacketState.Gained;

        QuestManager.Instance().SomethingHappened("PRODUCEQUANTA", 1);

        // Nodes at the data-source tree level skip the visual hand-off to the destination.
        if (sourceNode.treeLevel != PocoDataNode.DATA_SOURCE_TREE_LEVEL)
        {
            sourceNode.GetNodeVisuals().CompleteQuantaTransfer(destNode);
        }

        //Sound
        AudioManager.Instance().StopAudioOnPoco(sourceNode.parentShrine);
    }

    Vector3 PacketTransitPosition()
    {
        // Fraction of the transfer done, for example 1.5 of 3 seconds gives 0.5, the midpoint.
        var time = destNode.harvestTimer / destNode.totalDataTransferTime;
        return Vector3.Lerp(sourceNode.IdealPacketPosition(), destNode.IdealPacketPosition(), time);
    }

    float PacketTransitSize()
    {
        return destNode.harvestTimer / destNode.totalDataTransferTime * 2;
    }

    public bool IsConnectedAndTransmitting()
    {
        //If nodes aren't connected, can t be transmitting
        if (sourceNode.treeLevel == PocoDataNode.INVALID_TREE_LEVEL || destNode.treeLevel == PocoDataNode.INVALID_TREE_LEVEL)
        {
            // A node at the invalid tree level is treated as disconnected, so the flow cannot
            // still be transmitting.
            return false;
        }

        var bothConnected = sourceNode.CanConnectToNode(destNode);
        var checkTransmitterProperly = true;

        //if the source is a transmitter, we need to check if its actually transmitting
        //by polling its isLosingDatapacket property
        if (sourceNode is PocoDataTransmitter)
        {
            checkTransmitterProperly = sourceNode.IsLosingDataPacket;
        }

        // All three must hold: the nodes can connect, a transmitter source is still losing its
        // packet, and the transfer has not completed.
        return bothConnected && checkTransmitterProperly && !completed;
    }


    public void DebugDraw()
    {
        //use Drawing library to get this kind of visuals.
        DrawArrow.ForDebug(sourceNode.Position + Vector3.up * 2.1f, destNode.Position - sourceNode.Position, Color.blue, .5f, 20);
    }

    public void CreateDataPacketForFlow()
    {
        // The packet is created on the destination's visuals at the small starting size, while the
        // source is marked Gained.
        destNode.GetNodeVisuals().CreateQuantaGO(PocoDataPacketFlow.QUANTA_INITIAL_START_GROW_SIZE);
        sourceNode.packetState = PocoDataNode.PacketState.Gained;

        // Sound
        AudioManager.Instance().PlayAudioOnPoco(sourceNode.parentShrine, "QUANTA_BLOOM", -1, AudioManager.Instance().proximityMixerGrp);
    }
}
