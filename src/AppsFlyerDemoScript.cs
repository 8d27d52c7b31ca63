using UnityEngine;

/// <summary>
/// Start is empty; the component adds no behaviour.
/// </summary>
public class AppsFlyerDemoScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{

	}
}
