using UnityEngine;

/// <summary>
/// Keeps the vehicle's Arrow, handed over by LevelManager, turned toward the level's parking spot.
/// </summary>
public class ParkingPointerManagerScript : MonoBehaviour {

	public GameObject Arrow;
	public Transform ParkingPoint;

	void Update () {
		if (Arrow) {
			Arrow.transform.LookAt (ParkingPoint);
		}
	}
}
