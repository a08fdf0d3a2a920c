/*
 * Draws the exit confirmation as a centered IMGUI modal window. Its EXIT, CANCEL and VOTE buttons
 * forward to the MenuController on menuController.
 */
using UnityEngine;

public class MenuExitGameDialog : MonoBehaviour {
	public GameObject menuController;
	private Rect windowRect = new Rect();
	/// <summary>
	/// The font scales with screen height against a base of 720 px: 20 at 720 px, 30 at 1080 px. It
	/// is computed once, when the component is created.
	/// </summary>
	private int fontSize = (int) (Screen.height * 20 / 720f);
	
	
	void OnGUI() {
		GUI.skin.window.fontSize = fontSize;
		//Make a background box
		float x = Screen.width * 4 / 5f;
		float y = Screen.height / 4f;
		float windowX = Screen.width/2f - x / 2;
		float windowY = Screen.height / 2f - y / 2;
		windowRect = GUI.ModalWindow(100, new Rect(windowX, windowY, x, y),
		                             doMyWindow, string.Empty);
	}
	
	void doMyWindow(int windowId) {
		//set font size
		GUIStyle label = GUI.skin.label;
		GUI.skin.button.fontSize = fontSize;
		label.fontSize = fontSize;
	
		//set label align center
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;

		// Positions inside doMyWindow are relative to the window. Each button is 1/3.5 of the
		// window's width and height, and its bottom sits a tenth of a button height above the
		// window's bottom edge.
		float buttonWidth = windowRect.width / 3.5f;
		float buttonHeight = windowRect.height / 3.5f;

		
		//CANCEL button
		float buttonPosX = windowRect.width/2 - buttonWidth * 0.5f;
		float buttonPosY = windowRect.height - buttonHeight * 11f / 10f;
		if(GUI.Button(new Rect(buttonPosX, buttonPosY, buttonWidth, buttonHeight), "CANCEL")) {
			MenuController menu = menuController.GetComponent<MenuController>();
			menu.OnExitDialogCancelClick();
		}
		
		//EXIT button
		buttonPosX = windowRect.width/2 - buttonWidth * 1.7f;
		if(GUI.Button(new Rect(buttonPosX, buttonPosY, buttonWidth, buttonHeight), "EXIT")) {
			MenuController menu = menuController.GetComponent<MenuController> ();
			menu.OnExitDialogExitClick();
		}
		
		//Rate button
		buttonPosX = windowRect.width/2 + buttonWidth * 0.7f;
		if(GUI.Button(new Rect(buttonPosX, buttonPosY, buttonWidth, buttonHeight), "VOTE")) {
			MenuController menu = menuController.GetComponent<MenuController> ();
			menu.onRateClick();
		}
		
		//Content Label
		float labelSizeX = windowRect.width * 2.3f / 3;
		float labelSizeY = windowRect.height / 2.5f;
		float labelPosX = windowRect.width/2 - labelSizeX / 2; 
		float labelPosY = labelSizeY / 3 ;
		GUI.Label (new Rect(labelPosX, labelPosY, labelSizeX, labelSizeY), "Thank for playing!\nIf you like this game please vote 5* :)");
	}
	
	
	/// <summary>
	/// True when position lies inside the rect's size measured from (0,0). The top-left edges count
	/// as inside and the bottom-right edges do not.
	/// </summary>
	private bool localRectContains(Rect rect, Vector2 position) {
		return position.x >= 0 && 
			position.y >= 0 && 
				position.x < rect.width && 
					position.y < rect.height;
	}
}
