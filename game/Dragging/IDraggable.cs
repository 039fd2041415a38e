using UnityEngine;

namespace Dragging
{
    /// <summary>
    /// Something the drag manager can carry: a world object (DraggablePoco) or an inventory item
    /// pulled out of the hub (DraggableInventory). DragState draws its ghost, checks where it may
    /// land and tells it how the drag ended.
    /// </summary>
    public interface IDraggable
    {
        /// <summary>
        /// The world object being dragged; null for an inventory item.
        /// </summary>
        IPoco Poco { get; }

        /// <summary>
        /// The object the ghost is copied from and whose collider sizes the drop checks.
        /// </summary>
        GameObject GameObject { get; }

        /// <summary>
        /// Added to the ground point under the finger to place the ghost.
        /// </summary>
        Vector3 GhostOffset { get; }

        /// <summary>
        /// Whether the ghost bounces (the bounce animation drives its offset and scale).
        /// </summary>
        bool AnimateGhost { get; }

        /// <summary>
        /// Whether the ghost is drawn on the overlay layer, above the world.
        /// </summary>
        bool DrawAsOverlay { get; }

        /// <summary>
        /// Whether it may be dropped on open ground (special drop targets accept it regardless).
        /// </summary>
        bool GroundPlacable { get; }

        /// <summary>
        /// The extra ghost scale at the closest and the furthest camera zoom.
        /// </summary>
        float MinScaleAdjustment { get; }
        float MaxScaleAdjustment { get; }

        /// <summary>
        /// Called once when the drag state takes it.
        /// </summary>
        void OnStart();

        /// <summary>
        /// Called once when the drag is over: success says whether it landed at position.
        /// </summary>
        void OnComplete(bool success, Vector3 position);

        /// <summary>
        /// Called on release over a valid spot, before it is moved there.
        /// </summary>
        void OnSuccessfulDrag();

        /// <summary>
        /// Called on release over an invalid spot, before it is vaporized.
        /// </summary>
        void OnUnsuccessfulDrag();
    }
}
