using UnityEngine;

/// <summary>
/// The on-screen steering wheel: its turn is the wheel angle over the largest angle, from -1 to 1.
/// </summary>
public class SteeringWheel : MonoBehaviour {

	public float maximumSteeringAngle = 200f;
	public float wheelAngle;

	public float GetClampedValue () {
		return Mathf.Clamp (wheelAngle / maximumSteeringAngle, -1f, 1f);
	}
}
