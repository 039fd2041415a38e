using UnityEngine;

namespace Dragging
{
    /// <summary>
    /// Put on a draggable object whose ghost should be drawn from another model (dragPrefab) rather
    /// than from a copy of the object's own renderers.
    /// </summary>
    public class DraggableObject : MonoBehaviour
    {
        public GameObject dragPrefab;
    }
}
