using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class DeepSpaceNetwork : MonoBehaviour
{
	/// <summary>
	/// components holds every node in the scene; activeNodes holds only the installed ones, in
	/// install order.
	/// </summary>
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
		// Copies into a growable array and back, so each install allocates a new array one element
		// longer.
		Array array = new Array(activeNodes);
		array.Add(n);
		activeNodes = (DeepSpaceNetworkNode[])array.ToBuiltin(typeof(DeepSpaceNetworkNode));
	}

	public void Start()
	{
		components = (DeepSpaceNetworkNode[])UnityEngine.Object.FindObjectsOfType(typeof(DeepSpaceNetworkNode));
		activeNodes = new DeepSpaceNetworkNode[0];
	}

	/// <summary>
	/// Saves node ids as strings in install order; LoadNodes matches them against the same ToString
	/// form.
	/// </summary>
	public virtual string[] SaveNodes()
	{
		DeepSpaceNetworkNode[] array = activeNodes;
		Array array2 = new Array();
		DeepSpaceNetworkNode[] array3 = array;
		int num = 0;
		int num2 = array3.Length;
		while (num < num2)
		{
			array2.Add(array3[num].dsnnodeID.ToString());
			num = checked(num + 1);
		}
		return (string[])array2.ToBuiltin(typeof(string));
	}

	public virtual void LoadNodes(string[] nodes)
	{
		string[] array = nodes;
		int num = 0;
		int length = array.Length;
		while (num < length)
		{
			int num2 = 0;
			DeepSpaceNetworkNode[] array2 = components;
			int num3 = array2.Length;
			while (num2 < num3)
			{
				// Only the first node with a matching id is taken; ids that match nothing are
				// skipped silently.
				if (array2[num2].dsnnodeID.ToString() == array[num])
				{
					// Nodes already activated are skipped, so loading the same list twice does not
					// activate them again.
					if (!array2[num2].activated)
					{
						array2[num2].ActivateQuiet();
					}
					break;
				}
				num2 = checked(num2 + 1);
			}
			num = checked(num + 1);
		}
	}

	public virtual int GetPercent()
	{
		// The network counts as complete at its 3 complexes; 2 installed gives round(66.67) = 67.
		return Mathf.RoundToInt(100f * ((float)activeNodes.Length / 3f));
	}

	public virtual void HighlightNodes(bool highlight)
	{
		DeepSpaceNetworkNode[] array = activeNodes;
		int num = 0;
		int length = array.Length;
		while (num < length)
		{
			if (highlight)
			{
				array[num].Highlight(true);
			}
			else
			{
				array[num].Highlight(false);
			}
			num = checked(num + 1);
		}
	}
}
