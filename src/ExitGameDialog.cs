/*
 * Draws a modal immediate-mode GUI dialog that asks whether to exit, sized and centred relative to
 * the screen on every OnGUI call. YES may show an interstitial through AdmobUtils, tells the
 * GameController that the dialog closed, and loads scene 0. NO only tells the GameController,
 * which deactivates this dialog's object in its own Update.
 */
using UnityEngine;

public class ExitGameDialog : MonoBehaviour {
	public GameObject gameController;

	private Rect windowRect = new Rect();
	/// <summary>
	/// Scales a 20-point font for a 720-pixel-high screen, so a 1080-pixel screen gets 30. It is
	/// computed once, when the component is created.
	/// </summary>
	private int fontSize = (int)(Screen.height * 20 / 720f);

	void OnGUI () {  
		GUI.skin.window.fontSize = fontSize;
		// The window is 4/5 of the screen width and a quarter of its height, centred on screen.
		float dialogWidth = Screen.width * 4f / 5f;
		float dialogHeight = Screen.height / 4f;
		float dialogX = Screen.width/2f - dialogWidth/2;
		float dialogY = Screen.height/2f - dialogHeight/2;
		windowRect = GUI.ModalWindow (100, new Rect (dialogX, dialogY, dialogWidth, dialogHeight), doMyWindow, string.Empty);  
	}  

	void doMyWindow(int windowId) {
		// GUIStyle is a reference type, so the alignment and font size set here change the shared
		// skin's label style itself.
		GUIStyle labelStyle = GUI.skin.label;
		labelStyle.alignment = TextAnchor.MiddleCenter;

		GUI.skin.button.fontSize = fontSize;
		labelStyle.fontSize = fontSize;
		
		float buttonWidth = windowRect.width / 3.5f;
		float buttonHeight = windowRect.height / 3.5f;
		// Both buttons have width w = windowRect.width / 3.5 and sit at centre − 1.25w and centre
		// + 0.25w, with a 0.5w gap between them. For an 800-wide window, w ≈ 228.6, so YES starts
		// near 114.3 and NO near 457.1.
		float xPosition = windowRect.width/2 - buttonWidth * 1.25f;
		// Places the buttons' bottom edge one tenth of a button height above the window's bottom.
		float yPosition = windowRect.height - buttonHeight * 11/10;
		
		if (GUI.Button (new Rect (xPosition, yPosition, buttonWidth, buttonHeight), "YES")) {
			AdmobUtils.showInterstitialByPlayCount();
			GameController gc = gameController.GetComponent<GameController>();
			gc.closeExitDialog();
			Application.LoadLevel(0);
		}
		
		xPosition = windowRect.width/2 + buttonWidth * 0.25f;
		if (GUI.Button (new Rect (xPosition, yPosition, buttonWidth, buttonHeight), "NO")) {
			GameController gc = gameController.GetComponent<GameController>();
			gc.closeExitDialog();
		}

		buttonWidth = windowRect.width * 2.3f / 3;
		buttonHeight = windowRect.height / 2.5f;
		xPosition = windowRect.width/2 - buttonWidth / 2;
		yPosition = buttonHeight / 3;
		GUI.Label (new Rect (xPosition, yPosition, buttonWidth, buttonHeight), "Do you want to exit game?");
	}

	bool localRectContains(Rect rect, Vector2 position) {
		return position.x >= 0f && position.y >= 0f && position.x < rect.width && position.y < rect.height;
	}
}
