/*
 * Keeps sound and music volume in PlayerPrefs and applies each value to child AudioSources whose
 * object names contain Sound or Music. Slider changes save and apply the value. For sound, they
 * also enable the selected vehicle's component only above 0.4. The level-end, pause and
 * achievement methods mute or pause the gameplay source, and the achievement path unmutes it after
 * four seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlaySoundManager : MonoBehaviour
{
		/// <summary>
		/// Filled once in Awake from the active children, so sources added or activated later keep
		/// their own volume.
		/// </summary>
		AudioSource[] AudioSources;
		public Slider Sound, Music;
		public AudioClip LevelComplete, LevelFailed, AchievementClip;
		public AudioSource GamePlaySource, ExtraSource;
		private float _music, _sound;
		public LevelManager LManager;

		void Awake ()
		{
				AudioSources = GetComponentsInChildren<AudioSource> ();
				// Missing keys read as full volume, so a fresh install starts with sound.
				_music = PlayerPrefs.GetFloat ("Music", 1);
				_sound = PlayerPrefs.GetFloat ("Sound", 1);
				// These run before Start adds the listeners, so setting the slider values here
				// does not write back to PlayerPrefs.
				SetMusic ();
				SetSound ();
		}

		void Start ()
		{
				Sound.onValueChanged.AddListener (OnValueChangeSound);
				Music.onValueChanged.AddListener (OnValueChangeMusic);
		}

		void OnEnable ()
		{

		}

		void OnValueChangeSound (float _value)
		{
				PlayerPrefs.SetFloat ("Sound", _value);
				Sound.value = _value;
				// A value of 0.3 disables the vehicle's component and 0.5 enables it, and the null
				// check skips the case where no vehicle is returned.
				if (_value > 0.4f && LManager.ReturnSelectedVehicle ()) {
						LManager.ReturnSelectedVehicle ().enabled = true;
				} else if (LManager.ReturnSelectedVehicle ()) {
						LManager.ReturnSelectedVehicle ().enabled = false;
				}
				foreach (var item in AudioSources) {
						if (item.name.Contains ("Sound")) {
								item.volume = _value;
						}
				}
		}

		void OnValueChangeMusic (float _value)
		{
				PlayerPrefs.SetFloat ("Music", _value);
				Music.value = _value;
				foreach (var item in AudioSources) {
						if (item.name.Contains ("Music")) {
								item.volume = _value;
						}
				}
		}

		void SetMusic ()
		{
				Music.value = _music;
				foreach (var item in AudioSources) {
						if (item.name.Contains ("Music")) {
								item.volume =  _music;
						}
				}
		}

		void SetSound ()
		{
				Sound.value = _sound;
				foreach (var item in AudioSources) {
						if (item.name.Contains ("Sound")) {
								item.volume = _sound;
						}
				}
		}

		public void LevelCompleteMusic ()
		{
				GamePlaySource.mute = true;
				if (LManager.ReturnSelectedVehicle ()) {
						LManager.ReturnSelectedVehicle ().enabled = false;
				}
				ExtraSource.PlayOneShot (LevelComplete);
		}

		public void LevelFailedMusic ()
		{
				GamePlaySource.mute = true;
				if (LManager.ReturnSelectedVehicle ()) {
						LManager.ReturnSelectedVehicle ().enabled = false;
				}
				ExtraSource.PlayOneShot (LevelFailed);
		}

		public void Achievement ()
		{
				GamePlaySource.mute = true;
			ExtraSource.PlayOneShot (AchievementClip);
				// The four-second delay is fixed rather than tied to the clip length. Invoke uses
				// scaled time, so a timeScale of 0 holds it.
				Invoke ("InvokeGamePlaySound", 4);
		}

	void InvokeGamePlaySound () {
	
		GamePlaySource.mute = false;
	
	}

		public void PauseGame ()
		{
				if (LManager.ReturnSelectedVehicle () != null) {
						LManager.ReturnSelectedVehicle ().enabled = false;	
				}
				if (GamePlaySource) {
						GamePlaySource.Pause ();
				}
		}

		public void ResumeGame ()
		{
				// With no saved Sound key this reads 0, so the vehicle component stays off.
				if (PlayerPrefs.GetFloat ("Sound") > 0.4f && LManager.ReturnSelectedVehicle () != null) {
						LManager.ReturnSelectedVehicle ().enabled = true;
				}
				GamePlaySource.Play ();
		}
		
}
