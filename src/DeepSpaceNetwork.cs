/*
 * Keeps track of the Deep Space Network complexes. Start gathers every DeepSpaceNetworkNode in the
 * scene and begins with none installed; each complex adds itself through Install when it is
 * activated. SaveNodes writes the installed complexes' dsnnodeID names, and LoadNodes matches
 * those names against the gathered complexes and quietly activates the ones not yet on. GetPercent
 * and HighlightNodes act only on the installed complexes.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class DeepSpaceNetwork : MonoBehaviour
{
	private DeepSpaceNetworkNode[] components;

	private DeepSpaceNetworkNode[] activeNodes;

	public DeepSpaceNetwork()
	{
	}

	public virtual DeepSpaceNetworkNode[] GetComponents()
	{
		return components;
	}

	public virtual DeepSpaceNetworkNode[] GetActiveNodes()
	{
		return activeNodes;
	}

	public virtual void Install(DeepSpaceNetworkNode n)
	{
		// The list is rebuilt one longer with the new complex at the end, so activeNodes keeps
		// installation order and SaveNodes writes in that order.
		Array nodeList = new Array(activeNodes);
		nodeList.Add(n);
		activeNodes = (DeepSpaceNetworkNode[])nodeList.ToBuiltin(typeof(DeepSpaceNetworkNode));
	}

	public void Start()
	{
		components = (DeepSpaceNetworkNode[])UnityEngine.Object.FindObjectsOfType(typeof(DeepSpaceNetworkNode));
		activeNodes = new DeepSpaceNetworkNode[0];
	}

	public virtual string[] SaveNodes()
	{
		Array ids = new Array();
		int i = 0;
		int nodeCount = activeNodes.Length;
		while (i < nodeCount)
		{
			ids.Add(activeNodes[i].dsnnodeID.ToString());
			i = checked(i + 1);
		}
		return (string[])ids.ToBuiltin(typeof(string));
	}

	public virtual void LoadNodes(string[] nodes)
	{
		int i = 0;
		int idCount = nodes.Length;
		while (i < idCount)
		{
			int j = 0;
			int nodeCount = components.Length;
			while (j < nodeCount)
			{
				// Names are compared as SaveNodes wrote them; a name matching no complex is passed
				// over.
				if (components[j].dsnnodeID.ToString() == nodes[i])
				{
					// A complex already on is not installed again, so a name repeated in the list
					// adds nothing.
					if (!components[j].activated)
					{
						components[j].ActivateQuiet();
					}
					break;
				}
				j = checked(j + 1);
			}
			i = checked(i + 1);
		}
	}

	public virtual int GetPercent()
	{
		// The network counts as complete at its 3 complexes; 2 installed gives round(66.67) = 67.
		return Mathf.RoundToInt(100f * ((float)activeNodes.Length / 3f));
	}

	public virtual void HighlightNodes(bool highlight)
	{
		int i = 0;
		int nodeCount = activeNodes.Length;
		while (i < nodeCount)
		{
			if (highlight)
			{
				activeNodes[i].Highlight(true);
			}
			else
			{
				activeNodes[i].Highlight(false);
			}
			i = checked(i + 1);
		}
	}
}
