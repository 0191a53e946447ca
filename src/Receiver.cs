/*
 * Tags a receiver with the communication network of its parent, chosen once in Awake from the
 * parent's node component or name. It then reports that network and its world position.
 */
using UnityEngine;

public class Receiver : MonoBehaviour
{	
	CommNetwork network;
	public bool activated;
	Transform _transform;
	
	/// <summary>
	/// A parent is required. If the parent matches no case, network keeps the enum's default value.
	/// </summary>
	public void Awake()
	{
		_transform = transform;
		
		if (_transform.parent.GetComponent(typeof(NearEarthNetworkNode)))	
			network = CommNetwork.NEN;
		
		else if (_transform.parent.GetComponent(typeof(SpaceNetworkNode)))
		{
			var node = _transform.parent.GetComponent(typeof(SpaceNetworkNode)) as SpaceNetworkNode;
			string n = node.name;
			// These two ground terminal names map to SN_Ground; every other space network node
			// maps to SN_Space.
			if (n == "WhiteSands" || n == "GRGT")
				network = CommNetwork.SN_Ground;
			else
				network = CommNetwork.SN_Space;
		}
		
		else if (_transform.parent.GetComponent(typeof(DeepSpaceNetworkNode)))	
			network = CommNetwork.DeepSpace;
		
		else if (_transform.parent.name == "MissionMRO")
			network = CommNetwork.DeepSpaceRelay;
	}
	
	public CommNetwork Network()
	{
		return network;
	}
	
	public Vector3 Position()
	{
		return _transform.position;
	}
}
