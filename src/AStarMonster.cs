/*
 * Moves a monster along an A* route toward the player, falling back to the random grid walk
 * inherited from BasicMonter whenever it holds no route of at least two cells. FindPlayer fills
 * Paths with blocks from the monster's cell to the player's cell. Update steers toward _target
 * and, on arrival, takes the next route block, picks the dominant axis toward it and steps one
 * free neighbour cell that way. After any frame that reaches the final check, a junction test
 * decides whether to plan the route again.
 */
using System.Collections.Generic;
using UnityEngine;

public class AStarMonster : BasicMonter {
    public Color myColor;
    public int Range = 4;
    public List<BlockScript> Paths;
    /// <summary>
    /// Index of the next Paths entry to take; FindPlayer sets it to 1 because entry 0 is the
    /// monster's own cell.
    /// </summary>
    private int _pathIndex;
    public override void Start() {
        // Random opaque-ish colour, alpha 0.8, used only to tell each monster's route apart in
        // OnDrawGizmos.
        myColor = new Color(Random.value, Random.value, Random.value, 0.8f);
        base.Start();
    }

    public override void Update() {
        if(!IsLive) {
            return;
        }
        // A route of one entry holds only the current cell, so the monster wanders like a
        // BasicMonter until the next replan.
        if(Paths.Count > 1) {
            transform.position = Vector2.MoveTowards(transform.position, _target.transform.position, Time.deltaTime * moveSpeed);
            transform.OrderByY();
            PosToRowColl();
            if(Vector2.Distance(transform.position, _target.transform.position) < 0.01f) {
                // If the next route block is not walkable, one frame of random movement runs and
                // the route is dropped, so the monster wanders until the junction check at the
                // bottom plans again.
                if(Paths.Count > 1 && GameController.Instance.Blocks[Paths[_pathIndex].Row, Paths[_pathIndex].Coll].CheckCanMoveToThisCell()) {
                    _target = GameController.Instance.Blocks[Paths[_pathIndex].Row, Paths[_pathIndex].Coll];
                    _pathIndex++;
                    // Clearing after the last entry makes Count 0, handing control to base.Update
                    // on later frames.
                    if(_pathIndex >= Paths.Count) {
                        Paths.Clear();
                    }
                }
                else {
                    base.Update();
                    Paths.Clear();
                }

                // Picks the axis with the larger offset: for disX = -1 and disY = 0.3 the monster
                // heads Left, for disX = 0.2 and disY = -0.5 it heads Down.
                float disX = _target.transform.position.x - transform.position.x;
                float disY = _target.transform.position.y - transform.position.y;
                if(Mathf.Abs(disX) > Mathf.Abs(disY)) {
                    _direct = disX < 0 ? Directs.Left : Directs.Right;
                }
                else {
                    _direct = disY < 0 ? Directs.Down : Directs.Up;
                }

                // Up decreases Row and Down increases it, so rows grow downward while world y
                // grows upward. Each branch replaces _target with the adjacent cell and returns,
                // which skips the replan check below for this frame.
                if(_direct == Directs.Up && MapController.Instance.GetBlockByRowColl(Row - 1, Coll).CheckCanMoveToThisCell()) {
                    _direct = Directs.Up;
                    Row--;
                    _target = MapController.Instance.GetBlockByRowColl(Row, Coll);
                    ChangeAnimation();
                    return;
                }
                else if(_direct == Directs.Down && MapController.Instance.GetBlockByRowColl(Row + 1, Coll).CheckCanMoveToThisCell()) {
                    _direct = Directs.Down;
                    Row++;
                    _target = MapController.Instance.GetBlockByRowColl(Row, Coll);
                    ChangeAnimation();
                    return;
                }
                else if(_direct == Directs.Left && MapController.Instance.GetBlockByRowColl(Row, Coll-1).CheckCanMoveToThisCell()) {
                    // The sprite is mirrored only when the horizontal side changes; vertical steps
                    // keep the last facing.
                    if(_isFacingRight) {
                        ChangeFacing();
                    }
                    _direct = Directs.Left;
                    Coll--;
                    _target = MapController.Instance.GetBlockByRowColl(Row, Coll);
                    ChangeAnimation();
                    return;
                }
                else if(_direct == Directs.Right && MapController.Instance.GetBlockByRowColl(Row, Coll+1).CheckCanMoveToThisCell()) {
                    if(!_isFacingRight) {
                        ChangeFacing();
                    }
                    _direct = Directs.Right;
                    Coll++;
                    _target = MapController.Instance.GetBlockByRowColl(Row, Coll);
                    ChangeAnimation();
                    return;
                }
            }
        }
        else {
            base.Update();
        }
        // Plans again only when close to the target and a cell perpendicular to the current
        // heading is free, so replanning happens at junctions and corners rather than every frame.
        if(Vector2.Distance(transform.position, _target.transform.position) < 0.02f && CheckCanDirect()) {
            FindPlayer();
        }
    }

    /// <summary>
    /// Runs A* from the monster's node to the player's node, reverses the result so the monster's
    /// own cell comes first, and maps each node to the block at the same row and column.
    /// </summary>
    public void FindPlayer() {
        Paths = new List<BlockScript>();
        List<AStarNode> paths = AStarPathFinding.Find(MapController.Instance.Nodes[Row, Coll], MapController.Instance.Nodes[GameController.Instance.Player.Row, GameController.Instance.Player.Coll]);
        paths.Reverse();
        foreach(AStarNode node in paths) {
            Paths.Add(GameController.Instance.Blocks[node.Row, node.Coll]);
        }
        _pathIndex = 1;
    }

    /// <summary>
    /// Editor-only drawing: a small sphere 0.25 units above each block of the current route.
    /// </summary>
    private void OnDrawGizmos() {
        if(Paths != null && Paths.Count > 0) {
            for(int i = 0; i < Paths.Count; i++) {
                Gizmos.color = myColor;
                Gizmos.DrawSphere(Paths[i].transform.position + new Vector3(0, 0.25f), 0.1f);
            }
        }
    }
}
