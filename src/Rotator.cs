/*
 * Turns the stick's pivot down onto the next platform once it stops growing, or further to drop
 * it, and checks whether the stick tip landed near that platform's center. Rotate kicks, waits 0.3
 * s, turns to -90° over 0.3 s, then plays the landing sound, runs the perfect check and sends the
 * player on; isRotating is true while any turn runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Rotator : MonoBehaviour
{
    public bool isRotating;
    PlayerController player;
    public GameObject stand;
    public Transform stick, standSpawner;
    public GameObject addPoint_1;
    public Text perfactText;


    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        Reset();
        perfactText.DOFade(0, 0);
    }

    public void Reset()
    {
        // Places the pivot half a stand collider width in from the left screen edge, whose x is
        // -orthographicSize * aspect.
        float _x = -Camera.main.orthographicSize * Camera.main.aspect + stand.GetComponent<BoxCollider2D>().size.x / 2;
        transform.position = new Vector3(_x, transform.position.y, transform.position.z);
    }

    public void Rotate()
    {
        player.Kick();
        SoundManager.GetInstance().MakeKickSound();

        isRotating = true;
        transform.DORotate(new Vector3(0, 0, -90), 0.3f).OnComplete(OnRotateComplete).SetDelay(0.3f);
    }

    public void Fall()
    {
        isRotating = true;
        transform.DORotate(new Vector3(0, 0, -180), 0.3f).OnComplete(OnFallComplete);
    }

    void OnRotateComplete()
    {
        SoundManager.GetInstance().MakeLandingSound();
        IsStickScalePerfect();

        player.Go();
        isRotating = false;
    }

    void OnFallComplete()
    {
        isRotating = false;
    }

    void IsStickScalePerfect()
    {
        Vector3 center = standSpawner.gameObject.GetComponent<StandSpawner>().nextStand.GetComponent<SpriteRenderer>().bounds.center;
        Vector3 stickMax = stick.GetComponent<SpriteRenderer>().bounds.max;
        
        // Perfect when the stick's right bound is within 0.05 world units of the next stand's
        // center, e.g. center 2.00 accepts 1.95 to 2.05; the point marker then appears 0.5 above
        // the tip and the score rises.
        if (stickMax.x <= center.x + 0.05f && stickMax.x >= center.x - 0.05f)
        {
			Debug.Log("Perfact...");
			SoundManager.GetInstance().MakePerfectSound();
			perfactText.GetComponent<IPTweener>().Play();

            addPoint_1.gameObject.transform.position = stickMax + new Vector3(0, 0.5f, 0);
            addPoint_1.GetComponent<SpriteRenderer>().DOFade(1, 0);
            addPoint_1.GetComponent<IPTweener>().Play();
            GameManager.GetInstance().Score();
        }
    }
}
