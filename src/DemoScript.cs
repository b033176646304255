using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Restarts icon rotation once when its scene starts.
/// </summary>
public class DemoScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartRandomization ();
	}
	
	void StartRandomization () {
		// Stops first so repeated starts leave only one rotation coroutine.
		AllGameIcons.instance.StopChangingIcons ();
		AllGameIcons.instance.ChangeRandomIcons ();
	}

	void StopRandomization () {
		AllGameIcons.instance.StopChangingIcons ();
	}
	// Update is called once per frame
	void Update () {
		
	}
}
