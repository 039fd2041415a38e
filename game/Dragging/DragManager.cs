/*
 * Coordinates dragging of scene objects and inventory items by forwarding input events to a drag
 * state machine, and renders a ghost copy of the dragged object. Start, move and end calls wrap
 * their target in an IDraggable adapter (DraggablePoco or DraggableInventory) and pass it to the
 * machine's current state, which supplies the dragged object, ghost position and scale. Update
 * ticks the machine first and then moves the ghost, so the ghost follows the state's latest
 * values. Ending or cancelling a drag first cleans up any inventory item and destroys its target
 * ghost, then notifies the state.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;

namespace Dragging
{
    public class DragManager : MonoBehaviour
    {
        public const string SHADER_COLOR = "_GhostColour";
        public DragParams dragParams;

        public GameObject dragBounceAnim;
        public Material GhostMaterial;
        public GameObject vaporizePrefab;

        public Color validJobColor;
        public Color validLocation;
        public Color invalidLocation;
        public Color tooSoonColor;

        public GameObject ghostGroundMarkerPrefab;
        
        public bool DebugTurnOffCollisions = false;
        public bool DrawGhostAsOverlay;
        public bool DrawGhostMarker;

        private GameObject GhostGameObject;

        public FlatLandCam cam { get; private set; }
        private static DragManager mInstance;
        public DragStateMachine fsm;
        [HideInInspector]
        public Vector2 touchPos;

        public DragState.DragCollisionState DragCollisionState;

        public bool ValidSpecialDropLocation { get; set; }
        /// <summary>
        /// Matches DragState or any subclass, unlike InDragState, which requires the exact
        /// DragState type.
        /// </summary>
        public bool DragEnagaged
        {
            get { return fsm.CurrentState is DragState; }
        }

        public float OffsetAmount
        {
            get { return dragParams.OffsetAmount; }
        }

        public static DragManager Instance
        {
            // The first access searches the scene and caches the result until that manager is destroyed.
            get { return mInstance ? mInstance : (mInstance = FindObjectOfType<DragManager>()); }
        }

        public InventoryItemButtonInfo ActiveInventoryItem { get; private set; }

        /// <summary>
        /// A new item first clears the previous item's drag and cancels the running drag, so one
        /// inventory item is active at a time. Passing null just ends the current one.
        /// </summary>
        public void SetActiveInventoryItem(InventoryItemButtonInfo button)
        {
            if (ActiveInventoryItem != null)
            {
                ActiveInventoryItem.ClearDrag();
                CancelDrag();
            }
            
            this.ActiveInventoryItem = button;
                       
        }

        /// <summary>
        /// Every property that reads fsm.CurrentState relies on the machine existing, so it is
        /// created here, before Start, Update or any drag call.
        /// </summary>
        public void Awake()
        {
            fsm = new DragStateMachine();
        }

        void Start()
        {
            cam = FlatLandCam.Instance;
        }

        /// <summary>
        /// Can be null when no drag is running, which DraggedPoco guards against.
        /// </summary>
        public IDraggable DraggedObject
        {
            get { return fsm.CurrentState.DraggedObject; }
        }

        public IPoco DraggedPoco
        {
            get
            {
                if (DraggedObject == null)
                {
                    return null;
                }
                return DraggedObject.Poco;
            }
        }

        public bool InDragState
        {
            get { return fsm.CurrentState.GetType() == typeof(DragState); }
        }

        public Vector3 GhostPosition
        {
            get { return fsm.CurrentState.GhostPosition; }
        }

        public Vector3 GhostScale
        {
            get { return fsm.CurrentState.GhostScale; }
        }

        /// <summary>
        /// Unity normalises the Ray direction, so distances along it are in world units from the
        /// camera toward the ghost.
        /// </summary>
        public Ray GetDragRay(Camera c)
        {
            return new Ray(c.transform.position,GhostPosition - c.transform.position);
        }

        void OnDrawGizmos ()
        {
           
            if (fsm!=null && fsm.CurrentState!=null) 
            {
                fsm.CurrentState.OnDrawGizmos();
            }
        }

        public void OnStart(IPoco poco, Vector2 touchPos_)
        {
            // Drags of locked descriptors are ignored silently, and touchPos keeps its old value.
            if (!QuestLocks.Unlocked(QuestLocks.LockType.Drag, poco.Descriptor))
            {
                return;
            }
                
            touchPos = touchPos_;
            fsm.CurrentState.OnDragStart(new DraggablePoco(poco), this.touchPos);
        }

        public void OnEnd()
        {
            StopDragging();
        }

        /// <summary>
        /// If a drag is engaged or an inventory item is moving, the state gets a fresh start at the
        /// new position. Otherwise only a moved touch ends things: a poco touched at (10,10) and
        /// reported again at (12,10) stops dragging, while a repeat at (10,10) keeps waiting.
        /// </summary>
        private void OnDrag(IDraggable draggable, Vector2 touchPos_)
        {
            HideTargetGhost();
            if (this.DragEnagaged || draggable is DraggableInventory)
            {
                touchPos = touchPos_;
                fsm.CurrentState.OnDragStart(draggable, this.touchPos);
            }
            else if (this.touchPos != touchPos_)
            {
                StopDragging();
            }
        }

        public void OnDrag(UIManager.InventoryItemOnYou item)
        {
            OnDrag(new DraggableInventory(item), item.touchPos);
        }

        public void OnDrag(IPoco poco, Vector2 touchPos_)
        {
            OnDrag(new DraggablePoco(poco), touchPos_);
        }

        /// <summary>
        /// Routes the final touch position through OnDrag so the state sees it before the drop is
        /// resolved.
        /// </summary>
        public void OnDragDone(UIManager.InventoryItemOnYou item, Action onSuccess = null)
        {
            OnDrag(item);
            StopDragging(onSuccess);
        }

        public void OnDragDone(Action onSuccess = null)
        {
            StopDragging(onSuccess);
        }
        
        void StopDragging(Action onSuccess = null)
        {
            // Cleanup runs before OnDragDone because it reads DraggedObject from the current
            // state, which the state's OnDragDone may change.
            Cleanup();
            fsm.CurrentState.OnDragDone(onSuccess);
            
        }

        public void CancelDrag()
        {
            Cleanup();
            fsm.CurrentState.OnDragCancel();
        }

        /// <summary>
        /// Only inventory drags own extra resources; pocos need nothing here.
        /// </summary>
        void Cleanup()
        {
            DraggableInventory item = this.DraggedObject as DraggableInventory;
            if (item != null)
            {
                item.Item.item.Cleanup();                
            }
            DestroyTargetGhost();
        }

        public void DrawTargetGhost(Transform transform)
        {
            DrawTargetGhost(transform.position, transform.rotation);
        }

        /// <summary>
        /// Target ghosts exist only for inventory drags; for other drags these calls do nothing.
        /// </summary>
        public void DrawTargetGhost(Vector3 pos, Quaternion rot)
        {
            DraggableInventory item = this.DraggedObject as DraggableInventory;
            if (item != null)
            {
                item.DrawTargetGhost(pos, rot);
            }
        }

        public void HideTargetGhost()
        {
            DraggableInventory item = this.DraggedObject as DraggableInventory;
            if (item != null)
            {
                item.HideTargetGhost();
            }
        }

        void DestroyTargetGhost()
        {
            DraggableInventory item = this.DraggedObject as DraggableInventory;
            if (item != null)
            {
                // Unity's Destroy is deferred to the end of the frame.
                Destroy(item.targetGhost);
            }            
        }

        public void Update()
        {
            fsm.Update();
            UpdateGhostRendering();
        }

        private void UpdateGhostRendering()
        {
            // Runs after fsm.Update, so the ghost shows this frame's position and scale.
            if (GhostGameObject)
            {
                GhostGameObject.transform.localScale = GhostScale;
                GhostGameObject.transform.position = GhostPosition;
            }
        }

        /// <summary>
        /// Builds the ghost on first call: the dragPrefab with its colliders removed, or else a
        /// copy of the object's renderable parts. Later calls only swap the material. DraggedObject
        /// must be non-null on the first call.
        /// </summary>
        public void DrawGhostWithMaterial(Material material)
        {
            if (GhostGameObject == null)
            {
				var draggable = DraggedObject.GameObject.GetComponent<DraggableObject> ();
				if (draggable != null && draggable.dragPrefab != null) {
					GhostGameObject = Object.Instantiate (draggable.dragPrefab);
					GhostGameObject.ForEachComponent<Collider> (Object.Destroy, false);
                }
                else {
                    GhostGameObject = DraggedObject.GameObject.InstantiateWithRenderableComponents();
                }
                // The copy is wrapped in a new parent so that the position and scale written each
                // frame go to the wrapper, while the child keeps the dragged object's local
                // rotation.
                GameObject ghostObject = new GameObject("Ghost");
                GhostGameObject.transform.parent = ghostObject.transform;
                GhostGameObject.transform.localRotation = DraggedObject.GameObject.transform.localRotation;
                GhostGameObject.transform.localPosition = Vector3.zero;
                
                // From here on the field refers to the wrapper, not the instantiated copy.
                GhostGameObject = ghostObject;
                if (DrawGhostAsOverlay || DraggedObject.DrawAsOverlay)
                {
                    GhostGameObject.ForEachComponent<Renderer>(r => r.gameObject.layer = Constants.LAYERID_OVERLAY, false);
                    
                }
            }
            
            // A null material leaves the renderers' current materials in place.
            if (material)
            {
                GhostGameObject.ForEachComponent<Renderer>(r =>
                                                           {
                                                               // Renderers whose parent has an EasyDecal in itself
                                                               // or its children keep their own material.
                                                               GameObject renderableParent = r.transform.parent.gameObject;
                                                               if (renderableParent.GetComponentInSelfOrChildren<ch.sycoforge.Decal.EasyDecal>(false))
                                                                   return;
                                                               r.material = material;
                                                           }, false);
                
            }
        }

        /// <summary>
        /// Destroying the wrapper removes the copy with it. Nulling the field lets the next
        /// DrawGhostWithMaterial rebuild the ghost.
        /// </summary>
        public void StopDrawingGhost()
        {
            if (GhostGameObject)
            {
                Destroy(GhostGameObject);
                GhostGameObject = null;
            }
        }

        /// <summary>
        /// Tuning values set in the inspector. The Range attributes only limit the inspector
        /// sliders, not values set from code.
        /// </summary>
        [Serializable]
        public class DragParams
        {

            [Range(0f, 20f)]
            public float OffsetAmount = 1;

            [Range(0f, 1f)]
            public float ShootBackTime = 0.3f;
            [Range(0f, 1f)]
            public float MoveToPositionTime = 0.3f;
            [Range(0f, 1f)]
            public float FallTime = 1f;
            [Range(0f, 1f)]
            public float TimeBeforePanCancel = 0.2f;
            [Range(0f, 5)]
            public float IconOffsetYInCm = 0.5f;
        }
        
        /// <summary>
        /// Calls, including building the argument string, are removed unless DRAG_MANAGER_DEBUG is
        /// defined.
        /// </summary>
        [Conditional("DRAG_MANAGER_DEBUG")]
        public static void Log(string s)
        {
            Debug.Log("#Drag#" + s);
        }


    }
}
