using UnityEngine;

/// <summary>
/// Causes a game object to display the mesh of another object.
/// This is useful for seamless cross-scene portals.
/// </summary>
public class CopyMeshRenderBehaviour : MonoBehaviour {

    /// <summary>
    /// The object whose mesh we wish to copy
    /// </summary>
    public GameObject sourceGameObject;
    
    /// <summary>
    /// The material to be applied to the copied mesh
    /// </summary>
    public Material material;

    /// <summary>
    /// Instantly disables drawing of the mesh.
    /// </summary>
    public bool disabled = false;

    MeshCopyRenderer meshCopyRenderer;
    
    void OnEnable() {
        CreateRendererIfNeeded();
    }

    /// <summary>
    /// If we have the info we need and the renderer hasn't been set up yet, create it.
    /// </summary>
    void CreateRendererIfNeeded() {
        // Update calls this every frame, so a source assigned after enabling still gets a
        // renderer.
        if(sourceGameObject && meshCopyRenderer == null) {
            meshCopyRenderer = new MeshCopyRenderer(sourceGameObject);
        }
    }
    void OnDisable() {
        if (meshCopyRenderer != null) {
            meshCopyRenderer.Cleanup();
        }
        // Cleared so that the next OnEnable builds a new renderer.
        meshCopyRenderer = null;
    }

    void Update() {
        CreateRendererIfNeeded();
        if(meshCopyRenderer != null && !disabled) {
            // Reapplied every frame so material changes take effect at once.
            meshCopyRenderer.material = material;
            // Draws the source mesh with this object's transform, not the source's.
            meshCopyRenderer.Draw(transform.localToWorldMatrix);
        }
    }

}
