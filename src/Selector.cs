/*
 * Keeps one Selectable as the current selection and shows its display text through the Interface
 * component on the "_Interface" object. The gui reference is only found in Start, so Start must
 * run before any other call.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Selector : MonoBehaviour
{
	public Selectable selected;

	private Interface gui;

	public Selector()
	{
	}

	public virtual void Select(Selectable target)
	{
		// Selecting the current target again does nothing: it is neither deselected nor
		// redisplayed.
		if (!RuntimeServices.EqualityOperator(target, selected))
		{
			if (selected != null)
			{
				selected.Deselect();
			}
			selected = target;
			gui.UpdateSelectionDisplayText(selected.GetSelectionDisplayText());
		}
	}

	public virtual void Deselect()
	{
		if (selected != null)
		{
			selected.Deselect();
		}
		selected = null;
		gui.UpdateSelectionDisplayText(string.Empty);
	}

	public virtual void UpdateSelectionDisplayText()
	{
		if (selected != null)
		{
			gui.UpdateSelectionDisplayText(selected.GetSelectionDisplayText());
		}
	}

	public void Start()
	{
		gui = (Interface)GameObject.Find("_Interface").GetComponent(typeof(Interface));
	}
}
