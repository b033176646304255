/*
 * Reads driving flags from a VManagerScript on the parent or grandparent and, on each physics
 * step, turns them into steer, throttle, brake and handbrake values for the EVP.VehicleController
 * on the same object. OnEnable finds the controller, manager and rigidbody before anything else
 * runs. FixedUpdate does nothing while the controller is null, so TargetSetToNull stops all
 * driving. Update only latches the reset key, and FixedUpdate carries out the reset on the next
 * physics step.
 */
using UnityEngine;

public class GUIEdyInput : MonoBehaviour 
{
	public bool continuousForwardAndReverse = true;

	public string steerAxis = "Horizontal"; 
	public string throttleAndBrakeAxis = "Vertical";
	public string handbrakeAxis = "Jump";

	public KeyCode resetVehicleKey = KeyCode.Return;

	private bool m_doReset;

	float reverseInput;
	float steerInput;
	float forwardInput;
	float brakeInput;
	float handbrakeInput;
	VManagerScript _vManager;
	
	private EVP.VehicleController target;

	[HideInInspector]
	public bool RespawnVehicle;

	private Rigidbody _rigidbody;



	void OnEnable()
	{
		if (target == null) {
			target = GetComponent<EVP.VehicleController>();
		}

		// Tries the immediate parent first and falls back to the grandparent.
		if (transform.parent.GetComponent<VManagerScript> ())
		{
			_vManager = transform.parent.GetComponent<VManagerScript>();
		}

		else 
		{
			_vManager = transform.parent.parent.GetComponent<VManagerScript>();
		}

		_rigidbody = GetComponent<Rigidbody> ();

	}

	void Start()
	{

	}

	/// <summary>
	/// Besides dropping the controller, this clears forward, reverse and steer but leaves brake and
	/// handbrake as they were; only OnEnable looks the controller up again.
	/// </summary>
	public void TargetSetToNull()
	{
		forwardInput = reverseInput = steerInput = 0;
		target = null;
	}

	public void SpeedSetToZero()
	{
		forwardInput = steerInput = reverseInput = handbrakeInput = 0;
	}

	/// <summary>
	/// FixedUpdate rereads the handbrake from the manager on every step, so this value lasts only
	/// until the next physics step while a controller is set.
	/// </summary>
	public void PutBrakes()
	{
		handbrakeInput = 1;
	}

	void Update()
	{
		if (target == null)
		{
			return;
		}

		if (Input.GetKeyDown (resetVehicleKey)) 
		{
			m_doReset = true;
		}

	}

	/// <summary>
	/// Clears the manager's direction and brake flags; its handbrake flag is left untouched.
	/// </summary>
	public void ResetInput()
	{
		_vManager._forward = false;
		_vManager._reverse = false;
		_vManager._brake = false;
		_vManager._left = false;
		_vManager._right = false;
	}

	void FixedUpdate () 
	{
		if (target == null)
		{
			return;
		}

		forwardInput = _vManager._forward == true ? 1 : 0;
		reverseInput = _vManager._reverse == true ? 1 : 0;
		brakeInput = _vManager._brake == true ? 1 : 0;
		handbrakeInput = _vManager.handbrake == true ? 1 : 0;



		// The manager's Input picks the steering source: 0 uses buttons (left wins when both are
		// held), 1 uses the manager's clamped steering value, and 2 uses tilt. In tilt mode a
		// reading of 0.03 is ignored and the last steer value stays, while 0.4 steers at 0.4.
		switch(_vManager.Input)
		{
		case 0:
			steerInput = _vManager._left == true ? -1 : _vManager._right == true ? 1 : 0;
			break;
			
		case 1:
			steerInput = _vManager.SteeringInput.GetClampedValue();
			break;
			
		case 2:
			if (Mathf.Abs(Input.acceleration.x) > 0.05f)
			{
				steerInput = Input.acceleration.x;
			}
			break;
			
		default: Debug.Log("InValid Input");break;
			
		}
		
		float throttleInput = 0f;
		
		// While brake is held, throttle stays 0 and brakeInput keeps the 1 read from the manager.
		if(_vManager._brake)
		{
			throttleInput = 0f;
		}

		else 
		{
			if(continuousForwardAndReverse)
			{
				
				float forwardThreshold = 0.1f;
				float reverseThreshold = 0.1f;
				
				// Continuous mode maps forward and reverse onto the vehicle's speed. Above 0.1
				// forward, reverse acts as a brake. Otherwise reverse drives backwards. Forward
				// brakes while the car still rolls backwards faster than 0.1. Example: speed -2
				// with only forward held gives throttle 0 and brake 1.
				if(target.speed > forwardThreshold)
				{ // moving forward
					throttleInput = forwardInput;
					brakeInput = reverseInput;
				}else
				if(reverseInput > reverseThreshold)
				{ // moving reverse
					throttleInput = -reverseInput;
					brakeInput = 0f;
				}else
				if(forwardInput > reverseThreshold)
				{ // stopped
					if(target.speed < -forwardThreshold)
					{ // moving reverse
						throttleInput = 0f;
						brakeInput = forwardInput;
					}else
					{
						throttleInput = forwardInput;
						brakeInput = 0f;
					}
				}
			
			}
			else
			{
				
				// Without continuous mode, holding either Ctrl key turns reverse into backward
				// throttle instead of braking.
				bool brake = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
				
				if(!brake)
				{
					throttleInput = forwardInput;
					brakeInput = reverseInput;
				}else
				{
					throttleInput = -reverseInput;
					brakeInput = 0f;
				}
				
			}

		}
		// pass input to the car!

		target.steerInput = steerInput;
		target.throttleInput = throttleInput;
		target.brakeInput = brakeInput;

		target.handbrakeInput = handbrakeInput;





		// Raised whenever throttle is applied but the body moves slower than 1 unit per second,
		// and lowered again on any other step.
		if (_rigidbody.velocity.magnitude < 1 && throttleInput != 0) 
		{
			RespawnVehicle = true;
		} else 
		{
			RespawnVehicle = false;
		}

		// The reset runs here, after the latch set in Update, and is cleared so each key press
		// resets only once.
		if(m_doReset)
		{
			target.ResetVehicle();
			m_doReset = false;
		}
	}
}
