using System;
using UnityEngine;
using RequireComponent = UnityEngine.RequireComponent;

using GameObject = UnityEngine.GameObject;
using Color = UnityEngine.Color;

	/// <summary>
	/// Sets the color of the light to the current character's color.
	/// </summary>
	[Serializable]
	[RequireComponent(typeof(UnityEngine.Light))]
	
	public class LightColor : UnityEngine.MonoBehaviour {
		private Light     l;
		private Character character;
		private String    charkey;

		public void Start() {
			// The colour is applied once, at Start; later character changes do not recolour the
			// light.
			l					= light;
			character			= (Character)GameObject.Find("_GameManager").GetComponent(typeof(Character));
			charkey				= character.GetCharkey();
			l.color				= character.GetColor(charkey);
		}
	}
