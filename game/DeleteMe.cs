/*
 * Counts deleteAfterTime down by frame time and destroys its GameObject once it reaches zero, or
 * immediately when Delete is called.
 */
using UnityEngine;

public class DeleteMe : MonoBehaviour {

	public float deleteAfterTime = 1.0f;

	public void Init(float deleteAfterTime)
	{
		this.deleteAfterTime = deleteAfterTime;
	}

	void Update () 
	{
		deleteAfterTime -= Time.deltaTime;
		
		if (deleteAfterTime <= 0)
		{
			Object.Destroy(gameObject);
		}
	}

	public void Delete()
	{
		Object.Destroy(gameObject);
	}

}
