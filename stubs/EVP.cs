// Stand-in for EVP, the vehicle physics package: its controller, chase camera and vehicle audio
// hold what the game gives them. There is no physics; the host or a test sets the speed.
using System;
using UnityEngine;

namespace EVP
{
	public class VehicleController : MonoBehaviour
	{
		public float steerInput, throttleInput, brakeInput, handbrakeInput;
		public float speed;

		/// <summary>Puts the vehicle back on its wheels, standing still.</summary>
		public void ResetVehicle()
		{
			speed = 0;
			Debug.Log(name + " reset");
		}
	}

	public class VehicleCameraController : MonoBehaviour
	{
		[Serializable]
		public class SmoothFollowSettings { public float distance, height; }

		public Transform target;
		public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings();
	}

	public class VehicleAudio : MonoBehaviour { }
}
