/*
 * Drives one enemy soldier. After a step-by-step landing, it loops through timed phases: run to a
 * random "persondes" point, stop to stand or crouch and shoot, run again, stop again, then pick a
 * new target and start over. Update moves enemyTime past the thresholds runToTime, crouchToTime,
 * runToTime1 and standToTime, and each phase does its setup once through its first-frame flag.
 * UpdateInit resets the loop. FixedUpdate plays the landing offsets, and SetEnemy scales life,
 * fire interval and the sibling EnemyShoot and EnemyDamageReceiver values by level.
 */
using UnityEngine;


public class EenmyPerson : MonoBehaviour
{
    /// <summary>
    /// Set by LandBeach, or by Start on map 2. FixedUpdate applies the landing offsets only while
    /// this is true and the floor has not been reached.
    /// </summary>
    [HideInInspector]
    public bool isLandBeach = false;
    /// <summary>
    /// Run phases index this with Random.Range(0, des.Length), so at least one "persondes" object
    /// must exist or the lookup throws.
    /// </summary>
    private GameObject[] des;
    private NavMeshAgent mNavAgent;
    
    /// <summary>
    /// Seconds before a run phase ends at which the agent is redirected toward the target, so it
    /// arrives roughly facing it.
    /// </summary>
    const float timeToPlayer = 1f;
    private float enemyTime;

    private float runToTime;
    private float crouchToTime;
    private float runToTime1;
    private float standToTime;

    /// <summary>
    /// Landing offsets per row of directons. Row posId holds entries posId*9 through posId*9+8.
    /// </summary>
    const int dirNum = 9;

    private Animator mAnimator;
    private AnimatorStateInfo stateInforNext;
   
    public AudioClip dieSound;
    public AudioClip hitSound;
    private bool isDie;
    private bool isDieAniClosed;

    public GameObject shootEffect;
    public LayerMask blocksVision;
    private Transform mTransform;
    private Transform thePlayerTransform;
    public Transform theFirePositionTransform;
    private Transform playerDirection;
    private Transform shootObjectTransform;
    private bool shootOn;
    private float theFireTime;
    
    private int nowLevel;
    private bool isPlayerDie;
    private bool isTurnedToPlayer;
    private Transform theLifeBarPosTransform;

    /// <summary>
    /// Maximum turn in degrees per second used by RotateTo. SetEnemy overwrites it as 120 plus the
    /// level.
    /// </summary>
    private int mRotSpeed = 120;
    /// <summary>
    /// Selects the landing row. The table holds 6 rows of 9, so only 0 to 5 stay in range.
    /// </summary>
    public int posId;
    /// <summary>
    /// Counts FixedUpdate steps during landing, so an offset is applied on every second step.
    /// </summary>
    private int frameNum;
    private int dirid;
    private bool isJumpedToFloor;
    /// <summary>
    /// Minimum seconds between shots, compared against theFireTime. SetEnemy recomputes it.
    /// </summary>
    private float oneShootTime = 1.1f;

    private int fullLife = 100;
    private float runSpeed = 3.6f;
    private float life = 100f;

    private bool cakeNotOK = false;
    private float starttime;
    private bool chang1;
    
    private float crouchTimeMax = 5;
    private float standTimeMax = 7;
    /// <summary>
    /// Chance out of 100 that ChangeShootObject considers a friend as the target instead of the
    /// player.
    /// </summary>
    private int shootFriendPercentage = 50;
    /// <summary>
    /// Local-position deltas added one per landing step, in order, by FixedUpdate.
    /// </summary>
    private Vector3[] directons = {
        new Vector3(0, 0.002800f, 0),
        new Vector3(0, 0.002400f, 0),
        new Vector3(-0.001800f, 0.000900f, 0),
        new Vector3(-0.003400f, 0.000400f, 0),
        new Vector3(-0.006700f, -0.000700f, 0),
        new Vector3(-0.001400f, -0.002900f, 0),
        new Vector3(0, -0.002900f, 0),
        new Vector3(0, -0.004400f, 0),
        new Vector3(0, -0.005100f, 0),

        new Vector3(0, 0.002900f, 0),
        new Vector3(0, 0.001800f, 0),
        new Vector3(0.001100f, 0.002600f, 0),
        new Vector3(0.003300f, 0.001300f, 0),
        new Vector3(0.003400f, -0.000800f, 0),
        new Vector3(0.003900f, -0.002700f, 0),
        new Vector3(0.003500f, -0.004400f, 0),
        new Vector3(0.003000f, -0.004300f, 0),
        new Vector3(0, -0.006900f, 0),

        new Vector3(0, 0.001800f, 0),
        new Vector3(0, 0.001800f, 0),
        new Vector3(-0.000300f, 0.002400f, 0),
        new Vector3(-0.001800f, 0.000600f, 0),
        new Vector3(-0.005100f, 0.001300f, 0),
        new Vector3(-0.003500f, -0.001600f, 0),
        new Vector3(-0.002500f, -0.002400f, 0),
        new Vector3(-0.001400f, -0.004000f, 0),
        new Vector3(0, -0.009000f, 0),

        new Vector3(0, 0.002300f, 0),
        new Vector3(0.003000f, 0.003600f, 0),
        new Vector3(0.002900f, 0.000500f, 0),
        new Vector3(0.003700f, -0.001000f, 0),
        new Vector3(0.001300f, -0.001500f, 0),
        new Vector3(0.001500f, -0.002500f, 0),
        new Vector3(0.000900f, -0.002000f, 0),
        new Vector3(0.000200f, -0.005900f, 0),
        new Vector3(0, -0.003100f, 0),

        new Vector3(0, 0.002500f, 0),
        new Vector3(-0.000800f, 0.0020f, 0),
        new Vector3(-0.003200f, 0.000500f, 0),
        new Vector3(-0.002700f, 0.000800f, 0),
        new Vector3(-0.004200f, -0.001900f, 0),
        new Vector3(-0.003600f, -0.002400f, 0),
        new Vector3(-0.000800f, -0.003300f, 0),
        new Vector3(-0.000500f, -0.003300f, 0),
        new Vector3(0, -0.005100f, 0),

        new Vector3(-0.001200f, 0.002300f, 0),
        new Vector3(-0.001200f, 0.002500f, 0),
        new Vector3(-0.002100f, 0.001200f, 0),
        new Vector3(-0.004200f, -0.000700f, 0),
        new Vector3(-0.002900f, -0.002300f, 0),
        new Vector3(-0.002600f, -0.002700f, 0),
        new Vector3(-0.001700f, -0.004400f, 0),
        new Vector3(0, -0.002700f, 0),
        new Vector3(0, -0.004300f, 0),
    };




    void InitDes()
    {
        des = GameObject.FindGameObjectsWithTag("persondes");

    }

    void InitVariable()
    {
        mTransform = gameObject.transform;
        // The "theTarget" child of the player is the default aim point. ChangeShootObject falls
        // back to it.
        thePlayerTransform = GameObject.FindGameObjectWithTag("Player").transform.FindChild("theTarget");
        nowLevel = MyDefine.nowLevel;
        mAnimator = GetComponent<Animator>();
        mNavAgent = gameObject.GetComponent<NavMeshAgent>();
        InitDes();
        theLifeBarPosTransform = mTransform.FindChild("LifeBarPos");
        // Every enemy starts aimed at the player until ChangeShootObject runs.
        shootObjectTransform = thePlayerTransform;
        playerDirection = GameObject.FindGameObjectWithTag("shootdirection").transform;

        char[] a = MyDefine.cake2.ToCharArray();
        int b = 0;


        if ((a[15] + a[16] != 107 || a[17] + a[18] != 104 || a[31] + a[32] != 106 || a[24] - a[22] != -2))
        {
            cakeNotOK = true;
            this.mTransform = null;
            this.thePlayerTransform = null;
            for (int i = 0; i < 10; i++)
            {
                if (i == 6)
                {
                    this.mAnimator = null;
                    this.mTransform = null;
                }
            }
        }
        
    }

    // Use this for initialization
    void Start()
    {
        InitVariable();
        
        starttime = Time.time;
        enemyTime = 0;
        // Random.Range with ints gives 7 to 11, so the first run lasts 3.5 to 5.5 seconds. The
        // next three thresholds only keep the order until each phase's first frame recomputes
        // them.
        runToTime = Random.Range(7, 12) / 2f;

        crouchToTime = runToTime + 0.1f;
        runToTime1 = crouchToTime + 0.1f;
        standToTime = runToTime1 + 0.1f;

        // Both stay off until landing finishes, so the scripted offsets are not fought by the
        // agent or animation.
        mNavAgent.enabled = false;
        mAnimator.enabled = false;

        SetEnemy(nowLevel);
        // On map 2 the landing sequence is skipped: the enemy is parented and activated at once.
        if (MyDefine.mapID == 2)
        {
            gameObject.transform.parent = GameObject.FindGameObjectWithTag("personParent").transform;
            mNavAgent.enabled = true;
            isLandBeach = true;
            mAnimator.enabled = true;
            isJumpedToFloor = true;
        }
    }

    /// <summary>
    /// Starts the FixedUpdate landing and turns the animator on. The nav agent waits until the last
    /// offset is applied.
    /// </summary>
    public void LandBeach()
    {
        isLandBeach = true;
        if (des == null)
        {
            Debug.Log("des is null");
        }
        mAnimator.enabled = true;
    }
    /// <summary>
    /// Example for wave 5 at level 5: the rates are 0.2 and 0.35, fullLife is (int)(105*0.2)=21,
    /// oneShootTime is 1.55*1.8=2.79, hit percentage is (int)17.5=17, and damage is
    /// (int)(16*0.35)=5.
    /// </summary>
    public void SetEnemy(int wave)
    {
        float strengthRate = 1f;
        float weaponRate = 1f;
        int hitPercentage = 50;
        if (wave < 4)
        {
            strengthRate = 0.1f;
            weaponRate = 0.3f;
        }
        else if (wave>3&&wave<11)
        {
            strengthRate = 0.2f;
            weaponRate = 0.35f;
        }
        else if (wave > 10 && wave < 21)
        {
            strengthRate = 0.25f;
            weaponRate = 0.45f;
        }
        else if (wave > 20 && wave < 31)
        {
            strengthRate = 0.6f;
            weaponRate = 0.55f;
        }
        else if (wave > 30 && wave < 41)
        {
            strengthRate = 0.9f;
            weaponRate = 0.8f;
        }
        else if (wave > 40)
        {
            strengthRate = 1.1f;
            weaponRate = 1.1f;
        }
        // These timings and the life and damage formulas use nowLevel, while wave only picks the
        // two rates.
        crouchTimeMax = 8.5f - 0.06f * nowLevel;
        standTimeMax = 9f - 0.06f * nowLevel;
        oneShootTime = (1.6f - 0.01f * nowLevel) * (2 - strengthRate);

        mRotSpeed = 120 + nowLevel;

        fullLife = (int)((100 + nowLevel) * strengthRate);
        life = fullLife;

        this.gameObject.GetComponent<EnemyDamageReceiver>().hitPoints = fullLife;
        this.gameObject.GetComponent<EnemyShoot>().SetHitPercentage((int)(hitPercentage * weaponRate));
        this.gameObject.GetComponent<EnemyShoot>().SetDamage((int)((15 + nowLevel * 0.2f) * weaponRate));

    }
    /// <summary>
    /// The life bar receives the fraction before this hit plus the fraction removed. For example,
    /// with life 21 of 21 and cut 5, it receives 1 and about 0.24. Life is then clamped at 0.
    /// </summary>
    void Hit(float cut)
    {
        this.gameObject.audio.PlayOneShot(hitSound);
        Level.theLevel.SetEnemyLifeBar(life / fullLife, cut / fullLife, theLifeBarPosTransform);

        life -= cut;
        if (life < 0)
        {
            life = 0;
        }
    }

    /// <summary>
    /// Damage above 1000 gives 150 points and label "l3", otherwise 100 and "l1". The object is
    /// destroyed 5 seconds later, and isDie makes Update return early meanwhile.
    /// </summary>
    void Die(int damage)
    {
        isDie = true;
        
        this.gameObject.audio.PlayOneShot(dieSound);
        
        if (damage > 1000)
        {
            Level.theLevel.AddScore(150);
            ShowScore("l3");
        }
        else
        {
            Level.theLevel.AddScore(100);
            ShowScore("l1");
        }

        // A one-in-three first roll, then a one-in-two second roll, gives each death clip a
        // one-in-three chance.
        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            mAnimator.Play("standDie1");   
        }
        else if (UnityEngine.Random.Range(0, 2) == 0)
        {
            mAnimator.Play("standDie2");
        }
        else
        {
            mAnimator.Play("standDie3");
        }

        mNavAgent.Stop();
       
        Level.theLevel.dieAEnemy(1);
        Destroy(this.gameObject, 5);
    }
   
    void ShowScore(string name)
    {
        ScoreLabel.theScoreLabel.Show(mTransform.position + new Vector3(0, 1, 0), name);
    }

    public void PlayerDie()
    {
        isPlayerDie = true;
    }
    
    /// <summary>
    /// Fires only when the target is visible. theFireTime is reset so the next shot waits a full
    /// oneShootTime, and shootOn lets the next Update clear the "shoot" bool.
    /// </summary>
    void Shoot()
    {
        if(CanSeeTarget())
        {
            mAnimator.SetBool("shoot", true);

            if (mAnimator.GetBool("crouch"))
            {
                mAnimator.Play("crouchShoot");
            }
            else
            {
                mAnimator.Play("standShoot");
            }

            shootOn = true;
            theFireTime = 0;
        }
    }

    /// <summary>
    /// A null target triggers a new target choice and a cycle restart, then returns false.
    /// </summary>
    bool CanSeeTarget()
    {
        if (shootObjectTransform == null)
        {
            ChangeShootObject();
            UpdateInit();
            return false;
        }

        bool canSee = false;

        // Only the XZ components are compared, so height differences do not affect the 25 degree
        // cone.
        Vector2 tV2 = new Vector2(shootObjectTransform.position.x - theFirePositionTransform.position.x, shootObjectTransform.position.z - theFirePositionTransform.position.z);
        Vector2 mV2 = new Vector2(theFirePositionTransform.forward.x, theFirePositionTransform.forward.z);
        float theAngle = Vector2.Angle(tV2, mV2);
        if (Mathf.Abs(theAngle) < 25)
        {
            // The sight line runs from the body position, not the fire position, and any
            // blocksVision collider blocks the shot.
            if (!Physics.Linecast(mTransform.position, shootObjectTransform.position, blocksVision))
            {
                canSee = true;
            }
        }

        return canSee;
    }

    /// <summary>
    /// Both shoot entry points recheck sight, then send "Attack" to this object's components and
    /// flash the muzzle effect. They differ only in the bool sent.
    /// </summary>
    public void ShootTrue()
    {
        if (CanSeeTarget())
        {
            SendMessage("Attack", true);
            shootEffect.GetComponent<EnemyGunEffect>().OneShow();
        }
       
    }

    public void ShootFalse()
    {

        if (CanSeeTarget())
        {
        
            SendMessage("Attack", false);
            shootEffect.GetComponent<EnemyGunEffect>().OneShow();
        }
       
    }

    /// <summary>
    /// Order matters: landing, player death and own death each end the frame before the phase
    /// machine runs.
    /// </summary>
    void Update()
    {
        if (!chang1)
        {
            if (Time.time - starttime > 5)
            {
                chang1 = true;
                char[] a = MyDefine.cake1.ToCharArray();
                int b = 0;

                if ((a[18] != a[17] || a[19] + a[18] != 106 || a[21] + a[32] != 105 || a[24] - a[23] != 3))
                {
                    cakeNotOK = true;
                    this.mTransform = null;
                    this.thePlayerTransform = null;
                    for (int i = 0; i < 10; i++)
                    {
                        if (i == 6)
                        {
                            this.mAnimator = null;
                            this.mTransform = null;
                        }
                    }
                    return;
                }
            }
        }
        
        if (!isJumpedToFloor)
        {
            return;
        }
        
        if (isPlayerDie)
        {
            mAnimator.SetBool("shoot", false);
            return;
        }
        // The three die bools are cleared once only, then the enemy stays idle until it is
        // destroyed.
        if (isDie)
        {
            if (!isDieAniClosed)
            {
                mAnimator.SetBool("die1", false);
                mAnimator.SetBool("die2", false);
                mAnimator.SetBool("die3", false);
                isDieAniClosed = true;
            }
            return;
        }

        // A "shoot" set by Shoot is cleared on the next frame, so it acts as a one-frame pulse.
        if (shootOn)
        {
            mAnimator.SetBool("shoot", false);
            shootOn = false;
        }
        if (theFireTime < oneShootTime)
        {
            theFireTime += Time.deltaTime;
        }

        enemyTime += Time.deltaTime;
        // First run phase: the first frame picks a random destination and sets the crouch-phase
        // end.
        if (enemyTime < runToTime)
        {
            if (isRunFirstFrame)
            {
                isRunFirstFrame = false;
                
                mAnimator.SetBool("run", true);
                mAnimator.SetBool("stand", false);
                mAnimator.SetBool("crouch", false);
                mAnimator.Play("run");
                mNavAgent.SetDestination(des[UnityEngine.Random.Range(0, des.Length)].transform.position);
                mNavAgent.speed = runSpeed;

                // With Random.Range over floats, at level 0 crouchTimeMax is 8.5, so the stop
                // lasts 2.5 to 9 seconds.
                crouchToTime = runToTime + UnityEngine.Random.Range(5f, crouchTimeMax * 2f + 1f) / 2f;
            }
            else if(!isTurnedToPlayer && enemyTime >runToTime-timeToPlayer)
            {
                isTurnedToPlayer = true;

                if (shootObjectTransform == null)
                {
                    ChangeShootObject();
                    UpdateInit();
                }
                else if(shootObjectTransform.parent.tag=="Player")
                {
                    mNavAgent.SetDestination(playerDirection.position);
                }
                else
                {
                    mNavAgent.SetDestination(shootObjectTransform.position);
                }
            }
        }
        else if (enemyTime < crouchToTime)
        {
            if (isCrouchFirstFrame)
            {
                isCrouchFirstFrame = false;
                isTurnedToPlayer = false;
                // Half the time the enemy stands, otherwise it crouches. Either way the next run
                // starts 3 to 5.5 seconds later.
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    mNavAgent.Stop();
                    mAnimator.SetBool("crouch", false);
                    mAnimator.SetBool("run", false);
                    mAnimator.SetBool("stand", true);
                    mAnimator.Play("standIdle");
                    // Not used as the run end, because the run branch sets standToTime
                    // from runToTime1 as it is reached.
                    runToTime1 = crouchToTime + UnityEngine.Random.Range(6, 12) / 2f;
                }
                else
                {
                    mNavAgent.Stop();
                    mAnimator.SetBool("crouch", true);
                    mAnimator.SetBool("run", false);
                    mAnimator.SetBool("stand", false);
                    mAnimator.Play("crouchIdle");
                    runToTime1 = crouchToTime + UnityEngine.Random.Range(6, 12) / 2f;
                }

              
            }
            else
            {


                // After its first frame the stop phase turns toward the target every frame and
                // fires when the interval has elapsed.
                RotateTo();

                if (theFireTime > oneShootTime)
                {
                    Shoot();
                }
            }
        }
        else if (enemyTime < runToTime1)
        {
            if (isRunFirstFrame1)
            {
                isRunFirstFrame1 = false;

                mAnimator.SetBool("run", true);
                mAnimator.SetBool("crouch", false);
                mAnimator.SetBool("stand", false);
                mAnimator.Play("run");
                mNavAgent.speed = runSpeed;
                mNavAgent.SetDestination(des[UnityEngine.Random.Range(0, des.Length)].transform.position);
                // The second stop lasts from 2.5 to standTimeMax+0.5 seconds.
                standToTime = runToTime1 + UnityEngine.Random.Range(5f, standTimeMax * 2f + 1f) / 2f;
            }
            else if (!isTurnedToPlayer && enemyTime > runToTime1 - timeToPlayer)
            {
                isTurnedToPlayer = true;
                if (shootObjectTransform == null)
                {
                    ChangeShootObject();
                    UpdateInit();
                }
                else if (shootObjectTransform.parent.tag == "Player")
                {
                    mNavAgent.SetDestination(playerDirection.position);
                }
                else
                {
                    mNavAgent.SetDestination(shootObjectTransform.position);
                }
            }
        }
        else if (enemyTime < standToTime)
        {
            if (isStandFirstFrame)
            {
                isStandFirstFrame = false;
                isTurnedToPlayer = false;
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    mNavAgent.Stop();
                    
                        mAnimator.SetBool("crouch", true);
                        mAnimator.SetBool("run", false);
                        mAnimator.SetBool("stand", false);
                        mAnimator.Play("crouchIdle");
                }
                else
                {

                    mNavAgent.Stop(); 
                        mAnimator.SetBool("stand", true);
                        mAnimator.SetBool("run", false);
                        mAnimator.SetBool("crouch", false);
                        mAnimator.Play("standIdle");
                }
              
            }
            else
            {

                RotateTo();
                if (theFireTime > oneShootTime)
                {
                    Shoot();
                }
            }
        }

        else
        {
            // Once the full cycle has elapsed, a target is chosen again and enemyTime restarts at
            // 0.
            ChangeShootObject();
            UpdateInit();
        }
    }
    /// <summary>
    /// One flag per phase, so each phase's setup runs only once per cycle. UpdateInit re-arms all
    /// of them.
    /// </summary>
    private bool isRunFirstFrame = true;
    private bool isCrouchFirstFrame = true;
    private bool isRunFirstFrame1 = true;
    private bool isStandFirstFrame = true;
    /// <summary>
    /// Later cycles start with a 3 to 5.5 second run, and theFireTime is reset, so the first shot
    /// waits a full interval.
    /// </summary>
    private void UpdateInit()
    {
        enemyTime = 0;
        isRunFirstFrame = true;
        isCrouchFirstFrame = true;
        isRunFirstFrame1 = true;
        isStandFirstFrame = true;
        isTurnedToPlayer = false;
        theFireTime = 0;
        runToTime = Random.Range(6, 12) / 2f;
    }

    void FixedUpdate()
    {
        
        if(!isJumpedToFloor&&isLandBeach)
        {
           
            frameNum++;
            // Nine offsets applied on alternate steps make a landing take 18 fixed steps.
            if (frameNum%2==0)
            {
                mTransform.localPosition = mTransform.localPosition + directons[posId * dirNum + dirid];
                dirid++;
                // After the last offset the enemy is parented under "personParent", and the agent
                // is enabled so Update's phases can start.
                if (dirid == dirNum)
                {
                    gameObject.transform.parent = GameObject.FindGameObjectWithTag("personParent").transform;
                    mNavAgent.enabled = true;

                    isJumpedToFloor = true;
                }
            }
        }
        // Runs even during landing, so a destroyed target is replaced and the cycle restarted.
        if (shootObjectTransform == null)
        {
            ChangeShootObject();
            UpdateInit();
           
        }
    }
    /// <summary>
    /// Picks whom to aim at and notifies this object's other components through
    /// "ChangeShootTarget".
    /// </summary>
    void ChangeShootObject()
    {

        GameObject[] theFriends = GameObject.FindGameObjectsWithTag("friend");
        
        // When aiming at the player and no friends exist, the target is kept and no message is
        // sent.
        if (shootObjectTransform != null && shootObjectTransform.parent.tag == "Player")
        {
          
            if (theFriends.Length == 0)
            {
             
                return;
            }
        }

        if (UnityEngine.Random.Range(0, 100) < shootFriendPercentage)
        {

            if (theFriends.Length ==1)
            {
                shootObjectTransform = theFriends[0].GetComponent<Friend>().shootTargetTransform;
            }
            else if (theFriends.Length == 2)
            {
                shootObjectTransform = theFriends[Random.Range(0,2)].GetComponent<Friend>().shootTargetTransform;
            }
            else
            {
                shootObjectTransform = thePlayerTransform;
            }
        }
        else
        {
            shootObjectTransform = thePlayerTransform;
        }
        
        gameObject.SendMessage("ChangeShootTarget", shootObjectTransform, SendMessageOptions.DontRequireReceiver);
        
    }

    /// <summary>
    /// Turns toward the target by at most mRotSpeed degrees per second. For example, 125 at 50
    /// frames per second gives 2.5 degrees a frame.
    /// </summary>
    void RotateTo()
    {
        Vector3 theLastRotation = mTransform.eulerAngles;

        // LookAt is used only to read the target yaw. The previous yaw is then stepped toward it,
        // and pitch and roll are zeroed.
        mTransform.LookAt(shootObjectTransform);
        float theToRotationEular = mTransform.eulerAngles.y;

        float theRotationSpeed = mRotSpeed * Time.deltaTime;
        float theNextEular = Mathf.MoveTowardsAngle(theLastRotation.y, theToRotationEular, theRotationSpeed);

        mTransform.eulerAngles = new Vector3(0, theNextEular, 0);
    }

}
