using UnityEngine;

/// <summary>
/// The Knowledge Tree: the shrine at the heart of the entangled area. It keeps its circle of
/// entanglement in the field, its level caps how many shrines, houses, mills and trees may be
/// placed, and a tap opens its info menu.
/// </summary>
public class PocoEntanglementShrineFunction : PocoShrineFunction
{
	public const string INFO_MENU_PREFAB = "PFB_GenericMenu_LG";

	public readonly EntanglementFunctionData data;

	public PocoEntanglementShrineFunction(PocoShrine parentShrine, EntanglementFunctionData data) : base(parentShrine)
	{
		this.data = data;
	}

	/// <summary>
	/// Entangles the shrine's circle unless the field (restored from a save) already holds it.
	/// </summary>
	public override void Start()
	{
		EntanglementField field = EntanglementField.Instance();
		float radius = data.entangledEntanglementRadius;
		if (!field.IsContained(new SimpleGenerator(Position, Mathf.Max(radius - 0.01f, 0f))))
		{
			field.AddEntanglementGenerator(new SimpleGenerator(Position, radius));
		}
		// The world is entangled: the day cycle leaves its Unentangled phase and follows the clock.
		DayNightController.Instance().InvalidateDayPhase();
	}

	public override void HandleTouchTapOnRoot(GameObject whatWasActuallyTapped = null)
	{
		if (!Resources.Load(INFO_MENU_PREFAB))
		{
			Debug.LogWarning("Knowledge Tree: no menu prefab " + INFO_MENU_PREFAB);
			return;
		}
		GameObject rootMenu = GenericMenuHandler.CreateCenteredMenu(INFO_MENU_PREFAB);
		EntanglementShrineInfoMenu infoMenu = rootMenu.AddComponent<EntanglementShrineInfoMenu>();
		infoMenu.ShowEntanglementShrineInfoMenu(Shrine, rootMenu);
	}

	public override string GetShrineFunctionAsString()
	{
		return "KNOWLEDGETREE";
	}

	public override string GetDebugStatusText()
	{
		PocoLevelUpProperty levelUp = Shrine.LevelUpProperty;
		return "KNOWLEDGE TREE" + (levelUp != null ? " L" + levelUp.Level : string.Empty);
	}
}
