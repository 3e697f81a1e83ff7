/*
 * Drives an Image's fill amount from the tweened float, after raising the base value event.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenFillAmount : TweenFloat {

    Image image;

    void Awake ()
    {
        image = GetComponent<Image>();   
    }

    protected override void OnValueUpdate(float value)
    {
        base.OnValueUpdate(value);
        image.fillAmount = value;
    }
}
