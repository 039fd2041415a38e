/*
 * Singleton that turns node adjacency into hop counts from data sources. UpdateConnectionGraph
 * resets every registered node, seeds the sources at level zero, then spreads levels outward one
 * layer per call. Afterwards it has the flow manager close invalid data connections and notifies
 * every node through OnTreeLevelUpdated. Nodes trigger it when they are enabled, disabled or
 * moved.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class PocoDataNodeManager {
    public int universalNodeId = 0;
    static PocoDataNodeManager mInstance;
    //---------------------------------------------------------------------
    public PocoDataNodeManager() {
    }
    //---------------------------------------------------------------------
    public static PocoDataNodeManager Instance(){
        // Created on the first call and returned unchanged after that.
        if (mInstance == null)
        {
            mInstance = new PocoDataNodeManager();
        }
        return mInstance;
    }
    //---------------------------------------------------------------------
    public void UpdateConnectionGraph() {
        // Every non-source is reset to -1 first; sources are set to level 0, so the search never
        // reaches them again.
        List<PocoDataNode> srcNodes = new List<PocoDataNode>();
        List<PocoDataNode> nodes = LocationObjectRegistry.Instance().GetAll<PocoDataNode>();
        foreach (PocoDataNode node in nodes) {
          if (!node.IsDataSource) {
              node.treeLevel = PocoDataNode.INVALID_TREE_LEVEL;
              continue;
          }
          node.treeLevel = PocoDataNode.DATA_SOURCE_TREE_LEVEL;
          srcNodes.Add(node);
        }
        
        // Sources sit at level 0, so their direct neighbours receive level 1.
        SetNeighbouringNodesLevel(srcNodes, PocoDataNode.FIRST_TREE_LEVEL);
        // Runs after all levels are final and before nodes are notified, so both steps see the
        // same levels.
        PocoDataFlowManager.Instance().CloseInvalidDataConnection();

        foreach (PocoDataNode node in nodes) {
            // Every node is notified, including sources and unreachable nodes left at -1.
            node.OnTreeLevelUpdated();
        }
    }
    //---------------------------------------------------------------------
    //Recursively breadth first search the graph
    public void SetNeighbouringNodesLevel(List<PocoDataNode> currLevelNodes, int newLevelIndex) {
        // Example: source S linked to A, and A linked to B; the call with [S] and 1 sets A to 1,
        // the call with [A] and 2 sets B to 2 and skips S, and the call with [B] and 3 finds
        // nothing new.
        List<PocoDataNode> nextNodeLayer = new List<PocoDataNode>();
        foreach (PocoDataNode node in currLevelNodes) {
            foreach (PocoDataNode adjNodes in node.adjacentNodes) {
                // Only unvisited nodes are taken, so each node gets its smallest hop count and
                // cycles end.
                if (adjNodes.treeLevel == PocoDataNode.INVALID_TREE_LEVEL) {
                    adjNodes.treeLevel = newLevelIndex;
                    nextNodeLayer.Add(adjNodes);
                }
            }
        }
        // Recursion stops once a layer adds no node, so its depth equals the highest level
        // reached.
        if (nextNodeLayer.Count > 0){
            SetNeighbouringNodesLevel(nextNodeLayer, newLevelIndex + 1);
        }
    }
    //---------------------------------------------------------------------
}
