/*
 * Three public event-logging methods and Start, all with empty bodies.
 */
using UnityEngine;

using UnityEngine.UI;

public class AnalyticsDemo : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	public void LogEvent()
	{
	}

	public void LogTimedEvent()
	{
	}

	public void EndTimedEvent()
	{

	}
}
