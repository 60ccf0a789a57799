/*
 * Keeps three platforms: the one the player stands on, the target, and one a screen further right
 * waiting to scroll in. MoveStands slides all three left and shifts the references down, spawning
 * a new pending stand, so nextStand is always the stick's target.
 */
using UnityEngine;

public class StandSpawner : MonoBehaviour
{
    public GameObject stand, currentStand, nextStand, pendingStand;
    public GameObject redImage;
    public Transform neareast, farthest;
    float screenWidth;

    void Start()
    {
        screenWidth = 2 * Camera.main.aspect * Camera.main.orthographicSize;
        float _x = -screenWidth / 2;
        Vector3 pos = new Vector3(_x, stand.transform.position.y, stand.transform.position.z);

        currentStand = GameObject.Instantiate(stand, pos, Quaternion.identity) as GameObject;
        currentStand.transform.parent = transform;
		StandCenterRedImage (currentStand);

        nextStand = SpawnStand(0);
        pendingStand = SpawnStand(screenWidth);
    }

    public GameObject SpawnStand(float distance)
    {
        // Random x between the near and far markers, offset by distance; the x scale then changes
        // by -0.8 to +0.2, e.g. a prefab scale of 1 gives 0.2 to 1.2.
        float _x = Random.Range(neareast.position.x + distance, farthest.position.x + distance);
        Vector3 pos = new Vector3(_x, neareast.position.y, neareast.position.z);
        GameObject _stand = GameObject.Instantiate(stand, pos, Quaternion.identity) as GameObject;
        _stand.transform.localScale += Random.Range(-0.8f, 0.2f) * Vector3.right;
        _stand.transform.parent = transform;
		StandCenterRedImage (_stand);
        return _stand;
    }

    /// <summary>
    /// The moves start before the references shift, so each tween acts on the stand's old role; the
    /// new stand spawns a screen ahead of the markers.
    /// </summary>
    public void MoveStands()
    {
        currentStand.GetComponent<Stand>().MoveToDestroy();
        nextStand.GetComponent<Stand>().MoveToStart();
        pendingStand.GetComponent<Stand>().MoveDistance(screenWidth);

        currentStand = nextStand;
        nextStand = pendingStand;
        pendingStand = SpawnStand(screenWidth);
    }

    /// <summary>
    /// Sends any existing diamonds off screen before placing new ones relative to the three stands.
    /// </summary>
    public void Dimond_Spawner()
    {
        if (DimondSpawner.instance.dimond != null)
        {
            DimondSpawner.instance.dimond.GetComponent<Stand>().MoveToDestroy();
        }
        if (DimondSpawner.instance.dimond_1 != null)
        {
            DimondSpawner.instance.dimond_1.GetComponent<Stand>().MoveToDestroy();
        }

        int randomCast = Random.Range(1, 2);

        if (randomCast == 1)
        {
            DimondSpawner.instance.InstantiateDimond(nextStand,pendingStand,currentStand);
        }
    }
	
	/// <summary>
	/// Puts the red marker at the platform's top center, lowered by its own half height so it sits
	/// inside the top, and parents it keeping world position so it moves with the platform.
	/// </summary>
	private void StandCenterRedImage(GameObject _gm){

		float topOfPlatform = _gm.GetComponent<SpriteRenderer>().bounds.max.y - redImage.GetComponent<SpriteRenderer>().bounds.extents.y;
		float centerX = _gm.GetComponent<SpriteRenderer>().bounds.center.x;
		Vector3 pos = new Vector3 (centerX, topOfPlatform, 0);
		GameObject redImageTemp = GameObject.Instantiate(redImage, pos, Quaternion.identity) as GameObject;
		redImageTemp.transform.SetParent(_gm.transform, true);
	}
}
