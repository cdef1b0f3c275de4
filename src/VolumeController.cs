/*
 * Loads the saved volume, shows it on a slider with a percent label, and saves and applies each
 * slider change to all audio sources.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeController : MonoBehaviour {
		public GameObject VolumeSlider;

		public void Awake()
		{
				// GetFloat returns 0 when nothing is stored, so a missing or zero value leaves
				// Volume unchanged.
				if (PlayerPrefs.GetFloat("Volume") != 0.0f) 
				{
						GameStatus.Volume = PlayerPrefs.GetFloat ("Volume");
						GameStatus.UpdateVolume ();
				}			
		}
	
		// Use this for initialization
		public void Start () {
				// A volume of 0.75 shows "75 %"; the int cast truncates, so 0.999 shows "99 %".
				VolumeSlider.transform.Find ("VolumeValue").GetComponent<Text> ().text = ((int)(GameStatus.Volume * 100)).ToString () + " %";
				VolumeSlider.GetComponent<Slider> ().value = GameStatus.Volume;
		}
	
		public void AdjustVolume()
		{
				GameStatus.Volume = VolumeSlider.GetComponent<Slider> ().value;
				VolumeSlider.transform.Find ("VolumeValue").GetComponent<Text> ().text = ((int)(GameStatus.Volume * 100)).ToString () + " %";
				GameStatus.UpdateVolume ();

				PlayerPrefs.SetFloat("Volume", GameStatus.Volume);
		}
}
