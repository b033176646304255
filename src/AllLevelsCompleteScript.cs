/*
 * Reshuffles the game icons while this object is active and stops when it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllLevelsCompleteScript : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		AllGameIcons.instance.ChangeRandomIcons ();
	}

	void OnDisable () {
		AllGameIcons.instance.StopChangingIcons ();
	}

}
