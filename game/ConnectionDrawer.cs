using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Owns one preview visual per connected node for a single dragged node; Clear must run to destroy
/// them.
/// </summary>
internal class ConnectionDrawer
{
    private PocoDataNode draggedNode;
    // holds the GameObject visuals that will display for the active edges in movement mode that don't have finally established connections yet
    private Dictionary<PocoDataNode, GameObject> movementVisual = new Dictionary<PocoDataNode, GameObject>();

    /// <summary>
    /// For a totem not yet placed, which has no node of its own.
    /// </summary>
    public ConnectionDrawer() : this(null)
    {
    }

    public ConnectionDrawer(PocoDataNode draggedNode)
    {
        this.draggedNode = draggedNode;
    }

    public void DrawMovementConnections(Vector3 position, float radius)
    {
        List<PocoDataNode> allPotentialParentsOrChildren = LocationObjectRegistry.Instance().GetAtPosition<PocoDataNode>(position, radius);
        // get rid of the node being dragged, since it obviously can't be its own parent/child
        allPotentialParentsOrChildren.Remove(draggedNode);
        // get rid of tree level -1 nodes, since those are dummy tree roots
        allPotentialParentsOrChildren = allPotentialParentsOrChildren.Where(n => n.treeLevel >= 0).ToList();

        List<PocoDataNode> parents = new List<PocoDataNode>();

        // if we found some nodes that would be in the dragged node's circle of "changeability":
        List<PocoDataNode> children = new List<PocoDataNode>();
        // Only levels min and min+2 or deeper get lines. For example, if the nodes in range sit at
        // levels 2, 3 and 5, the level 2 nodes become parents, level 5 becomes a child, and level
        // 3 gets no line. If nothing is in range, both lists stay empty and the loop below
        // destroys every visual.
        if (allPotentialParentsOrChildren.Count > 0)
        {
            // get the lowest tree level among those nodes
            int parentTreeLevel = ArrayUtil.Min(allPotentialParentsOrChildren, n => n.treeLevel);
            // find all such nodes that own that tree level, such that they would be the new parents for the dragged node.
            List<PocoDataNode> closestParents = ArrayUtil.ToList(ArrayUtil.Where(allPotentialParentsOrChildren, n => n.treeLevel == parentTreeLevel));
            // find all nodes at least two tree levels greater than that tree level, such that they would be the new children for the dragged node.
            List<PocoDataNode> closestChildren = ArrayUtil.ToList(ArrayUtil.Where(allPotentialParentsOrChildren, n => n.treeLevel >= parentTreeLevel + 2));

            // Add both to the list of nodes to which we will have as any active imaginary connections in the set of movement visuals.
            parents.AddRange(closestParents);
            children.AddRange(closestChildren);

            // for each such parent, stretch a new visual to entirely enclose the display and tell the user where the node will be moved if they let go
            foreach (PocoDataNode parent in closestParents)
            {
                // Lines are always passed parent first, then child, so a parent line ends at the
                // dragged position and a child line starts there.
                DrawConnectionHack(parent, parent.Position, position);
            }
            // for each such child, connect the dragged node to it.
            foreach (PocoDataNode child in closestChildren)
            {
                DrawConnectionHack(child, position, child.Position);
            }
        }
        // destroy all visuals currently displayed that (1) should not be displayed and (2) have not been since cleaned up
        foreach (PocoDataNode toDestroy in ArrayUtil.ToList(movementVisual.Keys.Except(parents.Concat(children))))
        {
            GameObject.Destroy(movementVisual[toDestroy]);
            // Dropping the entry means the node gets a new visual if it comes back into range, not
            // the destroyed one.
            movementVisual.Remove(toDestroy);
        }
    }

    // destroys all possible movement visuals being displayed, used especially when the user stops moving the dragged node.
	public void Clear()
    {
        foreach (var pair in movementVisual)
        {
            GameObject.Destroy(pair.Value);
        }
        // Entries are removed only after the loop, since the dictionary cannot change while it is
        // enumerated.
        movementVisual.Clear();
    }

    private void DrawConnectionHack(PocoDataNode node, Vector3 parentPos, Vector3 childPos)
    {
        if (node != draggedNode)
        {
            // determines whether there already exist an edge in the current set
            if (!movementVisual.ContainsKey(node))
            {
                // A node's visual is created once and then only resized on later calls while that
                // node stays in range.
                movementVisual[node] = PocoConnectionEdgeVisualWrapper.InstantiateMovementVisual();
            }

            // display a new edge between the parent node and child node in the current visual.
            PocoConnectionEdgeVisualWrapper.ResizeVisualsThatFaceUp(movementVisual[node], parentPos, childPos);
        }
    }
}
