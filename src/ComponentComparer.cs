using System;
using System.Collections;

/// <summary>
/// Sorts NearEarthNetworkNode objects for Array.Sort by nodeID, so the stations stand in NodeID
/// order whatever order the scene gives them in.
/// </summary>
[System.Serializable]
public class ComponentComparer : IComparer
{
	public virtual int Compare(Object x, Object y)
	{
		var a = (NearEarthNetworkNode) x;
		var b = (NearEarthNetworkNode) y;
		return a.nodeID.CompareTo(b.nodeID);
	}
}
