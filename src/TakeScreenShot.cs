using UnityEngine;
using System.IO;

public class TakeScreenShot : MonoBehaviour {

	/*
	 * Using command to generate multiple screenshot image ...
	 */
	int screenshotCount =0;

	void Update(){
		if (Input.GetKeyDown ("e")) {
			// <Directory>/<scrrenshot_file_name>
			string path = "screenshot" + ++screenshotCount + ".png"; 
			// Skips numbers already on disk so earlier shots are not overwritten.
			while (File.Exists (path)) {
				screenshotCount++;
				path = "screenshot" + screenshotCount + ".png";
			}

			// The second argument is the supersize factor applied to the capture.
			if (Screen.width == 414) {
				// iPhone 6s Plus
				Application.CaptureScreenshot (path, 3);
			} else {
				Application.CaptureScreenshot (path, 2);
			}
		}
	}
}
