/*
 * Single scene instance that, when asked, may spawn a diamond under itself near the pending stand
 * and give it a random target x between the current stand and the next stand.
 */
using UnityEngine;

public class DimondSpawner : MonoBehaviour {

	public static DimondSpawner instance = null;
	public GameObject dimondPrefab;
	public GameObject dimond ;
	public GameObject dimond_1 ;
	private float screenWidth;	
	// Use this for initialization
	void Awake ()
	{
		if (instance == null) {
			instance = this;
		
		} else {
			
			Destroy (this);
				}
	}


	void Start () {
		screenWidth = 2*Camera.main.aspect * Camera.main.orthographicSize;
		Debug.Log("screenWidth"+screenWidth);
	}



	public void InstantiateDimond(GameObject nextStand, GameObject pendingStand, GameObject currentStand )
	{
		// The integer range excludes 6, so rolls of 3, 4 and 5 spawn a diamond: three chances in
		// five.
		int roll = Random.Range( 1,6);
		if(roll >=3)
		{

			// extents is half the next stand's size, not a position.
			Vector3 nSprite = nextStand.GetComponent<SpriteRenderer> ().bounds.extents;
			Vector3 pSprite = pendingStand.GetComponent<SpriteRenderer> ().bounds.min;

			Vector3 dimondPos1 = new Vector3(pSprite.x-0.5f, -3.3f, 0);
			
			dimond = Instantiate(dimondPrefab, dimondPos1, Quaternion.identity)as GameObject;

			float objX = nextStand.GetComponent<Stand>().x;

			// Example: screenWidth 10, collider width 2 and scale 1 give -5 + 1 + 0.2 = -3.8; with
			// objX 2 and a half-width of 0.5, the max is 1.3.
			float dimondMin = -screenWidth/2 + currentStand.GetComponent<BoxCollider2D>().size.x* transform.localScale.x/2 +0.2f;
			float dimondMax = objX  - nSprite.x - 0.2f;
			float randomDimondPos = Random.Range(dimondMin, dimondMax);
			dimond.GetComponent<Stand>().DimondMoveToStart(randomDimondPos);
			dimond.transform.parent = gameObject.transform;
		} 

	}
}
