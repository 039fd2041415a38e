using UnityEngine;
using Object = UnityEngine.Object;

namespace Dragging
{
    /// <summary>
    /// An inventory item pulled out of the hub into the world. While it is carried a stand-in
    /// object, named after the item, gives the ghost its size; the item itself is created by the
    /// drop target's success action (GroundPlaneTouchHandler).
    /// </summary>
    public class DraggableInventory : IDraggable
    {
        /// <summary>
        /// Radius and height of the stand-in's collider, which sizes the drop checks.
        /// </summary>
        private const float StandInRadius = 0.5f;
        private const float StandInHeight = 1f;

        private GameObject standIn;

        /// <summary>
        /// A copy of the ghost shown at a drop target (DrawTargetGhost); null until drawn.
        /// </summary>
        public GameObject targetGhost;

        public DraggableInventory(UIManager.InventoryItemOnYou item)
        {
            Item = item;
        }

        public UIManager.InventoryItemOnYou Item { get; private set; }

        public IPoco Poco
        {
            get { return null; }
        }

        public GameObject GameObject
        {
            get
            {
                if (standIn == null)
                {
                    standIn = CreateStandIn();
                }
                return standIn;
            }
        }

        public Vector3 GhostOffset
        {
            get { return Vector3.zero; }
        }

        public bool AnimateGhost
        {
            get { return true; }
        }

        public bool DrawAsOverlay
        {
            get { return false; }
        }

        public bool GroundPlacable
        {
            get { return Item.item.GroundPlacable; }
        }

        public float MinScaleAdjustment
        {
            get { return 0f; }
        }

        public float MaxScaleAdjustment
        {
            get { return 0.5f; }
        }

        private GameObject CreateStandIn()
        {
            GameObject go = new GameObject("Dragged " + Item.item.name);
            go.layer = Constants.LAYERID_DRAGGABLEOBJECT;
            CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
            capsule.radius = StandInRadius;
            capsule.height = StandInHeight;
            capsule.center = new Vector3(0f, StandInHeight * 0.5f, 0f);
            // The collider only sizes the ghost; disabled, nothing in the world hits it.
            capsule.enabled = false;
            return go;
        }

        public void OnStart()
        {
            DragManager.Log("drag start " + Item.item.name);
            if (standIn == null)
            {
                standIn = CreateStandIn();
            }
        }

        public void OnComplete(bool success, Vector3 position)
        {
            DragManager.Log("drag of " + Item.item.name + (success ? " landed at " + position : " failed"));
            if (targetGhost)
            {
                Object.Destroy(targetGhost);
                targetGhost = null;
            }
            if (standIn)
            {
                Object.Destroy(standIn);
                standIn = null;
            }
        }

        public void OnSuccessfulDrag()
        {
        }

        public void OnUnsuccessfulDrag()
        {
        }

        /// <summary>
        /// Shows a copy of the dragged item at a drop target, made on first use and moved after.
        /// </summary>
        public void DrawTargetGhost(Vector3 pos, Quaternion rot)
        {
            if (targetGhost == null)
            {
                targetGhost = GameObject.InstantiateWithRenderableComponents();
                targetGhost.name = "TargetGhost";
            }
            targetGhost.transform.position = pos;
            targetGhost.transform.rotation = rot;
            targetGhost.SetActive(true);
        }

        public void HideTargetGhost()
        {
            if (targetGhost)
            {
                targetGhost.SetActive(false);
            }
        }
    }
}
