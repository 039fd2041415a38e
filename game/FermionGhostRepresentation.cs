using UnityEngine;

public class FermionGhostRepresentation : MonoBehaviour {

  ParticleSystem particle;

  /// <summary>
  /// Use this for initialization
  /// </summary>
  void Start() {
  }

  /// <summary>
  /// Update is called once per frame
  /// </summary>
  void Update() {

  }

  void Awake() {
    particle = transform.GetComponent<ParticleSystem>();
  }

  public void SetValidShader() {
    if (particle != null) {
      // Only particles emitted after this change take the new colour.
      particle.startColor = Color.white;
    }
  }

  public void SetInvalidShader() {
    if (particle != null) {
      particle.startColor = Color.red;
    }
  }

  public void Play() {
    if (particle != null) {
      particle.Play();
    }
  }

  public void Stop() {
    if (particle != null) {
      particle.Stop();
    }
  }
}
