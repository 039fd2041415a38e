/*
 * Tracks a selected flag for one object and drives its material's _OnOff and _SelectionColour
 * properties: cyan for a selection, red for an invalid target. Start caches the renderer's
 * material instance, and the setters change no visuals until that cache exists. While the object
 * is selected, Update reapplies the highlight every frame. JustGotSelected checks
 * DragActionController's shared previous object so a new selection is reported once.
 */
using UnityEngine;

public class DragTargetComponent : MonoBehaviour
{
    private Material SelectedObjectMat;
    private bool isSelected;
    private bool wasPreviouslySelected;

    // Use this for initialization
    void Start()
    {
        SaveOriginalShader();
    }

    // Update is called once per frame
    void Update()
    {
        if (isSelected)
        {
            SetSelectedShader();
        }
    }

    public bool JustGotSelected(GameObject currObject)
    {
        GameObject previouslyselectedObject = DragActionController.GetPrevSelectedObject();

        // True only on the transition into selection, for an object other than the stored previous
        // one. Calling it twice while selected returns true, then false, because
        // wasPreviouslySelected is set on both paths.
        if (isSelected && !wasPreviouslySelected && currObject != previouslyselectedObject)
        {
            DragActionController.SetPrevSelectedObject(currObject);
            wasPreviouslySelected = isSelected;
            return true;
        }
        wasPreviouslySelected = isSelected;
        return false;
    }

    public bool GetSelectedState()
    {
        return isSelected;
    }

    public void SetSelected(bool value)
    {
        wasPreviouslySelected = isSelected;
        isSelected = value;
    }

    public void SaveOriginalShader()
    {
        Renderer l_Renderer = GetComponent<MeshRenderer>();
        if (l_Renderer)
        {
            SelectedObjectMat = l_Renderer.material;
            SelectedObjectMat.SetInt("_OnOff", 0);
        }
    }

    public void RestoreOriginalShader()
    {
        SetSelected(false);
        if (SelectedObjectMat != null)
        {
            SelectedObjectMat.SetInt("_OnOff", 0);
        }
    }

    public void SetSelectedShader()
    {
        SetSelected(true);
        if (SelectedObjectMat != null)
        {
            SelectedObjectMat.SetColor("_SelectionColour", Color.cyan);
            SelectedObjectMat.SetInt("_OnOff", 1);
        }
    }

    public void SetInvalidShader()
    {
        if (SelectedObjectMat != null)
        {
            SelectedObjectMat.SetColor("_SelectionColour", Color.red);
            SelectedObjectMat.SetInt("_OnOff", 1);
        }
    }

    public void SelectTarget()
    {
        SetSelectedShader();
    }

    public void SelectInvalidTarget()
    {
        SetInvalidShader();
    }
}
