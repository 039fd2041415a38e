using UnityEngine;


/// <summary>
/// Base class for shrine functions. Every hook is a no-op, so subclasses override only what they
/// need.
/// </summary>
public class PocoShrineFunction : IPocoShrineFunction
{
	public PocoShrineFunction(PocoShrine shrine)
	{
		Shrine = shrine;
	}

	public virtual PocoShrine Shrine { get; private set; }
	/// <summary>
	/// Throws when Shrine is null, whereas GameObject and ShrineBehaviour return null instead.
	/// </summary>
	public virtual Vector3 Position { get { return Shrine.Position; } }

	public GameObject GameObject
	{
	    get { return Shrine == null ? null : Shrine.GameObject; }
	}

    public ShrineBehaviour ShrineBehaviour 
    {
        get { return Shrine == null ? null : Shrine.ShrineBehaviour; }
    }

	public ProceduralMeshNode ProceduralMeshNode {
		get { return ShrineBehaviour != null ? ShrineBehaviour.ProceduralMeshNode : null; }

	}

	protected bool OnLevelUpOccurred { get; set; }

	public bool Sludged { get; set; }

	public virtual string ToStorageString()
	{
		return string.Empty;
	}


	public virtual void Update()
	{
	}

	public virtual void OnSwapModel()
	{
	}


	public virtual void HandleTouchTapOnRoot(GameObject whatWasActuallyTapped = null)
	{
	}

	public virtual void HandleTapnHoldPlaceOnScreen(Vector2 touchpos)
	{
	}

	public virtual void HandlePanRecognizedGameObj(Vector2 touchpos)
	{
	}

	public virtual void HandlePanCompleteGameObj(Vector2 touchLocation)
	{
	}


	public virtual void InventoryObjectDraggingOnYou(UIManager.InventoryItemOnYou item)
	{
	}

	public virtual void InventoryObjectDroppedOnYou(UIManager.InventoryItemOnYou itemDrag)
	{
	}

	public virtual void Start()
	{
	}

	public virtual void OnShow()
	{
	}

	public virtual void OnHide()
	{
	}

	public virtual void OnMove()
	{
	}


	public virtual void StartSim()
	{
	}

	public virtual void SimTime(float deltaTime)
	{
	}

	public virtual void EndSim()
	{
	}

	public virtual string GetShrineFunctionAsString()
	{
		return string.Empty;
	}

	public virtual string GetDebugStatusText()
	{
		return string.Empty;
	}


	public virtual bool IsValidDragTarget(PocoFermion fermion)
	{
		return false;
	}


	public void Log(string s)
	{
	}

	/// <summary>
	/// With a mesh node, a successful upgrade is applied and the outcome confirmed at once. Without
	/// one, a successful level-up is only recorded in OnLevelUpOccurred.
	/// </summary>
	public virtual void OnLevelUp(bool success = true)
	{
        // This uses Unity's object truthiness, so a destroyed node also counts as absent.
        if (ProceduralMeshNode)
        {
            if (success && Shrine.LevelUpProperty != null) // Only actually build new meshes if there is something to build
            {
                TriggerUpgradeVisuals();
            }
            // Confirmation runs whether or not visuals were built, and passes on the value of
            // success.
            Shrine.ConfirmUpgradeSuccess(success);
            OnLevelUpOccurred = false;
        }
        else if (success)
        {
            OnLevelUpOccurred = true;
        }
    }
    protected virtual void TriggerUpgradeVisuals()
    {
    }

    public virtual void PostInitSetup()
	{
	}
}
