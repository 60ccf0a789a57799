// Stand-in for Unity's UI (not Unity itself): texts, images and buttons that the host presses.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action> ();

			public void AddListener (Action call)
			{
				listeners.Add (call);
			}

			public void Invoke ()
			{
				listeners.ForEach (l => Host.Run (l));
			}
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}
}
