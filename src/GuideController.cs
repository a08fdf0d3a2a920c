using UnityEngine;

public class GuideController : MonoBehaviour {
	public Color REPLAY_NORMAL = new Color(0.64705884f, 0.61960787f, 0.61960787f, 1f);
	public Color REPLAY_PRESS = new Color(0.80784315f, 0.29411766f, 0.10980392f, 1f);
	private GameObject backButton;
	private AudioSource Audio;
	private bool _backPressed;


	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
	
		backButton = GameObject.FindGameObjectWithTag("Back");

		Audio = gameObject.GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(0);
			return ;
		}

		if(Input.GetMouseButtonDown(0)) {
			if(insideBackButton()) {
				_backPressed = true;
				// "_EmisColor" must be a property of the back button's shader.
				backButton.renderer.material.SetColor("_EmisColor", REPLAY_PRESS);
			}
		} else if (Input.GetMouseButtonUp(0)) {
			// Releasing anywhere after a press inside the button counts as a click, because the
			// release position is not checked.
			if(_backPressed) {
				_backPressed = false;
				backButton.renderer.material.SetColor("_EmisColor", REPLAY_NORMAL);
				
				Audio.Play ();
				Application.LoadLevel(0);
			}
		}
	}
	
	Vector3 CastRayToWorld(){
		// Projects the touch 10.6 units from the camera. Only x and y are compared later, so this
		// depth should match the button's plane.
		float distanceFromCamera = 10.6f;            // Distance from the camera at which the touch is projected.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);     // Cast ray from camera to the direction of the touch.
		Vector3 touchPosWorld = ray.origin + ray.direction * distanceFromCamera; // Find the touch position is 3D space.
		return touchPosWorld;
	}
	
	bool insideBackButton(){
		Vector2 buttonSize = backButton.renderer.bounds.size;               // Get y and x offset of the button sprite.
		
		Vector3 spritePos = backButton.transform.position;                  // Get position of the sprite.
		Vector3 fingerPos = CastRayToWorld(); 
		
		Vector3 touchOffset = fingerPos - spritePos;                   // Find the position of the touch relative to the center of the sprite.
		
		// Strict comparison, so a touch exactly on the edge misses.
		if(Mathf.Abs(touchOffset.x) < buttonSize.x / 2 && Mathf.Abs(touchOffset.y) < buttonSize.y / 2){            // The touch is within the sprite.
			return true;
		}
		
		return false;
	}
}
