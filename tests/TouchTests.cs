/*
 * Input tests play scripted touches, drags, pinches, wheel and key presses through Host and check
 * what the game does with them. They cover taps reaching their target, camera panning, gliding,
 * zooming, turning and flying home, the orbit camera, and dragging quarks, placed shrines and shop
 * items through DragManager, including ghosts, cost checks and cancelled drops. The Slide and Lift
 * helpers keep a finger down across frames so that mid-drag state can be checked before release.
 * Several tests need one tap first, because that first tap unlocks taps and drags on quarks.
 */
using System.Linq;
using Dragging;
using UnityEngine;
using Xunit;

/// <summary>Touch, camera, and drag and drop, from the player's fingers through TouchKit, TouchHandler, FlatLandCam and DragManager.</summary>
public class TouchTests : GameTest
{
	/// <summary>Counts the taps that reach the root it sits on.</summary>
	class TapProbe : MonoBehaviour
	{
		/// <summary>
		/// Goes up by one on each HandleTouchTapOnRoot call made to this component.
		/// </summary>
		public int taps;
		void HandleTouchTapOnRoot(GameObject tapped) { taps++; }
	}

	static Camera Cam { get { return Camera.main; } }
	static Vector2 OnScreen(Vector3 world) { return Cam.WorldToScreenPoint(world); }
	/// <summary>Degrees between two headings.</summary>
	static float Turn(float from, float to) { return Mathf.Abs(Mathf.Repeat(to - from + 180f, 360f) - 180f); }
	static PocoShrine Tree { get { return PocoManager.Instance().GetEntanglementShrine(); } }
	static FermionBehaviour Quark { get { return PocoManager.Instance().GetPocoOfType<PocoFermion>()[0].FermionBehaviour; } }
	static Transform Shelter { get { return PocoManager.Instance().GetPocoOfType<PocoShrine>().Single(s => s.Data.name == "UpQuarkShelter").GameObject.transform; } }
	static Transform LookAt { get { return FlatLandCam.Instance.godModeCamLookAtPoint.transform; } }
	static ItemBaseInfo Stardust { get { return CoreController.Instance().GetStardustItemInfo(); } }
	static int Flowers { get { return PocoManager.Instance().GetPocoOfType<PocoShrine>().Count(s => s.Data.name == "SunFlower"); } }
	/// <summary>Open ground beside the tree, inside the entanglement field.</summary>
	static Vector3 Beside { get { return LandUtil.GetGroundPos(Tree.Position + new Vector3(-8f, 0f, -3f)); } }

	/// <summary>A finger goes down, holds a moment, slides there over the frames and stays down.</summary>
	void Slide(Vector2 from, Vector2 to, int frames = 20)
	{
		// The 0.2 s wait while held still lets the press register before the finger moves; steps i
		// = 1..frames end exactly on `to`.
		Input.SetFinger(0, from);
		Host.Wait(0.2f);
		for (int i = 1; i <= frames; i++)
		{
			Input.SetFinger(0, Vector2.Lerp(from, to, (float)i / frames));
			Host.Step();
		}
	}

	void Lift()
	{
		// The half-second wait gives the drop time to resolve before the next assertion.
		Input.ReleaseFinger(0);
		Host.Wait(0.5f);
	}

	[Fact]
	public void TapsReachTheRootUnderTheFingerOnlyWhileTouchIsOn()
	{
		Host.Wait(3f);
		var ground = TerrainManager.Instance().gameObject.AddComponent<TapProbe>();
		// While the handler is off, the tap reaches no root and does not complete the Welcome
		// quest.
		TouchHandler.Instance().SetEnableTouchHandler(false);
		Host.Run("tap 900 300\n");
		Assert.Equal(0, ground.taps);
		Assert.DoesNotContain("Quest completed: Welcome", Log.ToString());

		TouchHandler.Instance().SetEnableTouchHandler(true);
		Host.Run("wait 0.3\ntap 900 300\n");
		Assert.Equal(1, ground.taps);
		Assert.Contains("Quest completed: Welcome", Log.ToString());

		// The quark opens its menu once the first tap has unlocked quark taps.
		FlatLandCam.Instance.SetLookTarget(Quark.PocoFermion, false, 1f);
		Host.Wait(2f);
		// The tap goes to the quark, not the ground: the quark's menu opens and the ground count
		// stays at 1.
		Host.Run("tap " + At(Quark.transform.position) + "\nshow\n");
		Assert.Contains("txt_Title: Up Quark", Log.ToString());
		Assert.Equal(1, ground.taps);
	}

	[Fact]
	public void TheTreeOpensItsMenuWhenTapped()
	{
		Host.Wait(3f);
		Host.Run("tap " + At(Tree.Position + Vector3.right * 2f) + "\nshow\n");
		Assert.Contains("txt_Title: Knowledge Tree", Log.ToString());
	}

	[Fact]
	public void GameplayTouchOffForOneFrameLosesOnlyThatFramesTap()
	{
		Host.Wait(3f);
		var ground = TerrainManager.Instance().gameObject.AddComponent<TapProbe>();
		Input.SetFinger(0, new Vector2(900f, 300f));
		Host.Step();
		// The finger goes up in the frame where gameplay touch is off, so that tap is lost; the
		// next tap gets through again.
		TouchHandler.Instance().DisableGameplayTouch1Frame();
		Input.ReleaseFinger(0);
		Host.Step();
		Assert.Equal(0, ground.taps);
		Host.Run("tap 900 300\n");
		Assert.Equal(1, ground.taps);
	}

	[Fact]
	public void FingersWheelAndKeysMoveZoomAndTurnTheCamera()
	{
		Host.Wait(3f);
		var cam = Cam.transform;
		var start = cam.position;
		// Dragging right across the screen pans the camera toward -x by more than 5, and it keeps
		// gliding after release.
		Host.Run("drag 300 1400 800 1300 1\n");
		var released = cam.position;
		Assert.True(released.x < start.x - 5f, released.ToString());
		Host.Run("wait 1\nshow\n");
		Assert.True(cam.position.x < released.x, "the camera glides on after the finger lifts");
		Assert.Contains("FlatLandCam Main Camera " + cam.position, Log.ToString());

		float height = cam.position.y;
		// Spreading the fingers lowers the camera and the wheel raises it; a twist turns the yaw
		// more than 20°, and the right arrow key also changes it.
		Host.Run("pinch 540 960 2\n");
		Assert.True(cam.position.y < height - 5f, "spread fingers zoom in");
		height = cam.position.y;
		Host.Run("scroll 3\nwait 0.1\n");
		Assert.True(cam.position.y > height + 1f, "the wheel zooms out");

		float yaw = cam.eulerAngles.y;
		Host.Run("rotate 540 960 45\n");
		Assert.True(Turn(yaw, cam.eulerAngles.y) > 20f);
		yaw = cam.eulerAngles.y;
		Host.Run("key right\n");
		Assert.NotEqual(yaw, cam.eulerAngles.y);
	}

	[Fact]
	public void TheCameraStartsOnTheGroundAndFliesHomeToTheTree()
	{
		Host.Wait(3f);
		var centre = Engine.SceneObjects().Single(g => g.name == "worldCenter");
		// The look-at point rests one unit above the ground under it, compared here to one decimal
		// place.
		Assert.Equal(LandUtil.GetGroundPos(Vector3.zero), centre.transform.position);
		Assert.Same(Cam.transform, UnityEngine.Object.FindObjectOfType<AudioManager>().transform.parent);
		Assert.Equal(LandUtil.GetGroundPos(LookAt.position).y + 1f, LookAt.position.y, 1);

		// After a pan away, the home button flies the look-at point back to within 2 of the tree
		// and sets the zoom factor to 0.5.
		Host.Run("drag 200 1000 1000 1000 1\nwait 2\nclick PFB_HomeButton(Clone)\nwait 4\n");
		Assert.True(MathUtil.DistanceXZ(LookAt.position, Tree.Position) < 2f, LookAt.position.ToString());
		Assert.Equal(0.5f, FlatLandCam.Instance.godModeZoomFactor, 1);

		FlatLandCam.Instance.SetLookTarget(new Vector3(20f, 0f, 20f), false, 0f);
		Host.Step();
		// Clearing the target in the frame after setting it stops the glide: the point moves less
		// than 0.01 over the next second.
		FlatLandCam.Instance.ClearLookTarget();
		var stopped = LookAt.position;
		Host.Wait(1f);
		Assert.True(MathUtil.DistanceXZ(stopped, LookAt.position) < 0.01f);
	}

	[Fact]
	public void TurningWaitsWhileTheCameraFliesToATarget()
	{
		Host.Wait(3f);
		FlatLandCam.Instance.SetLookTarget(Tree, false, 1f);
		var rotation = LookAt.rotation;
		// A turn asked for while the camera is flying to a target is ignored.
		FlatLandCam.Instance.GodModeRotate(30f, new Vector2(540f, 960f));
		Assert.Equal(rotation, LookAt.rotation);
	}

	[Fact]
	public void AScreenPointFindsTheGroundUnderIt()
	{
		Host.Wait(3f);
		var point = new Vector2(700f, 800f);
		// The ground found under a screen point projects back to within one pixel of it, and the
		// plane cast lands on the same point.
		Assert.True(LandUtil.GetGroundPosFromTouch(point, out Vector3 ground));
		Assert.True((OnScreen(ground) - point).magnitude < 1f);
		FlatLandCam.Instance.ConvertScreenPosToWorldPos(new Plane(Vector3.up, ground), point, out bool hit, out Vector3 onPlane);
		Assert.True(hit);
		Assert.True(Vector3.Distance(onPlane, ground) < 0.01f);

		Input.SetFinger(0, point);
		Host.Step();
		var ray = TouchHandler.MousePosToRay();
		// A cross product near zero means the touch ray passes through the ground point.
		Assert.True(Vector3.Cross(ray.direction, ground - ray.origin).magnitude < 0.01f);
	}

	[Fact]
	public void TheOrbitCameraFollowsDragPinchWheelHoldAndKeys()
	{
		Host.Wait(3f);
		// The usual look-at point is switched off, and an OrbitalGod pivot follows the tree with a
		// child camera tagged MainCamera.
		LookAt.gameObject.SetActive(false);
		var pivot = new GameObject("Orbit");
		var god = pivot.AddComponent<OrbitalGod>();
		god.CameraFollow = Tree.GameObject;
		god.taphold = 0.5f;
		var orbitCam = new GameObject("OrbitCamera") { tag = "MainCamera" };
		orbitCam.AddComponent<Camera>();
		orbitCam.transform.parent = pivot.transform;
		Host.Wait(1f);

		float yaw = pivot.transform.eulerAngles.y;
		Host.Run("drag 300 900 700 900 0.5\nwait 0.5\n");
		Assert.True(Turn(yaw, pivot.transform.eulerAngles.y) > 10f);
		Host.Run("pinch 540 960 0.5\n");
		// Pinching moves distance off 10; the End key sends it to distanceMax, and Home with the
		// wheel sends it to distanceMin.
		Assert.NotEqual(10f, god.distance);
		Host.Run("key end\n");
		Assert.Equal(god.distanceMax, god.distance);
		Host.Run("key home\nscroll 0.5\n");
		Assert.Equal(god.distanceMin, god.distance);

		// A long hold on the ground beside the tree makes the orbit follow the ground.
		Host.Run("wait 2\nhold " + At(Beside) + " 1\n");
		Assert.NotNull(god.CameraFollow.GetComponent<TerrainChunk>());
		// A slight pinch zooms out a little from where the camera is, not from nothing.
		Host.Run("pinch 540 960 0.98\n");
		Assert.InRange(god.distance, 30f, 60f);
	}

	[Fact]
	public void ShakingTheCameraJigglesItThenSettlesAndEnds()
	{
		Host.Wait(3f);
		var rotation = Cam.transform.rotation;
		ShakeMe.ShakeCamera("EntanglementShake");
		Host.Wait(0.2f);
		// The shake turns the camera at first; by 1.2 s its ShakeMe component is gone and the
		// rotation is back where it began.
		Assert.NotEqual(rotation, Cam.transform.rotation);
		Host.Wait(1f);
		Assert.Null(Cam.GetComponent<ShakeMe>());
		Assert.Equal(rotation, Cam.transform.rotation);
	}

	[Fact]
	public void ACameraAsksForDepthInForwardRendering()
	{
		var cam = new GameObject("DepthCamera").AddComponent<Camera>();
		cam.gameObject.AddComponent<EnableCameraDepthInForward>();
		Host.Step();
		// After one frame the component has set the camera to render a depth texture.
		Assert.Equal(DepthTextureMode.Depth, cam.depthTextureMode);
	}

	[Fact]
	public void ACarriedQuarkShowsItsGhostAndLandsOrGoesBack()
	{
		// The first tap unlocks quark drags; the next test shows no drag starts without it.
		Host.Run("wait 3\ntap 900 300\n");
		FlatLandCam.Instance.SetLookTarget(Quark.PocoFermion, false, 1f);
		Host.Wait(2f);
		FlatLandCam.Instance.ClearLookTarget();
		var drag = DragManager.Instance;
		var to = LandUtil.GetGroundPos(Quark.transform.position + new Vector3(5f, 0f, -5f));

		Slide(OnScreen(Quark.transform.position), OnScreen(to));
		Assert.True(drag.DragEnagaged);
		// Over open ground the ghost shows the valid colour and the shelter is highlighted cyan.
		Assert.Equal(drag.validLocation, ((DragState)drag.fsm.CurrentState).material.GetColor(DragManager.SHADER_COLOR));
		Assert.Contains(Engine.SceneObjects(), g => g.name == "Ghost");
		Assert.Equal(Color.cyan, Shelter.Find("Model").GetComponent<MeshRenderer>().material.GetColor("_SelectionColour"));
		Lift();
		// It lands there and walks on.
		Assert.True(MathUtil.DistanceXZ(Quark.transform.position, to) < 3f, Quark.transform.position.ToString());

		// Once it has teleported there (as a particle, which can't be picked up), onto its shelter.
		Host.Wait(3f);
		var before = Quark.transform.position;
		Slide(OnScreen(before), OnScreen(Shelter.position));
		// Over the shelter the ghost shows the invalid colour; on release the quark stays within
		// 0.5 of where it was and the ghost is removed.
		Assert.Equal(drag.invalidLocation, ((DragState)drag.fsm.CurrentState).material.GetColor(DragManager.SHADER_COLOR));
		Lift();
		Assert.True(MathUtil.DistanceXZ(Quark.transform.position, before) < 0.5f);
		Assert.DoesNotContain(Engine.SceneObjects(), g => g.name == "Ghost");
	}

	[Fact]
	public void AQuarkStaysUnpickedUntilTheFirstTap()
	{
		Host.Wait(3f);
		FlatLandCam.Instance.SetLookTarget(Quark.PocoFermion, false, 1f);
		Host.Wait(2f);
		FlatLandCam.Instance.ClearLookTarget();
		Slide(OnScreen(Quark.transform.position), OnScreen(Quark.transform.position + new Vector3(5f, 0f, -5f)));
		Assert.False(DragManager.Instance.DragEnagaged);
		Lift();
	}

	[Fact]
	public void AHeldFlowerIsMovedWhereItIsDroppedUnlessItCantGoThere()
	{
		Host.Run("wait 3\ntap 900 300\n");
		// The flower is created straight from its data next to the tree, without going through the
		// shop.
		var flower = (PocoShrine)Poco.Factory.CreateFromData(Resources.Load<ShrineData>("Shrines/SunFlower"), Beside, 0f);
		var to = LandUtil.GetGroundPos(Tree.Position + new Vector3(6f, 0f, -6f));
		Host.Run("drag " + At(flower.Position) + " " + At(to) + " 2\nwait 1\n");
		Assert.True(MathUtil.DistanceXZ(flower.GameObject.transform.position, to) < 1.5f, flower.GameObject.transform.position.ToString());
		// After the drop, the shrine's stored Position matches where its object stands.
		Assert.Equal(flower.GameObject.transform.position, flower.Position);

		// Onto the tree it can't go: the ghost vaporizes and the flower stays.
		var stays = flower.Position;
		Host.Run("drag " + At(stays) + " " + At(Tree.Position) + " 2\nwait 1\n");
		Assert.Equal(stays, flower.Position);
		Assert.DoesNotContain(Engine.SceneObjects(), g => g.name == "Ghost");
	}

	[Fact]
	public void AnItemDraggedFromTheHubIsBoughtAndPlacedWhereItCanGo()
	{
		Host.Wait(3f);
		UIManager.Instance().OpenMainHub();
		UIManager.Instance().GetMainHubUiController().ShowCategory(ShopCategoryType.SeedsAndSpores, false);
		// The frame stepped after this lets the grid lay out the hub before button positions are
		// read.
		Stardust.AddToUser(10);
		Host.Step();
		// On the overlay canvas a UI element's position is its place on the screen (laid out by the grid in the frame).
		var at = UIManager.Instance().GetMainHubUiController().gameObject.Search("btn_Item_SunFlower").transform.position;
		string item = (int)at.x + " " + (int)at.y;
		// Let go over the hub's own panel, it is cancelled: nothing is paid or placed.
		var panel = UIManager.Instance().GetMainHubUiController().gameObject.Search("pnl_Items").transform.position;
		// A drop over the hub's own panel cancels: no flower, no charge.
		Host.Run("drag " + item + " " + (int)panel.x + " " + (int)panel.y + " 3\nwait 1\n");
		Assert.Equal(0, Flowers);
		Assert.Equal(10, Stardust.GetUserAmount());
		// Open ground to the right of the hub's panel.
		var open = LandUtil.GetGroundPos(Tree.Position + new Vector3(8f, 0f, -7f));
		Host.Run("drag " + item + " " + At(open) + " 3\nwait 1\n");
		Assert.Equal(1, Flowers);
		// A good drop places one flower and takes 5 stardust, leaving 5 of the 10.
		Assert.Equal(5, Stardust.GetUserAmount());
		Assert.Contains("Placed SunFlower", Log.ToString());

		// A drop onto the tree places nothing and charges nothing.
		Host.Run("drag " + item + " " + At(Tree.Position) + " 3\nwait 1\n");
		Assert.Equal(1, Flowers);
		Assert.Equal(5, Stardust.GetUserAmount());

		// With the balance at 0, the same drop places nothing and logs that the item can't be
		// afforded.
		Stardust.RemoveFromUser(5);
		Host.Run("drag " + item + " " + At(open) + " 3\nwait 1\nshow\n");
		Assert.Equal(1, Flowers);
		Assert.Contains("can't afford", Log.ToString());
	}

	[Fact]
	public void ACarriedTotemPreviewsItsLinkToTheTreeAlongTheDragRay()
	{
		Host.Wait(3f);
		Stardust.AddToUser(10);
		var ui = UIManager.Instance();
		ui.ItemStartDrag(Resources.Load<ItemBaseInfo>("Items/SunTotem"));
		// Two drag updates are sent, each followed by a frame, before the totem's link preview is
		// checked.
		ui.ItemDrag(OnScreen(Beside));
		Host.Step();
		ui.ItemDrag(OnScreen(Beside));
		Host.Step();
		Assert.Contains(Engine.SceneObjects(), g => g.name == "TotemMovementVisual(Clone)");
		var ray = DragManager.Instance.GetDragRay(Cam);
		Assert.Equal(Cam.transform.position, ray.origin);
		// The drag ray starts at the camera and points at the ghost: the cross product of the two
		// unit directions is near zero.
		Assert.True(Vector3.Cross(ray.direction.normalized, (DragManager.Instance.GhostPosition - Cam.transform.position).normalized).magnitude < 0.001f);

		ui.ItemStopDrag(OnScreen(Beside));
		Host.Wait(1f);
		Assert.DoesNotContain(Engine.SceneObjects(), g => g.name == "TotemMovementVisual(Clone)");
		Assert.Contains("Placed SunTotem", Log.ToString());
	}

	[Fact]
	public void ASludgeBombClearsTheOvergrowthOnlyWhereItsPriceCanBePaid()
	{
		// Two pans west and two north bring the overgrowth past the field's edge on screen.
		Host.Run("wait 3\ntap 900 300\nwait 1\ndrag 100 1000 1000 1000 1\ndrag 100 1000 1000 1000 1\ndrag 540 1800 540 600 1\ndrag 540 1800 540 600 1\nwait 3\n");
		var bomb = Resources.Load<ItemBaseInfo>("Items/SludgeBomb");
		var ui = UIManager.Instance();
		// Starts a drag of the bomb, sends two updates at the point and returns the cost label the
		// drag shows.
		System.Func<Vector3, UnityEngine.UI.Text> carry = at =>
		{
			ui.ItemStartDrag(bomb);
			for (int i = 0; i < 2; i++) { ui.ItemDrag(OnScreen(at)); Host.Step(); }
			return Object.FindObjectsOfType<UnityEngine.UI.Text>().Single(t => t.name == "txt_CostAmount");
		};
		var over = LandUtil.GetGroundPos(new Vector3(-10f, 0f, 70f));
		Stardust.AddToUser(25);
		int before = Stardust.GetUserAmount();
		var cost = carry(over);
		Assert.Contains("txt_Title: Clear Overgrowth", Run("show\n"));
		// Over the overgrowth the cost reads 25 in white and the Clear Overgrowth panel shows;
		// dropping there pays 25 and makes the point entangled.
		Assert.Equal("25", cost.text);
		Assert.Equal(Color.white, cost.color);
		ui.ItemStopDrag(OnScreen(over));
		Host.Wait(3f);
		Assert.Equal(before - 25, Stardust.GetUserAmount());
		Assert.True(EntanglementField.Instance().IsEntangled(over));
		Assert.DoesNotContain("Clear Overgrowth", Run("show\n"));

		var beyond = LandUtil.GetGroundPos(new Vector3(5f, 0f, 75f));
		// At a point where the price can't be paid the cost is red, and dropping there charges
		// nothing and leaves the point unentangled.
		Assert.Equal(Color.red, carry(beyond).color);
		ui.ItemStopDrag(OnScreen(beyond));
		Host.Wait(3f);
		Assert.Equal(before - 25, Stardust.GetUserAmount());
		Assert.False(EntanglementField.Instance().IsEntangled(beyond));
		Assert.DoesNotContain("Clear Overgrowth", Run("show\n"));

		// The cleared point is still entangled after a restart.
		Restart();
		Host.Wait(3f);
		Assert.True(EntanglementField.Instance().IsEntangled(over));
	}

	[Fact]
	public void TheTouchAndDragManagersOfAReloadedSceneAreFoundAgain()
	{
		Host.Wait(3f);
		var touch = TouchHandler.Instance();
		var drag = DragManager.Instance;
		UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
		Host.Wait(1f);
		// Unity's bool conversion checks that each instance exists and has not been destroyed, and
		// that it is a new one from the reloaded scene.
		Assert.True(TouchHandler.Instance() && TouchHandler.Instance() != touch);
		Assert.True(DragManager.Instance && DragManager.Instance != drag);
	}
}
