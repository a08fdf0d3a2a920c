/*
 * Grows the game-over panel from scale 0.1 to 0.22 after setStart(true) arms it.
 */
using UnityEngine;

public class GameOverController : MonoBehaviour {
	private bool _isStart;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(!gameObject.activeSelf || !_isStart) {
			return ;
		}

		// Each axis grows by Time.deltaTime per frame, so the 0.12 step takes about 0.12 s. The
		// last frame clamps to 0.22 and disarms.
		if(transform.localScale.x < 0.22f) {
			Vector3 scl = transform.localScale;
			transform.localScale = new Vector3(scl.x + Time.deltaTime, scl.y + Time.deltaTime, 1f);
		} else {
			transform.localScale = new Vector3(0.22f, 0.22f, 1f);
			_isStart = false;
		}
	}
	
	public void setStart(bool b) {
		transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		_isStart = b;
	}
}
