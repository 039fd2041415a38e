/*
 * Exercises SystemUIManager's menu stack on the main canvas: showing, queuing, closing one menu,
 * closing all, and the dark background that can sit behind a menu. It then tests LandUtil's ground
 * queries against box colliders built far from the world's terrain, with the camera moved to
 * match. Closing takes effect after a frame, so the tests step the host before checking that
 * objects are gone.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Menus shown and closed on the main canvas by SystemUIManager; the ground under a point or a touch.</summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// Instantiates the generic message menu prefab and sets its title, so dumps can tell the menus
	/// apart.
	/// </summary>
	static GameObject NewMenu(string title)
	{
		var menu = (GameObject)Object.Instantiate(Resources.Load("PFB_GenericMessageMenu_SM"));
		menu.transform.Find("txt_Title_48").GetComponent<Text>().text = title;
		return menu;
	}

	[Fact]
	public void ShownMenuIsListedUntilItsExitButtonClosesItAndCloseAllClosesTheRest()
	{
		var ui = SystemUIManager.Instance;
		var first = NewMenu("First");
		// Only the first menu's exit closes it, and the click in the script hits that button. The
		// second menu is shown without a background.
		first.transform.Find("btn_Exit").GetComponent<Button>().onClick.AddListener(() => ui.CloseMenu(first));
		ui.ShowMenu(first);
		ui.ShowMenu(NewMenu("Second"), false);
		Host.Run("show\nclick btn_Exit\nshow\n");
		string log = Log.ToString();
		// The last main-canvas header marks the start of the dump taken after the click, which
		// splits the log into before and after.
		int afterClick = log.LastIndexOf("[MainCanvas(Clone)]");
		Assert.Contains("MainCanvas(Clone)/PFB_GenericMessageMenu_SM(Clone)/txt_Title_48: First", log.Substring(0, afterClick));
		Assert.DoesNotContain(": First", log.Substring(afterClick));
		Assert.Contains("txt_Title_48: Second", log.Substring(afterClick));
		ui.CloseAllMenus();
		Host.Step();
		// Closing all takes a frame, after which no message menu remains on the canvas.
		Assert.Null(Object.FindObjectOfType<MainCanvas>().transform.Find("PFB_GenericMessageMenu_SM(Clone)"));
	}

	[Fact]
	public void QueuedMenuWaitsForTheOpenOneAndExitActionsRunOnce()
	{
		var ui = SystemUIManager.Instance;
		GameObject open = NewMenu("Open"), queued = NewMenu("Queued");
		int exits = 0;
		// The open menu carries an exit action. The queued menu's last argument makes it wait
		// inactive until the open menu goes.
		ui.ShowMenu(open, false, true, true, () => exits++);
		ui.ShowMenu(queued, false, true, true, null, true);
		Assert.False(queued.activeSelf);
		ui.CloseMenu(open);
		// Closing the same menu twice still runs its exit action only once. After a frame the menu
		// is destroyed and the queued menu is active.
		ui.CloseMenu(open);
		Host.Step();
		Assert.Equal(1, exits);
		Assert.False(open);
		Assert.True(queued.activeInHierarchy);
	}

	[Fact]
	public void BackgroundSitsBehindItsMenuAndGoesWithIt()
	{
		var ui = SystemUIManager.Instance;
		var menu = NewMenu("Dimmed");
		ui.ShowMenu(menu, true);
		var canvas = Object.FindObjectOfType<MainCanvas>().transform;
		// With a background requested, a BlackBG object is the sibling just before the menu, and
		// it is removed along with the menu.
		Assert.Equal("BlackBG", canvas.GetChild(menu.transform.GetSiblingIndex() - 1).name);
		ui.CloseMenu(menu);
		Host.Step();
		Assert.False(menu);
		Assert.Null(canvas.Find("BlackBG"));
	}

	// Far from the world's own terrain, with the camera moved as far.
	static readonly Vector3 Away = new Vector3(1000f, 0f, 0f);

	/// <summary>
	/// Builds a box collider of the given size on the given layer, centred at Away plus the offset.
	/// </summary>
	static GameObject Box(int layer, Vector3 centre, Vector3 size)
	{
		var go = new GameObject("box") { layer = layer };
		go.transform.position = Away + centre;
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	[Fact]
	public void TouchFindsTheTerrainThroughTheCameraPastOtherColliders()
	{
		// The terrain box's top face is at y = 0. The default-layer box at (0, 5, -5) sits on the
		// centre ray from (0, 20, -20) at 45 degrees, so the ground is found past it at (0, 0, 0).
		var ground = Box(Constants.LAYERID_TERRAIN, new Vector3(0f, -0.5f, 0f), new Vector3(50f, 1f, 50f));
		Box(Constants.LAYERID_DEFAULT, new Vector3(0f, 5f, -5f), Vector3.one * 2f);
		// The camera looks down at 45 degrees onto the box's centre (its rig sets it elsewhere).
		Camera.main.transform.position = Away + new Vector3(0f, 20f, -20f);
		Camera.main.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
		var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Assert.True(LandUtil.GetGroundPosFromTouch(centre, out Vector3 pos));
		Assert.True(Vector3.Distance(pos, Away) < 0.01f, pos.ToString());

		ground.SetActive(false);
		var kept = new Vector3(1f, 2f, 3f);
		// With the terrain disabled, the fast variant returns false and leaves the ref value
		// untouched.
		Assert.False(LandUtil.GetGroundPosFromTouchFast(centre, ref kept));
		Assert.Equal(new Vector3(1f, 2f, 3f), kept);
	}

	[Fact]
	public void TransformSticksToTheGroundBelowOnlyWhereThereIsGround()
	{
		// The terrain box spans y 0 to 2 and x -5 to 5. The walker at height 7 drops onto y = 2,
		// while at x = 30 there is no ground and it stays where it was.
		Box(Constants.LAYERID_TERRAIN, new Vector3(0f, 1f, 0f), new Vector3(10f, 2f, 10f));
		var t = new GameObject("walker").transform;
		t.position = Away + new Vector3(3f, 7f, 3f);
		Assert.True(LandUtil.StickTransformToGround(t));
		Assert.Equal(Away + new Vector3(3f, 2f, 3f), t.position);
		t.position = Away + new Vector3(30f, 7f, 3f);
		Assert.False(LandUtil.StickTransformToGround(t));
		Assert.Equal(Away + new Vector3(30f, 7f, 3f), t.position);
	}
}
