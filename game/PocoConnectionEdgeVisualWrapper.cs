/*
 * Draws the visual link for one graph edge in one of two forms. While either end is moving, a
 * prefab instance is centred, stretched and rotated between the two node positions. Once placed, a
 * separate prefab's LineRenderer is run between the nodes, raised by a fixed height. Both visuals
 * hang under the child node's totem object. The edge calls the Switch methods when its state
 * changes and the Resize methods on updates; the movement visual is destroyed on leaving movement,
 * while the placed one is only hidden and reused.
 */
using UnityEngine;
public class PocoConnectionEdgeVisualWrapper {
    /// <summary>
    /// Height added above node positions: to the midpoint of the movement visual and to both line
    /// ends of the placed visual.
    /// </summary>
    public const float PLACED_VISUAL_HEIGHT_OFF_GROUND = 2f;
    GameObject movementConnectionVisual;//visual between near and far endpoints of a total being moved
    GameObject placedConnectionVisual;  //visual between a from placed node / totem and its parent node, in it's node visuals
    /// <summary>
    /// Edge whose parent and child nodes supply both endpoints and the totem used as the visuals'
    /// parent transform.
    /// </summary>
    PocoDataConnectionGraphEdge edgeLogic;
    
    public PocoConnectionEdgeVisualWrapper(PocoDataConnectionGraphEdge edge){
        edgeLogic = edge;
    }
    // --------------------------------------------------
    // enable movement visuals, and disable placed visuals
    public void SwitchToMovementEdgeVisuals(){
        // Only deactivated, not destroyed, so SwitchToPlacedEdgeVisuals can reactivate and refit
        // the same instance.
        if(placedConnectionVisual != null){
            placedConnectionVisual.SetActive(false);
        }
        // The first switch into movement builds the visual; later calls only refit the existing
        // one to the current node positions.
        if(movementConnectionVisual == null){
            CreateMovementVisuals();
        }else{
            ResizeMovementVisuals();
        }
    }
    // --------------------------------------------------
    // enable placed visuals, and disable movement visuals
    public void SwitchToPlacedEdgeVisuals(){
       // The movement visual is destroyed rather than hidden, so each new move creates a fresh
       // instance.
       DestroyMovementVisuals();
       if(placedConnectionVisual != null){
            placedConnectionVisual.SetActive(true);
            ResizePlacedVisuals();
       }else{
            CreatePlacedVisuals();
       }
    }
    // --------------------------------------------------
    void CreateMovementVisuals(){
        movementConnectionVisual = InstantiateMovementVisual();
        // The parent is the child node's totem; because localScale is set later, the parent's own
        // scale multiplies the visual's length.
        GameObject visualParentObject = edgeLogic.childNode.GetNodeVisuals().totemGO;
        movementConnectionVisual.transform.SetParent(visualParentObject.transform,false);
        ResizeMovementVisuals();
    }
    // --------------------------------------------------
    public static GameObject InstantiateMovementVisual(){
        // Loads the prefab by resource name on each call and returns a new instance of it.
        return Object.Instantiate(Resources.Load("TotemMovementVisual")) as GameObject;
    }
    // --------------------------------------------------
    void DestroyMovementVisuals(){
        if(movementConnectionVisual != null){
            Object.Destroy(movementConnectionVisual);
            movementConnectionVisual = null;
        }
    }
    // --------------------------------------------------
    public void DestroyEdgeVisuals(){
        DestroyMovementVisuals();
        DestroyPlacedVisuals();
    }
    // --------------------------------------------------
    public void CreatePlacedVisuals(){
        //create a tether between totems, parented to child totem
        GameObject visualParentObject = edgeLogic.childNode.GetNodeVisuals().totemGO;
        // Without a totem object no placed visual is made; the field stays null, and later resize
        // calls return early.
        if(visualParentObject != null){
            placedConnectionVisual = Object.Instantiate(Resources.Load("TotemPlacedVisual")) as GameObject;
            placedConnectionVisual.transform.SetParent(visualParentObject.transform,false);
            ResizePlacedVisuals();
        }
    }
    // --------------------------------------------------
    void DestroyPlacedVisuals(){
         if(placedConnectionVisual != null){
            Object.Destroy(placedConnectionVisual);
            placedConnectionVisual = null;
         }
    }
    // --------------------------------------------------
    void ResizeVisualsThatFaceUp(GameObject visualGO){
        if(visualGO == null){
            return;
        }
        
        // Position the visual between the parent and child totem        
        PocoDataNode child = edgeLogic.childNode;
        PocoDataNode parent = edgeLogic.parentNode;
        
        ResizeVisualsThatFaceUp(visualGO,parent,child);
    }
    // --------------------------------------------------
    static void ResizeVisualsThatFaceUp(GameObject visualGO, PocoDataNode parentNode, PocoDataNode childNode){
        Vector3 parentPos = parentNode.Position;
        Vector3 childPos = childNode.Position;
        ResizeVisualsThatFaceUp(visualGO, parentPos, childPos);
    }
    public static void ResizeVisualsThatFaceUp(GameObject visualGO, Vector3 parentPos, Vector3 childPos){
        // Example: parent at (0,0,0) and child at (4,0,0) give position (2,2,0) and scale
        // (4,0.5,0.5), so only the length follows the edge.
        Vector3 pos = (parentPos + childPos) * 0.5f;
        pos.y += PLACED_VISUAL_HEIGHT_OFF_GROUND;
        visualGO.transform.position = pos;
        
        // Scale the visual based on edge length
        float edgeLength = Vector3.Distance(parentPos,childPos);
        visualGO.transform.localScale = new Vector3(edgeLength,0.5f,0.5f);
        
        // Rotate visual to face parent node
        visualGO.transform.rotation = Quaternion.LookRotation(parentPos - childPos,Vector3.up);
       
        // Default visuals point down, fix
        visualGO.transform.Rotate(Vector3.down,90);
        visualGO.transform.Rotate(Vector3.right,90);
    }
    // --------------------------------------------------
    public void ResizeMovementVisuals(){
        // The movement visual is fitted as a stretched object, unlike the placed visual, which is
        // drawn as a line.
        ResizeVisualsThatFaceUp(movementConnectionVisual);
    }
    // --------------------------------------------------
    public void ResizePlacedVisuals(){
        GameObject visualGO = placedConnectionVisual;
        if(visualGO == null){
            return;
        }
        
        PocoDataNode child = edgeLogic.childNode;
        PocoDataNode parent = edgeLogic.parentNode;
        
        // Position the visual between the parent and child totem
        Vector3 parentPos = new Vector3(parent.Position.x, parent.Position.y + PLACED_VISUAL_HEIGHT_OFF_GROUND,parent.Position.z);
        Vector3 childPos = new Vector3(child.Position.x,child.Position.y + PLACED_VISUAL_HEIGHT_OFF_GROUND,child.Position.z);
        // Point order is child first, then parent.
        Vector3[] positions = {childPos, parentPos};
        
        // The placed prefab must carry a LineRenderer for this call.
        placedConnectionVisual.GetComponent<LineRenderer>().SetPositions( positions );
    }
}
