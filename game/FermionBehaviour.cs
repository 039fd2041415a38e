using System;
using System.Diagnostics;
using Dragging;
using Fermion;
using UnityEngine;

/// <summary>
/// Scene component for one fermion; the per-creature state lives in PocoFermion, which InitFromPoco
/// must assign before Update, the trigger callbacks or any input handler run, since they all read
/// it without a null check.
/// </summary>
public class FermionBehaviour : MonoBehaviour, IInputHandler, IDragInputHandler, IWeatherUpdateListener {
  public int fermionDefinitionIndex = 0;

  /// <summary>
  /// The data object that stores all the communal info between all fermions
  /// </summary>
  public FermionData data { get; set; }

  /// <summary>
  /// The serialize pocoFermion object that actually contains all the meat.
  /// </summary>
  public PocoFermion PocoFermion;

  public GameObject zedParticle {
    get { return fermionDefinitions.zedParticle; }
  }

  public GameObject materializeParticlePrefab {
    get { return fermionDefinitions.materializeParticlePrefab; }
  }

  public ParticleSystem sleepParticle { get; private set; }

  public GameObject fermionAsParticle { get; private set; }

  [HideInInspector]
  public GameObject clueObject;

  public GameObject clueObjectPrefab {
    get { return fermionDefinitions.clueObjectPrefab; }
  }

  private Animator anim;

  public Animator animController {
    get { return anim; }
  }

  public StateTextScript debugText;

  void Awake() {
    // A fresh FermionData is created per behaviour in Awake, so it exists before InitFromPoco and
    // is not shared with other instances.
    data = ScriptableObject.CreateInstance<FermionData>();
    data.fermionDefinitionIndex = fermionDefinitionIndex;

    // Starts true so a drop with no hover pass treats the location as valid.
    ValidTargetLocation = true;
  }

  private bool shelterInAnimBool;

  private GameObject fermionPrefab;

  public void InitFromPoco(PocoFermion poco) {
    this.PocoFermion = poco;
    transform.position = poco.Position;
    transform.rotation = Quaternion.Euler(0, poco.Angle, 0);
    // SetupParticles reads CurrentState, so PocoFermion must be assigned before this call.
    SetupParticles();
    if (fermionPrefab == null) {
      SetPrefab();
    }

    // Replaces the Animator that SetPrefab found on the prefab root with the first one among all
    // children.
    anim = GetComponentInChildren<Animator>();
  }

  void OnEnable() {
    WeatherManager.Instance().AddWeatherListener(this);
  }

  void OnDisable() {
    WeatherManager.Instance().RemoveWeatherListener(this);
  }

  void SetupParticles() {
    // The particle is parented first and then given the prefab's world position as a local offset,
    // so it follows the fermion at that offset.
    GameObject particleObject = Instantiate(zedParticle, zedParticle.transform.position, Quaternion.Euler(0, 0, 0));

    particleObject.transform.parent = transform;
    particleObject.transform.localPosition = zedParticle.transform.position;


    sleepParticle = particleObject.GetComponent<ParticleSystem>();
    // The sleep particle shows only when the state is exactly RESTATSHELTERSTATE; subclasses of it
    // do not match this type comparison.
    SetSleepParticle(CurrentState.GetType() == typeof(RESTATSHELTERSTATE));
  }

  public void BecomeParticle() {
    Vector3 particleOffset = new Vector3(0, 0.7f, 0.2f);

    GameObject materializeObject = Instantiate(materializeParticlePrefab, particleOffset, Quaternion.Euler(0, 0, 0));
    // Spawned unparented at the fermion's world position plus the offset, so the effect stays put
    // if the fermion moves.
    materializeObject.transform.localPosition = transform.position + particleOffset;
    ParticleSystem genie = materializeObject.GetComponent<ParticleSystem>();
    genie.Play();

    // The shelter-in bool is saved before the prefab is deactivated so BecomeFermion can restore
    // it on the reactivated Animator.
    shelterInAnimBool = anim.GetBool(Constants.ANIMPARAM_SHELTER_IN);

    fermionPrefab.SetActive(false);
    // Only one particle body exists at a time; calling this twice keeps the first one.
    if (fermionAsParticle == null) {
      particleOffset = new Vector3(0, 0.7f, 0);
      fermionAsParticle = Instantiate(fermionDefinitions.fermionParticlePrefab, particleOffset, Quaternion.Euler(0, 0, 0));
      fermionAsParticle.transform.parent = transform;
      fermionAsParticle.transform.localPosition = particleOffset;
      fermionAsParticle.SetActive(true);
    }
  }

  public void BecomeFermion() {
    Vector3 particleOffset = new Vector3(0, 0.7f, 0.2f);

    GameObject materializeObject = Instantiate(materializeParticlePrefab, particleOffset, Quaternion.Euler(0, 0, 0));
    materializeObject.transform.localPosition = transform.position + particleOffset;
    ParticleSystem genie = materializeObject.GetComponent<ParticleSystem>();
    genie.Play();

    fermionPrefab.SetActive(true);

    // Restores the value captured in BecomeParticle; if BecomeParticle never ran this writes
    // false.
    anim.SetBool(Constants.ANIMPARAM_SHELTER_IN, shelterInAnimBool);

    if (fermionAsParticle != null) {
      Destroy(fermionAsParticle);
      fermionAsParticle = null;
    }
  }

  void Update() {
    if (FermionDebugStringManager.Instance() != null) {
      FermionDebugStringManager.Instance().UpdateStateIndicator(this);
    }

    UpdateAnimFlags();

    if (stickFermionToGround) {
      StickFermionToGround();
    }
  }

  private void UpdateAnimFlags() {
    // Skipped while the body is hidden as a particle, since the inactive Animator is not driven.
    if (fermionPrefab == null || fermionPrefab.activeInHierarchy == false) {
      return;
    }

    if (anim != null) {
      int walkType = (int) PocoFermion.walkType;
      anim.SetInteger(Constants.ANIMPARAM_WALK_TYPE, walkType);
    }
  }

  public GameObject CreateClueObject(Vector3 worldPos) {
    clueObject = Instantiate(clueObjectPrefab, worldPos, Quaternion.Euler(0, 0, 0));
    if (clueObject) {
      TreasureHuntClue newClue = clueObject.GetComponent<TreasureHuntClue>();
      newClue.myFermion = PocoFermion;
    }
    return clueObject;
  }

  public void DestroyClueObject() {
    if (clueObject != null) {
      Destroy(clueObject);
      clueObject = null;
    }
  }

  [HideInInspector]
  public bool stickFermionToGround = true;

  public void StickFermionToGround() {
    var pos = transform.position;
    bool didStick = LandUtil.StickTransformToGround(transform);
    // Keeps retrying every frame until the ground snap succeeds, then stops until a state or
    // placement sets the flag again.
    stickFermionToGround = !didStick;

    // don't let fermions sneak below ground level while flying
    if (allowFlying) {
      // but just to be nice
      if (pos.y > transform.position.y) {
        transform.position = pos;  
      }
    }
  }

  private bool allowFlying {
    get {
      return PocoFermion.CurrentState.allowFlying;
    }
  }

  public void HandleTouchTapOnRoot() {
    if (FermionDef.type == FermionType.HIGGSBOSON) {
      return;
    }

    if (!QuestLocks.Unlocked(QuestLocks.LockType.QuarkTap)) {
      return;
    }

    // Taps on a sheltered fermion are ignored and open no menu.
    if (!(PocoFermion.fsm.CurrentState is RESTATSHELTERSTATE)) {
      var audioManager = AudioManager.Instance();
      var mixer = AudioManager.Instance().fermionsMixerGrp;
      audioManager.PlayAudioOnPoco(PocoFermion, FermionDef.tapGrabAudioId, -1,  mixer);
      
      UIManager.Instance().lastSelectedFermion = this;
      LoadFermionMenu();
    }
  }

  public void LoadFermionMenu() {
    PocoFermion.menuShowing = true;

    GenericMenuHandler.ShowFermionInfoMenu(this);
  }


  public Fermion.FermionState CurrentState {
    get { return PocoFermion.CurrentState; }
  }

  /// <summary>
  /// Get the time remaining value (0 to 100) that has passed in the current state.
  /// Will always emit -1 when the fermion is not in a state with a timer.
  /// </summary>
  /// <returns>The remaining time value.</returns>
  public float GetRemainingTimeValue() {
    // Forwards the current state's remainingTime, which SimTime lowers by elapsed time.
    return CurrentState.remainingTime;
  }

  public string GetCurrentStateUIString() {
    return CurrentState.UIString;
  }


  public void ShowFermionDebugText(bool value) {
    if (debugText) {
      debugText.gameObject.SetActive(value);
      debugText.ignoresDebugTextVisibilityFlag = value;
    }
  }

  void OnTriggerEnter(Collider other) {
    // Terrain contacts are never forwarded to the current state.
    if (other.gameObject.layer == Constants.LAYERID_TERRAIN) {
      return;
    }

    CurrentState.OnTriggerEnter(other);
  }

  void OnTriggerStay(Collider other) {
    if (other.gameObject.layer == Constants.LAYERID_TERRAIN) {
      return;
    }

    CurrentState.OnTriggerStay(other);
  }

  void OnTriggerExit(Collider other) {
    if (other.gameObject.layer == Constants.LAYERID_TERRAIN) {
      return;
    }

    CurrentState.OnTriggerExit(other);
  }

  public FermionDefinitionData fermionDefinitions {
    get { return PocoFermion.fermionDefinitions; }
  }

  public FermionDefinition FermionDef {
    get { return PocoFermion.FermionDef; }
  }

  public void SetPrefab() {
    SetPrefab(fermionDefinitionIndex);
  }

  public void SetPrefab(int index) {
    // The index argument is ignored; the prefab is chosen from the fermion definition and sleep
    // flag.
    GameObject prefabToUse = GetPrefabFromDef();
    // With no prefab defined, the existing body is kept unchanged.
    if (prefabToUse == null) {
      return;
    }
    if (fermionPrefab != null) {
      Destroy(fermionPrefab);
    }

    fermionPrefab = Instantiate(prefabToUse, transform.position, transform.rotation);
    if (fermionPrefab == null) {
      throw new System.Exception();
    }
    // The body is moved to the draggable layer so drag raycasts can hit it.
    if (fermionPrefab.layer != Constants.LAYERID_DRAGGABLEOBJECT) {
      fermionPrefab.layer = Constants.LAYERID_DRAGGABLEOBJECT;
    }
    fermionPrefab.transform.parent = gameObject.transform;
    fermionPrefab.AddComponent<AnimEventCallback>();


    // Important: assign the new fermion prefab to the draggable object to manipulate
    GetComponent<DraggableObject>().dragPrefab = (fermionPrefab);

    anim = fermionPrefab.GetComponent<Animator>();

    // The first collider becomes a trigger and forwards its contacts to this object; the kinematic
    // Rigidbody lets the child's trigger messages fire without physics moving the body.
    Collider col = fermionPrefab.GetComponentInSelfOrChildren<Collider>(false);
    if (col) {
      col.isTrigger = true;
      col.gameObject.AddComponent<CollisionDelegator>().otherGuy = gameObject;

      // add rigid body to forward collision messages from children
      Rigidbody rb = fermionPrefab.AddComponent<Rigidbody>();
      rb.isKinematic = true;
    }
  }

  private static GameObject CreateTextObject(string goName, string txt, Transform parent) {
    GameObject newGo = new GameObject(goName);
    newGo.transform.parent = parent;
    // Cancels the parent's scale so the text keeps unit size; this uses x only, assuming uniform
    // parent scale.
    newGo.transform.localScale = Vector3.one * (1.0f / newGo.transform.lossyScale.x);
    newGo.transform.localPosition = Vector3.up * 5f;
    StateTextScript script = newGo.AddComponent<StateTextScript>();
    TextMesh mesh = newGo.AddComponent<TextMesh>();
    script.textMesh = mesh;

    GameObject dropShadow = new GameObject("dropShadow");
    dropShadow.transform.parent = newGo.transform;
    dropShadow.transform.localPosition = new Vector3(0.02f, -0.02f, 0.02f);
    script.dropShadowMesh = dropShadow.AddComponent<TextMesh>();
    mesh.anchor = TextAnchor.MiddleCenter;
    script.dropShadowMesh.anchor = TextAnchor.MiddleCenter;
    script.dropShadowMesh.color = Color.black;
    script.SetText(txt);
    return newGo;
  }

  public void DestroyPrefab() {
    if (fermionPrefab != null) {
      Destroy(fermionPrefab);
      fermionPrefab = null;
    }
  }

  /// <summary>
  /// Chooses a prefab from the fermion definition prefab
  /// according to a certain business logic: list of various sleeping preconditions etc.
  /// Should be used to instantiate prefabs.
  ///
  /// Use FermionDefinition prefab/inactivePrefab anywhere else.
  /// </summary>
  /// <returns></returns>
  GameObject GetPrefabFromDef() {
    // Sleeping fermions that allow no interaction use the inactive prefab.
    if(PocoFermion.isAsleepNoInteraction) {
      return FermionDef.inactivePrefab;
    }
    return FermionDef.prefab;
  }

  public bool ValidTargetLocation { get; set; }

  public void CheckForDropTargetsToHighlight(RaycastHit[] hits) {
    bool selectedThisFrame = false;
    bool invalidDragTarget = false;

    // Resets per call, so the result reflects only the hits of this frame.
    ValidTargetLocation = true;
    lastTargetObjBeforeRelease = null;
    DragManager.Instance.ValidSpecialDropLocation = false;

    for (int index = 0; index < hits.Length; ++index) {
      RaycastHit hit = hits[index];

      HoverTargetComponent hoverTarget = null;
      DragTargetComponent dragTarget = null;

      hoverTarget = hit.collider.gameObject.GetComponentInParent<HoverTargetComponent>();
      // Any hover target marks the drop invalid; a drag target is only looked up when no hover
      // target was hit.
      if (hoverTarget == null) {
        dragTarget = hit.collider.gameObject.GetComponentInParent<DragTargetComponent>();
      }
      else {
        hoverTarget.SetInvalidShader();
        ValidTargetLocation = false;
      }

      if (dragTarget != null) {
        ShrineTarget = dragTarget.GetComponentInParent<ShrineBehaviour>();
        
        // An invalid shrine is cleared and remembered so later hits still get the invalid shader.
        if (ShrineTarget && !(ShrineTarget.IsValidDragTarget(PocoFermion))) {
          invalidDragTarget = true;
          ShrineTarget = null;
        }

        DragManager.Instance.ValidSpecialDropLocation = !invalidDragTarget;

       // The first hit with a valid shrine is selected and ends the scan; the highlight sound
       // plays only on the frame it first becomes selected.
       if (PocoFermion.ShrineTarget) {
          // see if we got a valid dragTarget
          // don't drag on if it's a different drag target
          lastTargetObjBeforeRelease = hit.collider.gameObject;
          dragTarget.SelectTarget();
          if (dragTarget.JustGotSelected(hit.collider.gameObject)) {
            // send message out that is hovering something
            hit.collider.gameObject.SendMessage("PlayHighlightAudio", SendMessageOptions.DontRequireReceiver);
          }

          selectedThisFrame = true;
          break;
        } else if (invalidDragTarget) {
          dragTarget.SetInvalidShader();
          ValidTargetLocation = false;
        }
      }
    }

    if (!selectedThisFrame) {
      // With no selection this frame, the previous selection is cleared so its highlight can end.
      DragActionController.SetPrevSelectedObject(null);
    }
  }

  void UpdateFromTouch(Vector2 screenTouchLocation) {
  }

  private static Ray GetDragRay(Camera c) {
    return new Ray(c.transform.position, (DragManager.Instance.GhostPosition - c.transform.position));
  }

  /// <summary>
  /// Places the object on ground. If touch position is unobstructed, it is placed
  /// at that position, otherwise it goes back it's original position
  /// </summary>
  public void PlaceObjOnGroundFromTouchPosition(Vector2 touchLocation) {
    Vector3 groundPos = new Vector3();
    if (LandUtil.GetGroundPosFromTouchFast(touchLocation, ref groundPos)) {
      PlaceObjOnGround(groundPos);
    }
    else {
      // With no ground under the touch, the fermion returns to where the drag began.
      PlaceObjOnGround(fermionOldPos);
    }
  }

  public void PlaceObjOnGround(Vector3 location) {
    transform.position = location;
    // Rotation always reverts to the pre-drag value, even for a new position.
    transform.rotation = fermionOldRot;
    StickFermionToGround();
  }

  Vector3 fermionOldPos;
  Quaternion fermionOldRot;

  GameObject lastTargetObjBeforeRelease;

  public void RememberOriginalLocation() {
    fermionOldPos = transform.position;
    fermionOldRot = transform.rotation;
  }

  public void HandlePanRecognizedGameObj(Vector2 touchLocation) {
    if (CanBeDragged) {
      DragManager.Instance.OnDrag(PocoFermion, touchLocation);
      // Engagement is checked after OnDrag because OnDrag may change it.
      if (DragManager.Instance.DragEnagaged) {
        UpdateFromTouch(touchLocation);
      }
    }
  }

  private bool CanBeDragged {
    get {
// technically could just check if (draggable)
// but leaving the one below because a second check for fsm is good
      return fsm.CurrentState.CanBeDragged &&
      QuestLocks.Unlocked(QuestLocks.LockType.Drag, PocoFermion.Descriptor) &&
      PocoFermion.Draggable;
    }
  }

  public void HandleTapnHoldDrag(TouchOnObject touch) {
    // Using TapHold to highlight where the fermion belongs if being carried
    if (PocoFermion.shelter != null) {
      PocoFermion.shelter.BeginHighlight();
    }
  }

  public void HandleTapnHoldDragEnd() {
    if (CanBeDragged) {
      DragManager.Instance.OnDragDone();
    }

    // End highlight for shelter
    if (PocoFermion.shelter != null) {
      PocoFermion.shelter.EndHighlight();
    }
  }

  public void HandleTapnHoldDragPlaceOnScreen(Vector2 touchLocation) {
    if (CanBeDragged) {
      DragManager.Instance.OnStart(PocoFermion, touchLocation);
      // The original pose must be saved before the first pan so a failed drop can return to it.
      RememberOriginalLocation();
      HandlePanRecognizedGameObj(touchLocation);
      UpdateFromTouch(touchLocation);

      var audioManager = AudioManager.Instance();
      var mixer = AudioManager.Instance().fermionsMixerGrp;
      audioManager.PlayAudioOnPoco(PocoFermion, FermionDef.tapGrabAudioId, -1, mixer);
      
      // A pending teleport is discarded so PICKED is not stacked over it.
      if (PocoFermion.IsInState(typeof(TELEPORT))) {
        PocoFermion.ClearStack();
      }
      PocoFermion.PushState(new PICKED());
    }
  }

  public void HandlePanCompleteGameObj(Vector2 touchLocation) {
    if (CanBeDragged) {
      DragManager.Instance.OnDragDone();
    }
  }

  public void HandleTouchTapOnRoot(GameObject whatWasActuallyTapped = null) {
  }

  public void HandleTapnHoldPlaceOnScreen(Vector2 touchLocation) {
  }

  public void OnDragEnd(Vector3 groundHitPos, bool validDrag) {
    // Drops are handled only while picked; other releases are ignored.
    if (!PocoFermion.IsInState(typeof(PICKED))) {
      return;
    }

    if (validDrag) {
      QuestManager.Instance().SomethingHappened(BrasarixEvent.QuarkDrag, string.Empty, string.Empty, 1);
    }

    // A sleeping fermion dropped on a valid spot leaves PICKED and stays asleep at the new
    // position.
    if (validDrag && PocoFermion.isAsleepNoInteraction) {
      // if we release the fermion over a valid spot where it's
      // supposed to sleep, it pops out of the picked state and
      // goes back to sleep. The normal transitions the game
      // might happen after that.
      PocoFermion.PopState();
      transform.position = groundHitPos;
      PocoFermion.OnMove(groundHitPos);
    } else if (validDrag && ValidTargetLocation && lastTargetObjBeforeRelease == null) {
      // see if any fermion job thingy lets us drag there
      if (EntanglementField.Instance().IsEntangled(groundHitPos)) {
        // special case for entanglement...
        PocoFermion.PopState();
        // After popping PICKED, CurrentState is the state beneath it, which teleport resumes at
        // the new position.
        PocoFermion.TeleportToState(groundHitPos, CurrentState);
      } else {
        // see if you can start a search job there
        if (PocoFermion.StartSearchWorld(groundHitPos)) {
          var mixer = AudioManager.Instance().fermionsMixerGrp;
          AudioManager.Instance().PlayAudioOnPoco(PocoFermion, FermionDef.confirmAudioId, -1, mixer);
        } else {
          var mixer = AudioManager.Instance().fermionsMixerGrp;
          AudioManager.Instance().PlayAudioOnPoco(PocoFermion, FermionDef.denyAudioId, -1, mixer);
        }
      }
    } else if (validDrag && ValidTargetLocation && lastTargetObjBeforeRelease != null) {
      // see if you started getting ready to
      // do a job in the shrine
      if (PocoFermion.StartJobIfAble()) {
        var mixer = AudioManager.Instance().fermionsMixerGrp;
        AudioManager.Instance().PlayAudioOnPoco(PocoFermion, FermionDef.confirmAudioId, -1, mixer);
      } else {
        var mixer = AudioManager.Instance().fermionsMixerGrp;
        AudioManager.Instance().PlayAudioOnPoco(PocoFermion, FermionDef.denyAudioId, -1, mixer);
      }
    } else {
      // Invalid drops snap back to the pre-drag position before leaving PICKED.
      PlaceObjOnGround(fermionOldPos);
      PocoFermion.PopState();
      var mixer = AudioManager.Instance().fermionsMixerGrp;
      AudioManager.Instance().PlayAudioOnPoco(PocoFermion, FermionDef.denyAudioId, -1, mixer);
    }

    // always clean up your ghost even if it was a NOP
    if (PocoFermion.IsInState<PICKED>()) {
      PocoFermion.PopState();
    }
  }

  #region Animations

  public void ResetTrigger(string trigger) {
    if (animController) {
      animController.ResetTrigger(trigger);
    }
  }

  public void SetAnimTrigger(string trigger) {
    if (animController) {
      animController.SetTrigger(trigger);
    }
  }

  public void SetAnimBool(string name, bool value) {
    if (animController) {
      animController.SetBool(name, value);
    }
  }

  #endregion

  public void InventoryObjectDraggingOnYou(UIManager.InventoryItemOnYou item) {
    // it's possible that items.material is null, but it shouldn't matter because
    // DragActionController.DoDragSpecialVersion doesn't need it
    DragManager.Instance.OnDrag(item);

    // uncheck this if you don't want fermion dragging of items to work
    DragManager.Instance.ValidSpecialDropLocation = PocoFermion.ValidInventoryDrop(item);
  }

  public void InventoryObjectDroppedOnYou(UIManager.InventoryItemOnYou itemDrag) {
  }

  #region zeno's paradox her banana stand fermonit

  /// <summary>
  /// A reference to the state machine that contains every possible state in the game that could exists for this Poco Fermion.
  /// </summary>
  private FermionStateMachine fsm {
    // Null when no PocoFermion is assigned, so Log can run before initialisation.
    get { return PocoFermion == null ? null : PocoFermion.fsm; }
  }

  public ShrineBehaviour ShrineTarget {
    get { return PocoFermion.ShrineTarget; }
    set { PocoFermion.ShrineTarget = value; }
  }

  /// <summary>
  /// Calls and their argument building are compiled out unless FERMION_DEBUG is defined.
  /// </summary>
  [Conditional("FERMION_DEBUG")]
  public void Log(string s) {
    UnityEngine.Debug.Log("#fermion#" + s + " state:" + (fsm == null ? null : fsm.DebugFullStateString));
  }

  #endregion

// WeatherUpdateListener Implementation
  public void WeatherUpdated(WeatherChangedData data) {}

  /// <summary>
  /// Toggle the sleep particle that appears over a sleeping fermoin
  /// </summary>
  public void SetSleepParticle(bool isTired) {
    // Quietly does nothing until SetupParticles has created the particle.
    if (sleepParticle && sleepParticle.gameObject) {
      sleepParticle.gameObject.SetActive(isTired);

      if (isTired) {
        sleepParticle.Play();
      }
      else {
        sleepParticle.Stop();
      }
    }
  }
}
