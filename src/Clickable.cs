/*
 * Gives a clickable object a hover and press highlight by fading the alpha of a separate
 * textureBox GUI texture and swapping its texture. Mouse events and the Click and Highlight
 * coroutines set the texture, alpha or state. Update then raises alpha toward hoverAlpha in state
 * In, lowers it to 0 in state Out before restoring the passive texture, and leaves it alone in
 * Waiting.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Clickable : MonoBehaviour
{
    public GUITexture textureBox;
    private float alpha;
    private float fadeTime;
    private float fade;
    private float hoverAlpha;
    private float maxAlpha;
    private TexState state;
    private Texture2D texPassive;
    public Texture2D texPassiveDepressed;

    public Clickable()
    {
        maxAlpha = 0.25f;
        hoverAlpha = 0.15f;
        fadeTime = 2;
        // Alpha changes by 0.5 per second: hovering reaches 0.15 in 0.3 seconds, and a pressed
        // 0.25 fades out in 0.5 seconds.
        fade = 1/fadeTime;
        state = TexState.Waiting;
    }

    public virtual void Start()
    {
        texPassive = guiTexture.texture as Texture2D;
        Color[] colors;
        // Without a Texture2D on this object's own GUI texture, a 1×1 transparent texture serves
        // as the passive look.
        if (texPassive == null)
        {
            texPassive = new Texture2D(1, 1);
            colors = new[] {new Color(0, 0, 0, 0)};
            texPassive.SetPixels(colors);
            texPassive.Apply();
        }
        // With no pressed texture assigned, the texture swaps in the handlers change nothing
        // visible.
        if (texPassiveDepressed == null)
            texPassiveDepressed = texPassive;
        Color color = textureBox.color;
        color.a = 0;
        textureBox.color = color;
    }

    public virtual void OnMouseDown()
    {
        textureBox.texture = texPassiveDepressed;
        alpha = maxAlpha;
        Color color = textureBox.color;
        color.a = alpha;
        textureBox.color = color;
        // Waiting holds the pressed alpha until a release or exit starts the fade.
        state = TexState.Waiting;
    }

    public virtual void OnMouseEnter()
    {
        textureBox.texture = texPassiveDepressed;
        state = TexState.In;
    }

    public virtual void OnMouseExit()
    {
        state = TexState.Out;
    }

    public virtual void OnMouseUp()
    {
        state = TexState.Out;
    }

    public virtual void Update()
    {
        switch (state)
        {
            case TexState.In:
                if (alpha < hoverAlpha)
                {
                    alpha += Time.deltaTime*fade;
                    Color color = textureBox.color;
                    color.a = alpha;
                    textureBox.color = color;
                }
                else
                    state = TexState.Waiting;
                break;
            case TexState.Out:
                if (alpha > 0)
                {
                    alpha -= Time.deltaTime*fade;
                    Color color = textureBox.color;
                    color.a = alpha;
                    textureBox.color = color;
                }
                else
                {
                    textureBox.texture = texPassive;
                    state = TexState.Waiting;
                }
                break;
        }
    }

    public virtual IEnumerator Click()
    {
        textureBox.texture = texPassiveDepressed;
        alpha = maxAlpha;
        Color color = textureBox.color;
        color.a = alpha;
        textureBox.color = color;
        // Shows the pressed look for a quarter second, then fades it out like a release.
        yield return new WaitForSeconds(0.25f);
        state = TexState.Out;
    }

    public virtual IEnumerator Highlight(int n)
    {
        // Each flash lasts 0.8 seconds, so Highlight(3) runs 2.4 seconds; the 0.3 second hover
        // fade-in fits inside each 0.4 second half.
        float duration = 0.4f;
        int count = 0;
        while (count < n)
        {
            textureBox.texture = texPassiveDepressed;
            state = TexState.In;
            yield return new WaitForSeconds(duration);
            state = TexState.Out;
            yield return new WaitForSeconds(duration);
            count++;
        }
    }
}
