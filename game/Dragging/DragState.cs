/*
 * Runs one drag gesture. It follows the touch on the ground and places a ghost of the held object
 * in front of the camera. Each frame it decides whether that spot is Good, Bad or Special, and
 * when the drag ends it hands off to a move, vaporize or idle state. The constructor sets up the
 * drag point, a per-drag ghost material and a bounce-animation child. OnUpdate then runs a fixed
 * chain that stores the collision state in DragManager before the marker and shader colour read it
 * back. Objects the ghost overlaps are tinted with UnitHighlight and tracked in two lists, so a
 * highlight is removed once the object is no longer hit; OnExit clears these along with the
 * marker, connectors and bounce object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Dragging
{
    /// <summary>
    /// State active while an object is held; it leaves only through SwitchToState to a
    /// MoveToPosition, VaporizeState or IdleState.
    /// </summary>
    public class DragState : BaseState
    {
        /// Object that is currently being dragged
        public IDraggable draggedObject;

        /// Material of the ghost object being dragged
        public Material material;
        /// <summary>
        /// Last ground point hit by the touch; it keeps its old value when the ground lookup fails,
        /// so the ghost stays put instead of jumping.
        /// </summary>
        private Vector3 dragPos;
        /// <summary>
        /// Child of the dragged object whose animated local position and scale drive the ghost
        /// offset and size when AnimateGhost is set.
        /// </summary>
        private GameObject bounceAnim;
        /// <summary>
        /// Created on first use, and only when a totem item is dragged.
        /// </summary>
        private ConnectionDrawer connectionDrawer;
        private FlatLandCam flatLandCam;
        /// <summary>
        /// Objects highlighted so far; comparing it with CollidedGameObjects tells which highlights
        /// must be removed.
        /// </summary>
        private List<GameObject> oldCollidedGameObjects;
        private List<GameObject> CollidedGameObjects;
        /// <summary>
        /// Extra radius added to the capsule when looking for drop targets; a capsule radius of 0.5
        /// becomes 1.5 for that search.
        /// </summary>
        private float DropTargetHitExpansion = 1f;

        /// <summary>
        /// The dragged object must be assigned before SetDragPos and StartBounceAnim, because the
        /// ghost position and the animation choice both read it.
        /// </summary>
        public DragState(IDraggable draggable, Vector2 touchpos)
        {
            oldCollidedGameObjects = new List<GameObject>();
            CollidedGameObjects = new List<GameObject>();
            flatLandCam = Camera.main.GetComponent<FlatLandCam>();


            draggedObject = draggable;
            draggedObject.OnStart();
            SetDragPos(touchpos);
            Object.Destroy(material);
            // Each drag gets its own copy of the ghost material, so colouring it per frame leaves
            // the shared DragManager.GhostMaterial unchanged.
            material = Object.Instantiate(DragManager.GhostMaterial);
            StartBounceAnim(draggedObject.GameObject);
        }

        private float OffsetAmount
        {
            get { return DragManager.OffsetAmount; }
        } 

        private Vector2 TouchLocation
        {
            get { return DragManager.touchPos; }
        }

        /// <summary>
        /// Built in three steps: the offset point in front of the touch, dropped onto the ground by
        /// LandUtil.GetGroundPos, then shifted by the object's GhostOffset. Every read recomputes
        /// it, so the casts, bounds, marker and drop all use the current drag point.
        /// </summary>
        public override Vector3 GhostPosition
        {
            get {
                Vector3 ghostPositionAtCursorUngrounded = GetUngroundedGhostPosition();
                Vector3 ghostPositionOnGround = LandUtil.GetGroundPos(ghostPositionAtCursorUngrounded);
                Vector3 ghostPositionAdjusted = ghostPositionOnGround + DraggedObject.GhostOffset;
                return ghostPositionAdjusted;
            }
        }

        /// <summary>
        /// The animated scale is used only when AnimateGhost is set; otherwise the scale starts at
        /// one. Either way it is multiplied by the zoom-based factor.
        /// </summary>
        public override Vector3 GhostScale
        {
            get {
                Vector3 scale =
                    draggedObject.AnimateGhost
                        ? bounceAnim.transform.localScale
                        : Vector3.one;

                scale *= CameraZoomScale;

                return scale;
            }
        }

        public override IDraggable DraggedObject
        {
            get { return draggedObject; }
        }

        /// <summary>
        /// Editor view of the collision volume at the ghost: the bounds box and both capsule end
        /// spheres.
        /// </summary>
        public override void OnDrawGizmos()
        {
            var bounds = GetCollisionBounds();
            Gizmos.DrawWireCube(bounds.center,bounds.size);
            Vector3 min, max;
            float radius = GetCollisionCapsule(out min, out max);

            Gizmos.DrawSphere(min, radius);
            Gizmos.DrawSphere(max, radius);
        }

        /// <summary>
        /// The offset is the bounce animation's local position, or Vector3.forward when not
        /// animated, stretched by OffsetAmount. It is then turned to the camera's flat facing: a
        /// max angle of 2π lets any rotation complete, and a magnitude delta of 0 keeps the length.
        /// With forward and an OffsetAmount of 2, the ghost sits 2 units ahead of the touch along
        /// the camera's horizontal view.
        /// </summary>
        private Vector3 GetUngroundedGhostPosition()
        {
            Vector3 ghostPositionOffset =
                draggedObject.AnimateGhost
                    ? bounceAnim.transform.localPosition
                    : Vector3.forward;

            ghostPositionOffset *= OffsetAmount; // increase offset

            // rotate offset so it is in front of camera
            ghostPositionOffset = Vector3.RotateTowards(ghostPositionOffset, MathUtil.GetXZ(Camera.main.transform.forward),
                                                      2*Mathf.PI, 0f);

            // ghost post pre-ground-transform to be positioned exactly where our touch raycast (and drag position) hits the land
            return dragPos + ghostPositionOffset;
        }

        /// <summary>
        /// Parenting to the dragged object makes the animation's local position and scale relative
        /// to it. When the object is not animated, the animation is stopped and reset to zero
        /// offset and unit scale.
        /// </summary>
        private void StartBounceAnim(GameObject gameObject)
        {
            bounceAnim = Object.Instantiate(DragManager.dragBounceAnim);
            bounceAnim.transform.parent = gameObject.transform;
            bounceAnim.transform.localPosition = Vector3.zero;

            if (draggedObject.AnimateGhost)
            {
                bounceAnim.GetComponent<Animation>().Play();
            }
            else
            {
                bounceAnim.GetComponent<Animation>().Stop();
                bounceAnim.transform.localPosition = Vector3.zero;
                bounceAnim.transform.localScale = Vector3.one;

            }
        }

        private bool DraggedObjectIsFermion()
        {
            FermionBehaviour fermionBehaviour = draggedObject.GameObject.GetComponent<FermionBehaviour>();

            // Uses Unity's object-to-bool check, which is false when the component is absent.
            if (fermionBehaviour) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts as a tree only when the Poco is a PocoShrine that carries a PocoTreeFunction.
        /// </summary>
        private bool DraggedObjectIsTree()
        {
            PocoShrine poco = draggedObject.Poco as PocoShrine;
            if (poco != null) {
                return poco.GetFunction<PocoTreeFunction>() != null;
            }

            return false;
        }

        /// <summary>
        /// Reports DragEngaged to the quest system with the dragged Poco's descriptor, or an empty
        /// string when there is none. Then it picks a pickup sound: fermions get none, trees get
        /// PICKUP_TREE, other DraggablePoco objects get PICKUP, and any other draggable stays
        /// silent.
        /// </summary>
        public override void OnEnter()
        {
            QuestManager.Instance().SomethingHappened(
                BrasarixEvent.DragEngaged,
                DragManager.DraggedPoco == null ? string.Empty : DragManager.DraggedPoco.Descriptor,
                string.Empty,
                1);

            if (!DraggedObjectIsFermion())
            {
                if (DraggedObjectIsTree())
                {
                    AudioManager.Instance().Play2DAudioOnSourcePool("PICKUP_TREE", -1);
                }
                else if (draggedObject is DraggablePoco)
                {
                    AudioManager.Instance().Play2DAudioOnSourcePool("PICKUP", -1);
                }
            }
        }

        /// <summary>
        /// The order matters: the drag point is refreshed first so everything uses this frame's
        /// touch. The collision state is stored before the marker and shader colour, because both
        /// read it back through GetStateColor.
        /// </summary>
        public override void OnUpdate()
        {
            SetDragPos(TouchLocation);

            // check for dragging over a vaporize object
            DragManager.DragCollisionState = GetDragCollisionState();

            UpdateGhostMarker();

            DrawTotemConnectors();

            SetShaderColour();

            RenderGhost();

            MoveCameraToTouch();
        }

        /// <summary>
        /// Runs only for an inventory item whose definition is a TotemWeatherEventDefinitionData;
        /// it draws connections around the ghost using the totem's MetreRadius.
        /// </summary>
        private void DrawTotemConnectors()
        {
            if (!(draggedObject is DraggableInventory))
            {
                return;
            }

            var asInventory = (DraggableInventory)draggedObject;
            if (!(asInventory.Item.item is TotemWeatherEventDefinitionData))
            {
                return;
            }

            var totemDef = (TotemWeatherEventDefinitionData) asInventory.Item.item;
            if (connectionDrawer == null)
            {
                connectionDrawer = new ConnectionDrawer();
            }
            connectionDrawer.DrawMovementConnections(GhostPosition, totemDef.MetreRadius); 

        }

        /// <summary>
        /// Passing true empties the current list, so every object still highlighted loses its
        /// highlight.
        /// </summary>
        public override void OnExit()
        {
            ClearCollidedGameObjects(true);
            Object.Destroy(ghostGroundMarker); 
            if (connectionDrawer != null)
            {
                connectionDrawer.Clear();
            }

            Object.Destroy(bounceAnim);
        }

        /// <summary>
        /// If DragManager reports the drag is no longer engaged, the object is vaporized at the
        /// ghost position.
        /// </summary>
        public override void OnDrag()
        {
            if (!DragManager.DragEnagaged)
            {
                SwitchToState(new VaporizeState(draggedObject, GhostPosition));
            }
        }

        /// <summary>
        /// The drop succeeds only when the last stored state is not Bad and the drag is engaged.
        /// Inventory items move to the ghost (start and end both at the ghost), and only they
        /// receive onSuccess. Other objects that succeed either complete in place and go idle
        /// (awake fermions, meteor loot) or run OnSuccessfulDrag and travel from their current
        /// transform to the ghost. Every failure vaporizes at the ghost.
        /// </summary>
        public override void OnDragDone(Action onSuccess = null)
        {
            bool success = IsValidPos() && DragManager.DragEnagaged;

            if (!success)
            {
                AudioManager.Instance().Play2DAudioOnSourcePool("DENIED_PLACEMENT", -1);
            }

            if (draggedObject is DraggableInventory)
            {
                if (success)
                {
                    SwitchToState(new MoveToPosition(draggedObject, GhostPosition, GhostPosition, onSuccess));
                }
                else
                {
                    SwitchToState(new VaporizeState(draggedObject, GhostPosition));
                }
            }
            else
            {
                /* CUSTOM EXCEPTION SO YOU CAN FEED FERMIONS */
                FermionBehaviour fermionBehaviour = draggedObject.GameObject.GetComponent<FermionBehaviour>();
                MeteorLootBehaviour meteorLootBehaviour = draggedObject.GameObject.GetComponent<MeteorLootBehaviour>();
                if (success)
                {
                    // A fermion with isAsleepNoInteraction set skips this branch and goes through
                    // the meteor check and then the generic move.
                    if (fermionBehaviour && !fermionBehaviour.PocoFermion.isAsleepNoInteraction)
                    {
                        draggedObject.OnComplete(success, GhostPosition);
                        SwitchToState(new IdleState());
                    }else if (meteorLootBehaviour)
                    {
                        draggedObject.OnComplete(success, GhostPosition);
                        SwitchToState(new IdleState());
                    }
                    else
                    {
                        draggedObject.OnSuccessfulDrag();
                        SwitchToState(new MoveToPosition(draggedObject, draggedObject.GameObject.transform.position, GhostPosition, null));
                    }
                }
                else
                {
                    draggedObject.OnUnsuccessfulDrag();
                    SwitchToState(new VaporizeState(draggedObject, GhostPosition));
                }
            }
        }

        public override void OnDragCancel()
        {
            SwitchToState(new VaporizeState(draggedObject, GhostPosition));
        }

        private void MoveCameraToTouch() {
            DragManager.cam.TrackTouchLocation(TouchLocation);
        }

        private void RenderGhost() {
            DragManager.DrawGhostWithMaterial(material);
        }

        /// <summary>
        /// Maps the god-mode zoom factor from the 0..1 range onto the object's Min..Max scale
        /// adjustment. It then ramps that in over the first half second in the state: with an
        /// adjustment of 0.4, the factor is 1.08 at 0.2 s and stays at 1.2 from 0.5 s on.
        /// </summary>
        private float CameraZoomScale
        {
            get
            {
                float zoomLevel = this.flatLandCam.godModeZoomFactor;
                float scale = MathUtil.ScaleToRange(zoomLevel, 0f, 1f,
                    draggedObject.MinScaleAdjustment, draggedObject.MaxScaleAdjustment);
                return 1f+Mathf.Min(0.5f, TimeInState)*(scale); 
            }
        }

        /// <summary>
        /// The drag counts as too soon while it is not engaged; that colour takes priority over any
        /// collision state.
        /// </summary>
        public Color GetStateColor()
        {
            return GetStateColor(DragManager.DragCollisionState, !DragManager.DragEnagaged);
        }

        public static Color GetStateColor(DragCollisionState state, bool tooSoon)
        {
            if (tooSoon)
            {
                return DragManager.Instance.tooSoonColor;
            }


            switch (state)
            {
                case DragCollisionState.Good:
                    return DragManager.Instance.validLocation;
                case DragCollisionState.Bad:
                    return DragManager.Instance.invalidLocation;
                case DragCollisionState.Special:
                    return DragManager.Instance.validJobColor;
                default:
                    // Any value outside the three known states throws.
                    throw new ArgumentOutOfRangeException("state", state, null);
            }
        }

        ////// visual effect
        private void SetShaderColour()
        {
            SetShaderColour(GetStateColor());
        }
        private void SetShaderColour(Color color)
        {
            material.SetColor(DragManager.SHADER_COLOR, color);
        }

        /// <summary>
        /// Keeps the previous drag point when the touch does not hit ground.
        /// </summary>
        private void SetDragPos(Vector2 touchPos)
        {
            Vector3 pos;
            bool success = LandUtil.GetGroundPosFromTouch(touchPos, out pos);
            if (success)
            {
                dragPos = pos;
            }    
        }

        /// <summary>
        /// IsValidPos treats both Good and Special as droppable; only Bad refuses the drop.
        /// </summary>
        public enum DragCollisionState
        {
            Good,
            Bad,
            Special
        }

        /// <summary>
        /// Created lazily by UpdateGhostMarker and destroyed in OnExit.
        /// </summary>
        private GameObject ghostGroundMarker;
        
        /// <summary>
        /// Checks in a fixed priority: a special drop location gives Special; a non-ground-placable
        /// object gives Bad; the debug switch gives Good; hitting other colliders gives Bad; an
        /// entangled ghost gives Good; a sludge-allowed object gives Special, or Bad for a fermion
        /// with no matching harvester; anything else gives Bad. Fermion drop-target highlighting
        /// runs before all of these, so targets light up even when the result is Bad.
        /// </summary>
        public DragCollisionState GetDragCollisionState()
        {
            /* CUSTOM EXCEPTION SO YOU CAN FEED FERMIONS */
            FermionBehaviour fermionBehaviour = null;
            // Hits at the exact collision radius decide blocking; the widened set below is used
            // only for drop-target highlighting.
            RaycastHit[] hits = GetCollisionHits(0f);

            // increase the radii of the hits to account for the radius highlighting trick
            RaycastHit[] dropTargetHits = GetCollisionHits(DropTargetHitExpansion);
            bool allowedInSudge = false;
            if (draggedObject is DraggablePoco)
            {
                DraggablePoco dragPoco = (DraggablePoco)draggedObject;
                allowedInSudge = dragPoco.AllowedInSudge;

                fermionBehaviour = dragPoco.GameObject.GetComponent<FermionBehaviour>();
                if (fermionBehaviour)
                {

                    fermionBehaviour.CheckForDropTargetsToHighlight(dropTargetHits);

                    if (DragManager.DebugTurnOffCollisions)
                        fermionBehaviour.ValidTargetLocation = true;
                }
                    
            }

            if (DragManager.ValidSpecialDropLocation)
                return DragCollisionState.Special;

            if (!draggedObject.GroundPlacable)
            {
                return DragCollisionState.Bad;
            }

            if (DragManager.DebugTurnOffCollisions)
            {
                return DragCollisionState.Good;
            }

            // The current list is rebuilt from scratch. Every hit in the array is tinted with the
            // Bad colour and fed to AddToOldCollidedGameObjects, which removes highlights from
            // objects dropped since earlier frames.
            if (IsColliderCollision(hits))
            {
                CollidedGameObjects.Clear();
                for (var i = 0; i < hits.Length; i++)
                {
                    UnitHighlight highlight = UnitHighlight.AddToObject(hits[i].transform.gameObject);
                    highlight.SetColor(GetStateColor(DragCollisionState.Bad, false));
                    CollidedGameObjects.Add(highlight.gameObject);
                    AddToOldCollidedGameObjects(highlight.gameObject);
                }
                return DragCollisionState.Bad;
            }

            // Entanglement is tested at the grounded ghost position, not at the raw touch point.
            bool entangled = EntanglementField.Instance().IsEntangled(GhostPosition);

            // if entangled, the position is good
            if (entangled)
            {
                ClearCollidedGameObjects(true);
                return DragCollisionState.Good;
            }


            if (!entangled)
            {
                // the only time you can drop something outside field is if it's allowed to be dropped in sludge
                if (allowedInSudge)
                {
                    // see if we're going to be dropping something on a weather harvester
                    DragCollisionState stateWhenOutsideField = DragCollisionState.Special;

                    // if this is a fermion, check whether a harvester of its type exists
                    if (fermionBehaviour)
                    {
                        // The first harvester whose HarvestType equals the fermion's default skill
                        // is enough. If no harvester matches, dropping outside the field becomes
                        // Bad.
                        List<PocoShrine> harvesters = PocoManager.Instance().GetPocoShrinesWithFunction<PocoWeatherHarvester>();

                        PocoWeatherHarvester slotWeFoundToHarvest = null;
                        for (int i = 0; i < harvesters.Count; i++)
                        {
                            PocoWeatherHarvester currentHarvesterToCheck = harvesters[i].GetFunction<PocoWeatherHarvester>();
                            if (currentHarvesterToCheck.HarvestType == fermionBehaviour.FermionDef.defaultSkill)
                            {
                                slotWeFoundToHarvest = currentHarvesterToCheck;
                                break;
                            }
                        }

                        if (slotWeFoundToHarvest == null)
                        {
                            stateWhenOutsideField = DragCollisionState.Bad;
                        }
                    }

                    // Outcomes other than a collision clear all highlights, so tints from earlier
                    // frames do not linger.
                    ClearCollidedGameObjects(true);
                    return stateWhenOutsideField;
                }
            }

            ClearCollidedGameObjects(true);
            return DragCollisionState.Bad;
        }

        /// <summary>
        /// Called per hit while CollidedGameObjects is still being filled. For a new object, it
        /// clears highlights on every old object not yet re-hit this frame. Example: A and B were
        /// lit; this frame hits A then C. A is already known; adding C removes B's highlight, and
        /// the old list becomes A and C.
        /// </summary>
        private void AddToOldCollidedGameObjects(GameObject go)
        {
            bool alreadyInOldList = false;
            for (int i = 0; i < oldCollidedGameObjects.Count; i++)
            {
                if (oldCollidedGameObjects[i] == go)
                {
                    alreadyInOldList = true;
                }
            }
            if (!alreadyInOldList)
            {
                oldCollidedGameObjects.Add(go);
                ClearCollidedGameObjects(false);
            }
        }

        /// <summary>
        /// With removeAll the current list is emptied first, so every old object loses its
        /// highlight and the old list ends empty.
        /// </summary>
        private void ClearCollidedGameObjects(bool removeAll = false)
        {
            if (removeAll)
            {
                CollidedGameObjects.Clear();
            }

            for (int i = 0; i < oldCollidedGameObjects.Count; i++)
            {
                bool stillCollided = false;
                for (int j = 0; j < CollidedGameObjects.Count; j++)
                {
                    if (oldCollidedGameObjects[i] == CollidedGameObjects[j])
                    {
                        stillCollided = true;
                        break;
                    }
                }

                if (!stillCollided)
                {
                    UnitHighlight.RemoveFromObject(oldCollidedGameObjects[i]);
                }
            }

            // A copy is stored so that later clearing the current list does not also empty the old
            // one.
            oldCollidedGameObjects = new List<GameObject>(CollidedGameObjects);
        }

        /// <summary>
        /// Reads the state stored by the last OnUpdate rather than recomputing it.
        /// </summary>
        public bool IsValidPos()
        {
            return DragManager.DragCollisionState != DragCollisionState.Bad;
        }

        private bool IsColliderCollision(RaycastHit[] hits)
        {
            return hits.Length > 0 && !HitOnlyOurselves(hits);
        }

        /// <summary>
        /// True only for exactly one hit on the dragged object itself; two hits count as a
        /// collision even if both belong to it.
        /// </summary>
        private bool HitOnlyOurselves(RaycastHit[] hits)
        {
            // hit only ourselves
            if (hits.Length == 1 && IsSameObject(hits[0]))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A hit counts as self when it is the main collider or shares any collider with it under a
        /// common parent.
        /// </summary>
        private bool IsSameObject(RaycastHit hit)
        {
            // main object
            Collider thisCollider = GetCollider();

            // exact same
            if (hit.collider == thisCollider)
            {
                return true;
            }

            // or share a parent
            Collider[] siblings = GetSiblingColliders(thisCollider);
            Collider[] hitsSiblings = GetSiblingColliders(hit.collider);

            var matchingSiblings = ArrayUtil.ToList(siblings.Intersect(hitsSiblings));

            return matchingSiblings.Count > 0;
        }

        private static Collider[] GetSiblingColliders(Collider thisCollider)
        {
            // Falls back to the collider's own transform when it has no parent; the returned set
            // includes the collider itself.
            var parentObject = thisCollider.gameObject.transform.parent ?? thisCollider.gameObject.transform;
            return parentObject.GetComponentsInChildren<Collider>();
        }

        // return object that touches the specified position
        private RaycastHit[] GetCollisionHits(float radiusIncrease)
        {
            Vector3 min, max;
            float radius = GetCollisionCapsule(out min, out max);
            radius += radiusIncrease;

            return Physics.CapsuleCastAll(min, max, radius, Vector3.up, 0f, CollisionLayer);
        }

        /// <summary>
        /// Uses only the first CapsuleCollider found, with radius and height scaled by the
        /// transform's Y scale. The end centres are height/2 − radius above and below. Example:
        /// radius 0.5, height 3 and scale 2 give radius 1 and height 6, with end centres 2 below
        /// and 2 above. Without capsules, it uses the bounds: the radius is the larger of the X and
        /// Z extents, and the ends sit at centre ± the Y extent.
        /// </summary>
        public float GetCollisionCapsule(out Vector3 capMin, out Vector3 capMax)
        {
            var capsules = draggedObject.GameObject.GetComponentsInChildren<CapsuleCollider>();
            foreach (var capsule in capsules)
            {
                float radius = capsule.radius;
                float height = capsule.height;

                // magical hack
                radius *= capsule.transform.lossyScale.y;
                height *= capsule.transform.lossyScale.y;

                // cap positions
                var origin = capsule.center + GhostPosition;
                var half = (height*0.5f - radius)*Vector3.up;
                capMin = origin - half;
                capMax = origin + half;

                return radius;
            }

            // no capsules, use bounds instead
            var local = GetCollisionBounds();
            var completeRadius = Mathf.Max(local.extents.x, local.extents.z);
            capMin = local.center - local.extents.y*Vector3.up;
            capMax = local.center + local.extents.y*Vector3.up;
            return completeRadius;
        }

        public int CollisionLayer
        {
            // Combines the default and draggable-object layer masks.
            get { return Constants.LAYERMASK_DEFAULT | Constants.LAYERMASK_DRAGGABLEOBJECT; }
        }

        // object bounds centred on the ghost position
        public Bounds GetCollisionBounds()
        {
            return GetCollisionBounds(draggedObject.GameObject, GhostPosition);
        }

        // object bounds centred on the given position
        private static Bounds GetCollisionBounds(GameObject gameobject, Vector3 pos)
        {
            Collider collider = GetCollider(gameobject);
            Bounds bounds = collider.bounds;
            bounds.center = pos;
            return bounds;
        }

        private Collider GetCollider()
        {
            return GetCollider(draggedObject.GameObject);
        }

        /// <summary>
        /// Picks the first child collider on the draggable-object layer. If none exists, it logs a
        /// warning, adds a CapsuleCollider and moves the object to that layer, so later calls find
        /// that collider.
        /// </summary>
        private static Collider GetCollider(GameObject gameobject)
        {
            Collider[] colliders = gameobject.GetComponentsInChildren<Collider>();
            foreach (var col in colliders)
            {
                if (col.gameObject.layer == Constants.LAYERID_DRAGGABLEOBJECT)
                {
                    return col;
                }
            }

            Debug.LogWarning("TEMP: no collider on so creating stand-in:" + gameobject.name);
            return CreateTempCapsuleCollider(gameobject);
        }
        private static Collider CreateTempCapsuleCollider(GameObject gameobject)
        {
            var collider = gameobject.AddComponent<CapsuleCollider>();
            gameobject.layer = Constants.LAYERID_DRAGGABLEOBJECT;
            return collider;
        }
        
        /// <summary>
        /// The marker is built once, with its highlight radius taken from the collision capsule at
        /// creation time. After that it is only moved to the ghost and recoloured each frame.
        /// </summary>
        private void UpdateGhostMarker()
        {
            if (DragManager.DrawGhostMarker)
            {
                if (ghostGroundMarker == null)
                {
                    ghostGroundMarker = new GameObject("dragmarker");

                    GameObject ghost;
                    ghost = Object.Instantiate(DragManager.ghostGroundMarkerPrefab);
                    ghost.transform.parent = ghostGroundMarker.transform; // * hack *

                    Vector3 min, max;
                    float radius = GetCollisionCapsule(out min, out max);
                    ghost.GetComponent<UnitHighlight>().SetRadius(radius);
                }
                ghostGroundMarker.transform.position = GhostPosition;
                var highlight = ghostGroundMarker.GetComponentInSelfOrChildren<UnitHighlight>();
                highlight.SetColor(GetStateColor());
            }
        }
    }
}
