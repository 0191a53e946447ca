/*
 * Pulses the attached light's brightness on a sine wave and tints it either with a random opaque
 * color or with the current character's stored color, read through the Character component on
 * _GameManager.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
[RequireComponent(typeof(Light))]
public class Blink : MonoBehaviour
{
    private float amplitude;
    public float blinkRateHz = 0.8f;
    private Character character;
    private string charkey;
    private Light l;
    public bool useRandomColor;

    public virtual void Start()
    {
        l = GetComponent<Light>();
        amplitude = l.intensity / 2.0f;
        character = (Character) GameObject.Find("_GameManager").GetComponent(typeof (Character));
        charkey = character.GetCharkey();
        if (blinkRateHz > 2 && blinkRateHz < 55)
            blinkRateHz = 1.5f;
        if (useRandomColor)
            l.color = new Color(Random.value, Random.value, Random.value, 1);
        else
            l.color = character.GetColor(charkey);
    }

    public virtual void Update()
    {
        // Intensity swings between 0 and the starting intensity; at the default 0.8 Hz one cycle
        // lasts 1.25 seconds.
        l.intensity = amplitude*(Mathf.Sin(blinkRateHz*2*3.1415927f*Time.time) + 1);
    }
}
