/*
 * Runs the home screen. Each button plays the AudioSource's clip and then acts. Loading the game
 * and quitting wait half a second, so the click can play first. The sound switch sets the
 * AudioSource volume to 1 or 0 and swaps the button sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomeManager : MonoBehaviour {


	public Image soundBtn,musicbtn;
	public Sprite sOn, Soff;
 public Sprite mOn,mOff;

	AudioSource au;

	void Start () {

	au = GetComponent<AudioSource>();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if (GlobalValue.isSound) {
			au.volume = 1;
			soundBtn.sprite = sOn;
		}
		else {
			au.volume = 0;
			soundBtn.sprite = Soff;
		}
	 }
	
	// Update is called once per frame
	void Update () {

		// Escape quits the app after the half-second delay.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			
			au.Play ();
	StartCoroutine(EscapeCo());
		}
	}
	IEnumerator WaitCo()
		{
			yield return new WaitForSeconds(0.5f);

		// Loads the scene at build index 1.
		Application.LoadLevel (1);
		}

	IEnumerator EscapeCo()
		{
			yield return new WaitForSeconds (0.5f);
			Application.Quit ();
		}
	public void OnPlay () {
		
		au.Play ();
		StartCoroutine (WaitCo ());

	}

	public void OnSound () {

		Debug.Log ("Sound");
		// The static flag carries over to other scenes; EnemyManager checks it before playing
		// clips.
		GlobalValue.isSound = !GlobalValue.isSound;
		if (GlobalValue.isSound) {
			soundBtn.sprite = sOn;
			au.volume = 1;
		}
		else {
			au.volume = 0;
			soundBtn.sprite = Soff;
		}
	}
	public void OnShare()
	{
		au.Play();
		// Plays the click, then calls ShareIntent.shareApp.
		ShareIntent.shareApp();
	}  

	public void OnRate()
	{
		au.Play();
		// Opens the app's store listing, built from Application.identifier.
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier + "&hl=en");
	}
}
