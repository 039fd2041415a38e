using UnityEngine;

namespace Dragging
{
    /// <summary>
    /// A world object being dragged: a fermion, a shrine or tree, or meteor loot. Objects that take
    /// drag input themselves (IDragInputHandler: fermions, meteor loot) are told where the drag
    /// ended and decide what happens; any other object is moved to where it was dropped.
    /// </summary>
    public class DraggablePoco : IDraggable
    {
        public DraggablePoco(IPoco poco)
        {
            Poco = poco;
        }

        public IPoco Poco { get; private set; }

        public GameObject GameObject
        {
            get { return Poco.GameObject; }
        }

        /// <summary>
        /// Meteor loot carries its own ghost offset from the crater data; other objects have none.
        /// </summary>
        public Vector3 GhostOffset
        {
            get
            {
                PocoMeteorLoot loot = Poco as PocoMeteorLoot;
                return loot != null ? loot.ghostOffset : Vector3.zero;
            }
        }

        public bool AnimateGhost
        {
            get { return true; }
        }

        public bool DrawAsOverlay
        {
            get { return false; }
        }

        /// <summary>
        /// World objects may always be put down on open ground.
        /// </summary>
        public bool GroundPlacable
        {
            get { return true; }
        }

        public float MinScaleAdjustment
        {
            get { return 0f; }
        }

        public float MaxScaleAdjustment
        {
            get { return 0.5f; }
        }

        /// <summary>
        /// Whether it may be dropped outside the entanglement field: fermions may (they go out to
        /// harvest), shrines only when their data ignores sludge, anything else not.
        /// </summary>
        public bool AllowedInSudge
        {
            get
            {
                if (Poco is PocoFermion)
                {
                    return true;
                }
                PocoShrine shrine = Poco as PocoShrine;
                if (shrine != null)
                {
                    return shrine.Data.ignoresSludge;
                }
                return false;
            }
        }

        private IDragInputHandler DragInputHandler
        {
            get { return GameObject ? GameObject.GetComponent<IDragInputHandler>() : null; }
        }

        /// <summary>
        /// The object stays where it is while its ghost is carried; nothing to do yet.
        /// </summary>
        public void OnStart()
        {
            DragManager.Log("drag start " + Poco.Descriptor);
        }

        public void OnComplete(bool success, Vector3 position)
        {
            IDragInputHandler handler = DragInputHandler;
            if (handler != null)
            {
                handler.OnDragEnd(position, success);
                return;
            }

            if (success)
            {
                if (GameObject)
                {
                    GameObject.transform.position = position;
                }
                Poco.OnMove(position);
            }
        }

        /// <summary>
        /// MoveToPosition carries the object to the drop point and OnComplete settles it there.
        /// </summary>
        public void OnSuccessfulDrag()
        {
            DragManager.Log("drop accepted " + Poco.Descriptor);
        }

        /// <summary>
        /// The object never left its place; VaporizeState reports the failure through OnComplete.
        /// </summary>
        public void OnUnsuccessfulDrag()
        {
            DragManager.Log("drop refused " + Poco.Descriptor);
        }
    }
}
