/*
 * Scrolls a ScrollRect's content sideways at about 100 pixels per second by dividing that speed by
 * the overflow width. moveBy is positive only while the content is wider than the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class Marquee : MonoBehaviour {

	public ScrollRect scrollRect;

	void Update () {
		float width = scrollRect.content.rect.width;
		float viewWidth = scrollRect.GetComponent<RectTransform>().rect.width;
		float scrollWidth = width - viewWidth;
		float moveBy = 100f / scrollWidth * Time.deltaTime;
		if (moveBy > 0)
		{
			// move
			scrollRect.horizontalNormalizedPosition += moveBy; ;
			if (scrollRect.content.anchoredPosition.x < -scrollRect.content.rect.width / 2)
			{
				// OFF to the left !!
				scrollRect.horizontalNormalizedPosition = -scrollRect.horizontalNormalizedPosition;
			}
		}
	}
}
