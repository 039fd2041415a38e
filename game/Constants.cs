/*
 * Holds game-wide constants: layer indices with the layer names and bit masks derived from them,
 * animation parameter strings, tree stage values and a tag name.
 */
using UnityEngine;

/// <summary>
/// Constants that define various aspects of the game.
/// </summary>
public static class Constants
{

	/// @cond hide_from_doxygen_hack_lol
	public const float EPSILON = 0.01f;

	/// <summary>
	/// Layer IDs are mutable statics. The name and mask fields below read them once, during type
	/// initialization, with initializers running in textual order, so changing an ID later does not
	/// update its name or mask.
	/// </summary>
	public static int LAYERID_DEFAULT = 0;

	public static int LAYERID_TRANSPARENTFX = 1;

	public static int LAYERID_IGNORERAYCAST = 2;

	public static int LAYERID_WATER = 4;

	public static int LAYERID_UI = 5;

	public static int LAYERID_TERRAIN = 8;

	public static int LAYERID_DRAGGABLEOBJECT = 10;

	public static int LAYERID_OVERLAY = 11;

	public static int LAYERID_RENDERTOTEXTURE = 20;

	/// <summary>
	/// Each name is looked up in the project's layer settings when the type initializes, not on
	/// each read.
	/// </summary>
	public static string LAYER_DEFAULT = LayerMask.LayerToName(Constants.LAYERID_DEFAULT);

	public static string LAYER_TRANSPARENTFX = LayerMask.LayerToName(Constants.LAYERID_TRANSPARENTFX);

	public static string LAYER_IGNORERAYCAST = LayerMask.LayerToName(Constants.LAYERID_IGNORERAYCAST);

	public static string LAYER_WATER = LayerMask.LayerToName(Constants.LAYERID_WATER);

	public static string LAYER_UI = LayerMask.LayerToName(Constants.LAYERID_UI);

	public static string LAYER_TERRAIN = LayerMask.LayerToName(Constants.LAYERID_TERRAIN);

	public static string LAYER_DRAGGABLEOBJECT = LayerMask.LayerToName(Constants.LAYERID_DRAGGABLEOBJECT);

	public static string LAYER_OVERLAY = LayerMask.LayerToName(Constants.LAYERID_OVERLAY);

	public static string LAYER_RENDERTOTEXTURE = LayerMask.LayerToName(Constants.LAYERID_RENDERTOTEXTURE);

	/// <summary>
	/// Each mask sets the single bit at its layer's index, so layer 10 gives 1 &lt;&lt; 10 = 1024
	/// and layer 20 gives 1048576. Masks can be combined with bitwise OR to cover several layers.
	/// </summary>
	public static int LAYERMASK_DEFAULT = 1 << Constants.LAYERID_DEFAULT;

	public static int LAYERMASK_TRANSPARENTFX = 1 << Constants.LAYERID_TRANSPARENTFX;

	public static int LAYERMASK_IGNORERAYCAST = 1 << Constants.LAYERID_IGNORERAYCAST;

	public static int LAYERMASK_WATER = 1 << Constants.LAYERID_WATER;

	public static int LAYERMASK_UI = 1 << Constants.LAYERID_UI;

	public static int LAYERMASK_TERRAIN = 1 << Constants.LAYERID_TERRAIN;

	public static int LAYERMASK_DRAGGABLEOBJECT = 1 << Constants.LAYERID_DRAGGABLEOBJECT;

	public static int LAYERMASK_OVERLAY = 1 << Constants.LAYERID_OVERLAY;

	public static int LAYERMASK_RENDERTOTEXTURE = 1 << Constants.LAYERID_RENDERTOTEXTURE;

	/// <summary>
	/// These strings are mutable statics, so assigning one at runtime changes it for every reader.
	/// </summary>
	public static string ANIMPARAM_ACTIVE = "Active";

	public static string ANIMPARAM_INACTIVE = "Inactive";

	public static string ANIMPARAM_WALK_TYPE = "WalkType";

	public static string ANIMPARAM_TELEPORTOUT = "TeleportOut";

	public static string ANIMPARAM_TELEPORTIN = "TeleportIn";

	public static string ANIMPARAM_IDLE = "Idle";

	public static string ANIMPARAM_IDLE2 = "Idle2";

	public static string ANIMPARAM_IDLE3 = "Idle3";

	public static string ANIMPARAM_RELEASEGEMPOWER = "ReleaseGemPower";

	public static string ANIMPARAM_RECHARGEIN = "RechargeIn";

	public static string ANIMPARAM_RECHARGEOUT = "Recharge_Out";

	public static string ANIMPARAM_RECHARGEIMMEDIATELY = "RechargeImmediately";

	public static string ANIMPARAM_GATHERQUANTA = "GatherQuanta";

	public static string ANIMPARAM_GATHERQUANTAIMMEDIATELY = "GatherQuantaImmediately";

	public static string ANIMPARAM_DEPOSITQUANTA = "DepositQuanta";

	public static string ANIMPARAM_SHELTER_IN = "ShelterIn";

	public static string ANIMPARAM_SHELTER_OUT = "ShelterOut";

	public static string ANIMPARAM_DANCE_IN = "DanceIn";

	public static string ANIMPARAM_SEARCH_IN = "Search";

	public static string ANIMPARAM_FOUND = "Found";

	/// <summary>
	/// Tree stages are plain ints, 0 and 1, rather than an enum, so any int compiles where a stage
	/// is expected.
	/// </summary>
	public static int TREESTAGE_BABY = 0;

	public static int TREESTAGE_ADULT = 1;

	public static string TAG_IGNORE_UI_TOUCH = "ignoreUiTouch";

	/// @endcond
}
