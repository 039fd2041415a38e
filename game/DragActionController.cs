/*
 * Keeps the last selected drag target in a static field shared by every DragTargetComponent, and
 * can clear the selection highlight on all drag targets in the scene.
 */
using UnityEngine;

public class DragActionController : MonoBehaviour
{
    private static GameObject prevSelectedObject;

    public static GameObject GetPrevSelectedObject()
    {
        return prevSelectedObject;
    }

    public static void SetPrevSelectedObject(GameObject prevObject)
    {
        prevSelectedObject = prevObject;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Visits every GameObject in the scene, so cost grows with scene size. A component found
    /// through children is restored once for each ancestor visited.
    /// </summary>
    public static void DeselectAllDragTargets()
    {
        GameObject[] lGameObjects = FindObjectsOfType<GameObject>();
        foreach (GameObject lObj in lGameObjects)
        {
            DragTargetComponent l_DragTargetComponent = lObj.GetComponentInChildren<DragTargetComponent>();
            if (l_DragTargetComponent != null)
            {
                l_DragTargetComponent.RestoreOriginalShader();
            }
        }
    }
}
