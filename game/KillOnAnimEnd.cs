using UnityEngine;

/// <summary>
/// Destroys its own object once the set animation is no longer playing.
/// </summary>
public class KillOnAnimEnd : MonoBehaviour 
{
	public Animation Animation;

	void Start() 
	{

	}
	
	// Update is called once per frame
	void Update() 
	{
		// Also runs when the animation never started, so the object is removed on its first frame.
		if(!this.Animation.isPlaying)
			GameObject.Destroy(this.gameObject);
	}
}
