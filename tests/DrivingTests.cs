/*
 * Checks the path from driving controls to the car. Flags on a VManagerScript, a steering wheel
 * angle or a tilt command are read by the GUIEdyInput on a car parented under the manager. After
 * one frame they land in the VehicleController's four inputs, which Assert4 compares. The
 * constructor builds that scene before every test. The car's speed or velocity decides whether
 * reverse brakes or drives backwards. The file also checks the gear slider switching between two
 * buttons, and the two rotation components.
 */
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Driving, the gear slider and the rotations, each built as a scene would hold it.</summary>
public class DrivingTests : GameTest
{
	VManagerScript manager;
	VehicleController car;
	GUIEdyInput input;

	/// <summary>A car driven at its root under the VManagerScript, as a level spawns it.</summary>
	public DrivingTests()
	{
		// Build installs this lambda as the scene builder and loads a scene from it, so every test
		// starts with these objects present and one zero-length frame already played.
		Build(() =>
		{
			manager = new GameObject("VManager").AddComponent<VManagerScript>();
			// The wheel is assigned before the car exists. The wheel test later steers through
			// manager.SteeringInput, so the car has to reach the wheel through the manager.
			manager.SteeringInput = new GameObject("Wheel").AddComponent<SteeringWheel>();
			var body = new GameObject("Car");
			body.transform.SetParent(manager.transform);
			car = body.AddComponent<VehicleController>();
			input = body.AddComponent<GUIEdyInput>();
			body.AddComponent<Rigidbody>();
		});
	}

	/// <summary>
	/// Plays a zero-length frame so the input component can copy the current flags into the car,
	/// then compares all four inputs in one array, in the order steer, throttle, brake, handbrake.
	/// </summary>
	void Assert4(float steer, float throttle, float brake, float handbrake)
	{
		Time.Play(0);
		Assert.Equal(new[] { steer, throttle, brake, handbrake }, new[] { car.steerInput, car.throttleInput, car.brakeInput, car.handbrakeInput });
	}

	[Fact]
	public void ButtonFlagsDriveAndReverseBrakesWhileMovingForward()
	{
		// Forward, left and handbrake together give steer -1, throttle 1 and handbrake 1, and also
		// set RespawnVehicle.
		manager._forward = manager._left = manager.handbrake = true;
		Assert4(-1, 1, 0, 1);
		Assert.True(input.RespawnVehicle);
		manager._forward = manager._left = manager.handbrake = false;
		manager._reverse = manager._right = true;
		// At speed 5 the car is moving forward, so reverse shows as brake 1 with throttle 0. At
		// speed 0 the same flag gives throttle -1.
		car.speed = 5;
		Assert4(1, 0, 1, 0);
		car.speed = 0;
		Assert4(1, -1, 0, 0);
		// At rest the brake flag wins over reverse, and throttle drops back to 0.
		manager._brake = true;
		Assert4(1, 0, 1, 0);
		input.ResetInput();
		Assert4(0, 0, 0, 0);
	}

	[Fact]
	public void WheelTiltAndUnknownInputMode()
	{
		manager._forward = true;
		// Input 1 steers by wheel angle: 100 gives steer 0.5, so full lock is at 200. -500 would
		// give -2.5, and the assert expects it held at -1.
		manager.Input = 1;
		manager.SteeringInput.wheelAngle = 100;
		Assert4(0.5f, 1, 0, 0);
		manager.SteeringInput.wheelAngle = -500;
		Assert4(-1, 1, 0, 0);
		manager.Input = 2;
		Run("tilt 0.3");
		Assert4(0.3f, 1, 0, 0);
		// A tilt of 0.01 leaves steer at the earlier 0.3.
		Run("tilt 0.01");
		Assert4(0.3f, 1, 0, 0);
		// Mode 3 matches no input mode and is only reported in the printed output.
		manager.Input = 3;
		Time.Play(0);
		Assert.Contains("InValid Input", Output);
	}

	[Fact]
	public void WithoutContinuousModeControlTurnsReverseIntoBackwardThrottle()
	{
		// With continuous mode off, reverse at rest brakes. Holding LeftControl turns the same
		// flag into throttle -1.
		input.continuousForwardAndReverse = false;
		manager._reverse = true;
		Assert4(0, 0, 1, 0);
		Input.PressKey(KeyCode.LeftControl);
		Assert4(0, -1, 0, 0);
	}

	[Fact]
	public void ResetKeyStuckFlagAndTargetSetToNull()
	{
		car.speed = 3;
		// The Return key followed by one frame brings the car's speed from 3 to 0.
		Run("key Return", "wait 0");
		Assert.Equal(0, car.speed);
		manager._forward = true;
		// A velocity of 2 along z keeps RespawnVehicle false, unlike the stopped car in the first
		// test.
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 2);
		Assert4(0, 1, 0, 0);
		Assert.False(input.RespawnVehicle);
		// After TargetSetToNull, clearing _forward still leaves throttle at 1, so the inputs stop
		// following the manager.
		input.TargetSetToNull();
		manager._forward = false;
		Assert4(0, 1, 0, 0);
	}

	[Fact]
	public void GearSliderShowsFirstButtonAboveZeroAndSecondAtZero()
	{
		Button drive = null, reverse = null;
		Slider slider = null;
		Build(() =>
		{
			slider = new GameObject("Gear").AddComponent<Slider>();
			drive = new GameObject("Drive").AddComponent<Button>();
			reverse = new GameObject("Reverse").AddComponent<Button>();
			// The first button is shown while the slider is above zero and the second at zero. The
			// freshly built slider starts above zero.
			slider.gameObject.AddComponent<GearBoxScript>().Buttons = new[] { drive, reverse };
		});
		Assert.True(drive.gameObject.activeSelf);
		Assert.False(reverse.gameObject.activeSelf);
		slider.value = 0;
		Assert.False(drive.gameObject.activeSelf);
		Assert.True(reverse.gameObject.activeSelf);
	}

	[Fact]
	public void RotationsTurnOneDegreeAFrameAboutZ()
	{
		Transform clockwise = null, anticlockwise = null;
		Build(() =>
		{
			clockwise = new GameObject("Clockwise").AddComponent<ClockWiseRotation>().transform;
			anticlockwise = new GameObject("Anticlockwise").AddComponent<AntiClockWiseRotation>().transform;
		});
		// The test expects a quarter turn after 1.78 seconds of play. Only the z components are
		// compared, to four places, which is enough to tell +90 from -90.
		Time.Play(1.78f);
		Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 90)).z, clockwise.rotation.z, 4);
		Assert.Equal(Quaternion.Euler(new Vector3(0, 0, -90)).z, anticlockwise.rotation.z, 4);
	}
}
