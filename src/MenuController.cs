/*
 * Runs the main menu. The new game, guide, rate and sound sprites are hit-tested with 2D raycasts,
 * and Escape toggles the exit dialog. Awake shows the ad banner and preloads an interstitial.
 * Start saves each button's local position, loads the sound setting and picks the sound sprite. A
 * press nudges the object that was hit and remembers it. The release restores the four positions
 * and runs a handler only if the same button is still under the pointer.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	public GameObject newgame;
	public GameObject guide;
	public GameObject rate;
	public GameObject sound;
	public GameObject exitDialog;

	public Sprite soundOn;
	public Sprite soundOff;
	
	private Vector3 newgamePos;
	private Vector3 guidePos;
	private Vector3 ratePos;
	private Vector3 soundPos;
	private Vector3 luckywheelPos;
	private Vector3 roadfighterPos;
	private GameObject selectedObj;

	private AudioSource clickSound;

	void Awake() {
		AdmobUtils.showAdmobBanner();
		// A new interstitial is requested only when none is loaded, so going back to the menu does
		// not request it again.
		if(!AdmobUtils.isInterstitialLoaded()) {
			AdmobUtils.loadInterstitial();
		}
	}

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;

		newgamePos = newgame.transform.localPosition;
		guidePos = guide.transform.localPosition;
		ratePos = rate.transform.localPosition;
		soundPos = sound.transform.localPosition;
		
		clickSound = GetComponent<AudioSource>();

		SoundSettings.readSoundSettings();

		updateSoundButton();
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)) {
			// Escape only toggles the dialog and ends the frame's input handling.
			if(exitDialog.activeSelf) {
				exitDialog.SetActive(false);
			} else {
				exitDialog.SetActive(true);
			}
			
			return ;
		}
		
		//while dialog is activated
		if(exitDialog.activeSelf) {
			return ;
		}
	
		if (Input.GetMouseButtonDown (0)) {
			selectedObj = null;
			Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			RaycastHit2D[] hitInfos = Physics2D.RaycastAll (touchPosWorld, Vector2.zero);
			
			foreach (RaycastHit2D hit in hitInfos) {
				if (hit.collider != null) {
					GameObject recipient = hit.collider.gameObject;
					// The first collider hit is shifted 0.05 right and 0.05 down as a pressed look
					// and becomes selected, even if it is not one of the four buttons.
					recipient.transform.Translate(0.05f, -0.05f, 0);
					selectedObj = recipient;
					break;
				}
			}
		} else if (Input.GetMouseButtonUp (0)) {
			// Only the four buttons get their positions reset from the values saved in Start.
			newgame.transform.localPosition = newgamePos;
			guide.transform.localPosition = guidePos;
			rate.transform.localPosition = ratePos;
			sound.transform.localPosition = soundPos;
		
			Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			RaycastHit2D[] hitInfos = Physics2D.RaycastAll (touchPosWorld, Vector2.zero);
			foreach (RaycastHit2D hit in hitInfos) {
				if(hit.collider != null) {
					// A handler runs only when the released-on object is also the one selected on
					// press; the break stops after the first match.
					if(hit.collider.gameObject == newgame && selectedObj == newgame) {
						onNewGameClick();
						break;
					} else if(hit.collider.gameObject == guide && selectedObj == guide) {
						onGuideClick();
						break;
					} else if(hit.collider.gameObject == rate && selectedObj == rate) {
						onRateClick();
						break;
					} else if(hit.collider.gameObject == sound && selectedObj == sound) {
						onSoundClick();
						break;
					}
				}
			}
		}
	}

	private void onNewGameClick() {
		SoundSettings.play (clickSound);
		AdmobUtils.showInterstitialByPlayCount ();
		Application.LoadLevel (1);
	}
	
	private void onGuideClick() {
		Application.LoadLevel (2);
		SoundSettings.play (clickSound);
	}

	public void onRateClick() {
		RateUtils.Rate ();
		SoundSettings.play (clickSound);
	}
	
	private void onSoundClick() {
		// The click is played before the flag flips. The sprite is then updated and the new
		// setting is saved.
		SoundSettings.play (clickSound);
		SoundSettings.sound =! SoundSettings.sound;

		updateSoundButton ();

		SoundSettings.saveSoundSettings ();
	}

	private void onLuckyWheelClick() {
		SoundSettings.play (clickSound);

		RateUtils.LuckyWheel ();
	}

	private void onRoadFighterClick() {
		SoundSettings.play (clickSound);

		RateUtils.RoadFighter ();
	}

	private void updateSoundButton() {
		// Shows soundOn unless sound is disabled.
		Sprite s = soundOn;
		if (!SoundSettings.sound) {
			s = soundOff;
		}
		
		sound.GetComponent<SpriteRenderer> ().sprite = s;
	}

	public void OnExitDialogCancelClick() {
		exitDialog.SetActive(false);
	}

	public void OnExitDialogExitClick() {
		Application.Quit ();
	}
}
