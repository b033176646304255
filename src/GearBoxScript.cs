/*
 * Switches between two gear buttons from the slider on the same object. Start adds the listener
 * before setting the value to 1, so that assignment calls the handler whenever it changes the
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GearBoxScript : MonoBehaviour
{
	Slider Gear_Slider;

	public Button[] Buttons;

	// Use this for initialization
	void Start () 
	{
		ActivateByIndex (0);
		Gear_Slider = GetComponent<Slider> ();
		Gear_Slider.onValueChanged.AddListener (onValueChange);

		Gear_Slider.value = 1;

	}
	
	public void onValueChange(float _value)
	{
		// Values above zero show Buttons[0] and exactly zero shows Buttons[1]; a negative value
		// matches neither branch and leaves the buttons unchanged.
		if (Gear_Slider.value > 0) 
		{
			ActivateByIndex(0);
		} 
		else if (Gear_Slider.value == 0) 
		{
			ActivateByIndex(1);
		}
	}

	void ActivateByIndex(int _index)
	{
		for (int i = 0; i < Buttons.Length; i++)
		{
			if (_index == i) 
			{
				Buttons[i].gameObject.SetActive (true);
			} 
			else 
			{
				Buttons[i].gameObject.SetActive (false);
			}
		}
	}
}
