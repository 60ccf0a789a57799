/*
 * Runs the five-second revive countdown. Update ticks the timer while isCountDownPause is false
 * and shows whole seconds; at zero it stops itself and tells GameUI to give up the revive.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtraLifeCountDown : MonoBehaviour {

		public static ExtraLifeCountDown instance= null;
		public Text countDownText;
		public Text scoreText;
		public GameUI gameUI;
	public bool isCountDownPause = false;
		private float count_Down = 5;
	void Awake ()
	{
			if (instance == null) {
					instance = this;
			} else {
					Destroy (this);
			}
	}
	void Start () {
			scoreText.text = "YOUR SCORE: "+Singleton<GameManager>.GetInstance().score;
	}
	


	void Update () {
		// GameUI sets the pause flag while a revive video plays. The timer keeps its value, so
		// clearing the flag resumes the countdown rather than restarting it.
		if (isCountDownPause == false) {
						count_Down -= Time.deltaTime;
						float f = count_Down;
						// Shows the remaining time rounded up: 2.7 seconds left displays 3.
						if (f > 4) {
								countDownText.text = "5";
						} else if(f > 3){
				
								countDownText.text = "4";
						}

						else if(f > 2){
						
								countDownText.text = "3";
						}
						else if(f > 1){
							
								countDownText.text = "2";
						}else if(f > 0){
							
								countDownText.text = "1";
						}else if(f <= 0){
						
								countDownText.text = "0";
							isCountDownPause = true;
							gameUI.NoResume();
						}
			
			
				}
	}


}
