using UnityEngine;

public partial class EventScreen
{

	/// <summary>
	/// Signature for the follow-up action stored with a queued event; it takes no arguments and is
	/// run when the picture is dismissed.
	/// </summary>
	public delegate void EventCallback();

	/// <summary>
	/// The pictures ShowEvent can queue.
	/// </summary>
	public enum GameEvent
	{
		Intro,
		NEN,
		SN,
		DSN,
		Victory,
		Failure
	}

}
