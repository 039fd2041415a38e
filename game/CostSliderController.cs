using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CostSliderController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private RectTransform source;
    private RectTransform target;
    private Image sourceImage;
    private Action successFn;
    private bool canAfford;

    private Slider sliderThing;

    /// <summary>
    /// Call before the first pointer-up. Affordability is fixed here and not rechecked when the
    /// slider fills; a full release spends it, so a later release needs a new Init.
    /// </summary>
    public void Init(RectTransform source, RectTransform target, Image sourceImage, bool canAfford, Action successFn)
    {
        this.source = source;
        this.target = target;
        this.sourceImage = sourceImage;
        this.canAfford = canAfford;
        this.successFn = successFn;
    }

    // Use this for initialization
    void Start()
    {
        sliderThing = GetComponent<Slider>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Only a value of 1.0 counts as full, so the Slider's max is assumed to be 1; anything
        // less snaps back.
        if (sliderThing.value < 1.0f)
        {
            sliderThing.value = 0.0f;
        }
        else
        {
            if (canAfford)
            {
                canAfford = false;
                StartCoroutine(PlayStardustAnimSpend());
            }
            else
            {
                sliderThing.value = 0.0f;

            }
        }
    }

    private IEnumerator PlayStardustAnimSpend()
    {
        MainCanvas canvas = UIManager.Instance().mainCanvas;
        for (int i = 0; i < 10; i++)
        {
            GameObject stardustObj = new GameObject("stars");
            stardustObj.AddComponent<StardustIconSlider>().Init(source, target);
            stardustObj.AddComponent<Image>().sprite = sourceImage.sprite;
            stardustObj.transform.SetParent(canvas.transform, false);
            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(0.6f);
        // successFn runs about 1.1 s after release: ten icons spaced 0.05 s apart, then a 0.6 s
        // wait.
        successFn();
    }
}
