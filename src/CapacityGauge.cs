/*
 * Animates the CapacityBar GUI texture so its height tracks network capacity use and its alpha
 * signals overload. Awake caches the bar, colors it with the current character's color and
 * registers with the NearEarthNetwork component. OnNENCapacityUpdated then sets a target height
 * and two state flags that Update animates each frame. fillState 1 moves the height toward the
 * target, pulseState 1 throbs the alpha, and pulseState 2 fades it back to opaque; 0 in either
 * flag means idle.
 */
using System;
using UnityEngine;

[Serializable]
public class CapacityGauge : MonoBehaviour
{
    private GUITexture bar;
    private Character character;
    private Color charColor;
    /// <summary>
    /// Height change per second, in pixels.
    /// </summary>
    private int fillSpeed = 16;
    private int fillState;
    private NearEarthNetwork nen;
    private int pulseState;
    private float targetValue;

    public virtual void Awake()
    {
        bar = (GUITexture) GameObject.Find("CapacityBar").GetComponent(typeof (GUITexture));
        character = (Character) GameObject.Find("_GameManager").GetComponent(typeof (Character));
        charColor = character.GetColor(character.GetCharkey());
        bar.color = charColor;
        nen = (NearEarthNetwork) GameObject.Find("_Networks").GetComponent(typeof (NearEarthNetwork));
        nen.RegisterForNotifications(this);
    }

    public virtual void Update()
    {
        switch (fillState)
        {
            case 1:
                // Moves the height toward the target at fillSpeed and snaps to it on overshoot;
                // going from 20 to 50 at 16 per second takes about 1.9 seconds.
                if (bar.pixelInset.height < targetValue)
                {
                    var rect = bar.pixelInset;
                    rect.height = bar.pixelInset.height + Time.deltaTime*fillSpeed;
                    bar.pixelInset = rect;
                    if (bar.pixelInset.height >= targetValue)
                    {
                        rect = bar.pixelInset;
                        rect.height = targetValue;
                        bar.pixelInset = rect;
                        fillState = 0;
                    }
                }
                else if (bar.pixelInset.height > targetValue)
                {
                    var rect = bar.pixelInset;
                    rect.height = bar.pixelInset.height - Time.deltaTime*fillSpeed;
                    bar.pixelInset = rect;
                    if (bar.pixelInset.height <= targetValue)
                    {
                        rect = bar.pixelInset;
                        rect.height = targetValue;
                        bar.pixelInset = rect;
                        fillState = 0;
                    }
                }
                else
                    fillState = 0;
                break;
        }
        switch (pulseState)
        {
            case 1:
                // PingPong yields 0 to 0.5, so alpha cycles between 0.5 and 1 and back every 3
                // seconds.
                float pulse = Mathf.PingPong(Time.time/3.0f, 0.5f) + 0.5f;
                Color pulseColor = bar.color;
                pulseColor.a = pulse;
                bar.color = pulseColor;
                break;
            case 2:
                if (bar.color.a < 1.0f)
                {
                    // Gaining a quarter per second, an alpha left at 0.5 by pulsing is opaque
                    // again after 2 seconds.
                    float fadeIn = bar.color.a + Time.deltaTime/4.0f;
                    Color fadeColor = bar.color;
                    fadeColor.a = fadeIn;
                    bar.color = fadeColor;
                }
                else
                    pulseState = 0;
                break;
        }
    }

    public virtual void OnNENCapacityUpdated()
    {
        targetValue = nen.GetCapacityUsePercentage();
        fillState = 1;
        // The percentage is used directly as a pixel height, so values above 100 are capped there
        // and shown by pulsing instead.
        if (targetValue > 100.0f)
        {
            pulseState = 1;
            targetValue = 100;
        }
        else
            pulseState = 2;
    }
}
