using UnityEngine;


/// <summary>
/// All state is static, so any code can raise the box through showMessage without a reference. An
/// instance must be in the scene for OnGUI to draw it.
/// </summary>
public class JalmedexAlert : MonoBehaviour {

	Rect m_windowRect;
	static string m_title = null;
	static string m_msg = null;
	static bool show; 

	public static void showMessage(string title,string msg) {

		m_title = title;
		m_msg = msg;
		show = true; 
	}

	//Check if JalmedexAlert is visible for game pausing purposes
	public static bool isMessageBoxVisible() {

		return show; 
	}

	void OnGUI() {

		//Define Alert Box visualization ...
		if (show) {
			int messageBoxMaxWidth = 640;
			int messageBoxWMargins=100;
			GUIStyle winStyle = new GUIStyle(GUI.skin.window);

			//Set Message Size and Alert Message Box Dimensions ...
			winStyle.fontSize = 35; 
			// Width is capped at 640 and keeps a 100-pixel margin on narrow screens, and height is
			// half the width. For example, a 500-pixel-wide screen gets a centred 400x200 box.
			int msgwidth = Mathf.Min(messageBoxMaxWidth, Screen.width-messageBoxWMargins);
			int msgheight = msgwidth/2;
			m_windowRect = new Rect((Screen.width - msgwidth)/2, (Screen.height - msgheight)/2, msgwidth ,msgheight);

			//Show Alert Message Box ...
			m_windowRect = GUI.Window(0,m_windowRect,WindowFunc,m_title,winStyle);
		}      
	}

	//Content of Dialog Message Box ...
	void WindowFunc(int windowID) {
		// The label starts below the title bar and stops 120 pixels short of the bottom. That
		// leaves room for the 50-pixel OK button and its 10-pixel gap.
		Rect r = new Rect(10, 35, m_windowRect.width - 20, m_windowRect.height - 20 - 50 - 50);

		//Define OK Button ...
		GUIStyle buttonStyle = new GUIStyle(GUI.skin.button);
		buttonStyle.fontSize=28; 

		//Message Alert Box Content Configuration...
		GUIStyle myLabelstyle = new GUIStyle(GUI.skin.label);
		myLabelstyle.fontSize=28;
		myLabelstyle.alignment=TextAnchor.MiddleCenter;
		GUI.Label(r, m_msg,myLabelstyle);

		//Show OK Button ...
		Rect okButton = new Rect(m_windowRect.width/2-50,m_windowRect.height-50-10,100,50);
		if (GUI.Button (okButton, "ok",buttonStyle)) {
			//Hide window....
			show=false; 
			// Consumes the click so no other GUI handling sees it this frame.
			Event.current.Use();
		}
	}
}
