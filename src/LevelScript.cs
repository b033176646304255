using UnityEngine;

/// <summary>
/// One level: what the player drives or walks as, day or night, where it starts, its objectives in
/// order, its time in seconds, and whether it opens with the starting effect showing Family.
/// </summary>
public class LevelScript : MonoBehaviour {

	public VehicleType Vehicle;
	public LightPosition LightPosition;
	public Transform StartingPosition;
	public string[] LevelObjective;
	public int LevelTime;
	public bool StartingEffect;
	public GameObject Family;
}
