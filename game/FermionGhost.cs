using UnityEngine;

/// <summary>
/// Holds one ghost particle, created stopped in Awake and parented at a fixed offset above this
/// object.
/// </summary>
public class FermionGhost : MonoBehaviour {

  public FermionGhostRepresentation ghostPrefab;
  FermionGhostRepresentation ghost;

  /// <summary>
  /// Use this for initialization
  /// </summary>
	void Start () {

	}

  /// <summary>
  /// Update is called once per frame
  /// </summary>
  void Update() {

  }

  void Awake() {
    CreateParticle();
  }

  public void Play() {
    // Play, Stop and Valid do nothing if the ghost was not created.
    if (ghost != null) {
      ghost.Play();	
    }
  }

  public void Stop() {
    if (ghost != null) {
      ghost.Stop();
    }
  }

  /// <summary>
  /// Render in white for valid location, red for invalid location
  /// </summary>
  /// <value><c>true</c> if valid; otherwise, <c>false</c>.</value>
  public bool Valid {
    set  {
      if (ghost != null) {
        if (value) {
          ghost.SetValidShader();
        }
        else {
          ghost.SetInvalidShader();
        }
      }
    }
  }

  void CreateParticle() {
    Vector3 particleOffset = new Vector3(0, 1.5f, 0.2f);
    ghost = Instantiate(ghostPrefab, particleOffset, Quaternion.Euler(0, 0, 0));
    ghost.transform.parent = this.transform;
    // The constructor position is world space; reassigning after parenting places it at the offset
    // relative to this object.
    ghost.transform.localPosition = particleOffset;
    ghost.Stop();
  }
}
