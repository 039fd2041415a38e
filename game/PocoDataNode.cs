/*
 * Base for nodes in a network that carries data packets outward from data sources. When enabled, a
 * node registers with the location registry, links itself to each registered node that
 * CanConnectToNode accepts, and has the node manager recompute hop counts from the sources;
 * disabling undoes the registration and the links. Adjacency is stored on both nodes, so every
 * link change touches two lists. Packet progress is one state value whose setter logs each
 * assignment, while subclasses supply connection rules, movement state, harvest timing and
 * visuals.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
public abstract class PocoDataNode : PocoShrineFunction, ILocatable, ILocatableListener {
    /// <summary>
    /// treeLevel values: -1 means no path to a data source was found, 0 marks a source, and each
    /// further hop adds one.
    /// </summary>
    public const int INVALID_TREE_LEVEL = -1;
    public const int DATA_SOURCE_TREE_LEVEL = 0;
    public const int FIRST_TREE_LEVEL = 1;
    public PocoShrine parentShrine;
    public WeatherTotemData data;
    [HideInInspector]
    public float harvestTimer = 0;
    [HideInInspector]
    public float totalDataTransferTime;

    public Guid Id { get; private set; }
    [HideInInspector]
    public int treeLevel = INVALID_TREE_LEVEL;
    public float Radius { get { return data.radius; } }
    
    [HideInInspector]
    public List<PocoDataNode> adjacentNodes =  new List<PocoDataNode>();
    private PacketState _packetState = PacketState.None;
    //---------------------------------------------------------------------
    public enum PacketState{
        None,
        Gaining,
        Gained,
        Losing,
        BeingGathered
    };
    //---------------------------------------------------------------------
    public PocoDataNode(PocoShrine parentShrine, WeatherTotemData data) : base(parentShrine) {
        this.parentShrine = parentShrine;
        this.data = data;
        // A fresh Guid per instance, so Ids differ even between nodes built from the same data.
        Id = Guid.NewGuid();
    }
    //---------------------------------------------------------------------
    public abstract bool CanConnectToNode(PocoDataNode node);
    public abstract void OnTreeLevelUpdated();
    public abstract bool IsBeingMoved();
    public abstract float GetHarvestTimer();
    public abstract float GetHarvestTimerMultiplier();
    public abstract void SetHarvestTimerMultiplier(float value);
    public abstract int GetQuantaPacketSize();
    public abstract void TakePacket();
    
    public abstract PocoDataNodeVisualWrapper GetNodeVisuals();
    //---------------------------------------------------------------------
    public override string ToString ()
    {
        return "source:"+IsDataSource+" data:"+HasDataPacket+" state:"+packetState;
    }
    //---------------------------------------------------------------------
    public override string ToStorageString(){
        // StorageObject declares no fields, so this yields an empty JSON object.
        return JsonMapper.ToJson(new StorageObject());
    }
    public class StorageObject{
        public StorageObject(){
        }
    }
    //---------------------------------------------------------------------
    public virtual bool HasDataPacket{
        // Only Gained counts as holding a packet; Gaining, Losing and BeingGathered do not.
        get{ return packetState == PacketState.Gained; }
    }
    public bool IsGainingDataPacket{
        get{ return packetState == PacketState.Gaining; }
    }
    public bool IsLosingDataPacket{
        get{ return packetState == PacketState.Losing; }
    }
    public bool IsDataSource{
        get{ return this is PocoDataSource; }
    }
    //---------------------------------------------------------------------
    public virtual void OnEnable() {
        // Registration comes first because FindAdjacentNodes and the graph update both read the
        // registry, and this node must be in it to be linked and given a level.
        LocationObjectRegistry.Instance().Add<PocoDataNode>(this);
        LocationObjectRegistry.Instance().AddListener<PocoDataTransmitter>(this);
        FindAdjacentNodes();
        PocoDataNodeManager.Instance().UpdateConnectionGraph();
    }
    //---------------------------------------------------------------------
    public virtual void OnDisable() {
        LocationObjectRegistry.Instance().Remove<PocoDataNode>(this);
        LocationObjectRegistry.Instance().RemoveListener<PocoDataTransmitter>(this);
        // Removed from the registry and unlinked before the update, so the rebuilt levels no
        // longer route through this node.
        RemoveConnections();
        PocoDataNodeManager.Instance().UpdateConnectionGraph();
    }
    //---------------------------------------------------------------------
    void FindAdjacentNodes() {
       // Clearing first keeps repeated calls from OnChange from adding the same neighbour twice.
       RemoveConnections();
       // Every node is asked, so a neighbour that either end's radius reaches is linked on both sides.
       List<PocoDataNode> possibleConnections = LocationObjectRegistry.Instance().GetAll<PocoDataNode>();
       foreach (PocoDataNode node in possibleConnections) {
           if (node == this) {
               continue;
           }
           if(CanConnectToNode(node)){
                adjacentNodes.Add(node);
                node.adjacentNodes.Add(this); // mutually adjacent
           }
       }
    }
    //---------------------------------------------------------------------
    public void RemoveConnections(){
       foreach (PocoDataNode node in adjacentNodes) {
           if (node == this) {
               continue;
           }
           // Removes this node from each neighbour's list before clearing its own, keeping links
           // symmetric.
           node.adjacentNodes.Remove(this);
       }
       adjacentNodes.Clear();
    }
    //---------------------------------------------------------------------
    public void OnChange(){
        // Runs on a location change: relinks this node, then recomputes levels for the whole
        // graph.
        FindAdjacentNodes();
        PocoDataNodeManager.Instance().UpdateConnectionGraph();
    }
    //---------------------------------------------------------------------
    public void OnExternalChange(ILocatable l){
    }
    //---------------------------------------------------------------------
    public PacketState packetState{
        get{ return _packetState; }
        set{
            // Logs every assignment, including one that sets the same state again.
            Log( _packetState + " -> " + value);  
            _packetState = value; }
    }
    public Vector3 IdealPacketPosition(){
        Vector3 targetPosition = Position;
        // Four units above the node, e.g. a node at (1,0,3) gives (1,4,3).
        return new Vector3(targetPosition.x,Position.y+4,targetPosition.z);
    }
}
