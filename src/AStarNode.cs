/*
 * Grid node used by AStarPathFinding: it stores its cell, four neighbour links, the G, H and F
 * costs and a CameFrom link that the search writes and ReconstructPath follows. Distance serves
 * both as step cost and as heuristic.
 */
using System.Collections.Generic;
using UnityEngine;

public class AStarNode : MonoBehaviour {
    public AStarNode CameFrom;
    public List<AStarNode> Neighbors = new List<AStarNode>();
    public int Row, Coll;
    //set of factor
    public double G, H, F;
    public AStarNode() {
        Neighbors.Clear();
        CameFrom = null;
    }

    public void Reset() {
        CameFrom = null;
    }

    public void Init(int row, int coll) {
        this.Row = row;
        this.Coll = coll;
        Neighbors = new List<AStarNode>();
    }

    /// <summary>
    /// Returns 1 only for a listed neighbour whose block is free and holds no bomb, and 1000
    /// otherwise; so H is 1 when the goal is adjacent and 1000 for any farther goal.
    /// </summary>
    public int Distance(AStarNode node) {
        if(node != null && Neighbors.Contains(node) && GameController.Instance.Blocks[node.Row, node.Coll].Id == GameController.Instance.FreeId && !GameController.Instance.Blocks[node.Row,node.Coll].IsBom) {
            return 1;//calculate the shortest path
        }
        else {
            return 1000;//big number to avoid the path
        }
    }

    public void UpdateNeighbor() {
        // Order is up, down, right, left; the search visits neighbours in this order.
        Neighbors.Add(MapController.Instance.Nodes[Row - 1, Coll]);
        Neighbors.Add(MapController.Instance.Nodes[Row + 1, Coll]);
        Neighbors.Add(MapController.Instance.Nodes[Row, Coll + 1]);
        Neighbors.Add(MapController.Instance.Nodes[Row, Coll - 1]);
    }
}
