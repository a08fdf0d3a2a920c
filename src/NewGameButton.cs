using UnityEngine;
using System.Collections;

public class NewGameButton : MonoBehaviour {
	public Texture2D texture;
	private AudioSource Audio;
	private bool isClicked;
	private float waitTime = 200f / 1000f;

	// Use this for initialization
	void Start () {
		Audio = gameObject.GetComponent<AudioSource> ();
	}
	
	private IEnumerator loadLevel() {
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevel(1);
	}
	
	void OnGUI(){
		// Check to see if the NEW GAME button has been clicked or not.
		GUI.backgroundColor = Color.clear;

		float bWidth = Screen.width * 2.2f / 5;
		float bHeight = bWidth * 0.35f;
		float bX = Screen.width / 2f - bWidth / 2;
		// Centred at 57% of the screen height. GuideButton and RateButton use the same size and
		// stack one and two button heights below.
		float bY = Screen.height * 0.57f - bHeight / 2;
		if (GUI.Button(new Rect(bX, bY, bWidth, bHeight), texture)) {
			// The flag stays set because scene 1 replaces this one, so only one load starts.
			if(isClicked) {
				return;
			}
			
			Audio.Play();
			StartCoroutine(loadLevel());
			
			isClicked = true;
		}
    }
}
