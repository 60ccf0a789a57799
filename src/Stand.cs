/*
 * Slides a platform horizontally with half-second tweens as the spawner scrolls the level, and
 * destroys it once it is off screen. screenWidth is the camera's visible world width, set in
 * Start.
 */
using DG.Tweening;
using UnityEngine;

public class Stand : MonoBehaviour
{
    float screenWidth;
    public float x;


    void Start()
    {
        screenWidth = 2 * Camera.main.aspect * Camera.main.orthographicSize;
    }

    public void Reset()
    {
        float _x = -screenWidth + GetComponent<BoxCollider2D>().size.x * transform.localScale.x / 2 ;
        transform.position = new Vector3(_x, transform.position.y, transform.position.z);
    }

    public void MoveToStart()
    {
        // Aligns the stand's right edge with the object named Rotator when one exists, so the
        // stick starts from that edge; otherwise puts it half its scaled width in from the left
        // screen edge.
        float _x = -screenWidth / 2 + GetComponent<BoxCollider2D>().size.x * transform.localScale.x / 2;

        GameObject _rotator = GameObject.Find("Rotator");

        if (_rotator != null)
        {
            _x = _rotator.transform.position.x - GetComponent<BoxCollider2D>().size.x * transform.localScale.x / 2;
        }
        
        transform.DOMoveX(_x, 0.5f);
    }

    public void DimondMoveToStart(float x)
    {
        transform.DOMoveX(x, 0.5f);
    }

    public void MoveToDestroy()
    {
        transform.DOMoveX(-screenWidth, 0.5f).OnComplete(OnDestroy);
    }

    /// <summary>
    /// Shifts left by one screen width and destroys the stand if that leaves it past -screenWidth.
    /// </summary>
    public void MoveDistance(float distance)
    {
        x = transform.position.x - screenWidth;
        transform.DOMoveX(x, 0.5f).OnComplete(CheckDestroy);
    }

    void OnDestroy()
    {
        Destroy(this.gameObject);
    }

    void CheckDestroy()
    {
        if (transform.position.x < -screenWidth)
        {
            Destroy(this.gameObject);
        }
    }
}
