/*
 * Drives the player in a stick-bridge game. Go walks the player across the stick with a DOTween
 * move, and the move's completion calls AliveCheck, which checks whether the player landed on
 * standSpawner.nextStand. A landing scores and resets the player, stick and rotator, then advances
 * the stands; a miss drops the player through Fall, which then shows either the resume popup or
 * game over. upPos records whether the player is drawn upright and is flipped by RotatePlayer.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerController : MonoBehaviour {

    public Rotator rotator;
    public StickController stick;
    public StandSpawner standSpawner;
    public GameUI gameUI;

    public Transform playerRotate;
    /// <summary>
    /// First used as the player's distance left of the rotator in Start, then replaced by the
    /// measured horizontal gap between stick and player.
    /// </summary>
    private float goOffset = 0.3f;
    private Vector3 originalPos;
    private Animator animator;
    public bool getDimond;
    public Transform bkgParent;
    private bool isPlayerMove;
    bool upPos = true;
    public bool deadByDownSide;

    public float tillingSpeed = 1f;

    void Start () {
		transform.position = new Vector3 (rotator.transform.position.x - goOffset, transform.position.y, transform.position.z);

		// This must come after the placement above. Example: stick at x 2.0 and player at 1.7
		// gives goOffset 0.3.
		goOffset = Mathf.Abs (stick.transform.position.x - transform.position.x);

		// Reset returns the player here after every successful landing.
		originalPos = transform.position;

        //choose animator
        animator = gameObject.transform.Find(PlayerPrefs.GetInt(GameKeys.kPrefCurrentPlayerIndex, 0).ToString()).gameObject.GetComponent<Animator>();
    }

    public void OnResumePlayerBehaviour()
    {
        deadByDownSide = false;
        // upPos is forced false so the RotatePlayer call below flips it back to true and restores
        // Y scale 1, so play resumes upright.
        upPos = false;
        RotatePlayer();

        transform.localPosition = new Vector3(rotator.transform.position.x - goOffset,0, transform.position.z);

        originalPos = transform.position;

        //choose animator
        animator = gameObject.transform.Find(PlayerPrefs.GetInt(GameKeys.kPrefCurrentPlayerIndex, 0).ToString()).gameObject.GetComponent<Animator>();
    }
	
    void OnTriggerEnter2D(Collider2D other)
    {
        // Touching a layer 2 object kills only while the player is flipped. deadByDownSide then
        // stops AliveCheck from repeating the game-over path.
        if (upPos == false && other.gameObject.layer == 2)
        {
            deadByDownSide = true;

            Singleton<GameManager>.GetInstance().GameOver();

            rotator.Fall();

            Fall();
        }
    }

    public void Go()
    {
        animator.SetBool("go", true);

        float stickRight = stick.GetComponent<SpriteRenderer>().bounds.max.x;

        print("stickRight " + stickRight);

        GameObject stand = standSpawner.nextStand;

        float standWidthHalf = stand.GetComponent<SpriteRenderer>().bounds.extents.x;

        float leftSide = stand.transform.position.x - standWidthHalf;
        float rightSide = stand.transform.position.x + standWidthHalf;

        print("leftX " + leftSide + " rightX" + rightSide);

        // Hit test on the stick tip. Example: stand center 5, half width 1 gives a range of 4 to
        // 6; a tip at 4.5 hits, and the target is 6 - 0.3 = 5.7.
        if (stickRight > leftSide && stickRight < rightSide)
        {
            float moveTarget = rightSide - goOffset ;

            Singleton<GameManager>.GetInstance().playerCanRotate = true;

            // SetSpeedBased makes 3.5 a speed in units per second rather than a duration, so
            // longer walks take longer.
            transform.DOMoveX(moveTarget, 3.5f, false).OnComplete(AliveCheck).SetSpeedBased().SetEase(Ease.Linear);

        }

        else 
        {
            // On a miss the player walks to the stick end plus goOffset. Example: collider height
            // 1 and Y scale 3 give a stick length of 3.
            float stickLength = stick.GetComponent<BoxCollider2D>().size.y * stick.transform.localScale.y;

            float moveTarget = transform.position.x + stickLength + goOffset;

            Singleton<GameManager>.GetInstance().playerCanRotate = true;

            transform.DOMoveX(moveTarget, 3.5f, false).OnComplete(AliveCheck).SetSpeedBased().SetEase(Ease.Linear);


        }

        isPlayerMove = true;
            
    }

    public bool IsPlayerOnStand()
    {
        GameObject stand = standSpawner.nextStand;

        float standWidthHalf = stand.GetComponent<SpriteRenderer>().bounds.extents.x;

        float leftSide = stand.transform.position.x - standWidthHalf;

        // Returns true once the player is within goOffset of the stand's left edge or past it.
        if (transform.position.x > leftSide - goOffset)
        {
            return true;
        }

        return false;
    }

    void Update()
    {
        if (isPlayerMove)
        {
            // The background scrolls left at tillingSpeed units per second only while a walk is
            // running.
            bkgParent.Translate(new Vector3(-1, 0, 0) * Time.deltaTime * tillingSpeed);
        }
            

    }

    public void Kick()
    {
        animator.SetTrigger("kick");
    }

    public void Pump()
    {
        animator.SetTrigger("pump");
    }

    public void RotatePlayer()
    {
        if (upPos)
        {
           upPos = false;
           
            // A negative Y scale over 0.05 seconds draws the player upside down.
            playerRotate.DOScaleY(-1, 0.05f);


        }

        else
        {
           upPos = true;
           
            playerRotate.DOScaleY(1, 0.05f);
        }
    }

    void Fall()
    {
        Singleton<SoundManager>.GetInstance().MakeFallSound();

        // Drops the player by the main camera's orthographic size, which is half its visible
        // height.
        float targetY = transform.position.y - Camera.main.orthographicSize;

        transform.DOMoveY(targetY, 0.5f, false).OnComplete(GameOver);
    }

    void GameOver()
    {
        Singleton<SoundManager>.GetInstance().MakeDeadSound();

        // The resume popup is offered only if no resume has been used yet and a rewarded video is
        // available.
        if(Singleton<GameManager>.GetInstance().isResume == false && GoogleMobileAdController.Instance.HasRewardVideoAD())
        {
            gameUI.ShowResumePopUp();
        }

        else
        {
            gameUI.GameOver();
        }
    }

    void Reset()
    {
        transform.DOMove(originalPos, 0.5f, false);

    }

    void AliveCheck()
    {

        isPlayerMove = false;

        Singleton<GameManager>.GetInstance().playerCanRotate = false;

        bool onStand = false;

        animator.SetBool("go", false);

        GameObject stand = standSpawner.nextStand;

        // The stand's width here comes from its BoxCollider2D scaled by localScale.x, whereas Go
        // measures the SpriteRenderer bounds.
        Vector2 size = stand.GetComponent<BoxCollider2D>().size * stand.transform.localScale.x;

        float leftSide = stand.transform.position.x - (size.x / 2);
        float rightSide = stand.transform.position.x + (size.x / 2);

        if (transform.position.x > leftSide)
        {
            if (transform.position.x < rightSide)
            {
                // Scores only if the game is not already over and the player has not died flipped.
                if(Singleton<GameManager>.GetInstance().isGameOver == false && deadByDownSide ==false)
                {
                    onStand = true;

                    Singleton<SoundManager>.GetInstance().MakeScoreSound();

                    Singleton<GameManager>.GetInstance().Score();

                    Reset();
                    stick.Reset();
                    rotator.Reset();
                    standSpawner.MoveStands();
                    Singleton<GameManager>.GetInstance().DimondSaveData();
                    gameUI.SetDimondScoreText(PlayerPrefs.GetInt(GameKeys.kPrefDimondScore, 0));
                    Singleton<GameManager>.GetInstance().isGrowable = true;
                    standSpawner.Dimond_Spawner();
                }
                
            }
        }

        // Skipped when deadByDownSide is set, because OnTriggerEnter2D has already run GameOver
        // and Fall.
        if (!onStand && deadByDownSide == false)
        {
            Singleton<GameManager>.GetInstance().GameOver();

            rotator.Fall();

            Fall();
        }
       // Runs on every outcome, landed or not.
       gameUI.HelpTextDisable();    
    }
}
