/*
 * A collectible diamond that bobs in place. When the Player enters its trigger, it counts toward
 * the run, plays an effect and a sound, then removes itself.
 */
using UnityEngine;
using DG.Tweening;
public class DimondTrigger : MonoBehaviour {
		public GameObject dimondBlastPrefab;
		void OnTriggerEnter2D(Collider2D other)
		{
			if(other.gameObject.tag == "Player")
			{
			Singleton<GameManager>.GetInstance().DimondScore();
			Instantiate(dimondBlastPrefab, gameObject.transform.position, Quaternion.identity);
			Singleton<SoundManager>.GetInstance().MakeCherrySound();
			Destroy(gameObject);
			}
		}
	void Start () {
		// Moves 0.05 up and back forever, 0.8 s each way.
		transform.DOLocalMoveY (0.05f, 0.8f).SetRelative (true).SetLoops (-1, 	LoopType.Yoyo).SetEase (Ease.Linear);
	}

}
