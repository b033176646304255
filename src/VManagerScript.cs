using UnityEngine;

/// <summary>
/// Holds the flags that the control buttons set and GUIEdyInput reads, the input mode (0 buttons,
/// 1 steering wheel, 2 tilt) and the vehicle prefabs of each type.
/// </summary>
public class VManagerScript : MonoBehaviour {

	public bool _forward, _reverse, _brake, _left, _right, handbrake;
	public int Input;
	public SteeringWheel SteeringInput;
	public GameObject[] Cars, SUVs, Vantops, Bikes, Fathers, Boys;

	/// <summary>
	/// Spawns vehicle number _vehicle of _type under this transform, where its GUIEdyInput finds
	/// this script.
	/// </summary>
	public GameObject SetUpVehicle (VehicleType _type, int _vehicle) {
		GameObject[][] _prefabs = { Cars, SUVs, Vantops, Bikes, Fathers, Boys };
		return Instantiate (_prefabs [(int)_type] [_vehicle], transform);
	}
}
