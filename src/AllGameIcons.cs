/*
 * Shows three distinct, randomly chosen icon entries on the GameImages buttons and reshuffles them
 * every changeTime seconds of real time. ChangeRandomIcons picks and dedupes the indices, builds
 * store URLs from each entry's packageName, swaps the sprites and pulses an Animator bool. It then
 * starts a coroutine that calls it again, so the loop runs until StopChangingIcons stops it by
 * name. Game1 to Game3 open the URLs for slots 0 to 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;


public class AllGameIcons : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so other screens can start and stop the cycle through it.
	/// </summary>
	public static AllGameIcons instance;
	public GameIcons[] icon;
	public GameObject[] GameImages;
	int game1_Index=0,game2_Index=0,game3_Index=0;
	/// <summary>
	/// These stay empty until the first reshuffle, and Game1 to Game3 open whatever is held here.
	/// </summary>
	string Game1Link="", Game2Link="", Game3Link="";
	public float changeTime;


	void Awake () {
		instance = this;
	}

	void Start () {
		
	}
	public void ChangeRandomIcons () {
			game1_Index = Random.Range (0, icon.Length);
			game2_Index = Random.Range (0, icon.Length);
			game3_Index = Random.Range (0, icon.Length);
			ChangeRepeatedValues ();
			setLinks ();
			setImagesIcons ();
			AnimationEffect (true);
			// It is started by name so that StopChangingIcons can stop the pending wait and end
			// the loop.
			StartCoroutine ("ChangeIconsRandomly");
	}

	IEnumerator ChangeIconsRandomly() {
		yield return new WaitForSecondsRealtime (changeTime);
		ChangeRandomIcons ();
	}

	public void StopChangingIcons () {
		StopCoroutine ("ChangeIconsRandomly");
	}

	/// <summary>
	/// Passing true also schedules the reset to false after changeTime/3, e.g. 1 s for a changeTime
	/// of 3. Only the Animators of the first three images are touched.
	/// </summary>
	void AnimationEffect (bool val) {
		for (int i = 0; i < GameImages.Length; i++) {
			if (i < 3) {
				if (val) {
					GameImages [i].GetComponent<Animator> ().SetBool ("IconsChanged", true);
				} else {
					GameImages [i].GetComponent<Animator> ().SetBool ("IconsChanged", false);
				}
			}
		}
		if (val) {
			StartCoroutine (StopAnimationsRealtime ());
		}
	}

	IEnumerator StopAnimationsRealtime () {
		yield return new WaitForSecondsRealtime (changeTime / 3);
		StopAnimations ();
	}

	void StopAnimations () {
		AnimationEffect (false);
	}

	void setLinks () {
		Game1Link = "https://play.google.com/store/apps/details?id=" + icon [game1_Index].packageName;
		Game2Link = "https://play.google.com/store/apps/details?id=" + icon [game2_Index].packageName;
		Game3Link = "https://play.google.com/store/apps/details?id=" + icon [game3_Index].packageName;
	}

	/// <summary>
	/// Slots 0 and 1 take the first two indices and every later slot takes the third. SpriteState
	/// is a struct, so it is edited and then assigned back.
	/// </summary>
	public void setImagesIcons () {
		 
		for (int i = 0; i < GameImages.Length; i++) {
			if (i == 0) {
				GameImages [i].GetComponent<Image> ().sprite = icon [game1_Index].IconSprite;
				SpriteState state = GameImages [i].GetComponent<Button> ().spriteState;
				state.pressedSprite = icon [game1_Index].IconSpritePressed;
				GameImages [i].GetComponent<Button> ().spriteState = state;
			} else if (i == 1) {
				GameImages [i].GetComponent<Image> ().sprite = icon [game2_Index].IconSprite;
				SpriteState state = GameImages [i].GetComponent<Button> ().spriteState;
				state.pressedSprite = icon [game2_Index].IconSpritePressed;
				GameImages [i].GetComponent<Button> ().spriteState = state;
			} else {
				GameImages [i].GetComponent<Image> ().sprite = icon [game3_Index].IconSprite;
				SpriteState state = GameImages [i].GetComponent<Button> ().spriteState;
				state.pressedSprite = icon [game3_Index].IconSpritePressed;
				GameImages [i].GetComponent<Button> ().spriteState = state;
			}
		}
	}

	public void Game1 () {
		Application.OpenURL(Game1Link);
	}

	public void Game2 () {
		Application.OpenURL(Game2Link);
	}

	public void Game3 () {
		Application.OpenURL(Game3Link);
	}

	/// <summary>
	/// Each reroll recurses, so the checks restart and the outer call returns only once all three
	/// indices differ. For example, 2,2,5 rerolls the second index, and then the third if it
	/// clashes again.
	/// </summary>
	public void ChangeRepeatedValues () {
		
		if (game2_Index == game1_Index) {
			game2_Index = Random.Range (0, icon.Length);
			ChangeRepeatedValues ();
		}
		if (game3_Index == game2_Index) {
			game3_Index = Random.Range (0, icon.Length);
			ChangeRepeatedValues ();
		}

		if (game3_Index == game1_Index) {
			game3_Index = Random.Range (0, icon.Length);
			ChangeRepeatedValues ();
		}
	}
}
