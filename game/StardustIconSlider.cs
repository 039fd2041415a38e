/*
 * Flies a UI icon from a source rect to a target rect at rising speed, then shrinks it on the
 * target and destroys it. Init must run first, since it snapshots both rects and loads the speed
 * settings Update uses to advance t.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StardustIconSlider : MonoBehaviour {
	RectTransformCopy sourceCopy;
	RectTransformCopy targetCopy;
	float t;
	float speed;

	UiParameters.StardustParam param;
	
	/// <summary>
	/// Stores value copies, so the path stays fixed even if the source or target moves later.
	/// </summary>
	public void Init(RectTransform source, RectTransform target) {
		sourceCopy = new RectTransformCopy(source);
		targetCopy = new RectTransformCopy(target);
		param = CoreController.Instance().GetComponent<UiParameters>().stardustParam;
		speed = param.startSpeed;

	}

	void Start() {
		SetPosFromT(0);
	}

	void Update() {
		// If Init was never called, param stays null and the icon destroys itself.
		if (param != null)
			speed += param.acceleration * Time.deltaTime;
		else
			Destroy(gameObject);

		t += Time.deltaTime * speed;

		if (t < 1f) {
			SetPosFromT(t);
		}else if (t < 1.5f) {
			// On the target, size follows sin((t-0.5)π): t 1 gives full size, 1.25 about 0.71 of
			// it, and 1.5 zero.
			float scale = t - 0.5f;

			SetPosFromT(1f);
			scale = Mathf.Sin(scale * Mathf.PI);
			GetComponent<RectTransform>().sizeDelta = targetCopy.sizeDelta * scale;
		}else {
			Destroy(gameObject);
		}

	}

	void SetPosFromT(float t) {
		Interp(GetComponent<RectTransform>(), t);
	}

	void Interp( RectTransform result, float t ) {
		if (sourceCopy != null && targetCopy != null) {
			result.position = Vector3.Lerp(sourceCopy.position, targetCopy.position, t);
			result.sizeDelta = Vector3.Lerp(sourceCopy.sizeDelta, targetCopy.sizeDelta, t);
		}
	}

	public class RectTransformCopy {
		public Vector3 position;
		public Vector2 sizeDelta;

		public RectTransformCopy( RectTransform rect ) {
			position = rect.position;
			sizeDelta = rect.sizeDelta;
		}
	}
}
