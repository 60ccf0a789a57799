/*
 * Grows the stick upward while isScaling is true and its top is below y = orthographicSize, then
 * hands over to Rotator when growth stops. ToScale clears the pivot's angle and the stick's length
 * before each new growth.
 */
using UnityEngine;

public class StickController : MonoBehaviour
{
    public Rotator rotator;
    public bool isScaling;
    float length;
    PlayerController player;
    Vector3 originalPos;
	float height;
	float width;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        isScaling = false;
        originalPos = transform.position;
        length = GetComponent<BoxCollider2D>().size.y;
        Reset();

		height = Camera.main.orthographicSize;
		width = (height/Screen.height)*Screen.width;
		Debug.Log ("height"+height);
    }

    void Update()
    {
		float topOfStick = GetComponent<SpriteRenderer>().bounds.max.y;
		if (topOfStick <= height && isScaling)
		{
			Scale ();
		} 

    }

    public void Reset()
    {
        transform.localScale = new Vector3(1, 0, 1);
    }

    public void ToScale()
    {
        player.Pump();

        isScaling = true;
        rotator.transform.eulerAngles = Vector3.zero;
        Reset();
    }

    public void StopScale()
    {
        isScaling = false;
        GameManager.GetInstance().isGrowable = false;
        rotator.Rotate();
    }

    void Scale()
    {
        // Grows 0.5 scale per second and moves the center up half the scaled length so the base
        // stays put, e.g. length 2 at scale 1 puts the center 1 unit above the parent's origin.
        transform.localScale += Vector3.up * 0.5f * Time.deltaTime;
        transform.localPosition = Vector3.up*length/2 *transform.localScale.y ;
    }
}
