/*
 * Runs a fermion's job at a shrine. It finds the shrine by id, plans a route to a work spot, walks
 * that route point by point in OnUpdate, then stands idle with the gather animation. The state
 * pops itself once the shrine can no longer be found. OnEnter and OnReEnter both resolve the
 * shrine and plan the route; PlanRoute claims one end point of the shrine's MultipleWaypointPath,
 * and OnExit hands it back. Only the shrine id and the claimed end-point index are saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fermion {

  /// <summary>
  /// Working for a shrine. The fermion walks to its work spot (along one of the shrine's waypoint
  /// paths when the shrine has a free one, which it holds meanwhile; else straight to the shrine's
  /// side) and works there until the job is cancelled or the shrine is gone.
  /// </summary>
  public class DOJOB : FermionState {

    /// <summary>
    /// Resolved lazily from shrineId by FindShrine; a state rebuilt from storage starts with this
    /// null.
    /// </summary>
    private PocoShrine shrine;
    private Guid shrineId;
    /// <summary>
    /// Set only after an end point has been claimed, so non-null means endPointIndex is held and
    /// OnExit must give it back.
    /// </summary>
    private MultipleWaypointPath paths;
    private int endPointIndex = -1;
    private List<Vector3> route;
    /// <summary>
    /// Index into route of the next point to reach; PlanRoute always leaves route with at least one
    /// point.
    /// </summary>
    private int routeIndex;
    private bool working;

    public DOJOB(PocoShrine shrine) : base() {
      this.shrine = shrine;
      shrineId = shrine.Id;
    }

    public DOJOB(StorageObject stateObject) : base() {
      Guid.TryParse(stateObject.stateInfo, out shrineId);
      endPointIndex = stateObject.endPointIndex;
    }

    public override void OnEnter() {
      if (FindShrine()) {
        PlanRoute();
      }
    }

    /// <summary>
    /// Coming back to the job (after a teleport, say) the fermion walks to its spot again.
    /// </summary>
    public override void OnReEnter() {
      // paths is still set on re-entry, so the claim block in PlanRoute is skipped and only the
      // route from the new position is recomputed.
      if (FindShrine()) {
        PlanRoute();
      }
    }

    public override void OnShow() {
      if (working && FermionBehaviour) {
        FermionBehaviour.SetAnimTrigger(Constants.ANIMPARAM_GATHERQUANTA);
      }
    }

    private bool FindShrine() {
      if (shrine == null) {
        PocoManager manager = PocoManager.Instance();
        shrine = manager ? manager.GetPocoById(shrineId) as PocoShrine : null;
      }
      if (shrine != null) {
        PocoFermion.ShrineTarget = shrine.ShrineBehaviour;
      }
      return shrine != null;
    }

    private void PlanRoute() {
      working = false;
      routeIndex = 0;
      Vector3 from = PocoFermion.Position;

      GameObject shrineObject = shrine.GameObject;
      MultipleWaypointPath shrinePaths = shrineObject ? shrineObject.GetComponentInChildren<MultipleWaypointPath>() : null;
      if (paths == null && shrinePaths != null) {
        int index = 0;
        // A saved index is reused only while it is in range and free; otherwise GetIndex chooses
        // one. A false result claims nothing and the fermion goes beside the shrine.
        if (endPointIndex >= 0 && endPointIndex < shrinePaths.Count && shrinePaths.GetData(endPointIndex).isAvailable()) {
          index = endPointIndex;
        } else if (!shrinePaths.GetIndex(ref index)) {
          index = -1;
        }
        if (index >= 0) {
          shrinePaths.SetUnavailable(index, PocoFermion);
          paths = shrinePaths;
          endPointIndex = index;
        }
      }

      if (paths != null && paths.GetData(endPointIndex).path != null) {
        route = paths.GetData(endPointIndex).path.FindBestEntangledPath(from);
      } else {
        route = new List<Vector3>();
      }
      // Keeps the route non-empty, so OnUpdate always has a target, even with no claim or a path
      // that finds no points.
      if (route.Count == 0) {
        route.Add(SpotBesideShrine(from));
      }
    }

    /// <summary>
    /// On the shrine's rim on the fermion's side, half a unit out from its collider.
    /// </summary>
    private Vector3 SpotBesideShrine(Vector3 from) {
      Vector3 centre = shrine.Position;
      Vector3 dir = new Vector3(from.x - centre.x, 0f, from.z - centre.z);
      // A fermion within 0.01 units of the centre horizontally (squared length 0.0001) has no
      // usable direction, so it uses the back side.
      dir = dir.sqrMagnitude > 0.0001f ? dir.normalized : Vector3.back;

      float radius = 1f;
      GameObject shrineObject = shrine.GameObject;
      Collider col = shrineObject ? shrineObject.GetComponentInChildren<Collider>() : null;
      if (col) {
        radius = Mathf.Max(col.bounds.extents.x, col.bounds.extents.z);
      }
      // Example: shrine at (0,0,0), fermion at (3,5,4), collider extents x 2 and z 1.5 give dir
      // (0.6,0,0.8), radius 2 and spot (1.5,0,2); the height stays the shrine's.
      return centre + dir * (radius + 0.5f);
    }

    public override void OnUpdate() {
      // Leaves the job as soon as the shrine cannot be resolved or the manager no longer lists its
      // id; with no manager it counts as still there.
      if (!FindShrine() || !ShrineStillThere()) {
        PocoFermion.PopState();
        return;
      }

      if (working) {
        WalkType = global::PocoFermion.WalkType.WalkTypeIdle;
        return;
      }

      StickToGround();
      WalkType = global::PocoFermion.WalkType.WalkTypeWalk;
      // Each time MoveTowards reports arrival, the next point becomes the target; passing the last
      // one starts work.
      if (PocoFermion.MoveTowards(route[routeIndex], fermionDef.wanderSpeed, Time.deltaTime)) {
        routeIndex++;
        if (routeIndex >= route.Count) {
          StartWork();
        }
      }
    }

    private bool ShrineStillThere() {
      PocoManager manager = PocoManager.Instance();
      return !manager || manager.GetPocoById(shrine.Id) != null;
    }

    private void StartWork() {
      working = true;
      WalkType = global::PocoFermion.WalkType.WalkTypeIdle;
      // Settles at the spot: the terrain chunk there takes the fermion, and the world is saved.
      PocoFermion.OnMove(PocoFermion.Position);
      if (FermionBehaviour) {
        Vector3 toShrine = shrine.Position - FermionBehaviour.transform.position;
        toShrine.y = 0f;
        if (toShrine.sqrMagnitude > 0.0001f) {
          FermionBehaviour.transform.rotation = Quaternion.LookRotation(toShrine);
        }
        FermionBehaviour.SetAnimTrigger(Constants.ANIMPARAM_GATHERQUANTA);
      }
    }

    public override void OnExit() {
      // Gives the end point back so another fermion can claim it; clearing paths keeps a second
      // exit from releasing it again.
      if (paths != null && endPointIndex >= 0) {
        paths.SetAvailable(endPointIndex);
      }
      paths = null;
      working = false;
      PocoFermion.ShrineTarget = null;
    }

    public override StorageObject ToStorageObject() {
      StorageObject stateObject = base.ToStorageObject();
      stateObject.stateInfo = shrineId.ToString();
      stateObject.endPointIndex = endPointIndex;
      return stateObject;
    }

    private string ShrineName {
      get { return shrine != null && shrine.Data != null && !string.IsNullOrEmpty(shrine.Data.niceName) ? shrine.Data.niceName : "the shrine"; }
    }

    public override string DebugString {
      get { return "<color=yellow>DOJOB</color> " + (working ? "working" : "walking"); }
    }

    public override string UIString {
      get { return working ? "<color=white>Working at " + ShrineName + "</color>" : "<color=white>Going to " + ShrineName + "</color>"; }
    }

    public override string UIStringShort {
      get { return working ? "Working" : "Walking"; }
    }
  }
}
