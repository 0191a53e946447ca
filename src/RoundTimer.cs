/*
 * Grows a GUITexture bar in the character's colour during each unpaused round. ResetBarLength sets
 * the width to minus the authored length, and Update adds width at a rate that brings it back to
 * zero in one round.
 */
using UnityEngine;

public class RoundTimer : MonoBehaviour
{
	GUITexture bar;
	Character character;
	Color charColor;
	float roundLength = 1.0f;
	GameLoop loop;
	float barLength;
	float fillRate;
	
	public void Awake()
	{
		var gm = GameObject.Find("_GameManager");
		bar = (GUITexture)GameObject.Find("RoundTimer").GetComponent(typeof(GUITexture));
		barLength = Mathf.Abs(bar.pixelInset.width);
		character = (Character)gm.GetComponent(typeof(Character));
		charColor = character.GetColor(character.GetCharkey());
		bar.color = charColor;
		loop = (GameLoop)gm.GetComponent(typeof(GameLoop));
		roundLength = loop.GetRoundLength();
		// Example: a 200-pixel bar and a 20-second round give 10 pixels per second.
		fillRate = barLength / roundLength;
	}
	
	public void Update()
	{
		if (!loop.GetRoundTimerPaused())
		{
			Rect inset = bar.pixelInset;
			inset.width += Time.deltaTime * fillRate;
			bar.pixelInset = inset;
		}
	}
	
	public void ResetBarLength()
	{
		Rect inset = bar.pixelInset;
		inset.width = -barLength;
		bar.pixelInset = inset;
	}
}
