/*
 * Turns the first touch into gameplay input. While the stick may grow, pressing starts stick
 * growth and releasing stops it. Once growth is over and rotation is allowed, each new press while
 * the player is off a stand calls RotatePlayer.
 */
using UnityEngine;

public class OnClick : MonoBehaviour {

	public StickController stick;
	public Rotator rotator;
	PlayerController player;
	Transform nextStand;
	/// <summary>
	/// Pairs press with release, so a release without a tracked press is ignored.
	/// </summary>
	bool isClicked = false;
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
	}
	
	// Update is called once per frame
	void Update () {

			if (Singleton<GameManager>.GetInstance ().isGameOver == false && Singleton<GameManager>.GetInstance ().isGrowable == true) {
				if (Input.touchCount > 0) {
		
						Touch t = Input.touches [0];
						// No growth starts or stops while RateMyGame.touchBlock is set.
						if (t.phase == TouchPhase.Began && isClicked == false && RateMyGame.instance.touchBlock == false) {
								isClicked = true;
								Singleton<SoundManager> .GetInstance ().MakeGrowSound ();
				
								stick.ToScale ();

						}
						if (t.phase == TouchPhase.Ended && isClicked == true  && RateMyGame.instance.touchBlock == false) {
				
								isClicked = false;
								Singleton<SoundManager> .GetInstance ().StopGrowSound ();
								stick.StopScale ();

						}
			
				}
			}





		// Only the first touch is read, in this branch as in the one above.
		if (Singleton<GameManager>.GetInstance ().isGameOver == false && Singleton<GameManager>.GetInstance ().isGrowable == false 
			&& Singleton<GameManager>.GetInstance ().playerCanRotate == true ) {
				if (player.IsPlayerOnStand () == false) {
						if (Input.touchCount > 0) {
				
								Touch t = Input.touches [0];
								if (t.phase == TouchPhase.Began) {
										player.RotatePlayer ();
								}

						}
	
				}
		}
		
	}
}
