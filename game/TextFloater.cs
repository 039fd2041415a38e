using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A floating text on the main canvas (the "+N" of collected loot): hidden for its delay, then for
/// its duration it drifts by the settings' offset, scales and fades along their curves, and is
/// destroyed.
/// </summary>
public class TextFloater : MonoBehaviour
{
	private Text label;
	private Vector3 position;
	private float duration;
	private float delay;
	private float time;
	private bool running;
	private TextFloaterSettings settings;

	public void Fire(Vector3 position, float duration, string text, TextFloaterSettings settings, float delay, ItemBaseInfo item)
	{
		this.position = position;
		this.duration = duration;
		this.delay = delay;
		this.settings = settings;
		time = 0f;
		running = true;

		label = gameObject.GetComponentInSelfOrChildren<Text>();
		if (label)
		{
			label.text = text;
		}
		Image icon = gameObject.GetComponentInSelfOrChildren<Image>();
		if (icon && item)
		{
			icon.sprite = item.normalIcon;
		}
		transform.position = position;
		Show(delay <= 0f);
		Place(0f);
	}

	void Show(bool visible)
	{
		gameObject.ForEachComponent<Graphic>(g => g.enabled = visible);
	}

	void Update()
	{
		if (!running)
		{
			return;
		}

		time += Time.deltaTime;
		if (time < delay)
		{
			return;
		}
		Show(true);

		float t = duration > 0f ? Mathf.Clamp01((time - delay) / duration) : 1f;
		Place(t);
		if (t >= 1f)
		{
			running = false;
			Destroy(gameObject);
		}
	}

	void Place(float t)
	{
		if (settings == null)
		{
			return;
		}
		transform.position = position + settings.offset * settings.position.Evaluate(t);
		float scale = settings.scale.Evaluate(t);
		transform.localScale = new Vector3(scale, scale, scale);
		if (label)
		{
			Color c = label.color;
			c.a = 1f - settings.fade.Evaluate(t);
			label.color = c;
		}
	}
}
