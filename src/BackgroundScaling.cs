/*
 * Picks a random background sprite at scene start. In level 1 the sprite goes on this object's
 * SpriteRenderer and the object is stretched to fill the camera view; in level 0 it goes on a UI
 * Image with no scaling.
 */
using UnityEngine;
using System.Collections.Generic;
public class BackgroundScaling : MonoBehaviour {
	public GameObject background;
	public List<Sprite> backgrounds;
	// Use this for initialization
	void Start () {
		if (Application.loadedLevel == 1) {
			int index = Random.Range (0, backgrounds.Count);
			GetComponent<SpriteRenderer> ().sprite = backgrounds [index];

				// The collider's unscaled size serves as the background's world size, so xScale is
				// the screen width divided by it.
				float bkgWorldWidth = background.GetComponent<BoxCollider2D> ().size.x;
				float bkgWorldHeight = background.GetComponent<BoxCollider2D> ().size.y;

				float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
				float worldScreenWidth = worldScreenHeight * Camera.main.aspect;

				float xScale = worldScreenWidth / bkgWorldWidth;
				float yScale = worldScreenHeight / bkgWorldHeight;

				transform.localScale = new Vector3 (xScale, yScale, 1);
		
		} else if (Application.loadedLevel == 0) {
			int index = Random.Range (0, backgrounds.Count);
			GetComponent<UnityEngine.UI.Image> ().sprite = backgrounds [index];
		}
	}
}
