/*
 * Turns TouchKit gestures into camera moves, UI calls and messages to scene objects. Initialise
 * registers recognizers for pan, optional pinch and rotation, tap, and two long presses. Most
 * handlers first check UseTouchInWorld, which combines a delayed enable flag, a UI raycast and a
 * flag that LateUpdate clears each frame. Update counts fingers and resets the pan mode to IDLE on
 * any new touch or mouse press; the pan handler then moves IDLE to CAMMOVE, or to CAMLOCK while a
 * drag is engaged. Long presses store a draggable root in gameObjectPickedUp, which pan events
 * then drive, and pan completion releases it.
 */
using System;
using System.Collections.Generic;
using Dragging;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchHandler : MonoBehaviour
{
	/// <summary>
	/// Seconds between SetEnableTouchHandler(true) and touchEnabled becoming true; Update counts it
	/// down.
	/// </summary>
	private const float touchEnableDelay = 0.2f;

	/// <summary>
	/// Cached by Instance(); Unity's bool check on the object means a destroyed instance is looked
	/// up again.
	/// </summary>
	private static TouchHandler mInstance = null;

	public GameObject uiTapnHoldHandler;

	public GameObject gameCam;

	public bool enableRotationControl;

	public bool enableZoomControl;

	[HideInInspector]
	public int fingersOnScreen;

	private FlatLandCam camController;

	/// <summary>
	/// State of the pan state machine. Update sets it to IDLE, the pan handler sets CAMMOVE, and an
	/// engaged drag sets CAMLOCK.
	/// </summary>
	private TouchHandler.TouchModes _currentMode;

	/// <summary>
	/// Set by DisableGameplayTouch1Frame and cleared in every LateUpdate, so it blocks world
	/// gestures only until the end of the current frame.
	/// </summary>
	private bool gameplayTouchDisabled1Frame;

	private float touchEnableTimer;

	private GraphicRaycaster graphicRaycaster;

	/// <summary>
	/// Root of the object being dragged. Set by the long-press handlers or SetGameObjectPickedUp,
	/// and cleared only when a pan completes.
	/// </summary>
	private GameObject gameObjectPickedUp;

	/// <summary>
	/// Last location seen by pan or long-press events. Completion handlers send it with their end
	/// messages and then reset it to zero.
	/// </summary>
	private Vector2 prevTouchLocation;

	private bool touchEnabled = true;

	public static TouchHandler Instance()
	{
		return TouchHandler.mInstance ? TouchHandler.mInstance : (TouchHandler.mInstance = UnityEngine.Object.FindObjectOfType<TouchHandler>());
	}

	private TouchHandler.TouchModes currentMode
	{
		get
		{
			return this._currentMode;
		}
		set
		{
			this._currentMode = value;
		}
	}

	/// <summary>
	/// When true, the pan handler treats the mode as CAMLOCK, so neither camera branch runs; a
	/// picked-up object still gets pan messages.
	/// </summary>
	public bool camLockOverride
	{
		get;
		set;
	}

	public void SetGameObjectPickedUp(GameObject gameObjectPickedUp)
	{
		this.gameObjectPickedUp = gameObjectPickedUp;
	}

	/// <summary>
	/// Finds the scene's GraphicRaycaster lazily and caches it; if none exists, it returns null.
	/// </summary>
	private GraphicRaycaster GraphicRaycaster
	{
		get
		{
			GraphicRaycaster raycaster;
			if (this.graphicRaycaster)
			{
				raycaster = this.graphicRaycaster;
			}
			else
			{
				raycaster = (this.graphicRaycaster = UnityEngine.Object.FindObjectOfType<GraphicRaycaster>());
			}
			return raycaster;
		}
	}

	private void Start()
	{
		this.camController = (this.gameCam.GetComponent("FlatLandCam") as FlatLandCam);
		this.currentMode = TouchHandler.TouchModes.IDLE;
		// Registers the gesture recognizers once the camera controller is resolved, because the
		// handlers use camController.
		this.Initialise();
	}

	private void Update()
	{
		// Counts down a pending enable. For example, 0.2 s at about 0.0167 s per frame sets
		// touchEnabled after roughly 12 frames.
		if (this.touchEnableTimer > 0f)
		{
			this.touchEnableTimer -= Time.deltaTime;
			if (this.touchEnableTimer < 0f)
			{
				this.touchEnabled = true;
			}
		}
		this.fingersOnScreen = 0;
		int touchesBegan = 0;
		Touch[] touches = Input.touches;
		for (int i = 0; i < touches.Length; i++)
		{
			Touch touch = touches[i];
			if (touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended)
			{
				this.fingersOnScreen++;
			}
			if (touch.phase == TouchPhase.Began)
			{
				touchesBegan++;
			}
		}
		// Any new finger or left-button press resets the mode, so the next pan event takes the
		// idle branch and starts a fresh camera move.
		if (touchesBegan > 0 || Input.GetMouseButtonDown(0))
		{
			this.currentMode = TouchHandler.TouchModes.IDLE;
		}
	}

	private void LateUpdate()
	{
		this.gameplayTouchDisabled1Frame = false;
	}

	public void Initialise()
	{
		// Clears every recognizer registered with TouchKit, so calling Initialise again replaces
		// the handlers instead of adding duplicates.
		TouchKit.removeAllGestureRecognizers();
		this.AddMoveControl();
		if (this.enableZoomControl)
		{
			this.AddPinchControl();
		}
		if (this.enableRotationControl)
		{
			this.AddRotationControl();
		}
		this.AddTapControl();
		this.AddTapnHoldControl();
		this.AddTapnHoldDragControl();
		// Enables touch at once, skipping touchEnableDelay.
		this.touchEnabled = true;
	}

	private void AddMoveControl()
	{
		TKPanRecognizer panRecognizer = new TKPanRecognizer(0.5f);
		panRecognizer.minimumNumberOfTouches = 1;
		// Lets the camera respond to both one-finger and two-finger pans; HandlePan* receives
		// fingersOnScreen to tell them apart.
		panRecognizer.maximumNumberOfTouches = 2;
		panRecognizer.gestureRecognizedEvent += delegate(TKPanRecognizer r)
		{
			if (!this.UseTouchInWorld)
			{
				return;
			}
			// Works on a copy, so camLockOverride blocks camera movement without changing the
			// stored mode.
			TouchHandler.TouchModes touchModes = this.currentMode;
			if (this.camLockOverride)
			{
				touchModes = TouchHandler.TouchModes.CAMLOCK;
			}
			// The first event of a pan goes to the idle handler, which switches to CAMMOVE; later
			// events go to the move handler. In CAMLOCK neither runs.
			if (touchModes == TouchHandler.TouchModes.IDLE)
			{
				this.camController.HandlePanTouchRecognizedCamIdle(panRecognizer.touchLocation(), this.fingersOnScreen);
				this.currentMode = TouchHandler.TouchModes.CAMMOVE;
			}
			else if (touchModes == TouchHandler.TouchModes.CAMMOVE)
			{
				this.camController.HandlePanTouchRecognizedCamMove(panRecognizer.touchLocation(), this.fingersOnScreen);
			}
			// An object is dragged only while a finger or the mouse button is down. An engaged
			// drag locks the camera for the rest of the pan.
			if (this.gameObjectPickedUp && (this.fingersOnScreen > 0 || Input.GetMouseButton(0)))
			{
				if (DragManager.Instance.DragEnagaged)
				{
					this.currentMode = TouchHandler.TouchModes.CAMLOCK;
				}
				this.gameObjectPickedUp.SendMessage("HandlePanRecognizedGameObj", panRecognizer.touchLocation(), SendMessageOptions.DontRequireReceiver);
			}
			this.prevTouchLocation = panRecognizer.touchLocation();
		};
		// Does not check UseTouchInWorld, so the camera is always released and the picked object
		// always gets its completion message.
		panRecognizer.gestureCompleteEvent += delegate(TKPanRecognizer r)
		{
			this.camController.HandleTouchRelease();
			if (this.gameObjectPickedUp)
			{
				this.gameObjectPickedUp.SendMessage("HandlePanCompleteGameObj", this.prevTouchLocation, SendMessageOptions.DontRequireReceiver);
			}
			this.gameObjectPickedUp = null;
			this.prevTouchLocation = Vector2.zero;
			this.currentMode = TouchHandler.TouchModes.IDLE;
		};
		TouchKit.addGestureRecognizer(panRecognizer);
	}

	private void AddRotationControl()
	{
		TKRotationRecognizer rotationRecognizer = new TKRotationRecognizer();
		rotationRecognizer.minimumRotationToRecognize = 3f;
		rotationRecognizer.gestureRecognizedEvent += delegate(TKRotationRecognizer r)
		{
			if (!this.UseTouchInWorld)
			{
				return;
			}
			// The rotation delta is negated before the camera rotates around the touch location.
			this.camController.GodModeRotate(-rotationRecognizer.deltaRotation, rotationRecognizer.touchLocation());
		};
		rotationRecognizer.gestureCompleteEvent += delegate(TKRotationRecognizer r)
		{
		};
		TouchKit.addGestureRecognizer(rotationRecognizer);
	}

	private void AddPinchControl()
	{
		TKPinchRecognizer pinchRecognizer = new TKPinchRecognizer();
		pinchRecognizer.gestureRecognizedEvent += delegate(TKPinchRecognizer r)
		{
			if (!this.UseTouchInWorld)
			{
				return;
			}
			// The pinch delta is negated before it is passed as the zoom amount.
			this.camController.UniversalZoomCameraController(-pinchRecognizer.deltaScale);
		};
		pinchRecognizer.gestureCompleteEvent += delegate(TKPinchRecognizer r)
		{
		};
		TouchKit.addGestureRecognizer(pinchRecognizer);
	}

	public bool TouchOverUI
	{
		get
		{
			// Returns false early when there are no touches and the pointer is not over a UI
			// object. A mouse over UI still goes through the raycast below.
			if (Input.touches.Length <= 0 && !EventSystem.current.IsPointerOverGameObject())
			{
				return false;
			}
			PointerEventData pointerEventData = TouchHandler.PointerEventDataFromTouch();
			List<RaycastResult> list = new List<RaycastResult>();
			this.GraphicRaycaster.Raycast(pointerEventData, list);
			// Graphics tagged TAG_IGNORE_UI_TOUCH do not count as UI, so touches over them still
			// reach the world.
			list.RemoveAll((RaycastResult r) => r.gameObject.tag == Constants.TAG_IGNORE_UI_TOUCH);
			return list.Count > 0;
		}
	}

	private static PointerEventData PointerEventDataFromTouch()
	{
		// Only the position is filled, taken from the first touch or else the mouse.
		PointerEventData pointerEventData = new PointerEventData(null);
		if (Input.touches.Length > 0)
		{
			pointerEventData.position = Input.touches[0].position;
		}
		else
		{
			pointerEventData.position = Input.mousePosition;
		}
		return pointerEventData;
	}

	private bool UseTouchInWorld
	{
		get
		{
			// touchEnabled is checked first, so the UI raycast is skipped while touch is disabled.
			return this.touchEnabled && !this.TouchOverUI && !this.gameplayTouchDisabled1Frame;
		}
	}

	private void AddTapControl()
	{
		TKTapRecognizer tapRecognizer = new TKTapRecognizer();
		tapRecognizer.gestureRecognizedEvent += delegate(TKTapRecognizer r)
		{
			// Gem info is cleared on every tap, even when the tap is over UI or touch is disabled,
			// because this runs before the UseTouchInWorld check.
			if (StorageMenu.Instance())
			{
				StorageMenu.Instance().ClearGemInfo();
			}
			if (!this.UseTouchInWorld)
			{
				return;
			}
			QuestManager.Instance().SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);
			UIManager.Instance().HandleTouchTap();
			TouchHandler.RaycastHitAsClass bestRaycastHit = TouchHandler.GetBestRaycastHit(int.MaxValue);
			if (bestRaycastHit != null)
			{
				GameObject hitObject = null;
				RaycastHit raycastHit = bestRaycastHit.RaycastHit;
				if (raycastHit.collider != null)
				{
					hitObject = raycastHit.transform.gameObject;
				}
				// The root is taken from the hit transform. If the hit object is itself a root, it
				// receives both HandleTouchTap and HandleTouchTapOnRoot.
				GameObject rootObject = (!(raycastHit.transform != null)) ? null : raycastHit.transform.root.gameObject;
				if (hitObject != null)
				{
					hitObject.SendMessage("HandleTouchTap", SendMessageOptions.DontRequireReceiver);
				}
				if (rootObject != null)
				{
					rootObject.SendMessage("HandleTouchTapOnRoot", hitObject, SendMessageOptions.DontRequireReceiver);
				}
			}
		};
		TouchKit.addGestureRecognizer(tapRecognizer);
	}

	/// <summary>
	/// Casts a sphere of radius 0.3 along the mouse ray and keeps the hit with the lowest cost. The
	/// cost is the distance, plus 2 for ground planes, minus 10 each for loot and breakable
	/// meteors, and plus float.MaxValue on the ignore-raycast layer. For example, ground at
	/// distance 5 costs 7 and a meteor at 12 costs 2, so the meteor wins.
	/// </summary>
	private static TouchHandler.RaycastHitAsClass GetBestRaycastHit(int layerMask = int.MaxValue)
	{
		RaycastHit[] hits = Physics.SphereCastAll(TouchHandler.MousePosToRay(), 0.3f, float.PositiveInfinity, layerMask);
		return ArrayUtil.LowestCost(ArrayUtil.ToArray(ArrayUtil.Select(hits, (RaycastHit h) => new TouchHandler.RaycastHitAsClass(h))), delegate(TouchHandler.RaycastHitAsClass h)
		{
			float cost = h.RaycastHit.distance;
			if (h.RaycastHit.transform.gameObject.GetComponent<GroundPlaneTouchHandler>() != null)
			{
				cost += 2f;
			}
			if (h.RaycastHit.transform.gameObject.GetComponentInSelfOrChildren<MeteorLootBehaviour>(false) != null)
			{
				cost += -10f;
			}
			if (h.RaycastHit.transform.gameObject.GetComponentInSelfOrChildren<BreakableMeteor>(false) != null)
			{
				cost += -10f;
			}
			if (h.RaycastHit.transform.gameObject.layer == Constants.LAYERID_IGNORERAYCAST)
			{
				cost += float.MaxValue;
			}
			return cost;
		});
	}

	/// <summary>
	/// Builds the ray from Camera.main and Input.mousePosition, with no touch lookup.
	/// </summary>
	public static Ray MousePosToRay()
	{
		return Camera.main.ScreenPointToRay(Input.mousePosition);
	}

	private void AddTapnHoldDragControl()
	{
		TKLongPressRecognizer longPressRecognizer = new TKLongPressRecognizer();
		// A 0.1 s hold with almost unlimited movement makes this the hold-then-drag gesture.
		// AddTapnHoldControl uses the same hold time but allows only 0.2 cm of movement.
		longPressRecognizer.minimumPressDuration = 0.1f;
		longPressRecognizer.allowableMovementCm = 100000f;
		// Each recognizer keeps its own targets here between its recognized and complete events.
		GameObject lastTapNHoldTarget = null;
		GameObject lastTapNHoldDragTarget = null;
		longPressRecognizer.gestureRecognizedEvent += delegate(TKLongPressRecognizer r)
		{
			if (StorageMenu.Instance())
			{
				StorageMenu.Instance().ClearGemInfo();
			}
			if (!this.UseTouchInWorld)
			{
				return;
			}
			// Multi-finger holds are ignored, leaving them to pan, pinch and rotation.
			if (this.fingersOnScreen > 1)
			{
				return;
			}
			// The first cast checks all layers and notifies the hit's root. The second checks only
			// draggable layers and picks up that root, so later pan events move it.
			TouchHandler.RaycastHitAsClass bestRaycastHit = TouchHandler.GetBestRaycastHit(int.MaxValue);
			if (bestRaycastHit != null)
			{
				RaycastHit raycastHit = bestRaycastHit.RaycastHit;
				Collider collider = raycastHit.collider;
				if (collider != null)
				{
					GameObject hitRoot = raycastHit.transform.root.gameObject;
					hitRoot.SendMessage("HandleTapnHoldDrag", new TouchOnObject(raycastHit, base.gameObject, r.touchLocation()), SendMessageOptions.DontRequireReceiver);
					UIManager.Instance().HandleTapnHoldDrag();
					lastTapNHoldTarget = hitRoot;
				}
			}
			TouchHandler.RaycastHitAsClass bestDraggableHit = TouchHandler.GetBestRaycastHit(Constants.LAYERMASK_DRAGGABLEOBJECT);
			if (bestDraggableHit != null)
			{
				RaycastHit draggableHit = bestDraggableHit.RaycastHit;
				Collider draggableCollider = draggableHit.collider;
				if (draggableCollider != null)
				{
					GameObject draggableRoot = draggableHit.transform.root.gameObject;
					this.gameObjectPickedUp = draggableRoot;
					draggableRoot.SendMessage("HandleTapnHoldDragPlaceOnScreen", longPressRecognizer.touchLocation(), SendMessageOptions.DontRequireReceiver);
					lastTapNHoldDragTarget = draggableRoot;
				}
			}
			this.prevTouchLocation = longPressRecognizer.touchLocation();
		};
		// Both targets get the end message; if both casts found the same root, it receives the
		// message twice. gameObjectPickedUp is not cleared here.
		longPressRecognizer.gestureCompleteEvent += delegate(TKLongPressRecognizer r)
		{
			if (lastTapNHoldTarget != null)
			{
				lastTapNHoldTarget.SendMessage("HandleTapnHoldDragEnd", this.prevTouchLocation, SendMessageOptions.DontRequireReceiver);
			}
			if (lastTapNHoldDragTarget != null)
			{
				lastTapNHoldDragTarget.SendMessage("HandleTapnHoldDragEnd", this.prevTouchLocation, SendMessageOptions.DontRequireReceiver);
			}
			lastTapNHoldTarget = null;
			lastTapNHoldDragTarget = null;
			this.prevTouchLocation = Vector2.zero;
		};
		TouchKit.addGestureRecognizer(longPressRecognizer);
	}

	private void AddTapnHoldControl()
	{
		TKLongPressRecognizer longPressRecognizer = new TKLongPressRecognizer();
		longPressRecognizer.minimumPressDuration = 0.1f;
		longPressRecognizer.allowableMovementCm = 0.2f;
		GameObject lastTapNHoldTarget = null;
		GameObject lastTapNHoldDragTarget = null;
		longPressRecognizer.gestureRecognizedEvent += delegate(TKLongPressRecognizer r)
		{
			if (!this.UseTouchInWorld)
			{
				return;
			}
			if (this.fingersOnScreen > 1)
			{
				return;
			}
			TouchHandler.RaycastHitAsClass bestRaycastHit = TouchHandler.GetBestRaycastHit(int.MaxValue);
			if (bestRaycastHit != null)
			{
				RaycastHit raycastHit = bestRaycastHit.RaycastHit;
				Collider collider = raycastHit.collider;
				if (collider != null)
				{
					GameObject hitRoot = raycastHit.transform.root.gameObject;
					// Sends the stationary-hold message with the hit, this handler's object and
					// the touch location; the draggable root gets HandleTapnHoldPlaceOnScreen
					// next.
					hitRoot.SendMessage("HandleTapnHold", new TouchOnObject(raycastHit, base.gameObject, r.touchLocation()), SendMessageOptions.DontRequireReceiver);
					UIManager.Instance().HandleTapnHold();
					lastTapNHoldTarget = hitRoot;
				}
			}
			TouchHandler.RaycastHitAsClass bestDraggableHit = TouchHandler.GetBestRaycastHit(Constants.LAYERMASK_DRAGGABLEOBJECT);
			if (bestDraggableHit != null)
			{
				RaycastHit draggableHit = bestDraggableHit.RaycastHit;
				Collider draggableCollider = draggableHit.collider;
				if (draggableCollider != null)
				{
					GameObject draggableRoot = draggableHit.transform.root.gameObject;
					this.gameObjectPickedUp = draggableRoot;
					draggableRoot.SendMessage("HandleTapnHoldPlaceOnScreen", longPressRecognizer.touchLocation(), SendMessageOptions.DontRequireReceiver);
					lastTapNHoldDragTarget = draggableRoot;
				}
			}
			this.prevTouchLocation = longPressRecognizer.touchLocation();
		};
		longPressRecognizer.gestureCompleteEvent += delegate(TKLongPressRecognizer r)
		{
			if (lastTapNHoldTarget != null)
			{
				lastTapNHoldTarget.SendMessage("HandleTapnHoldEnd", this.prevTouchLocation, SendMessageOptions.DontRequireReceiver);
			}
			if (lastTapNHoldDragTarget != null)
			{
				lastTapNHoldDragTarget.SendMessage("HandleTapnHoldEnd", this.prevTouchLocation, SendMessageOptions.DontRequireReceiver);
			}
			lastTapNHoldTarget = null;
			lastTapNHoldDragTarget = null;
			this.prevTouchLocation = Vector2.zero;
		};
		TouchKit.addGestureRecognizer(longPressRecognizer);
	}

	/// <summary>
	/// Enabling waits touchEnableDelay through Update. Disabling is immediate and zeroes the timer,
	/// which cancels any pending enable.
	/// </summary>
	public void SetEnableTouchHandler(bool enable)
	{
		Debug.Log("SetEnableTouchHandler " + enable);
		if (enable)
		{
			this.touchEnableTimer = touchEnableDelay;
		}
		else
		{
			this.touchEnableTimer = 0f;
			this.touchEnabled = enable;
		}
	}

	public void DisableGameplayTouch1Frame()
	{
		this.gameplayTouchDisabled1Frame = true;
	}

	/// <summary>
	/// Calls to this method are compiled only when TOUCH_HANDLER_DEBUG is defined; it prefixes each
	/// message with the current mode.
	/// </summary>
	[System.Diagnostics.Conditional("TOUCH_HANDLER_DEBUG")]
	private void Log(string s)
	{
		Debug.Log(string.Concat(new object[]
		{
			"#Touch#[",
			this.currentMode,
			"] ",
			s
		}));
	}

	/// <summary>
	/// Wraps the RaycastHit struct in a reference type, so the best-hit result can be compared with
	/// null, as the callers do.
	/// </summary>
	private class RaycastHitAsClass
	{
		public RaycastHit RaycastHit
		{
			get;
			private set;
		}

		public RaycastHitAsClass(RaycastHit raycastHit)
		{
			this.RaycastHit = raycastHit;
		}
	}

	/// <summary>
	/// Pan modes. IDLE starts a camera move, CAMMOVE continues it, and CAMLOCK stops the camera
	/// from following the pan.
	/// </summary>
	private enum TouchModes
	{
		IDLE,
		CAMMOVE,
		CAMLOCK,
		ERRWHATEVER
	}
}
