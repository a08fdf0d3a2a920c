/*
 * Animates a single board tile through three independent effects, each armed by a setter and
 * advanced in Update. setGrow pops a new tile in from scale 0.2. setMerged enlarges a tile with a
 * highlight color and shrinks it back. setMove slides a tile along one axis. Each effect ends by
 * snapping to its exact target value and clearing its flag.
 */
using UnityEngine;

public class TileController : MonoBehaviour {

	private bool grow;
	private bool merged;
	private bool moved;
	private bool moveDone;

	public Color MERGED_COLOR = new Color(215f/255f, 249f/255f, 0f/255f);
	private static float moveTime = 0.12f;
	/// <summary>
	/// Resting scale that both grow and merge settle on.
	/// </summary>
	private static float NORMAL_SCALE = 1.25f;

	private Vector3 to;
	private Vector3 from;
	
	private Vector2 direction;
	private float v;
	

	// Update is called once per frame
	void Update () {
		if(grow) {
			if(transform.localScale.x < NORMAL_SCALE) {
				Vector3 scl = transform.localScale;
				// x grows 2.5/s and y 2.6/s, and only x is checked. From 0.2 this takes about 0.42
				// s, then both axes snap to 1.25.
				transform.localScale = new Vector3(scl.x + Time.deltaTime * 2.5f, scl.y + Time.deltaTime * 2.6f, 1f);
			} else {
				transform.localScale = new Vector3(NORMAL_SCALE, NORMAL_SCALE, 1f);
				grow=false;
			}
		}

		if(merged) {
			if(transform.localScale.x > NORMAL_SCALE) {
				Vector3 scl = transform.localScale;
				transform.localScale = new Vector3(scl.x - Time.deltaTime * 2.5f, scl.y - Time.deltaTime * 2.6f, 1f);
			} else {
				transform.localScale = new Vector3(NORMAL_SCALE, NORMAL_SCALE, 1f);
				// The highlight color set in setMerged is cleared once the shrink from 1.6 to 1.25
				// (about 0.14 s) is done.
				renderer.material.SetColor("_EmisColor", Color.white);
				merged = false;
			}
		}

		if(moved) {
			if((int)direction.x == 1) {
				if(transform.localPosition.x < to.x) {
				
					// The speed is set so every slide lasts moveTime whatever its length. For
					// example, 0 to 2.4 gives v=20/s, or about 0.33 per frame at 60 fps. Min and
					// Max keep the tile from passing to.
					v = Mathf.Abs(to.x - from.x) / moveTime;
					float locX = Mathf.Min(transform.localPosition.x + Time.deltaTime * v, to.x);
					transform.localPosition = new Vector3 (locX, transform.localPosition.y, -1f);
					
				} else {
					
					// Snaps to the full target, including its z, since z is held at -1 while the
					// tile moves.
					transform.localPosition = to;
					moved = false;
					moveDone = true;
				}
			} else if((int)direction.x == -1) {
				if(transform.localPosition.x > to.x) {
					v = Mathf.Abs(to.x - from.x) / moveTime;
					float locX = Mathf.Max(transform.localPosition.x - Time.deltaTime * v, to.x);
					transform.localPosition = new Vector3 (locX, transform.localPosition.y, -1f);
	
				} else {
					
					transform.localPosition = to;
					moved = false;
					moveDone = true;
				}
			} else if((int)direction.y == 1) {
				if(transform.localPosition.y < to.y) {
					v = Mathf.Abs(to.y - from.y) / moveTime;
					float locY = Mathf.Min(Time.deltaTime * v + transform.localPosition.y, to.y);
					transform.localPosition = new Vector3(transform.localPosition.x, locY, -1f);
	
				} else {
					
					transform.localPosition = to;
					moved = false;
					moveDone = true;
				}
			} else if((int)direction.y == -1) {
				if(transform.localPosition.y > to.y) {
				
					v = Mathf.Abs(to.y - from.y) / moveTime;
					float locY = Mathf.Max(transform.localPosition.y - Time.deltaTime * v, to.y);
					transform.localPosition = new Vector3 (transform.localPosition.x, locY, -1f);
	
				} else {
					
					transform.localPosition = to;
					moved = false;
					moveDone = true;
				}
			}
		}

	}
	
	public void setGrow() {
		transform.localScale = new Vector3(0.2f, 0.2f, 1f);
		grow = true;
	}

	public void setMerged() {
		transform.localScale = new Vector3(1.6f, 1.6f, 1f);
		renderer.material.SetColor("_EmisColor", MERGED_COLOR);
		merged = true;
	}

	public void setMove(Vector3 from, Vector3 to, Vector2 direction) {
		// direction must be a unit axis vector, because Update tests it by casting each component
		// to int. With any other value the tile stays at from.
		transform.localPosition = from;
	
		this.from = from;
		this.to = to;
		this.direction = direction;
		moved = true;
	}
}
