/*
 * Keeps a background strip covering the screen. Start fits a randomly chosen sprite to the camera
 * view. Update waits until the watched tile's left edge reaches the left screen edge, then places
 * a freshly scaled tile flush against its right edge. The tiles are children of this object: bkg1
 * is the tile being watched and bkg2 is the one queued to its right.
 */
using UnityEngine;
using System.Collections.Generic;
public class BackGroundTilling : MonoBehaviour
{
		private int currentBkgIndex;
		public GameObject minPosX;
		public GameObject maxPosX;
		public GameObject bkgPrefabs;
		public List<Sprite> backgrounds;
		private GameObject bkg1;
		private GameObject bkg2;
		private float bkg1XposMin;
		private float bkg1XposMax;
		private float displayWidth;
		private float offset = 0.5f;

	void Start ()
	{
			// Half the visible world width of an orthographic camera, so the left screen edge sits
			// at -displayWidth.
			displayWidth = Camera.main.aspect * Camera.main.orthographicSize;
			minPosX.transform.position = new Vector3 (-displayWidth, transform.position.y, transform.position.z);
			maxPosX.transform.position = new Vector3 (displayWidth, transform.position.y, transform.position.z);

			currentBkgIndex = Random.Range (0, backgrounds.Count);

			// The sprite is written onto the prefab itself, so every tile instantiated later shows
			// this same randomly picked sprite.
			bkgPrefabs.GetComponent<SpriteRenderer>().sprite = backgrounds[currentBkgIndex];	
			bkg1 = Instantiate (bkgPrefabs, new Vector3 (0, -1, 0), Quaternion.identity)as GameObject;
			bkg1.transform.parent = transform;
			BackGroundScaling (bkg1);

	}


	void BackGroundScaling (GameObject _gm)
	{
			//Scale Sprite to match the screen width and height;

			float spriteWidth = _gm.GetComponent<SpriteRenderer> ().bounds.size.x;
			float spriteHeight = _gm.GetComponent<SpriteRenderer> ().bounds.size.y;
	
			float worldScreenHeight = (Camera.main.orthographicSize * 2.0f);
			// World width comes from the pixel aspect ratio. For example, size 5 on 1920x1080
			// gives height 10 and width about 17.78, so an 8x6 sprite gets a scale of about 2.22 x
			// 1.67.
			float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

			Vector3 scale = Vector3.one;

			
				scale.x = (worldScreenWidth / spriteWidth);
				scale.y =(worldScreenHeight/ spriteHeight);

				_gm.transform.localScale = scale;

		
	}
	void BackgroundInstantiate ()
	{
			bkg1XposMax = bkg1.GetComponent<SpriteRenderer> ().bounds.max.x;
			bkg2= Instantiate (bkgPrefabs, maxPosX.transform.position, Quaternion.identity)as GameObject;
			BackGroundScaling (bkg2);
		
			float x = bkg2.GetComponent<SpriteRenderer> ().bounds.extents.x;
			// The centre is bkg1's right edge plus half of bkg2's width, so the new tile's left
			// edge meets bkg1's right edge with no gap.
			bkg2.transform.position = new Vector3 (bkg1XposMax + x, bkg2.transform.position.y, bkg2.transform.position.z);
			bkg2.transform.parent = transform;

			int j = transform.childCount;
			// Keeps only the last three children; with five children, indices 0 and 1 are
			// destroyed.
			for (int i = 0; i< j-3; i++) {
					Destroy (transform.GetChild (i).gameObject);
			}
	}
	

	void Update ()
	{
			bkg1XposMin = bkg1.GetComponent<SpriteRenderer> ().bounds.min.x;
			if (bkg1XposMin <= -displayWidth && bkg2 == null) {
					BackgroundInstantiate ();	
			}  
			float leftEdge = bkg1.GetComponent<SpriteRenderer>().bounds.min.x;
			// Swaps roles: the queued tile becomes the watched one and a new tile is queued after
			// it.
			if(leftEdge <= -displayWidth){
				bkg1 = bkg2;
				bkg2 = null;
				BackgroundInstantiate();
			}
	}
	
}
