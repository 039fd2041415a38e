/// <summary>
/// A directed link between two nodes; it holds its own visual wrapper and changes visuals only when
/// the moving state of its ends changes.
/// </summary>
public class PocoDataConnectionGraphEdge {
    public PocoDataNode childNode;          //node that data travels into. Child must be closest to a data source
    public PocoDataNode parentNode;      //node that data travels outof. Parent must be farthest from a data source
    EdgeState currEdgeState;       //determine the state of the edge, based on its nodes. Change to moving before placing an object. Change to placed after placing an object.
    public PocoConnectionEdgeVisualWrapper edgeVisuals;
    
    enum EdgeState{
        moving =0,
        placed  
    }
    // -------------------------------------------------------
    public PocoDataConnectionGraphEdge(PocoDataNode pNode, PocoDataNode cNode){
        parentNode = pNode;
        childNode = cNode;
        
        // Edges start as placed, so no visuals appear until UpdateConnection or Resize runs; a new
        // edge between moving nodes switches to movement visuals on the first update.
        currEdgeState = EdgeState.placed;
        
        edgeVisuals = new PocoConnectionEdgeVisualWrapper(this);
    }
    // --------------------------------------------------
    // switches between line parented by childNode, and a tether between nodes
    public void UpdateConnection(){
        // if this is a moving edge, and neither node is moving
        if ( currEdgeState == EdgeState.moving ){
            // Both ends must be at rest before placing; while either still moves, only the beam is
            // stretched.
            if( (!parentNode.IsBeingMoved() && !childNode.IsBeingMoved()) ){
               currEdgeState = EdgeState.placed;
               edgeVisuals.SwitchToPlacedEdgeVisuals();
            }else{
               edgeVisuals.ResizeMovementVisuals();
            }
        }else{
           // Placed edges are left alone until one end starts moving, so a still edge costs
           // nothing per update.
           if( parentNode.IsBeingMoved() || childNode.IsBeingMoved() ){
                currEdgeState = EdgeState.moving;
                edgeVisuals.SwitchToMovementEdgeVisuals();
           }
        }
    }
    // -------------------------------------------------------
    public void DeleteEdge(){
        edgeVisuals.DestroyEdgeVisuals();
    }
    // -------------------------------------------------------
    public bool EdgeConnects(PocoDataNode pNode, PocoDataNode cNode){
        // Direction matters: an edge from A to B does not match a query for B to A.
        if( parentNode == pNode && childNode == cNode){
           return true;
        }
        return false;
    }
    // -------------------------------------------------------
    public void Resize(){
       // Resize rebuilds visuals for the current state, recreating any that were destroyed.
       if( currEdgeState == EdgeState.moving){
            edgeVisuals.SwitchToMovementEdgeVisuals();
        }else{
            edgeVisuals.SwitchToPlacedEdgeVisuals();
        }
    }
    // -------------------------------------------------------
}
