using System.Collections.Generic;
using UnityEngine;

public class AStarPathFinding {
    /// <summary>
    /// Searches MapController.Instance.Nodes, not the matrix argument. Returns null when endNode is
    /// null, otherwise nodes from the end back to the start.
    /// </summary>
    public static List<AStarNode> Find(AStarNode startNode, AStarNode endNode, AStarNode[,] matrix = null) {
        AStarNode[,] nodes = MapController.Instance.Nodes;
        int numRow = nodes.GetLength(0);
        int numCol = nodes.GetLength(1);

        // Clearing CameFrom on every node first keeps links from an earlier search out of the
        // rebuilt path.
        for(int row = 0; row < numRow; row++) {
            for(int coll = 0; coll < numCol; coll++) {
                nodes[row, coll].Reset();
            }
        }
        if(endNode == null) {
            return null;
        }
        List<AStarNode> openList = new List<AStarNode>(); //contain the nodes which are the closest
        List<AStarNode> closeList = new List<AStarNode>(); //contain the reachable nodes

        startNode.G = 0f;
        startNode.H = startNode.Distance(endNode);
        startNode.F = startNode.H + startNode.G;// sum factors of node

        AStarNode node = null;//pointer
        openList.Add(startNode);//add start node in open list ( node ready check)

        while(openList.Count != 0) {
            // A linear scan picks the lowest F; on ties, the earliest node added to the open list
            // wins.
            node = openList[0];
            //compare factors and get the smallest one
            foreach(AStarNode nodeInOpenList in openList) {
                if(nodeInOpenList.F < node.F) {
                    node = nodeInOpenList;
                }
            }
            //This node ready check? if yes remove it in open list
            openList.Remove(node);
            //add this node in close list
            closeList.Add(node);
            //Is this node is end node?
            if(node == endNode) {
                openList.Clear();
                closeList.Clear();
                return ReconstructPath(startNode, endNode);
            }
            //Check neighbor
            foreach(AStarNode neighbor in node.Neighbors) {
                //Is there this node in closed list ? (is dis ready check ?)
                if(closeList.Contains(neighbor)) {
                    continue;//ignore and check next
                }
                //calculate total distance
                double totalDistance = node.G + node.Distance(neighbor);
                //Is there this node in open list ? ( did i get the dis of it ?) OR Is there the new shortest path ?
                if(!openList.Contains(neighbor) || totalDistance < neighbor.G) {
                    neighbor.CameFrom = node;
                    neighbor.G = totalDistance;
                    neighbor.H = neighbor.Distance(endNode);
                    neighbor.F = neighbor.G + neighbor.H;
                    if(!openList.Contains(neighbor)) {
                        openList.Add(neighbor);//this node ready to check so i add it in open list
                    }
                }
            }
        }
        //if i cannot get the shortest node, i will return this.
        return ReconstructPath(startNode, node);
    }

    private static List<AStarNode> ReconstructPath(AStarNode start, AStarNode end) {
        List<AStarNode> path = new List<AStarNode>();
        AStarNode node = end;
        // Follows CameFrom links from end, so the list runs end first and the start node last.
        while(node != null) {
            path.Add(node);
            node = node.CameFrom;
        }
        return path;
    }
}
