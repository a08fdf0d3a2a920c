/*
 * Shows up to three cross-promotion icons whose images and links come from a versioned asset
 * bundle, and opens an icon's link when it is tapped. Start saves each icon's scale and calls
 * InitCrossPromotion. That method either loads the bundle at once using the static cp_version or
 * first fetches the version number from a server with RequestCPVersion. DownloadAndCache fills
 * iconUrl1-3 and the sprites, lays out the icons and reveals crossPromotionObj. Update turns a
 * press and release on the same icon into a call to that icon's click handler.
 */
using UnityEngine;
using System.Collections;
using System;

public class CrossPromotionController : MonoBehaviour {
	/// <summary>
	/// RequestCPVersion expects this address to return a plain integer, and that integer is the
	/// cache version passed with BUNDLE_URL.
	/// </summary>
	private string CP_VERSION_URL = "http://promo.example:8081/three/cpversion";
	private string BUNDLE_URL = "http://promo.example:8081/crosspromotion/three/CrossPromotion.unity3d";
	private string ASSET_NAME = "CrossPromotion";

	GameObject selectedObj;

	AudioSource buttonClick;

	public GameObject crossPromotionObj;
	public GameObject icon1;
	public GameObject sprite1;
	public GameObject icon2;
	public GameObject sprite2;
	public GameObject icon3;
	public GameObject sprite3;

	Vector3 iconScl1;
	Vector3 iconScl2;
	Vector3 iconScl3;

	string iconUrl1;
	string iconUrl2;
	string iconUrl3;
	 
	/// <summary>
	/// Static, so every instance shares it and it survives scene reloads. A value of 0 means the
	/// version is not yet known, so InitCrossPromotion asks the server. A positive value skips the
	/// request and goes straight to the bundle. A negative value skips cross promotion entirely.
	/// </summary>
	public static int cp_version = 0;

	// Use this for initialization
	void Start () {
		// The original scales are saved so that the 5% press enlargement in Update can be undone
		// exactly on release.
		iconScl1 = icon1.transform.localScale;
		iconScl2 = icon2.transform.localScale;
		iconScl3 = icon3.transform.localScale;
		
		buttonClick = GetComponent<AudioSource>();

		InitCrossPromotion ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			// A press selects at most one icon, the first icon found among the hits, and enlarges
			// it by 5%. Colliders that are not icons are passed over.
			selectedObj = null;
			Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			RaycastHit2D[] hitInfos = Physics2D.RaycastAll(touchPosWorld, Vector2.zero);
			
			foreach(RaycastHit2D hit in hitInfos) {
				if(hit.collider != null) {
					GameObject target = hit.collider.gameObject;
					if(target == icon1 || target == icon2 || target == icon3) {
						selectedObj = target;
						target.transform.localScale = target.transform.localScale * 1.05f;
						break;
					}
				}
			}


		} else if (Input.GetMouseButtonUp(0)) {

			// All three scales are reset because the press may have enlarged any one of them.
			icon1.transform.localScale = iconScl1;
			icon2.transform.localScale = iconScl2;
			icon3.transform.localScale = iconScl3;

			Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition); 

			RaycastHit2D[] hitInfos = Physics2D.RaycastAll(touchPosWorld, Vector2.zero);
			
			foreach(RaycastHit2D hit in hitInfos) {
				if(hit.collider != null) {					
					// A click needs the release to land on the same icon that was pressed.
					// Releasing over another icon or over nothing only resets the scales.
					if(hit.collider.gameObject == icon1 && selectedObj == icon1) {
						onIcon1Click();
					} else if(hit.collider.gameObject == icon2 && selectedObj == icon2) {
						onIcon2Click();
					} else if(hit.collider.gameObject == icon3 && selectedObj == icon3) {
						onIcon3Click();
					}
				}
			}
		}
	}

	private void onIcon1Click () {
		SoundSettings.play (buttonClick);
		
		// iconUrlN stays null until the bundle lists at least N links, so a tap before then only
		// plays the sound.
		if (iconUrl1 != null) {
			Application.OpenURL(iconUrl1);
		}
	}

	private void onIcon2Click () {
		SoundSettings.play (buttonClick);
		
		if (iconUrl2 != null) {
			Application.OpenURL(iconUrl2);
		}
	}

	private void onIcon3Click () {
		SoundSettings.play (buttonClick);
		
		if (iconUrl3 != null) {
			Application.OpenURL(iconUrl3);
		}
	}

	IEnumerator DownloadAndCache (int version) {
		// LoadFromCacheOrDownload cannot be used until the caching system reports ready.
		while (!Caching.ready)
			yield return null;
		
		// A bundle already cached under the same version number is reused without downloading; a
		// different number fetches it again.
		using(WWW www = WWW.LoadFromCacheOrDownload(BUNDLE_URL, version)) {
			yield return www;
			if (www.error != null) {
				Debug.Log("ERROR: "+ www.error);
			} else {
				AssetBundle bundle = www.assetBundle;
				
				TextAsset ta = bundle.Load("url", typeof(TextAsset)) as TextAsset;
				
				Debug.Log(ta.text);
				
				char[] delimiterChars = {' ', '\t','\n', '\r'};
				
				// The "url" text asset holds whitespace-separated links in icon order. For
				// example, two links fill iconUrl1 and iconUrl2 with sprites icon_1 and icon_2,
				// while icon3 stays hidden.
				string[] urls = ta.text.Trim().Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
				
				if(urls.Length > 0) {
					iconUrl1 = urls[0].Trim();
					Sprite sprite = bundle.Load("icon_1", typeof(Sprite)) as Sprite;
					sprite1.GetComponent<SpriteRenderer>().sprite = sprite;
					icon1.SetActive(true);
				}
				
				if(urls.Length > 1) {
					iconUrl2 = urls[1].Trim();
					Sprite sprite = bundle.Load("icon_2", typeof(Sprite)) as Sprite;
					sprite2.GetComponent<SpriteRenderer>().sprite = sprite;
					icon2.SetActive(true);
				}
				
				if(urls.Length > 2) {
					iconUrl3 = urls[2].Trim();
					Sprite sprite = bundle.Load("icon_3", typeof(Sprite)) as Sprite;
					sprite3.GetComponent<SpriteRenderer>().sprite = sprite;
					icon3.SetActive(true);
				}

				// With one link the single icon is centered at x=0. With two links they sit at -13
				// and 13. With three, the positions set in the scene are kept.
				if(urls.Length == 1) {
					Vector3 p1 = icon1.transform.localPosition;
					
					p1.x = 0;
					
					icon1.transform.localPosition = p1;
				} else if(urls.Length == 2) {
					Vector3 p1 = icon1.transform.localPosition;
					Vector3 p2 = icon2.transform.localPosition;
					
					p1.x = -13f;
					p2.x = 13f;
					
					icon1.transform.localPosition = p1;
					icon2.transform.localPosition = p2;
				}
				
				// If the text holds no links, the whole promotion object stays hidden.
				if(urls.Length > 0) {
					crossPromotionObj.SetActive(true);
				}
				
				// Unload(false) frees the bundle but keeps the sprites already loaded, which the
				// renderers still use.
				bundle.Unload(false);
			}
		}		
	}

	void InitCrossPromotion() {
		if (cp_version < 0) {
			return;
		}
		
		if (cp_version > 0) {
			StartCoroutine(DownloadAndCache(cp_version));
		} else {
			StartCoroutine(RequestCPVersion(new WWW(CP_VERSION_URL)));
		}
	}
	
	private IEnumerator RequestCPVersion(WWW www) {
		yield return www;
		
		// check for errors
		if (www.error == null)
		{
			Debug.Log("WWW Ok!: " + www.data);
			
			if(!www.data.Trim().Equals(String.Empty)) {
				// TryParse writes straight into the static field. A parsed value of 0 or less
				// starts no download, and a negative value also disables later attempts. Text that
				// does not parse leaves cp_version at 0, so the next InitCrossPromotion asks
				// again.
				bool canConvert = Int32.TryParse(www.data.Trim(), out cp_version);
				if(canConvert) {
					if (cp_version > 0) {
						StartCoroutine(DownloadAndCache (cp_version));
					}
				} else {
					cp_version = 0;
				}
			}

		}
		else {
			// On a network error cp_version stays unchanged, so if it was 0 the next
			// InitCrossPromotion repeats the request.
			Debug.Log("WWW Error: "+ www.error);
		}    
	}
}
