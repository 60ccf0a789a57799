using UnityEngine;


/// <summary>
/// Google analytic event.
/// This usually be used to log user play situation on play screen or game over screen
/// </summary>
public class GoogleAnalyticEvent : MonoBehaviour {

	GoogleAnalyticsV4 googleAnalytic;

	public string sceneName = "Home Screen";


	void Awake () {	
		googleAnalytic = GetComponent<GoogleAnalyticsV4>();
	}

	// Use this for initialization
	void Start () {
		// Without the analytics component on this object, no session or screen is logged.
		if (googleAnalytic == null) {
			Debug.LogError ("GoogleAnalyticsV4 not found");
			return;
		}

		googleAnalytic.StartSession ();
		googleAnalytic.LogScreen (sceneName);
	}

}
