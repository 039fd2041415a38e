/*
 * Shakes this object's rotation for a set time. Shake records the starting rotation and timer, so
 * shakeParam must be assigned before calling it. Update then randomly jitters the rotation each
 * frame and blends back toward the start as the timer runs out.
 */
using UnityEngine;

public class ShakeMe : MonoBehaviour
{
    public bool TestGUI;
    
    public ShakeParam shakeParam;
	public bool destroyWhenDone = false;
		
	Quaternion offset = new Quaternion ();
	Quaternion originRotation;
		
	bool shaking;
	float shakeTime;
	
	public static void ShakeCamera(string settingsFile)
	{
		ShakeMe shake = Camera.main.gameObject.AddComponent<ShakeMe>();
		shake.shakeParam = Resources.Load(settingsFile) as ShakeParam;
		shake.destroyWhenDone = true;
		shake.Shake();
	}
	
	void OnGUI()
	{
		if(TestGUI)
			if (GUI.Button(new Rect(20, 40, 80, 20), "Shake"))
			{
                ShakeCamera("EntanglementShake");
			}
	}

		void Update ()
		{
			if (shaking) {
				shakeTime -= Time.deltaTime;
				
				float strength = shakeParam.Magnitude;
				float time = shakeParam.Time;
				
				
				
				offset = new Quaternion ();
				offset = originRotation;
			// Each quaternion component is jittered by up to a fifth of Magnitude, so Magnitude 1
			// gives at most ±0.2.
			offset.x = originRotation.x + Random.Range (-strength, strength) * 0.2f;
			offset.y = originRotation.y + Random.Range (-strength, strength) * 0.2f;
			offset.z = originRotation.z + Random.Range (-strength, strength) * 0.2f;
			offset.w = originRotation.w + Random.Range (-strength, strength) * 0.2f;
				
				
			// Damping shake effect
			transform.rotation = Quaternion.Lerp(offset, originRotation, (time - shakeTime) / time);
				
				// Resetting to the recorded rotation leaves no jitter once the timer passes zero.
				if (shakeTime < 0) {
					shaking = false;
				transform.rotation = originRotation;
				
					if (destroyWhenDone)
						Destroy (this);
				
				
				}
			}

		}
		public void Shake ()
		{
			shaking = true;
			shakeTime = shakeParam.Time;
			originRotation = transform.rotation;
		}
}
