using UnityEngine;
using DG.Tweening;

/// <summary>
/// Fades the screen out, then loads the level: 0 home, 1 game. Each level holds one.
/// </summary>
public class SceneTransmit : MonoBehaviour
{
		public static SceneTransmit instance = null;
		public SpriteRenderer fadeImage;

		void Awake ()
		{
				instance = this;
		}

		public void SetFadeOut (int level)
		{
				fadeImage.DOFade (1, 0.5f).OnComplete (() => {
						Application.LoadLevel (level);
				});
		}
}
