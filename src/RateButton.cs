/*
 * Draws a transparent IMGUI rate button. A click plays a sound and calls RateUtils.Rate 0.2 s
 * later; until then, further clicks are ignored.
 */
using UnityEngine;
using System.Collections;

public class RateButton : MonoBehaviour {
	public Texture2D texture;
	private AudioSource Audio;
	private bool isClicked;
	private float waitTime = 200f / 1000f;

	// Use this for initialization
	void Start () {
		Audio = gameObject.GetComponent<AudioSource> ();
	}
	
	private IEnumerator rate() {
		yield return new WaitForSeconds(waitTime);
		RateUtils.Rate();
		// Re-arms the button once rating has been opened, so it can be used again.
		isClicked = false;
	}
	
	void OnGUI(){
		GUI.backgroundColor = Color.clear;

		float bWidth = Screen.width * 2.2f / 5;
		float bHeight = bWidth * 0.35f;
		float bX = Screen.width / 2f - bWidth / 2;
		// The top sits 1.5 button heights below 57% of the screen height.
		float bY = Screen.height * 0.57f + bHeight * 1.5f;
		if (GUI.Button(new Rect(bX, bY, bWidth, bHeight), texture)) {
			if(isClicked) {
				return;
			}
			
			Audio.Play();
			StartCoroutine(rate());
			
			isClicked = true;
		}
	}
}
