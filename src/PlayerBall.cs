/*
 * Drives the player ball. Each tap probes a sphere around the child checkPos against four layer
 * masks in a fixed order (jump, roll, rotate, translate), and the first layer that hits sets the
 * ball's velocity. OnCollisionEnter reacts to what the ball touches: roll boards lock it to
 * vertical motion, rotate and translate boards are started, spin obstacles kill it and end boards
 * finish the level. TranslateBoard shares the beOnTranslateBoard flag and clears it through
 * SetBeOnTranslate when the board stops.
 */
using UnityEngine;

public class PlayerBall : MonoBehaviour
{
    private Transform checkPos;

    public float radius;

    private Rigidbody rigid;

    public LayerMask jumpLayerMask;

    public LayerMask rollLayerMask;

    public LayerMask rotateLayerMask;

    public LayerMask translateLayerMask;

    /// <summary>
    /// 跳起来的x的速度
    /// </summary>
    public float jumpSpeedX;

    /// <summary>
    /// 跳起来的y的速度
    /// </summary>
    public float jumpSpeedY;

    /// <summary>
    /// 滑翔开始速度
    /// </summary>
    public float glideStartSpeed;

    /// <summary>
    /// 在旋转板上向下匀速
    /// </summary>
    public float startDownSpeedOnRoate;

    /// <summary>
    /// Horizontal speed re-applied every frame while a translate board carries the ball; it is set
    /// on first contact in OnCollisionEnter.
    /// </summary>
    private float xSpeed;

    public bool beOnRollBoard;

    public bool beOnTranslateBoard;

    public float translateBoardJumpY; 


    private void Awake()
    {
        InitComponent();
    }

    /// <summary>
    /// While the ball is carried, its x velocity is overwritten each frame so it keeps pace with
    /// the board; z is forced to 0 and y is left to physics.
    /// </summary>
    private void Update()
    {
        if (beOnTranslateBoard)
        {
            Vector3 curSpeed = rigid.velocity;
            rigid.velocity = new Vector3(xSpeed, curSpeed.y, 0);
        }
    }

    private LevelControl levelControl;

    private bool isDead;

    /// <summary>
    /// Needs a child named checkPos, a Rigidbody on this object and a LevelControl on the parent;
    /// if checkPos is missing, reading .transform on the null result throws.
    /// </summary>
    private void InitComponent()
    {
        checkPos = transform.Find("checkPos").transform;
        rigid = GetComponent<Rigidbody>();
        levelControl = transform.parent.GetComponent<LevelControl>();
    }

    /// <summary>
    /// 处理点击
    /// </summary>
    public void HandleClick()
    {
        Debug.Log("执行到这里了" + jumpLayerMask.ToString());
        // Stays true unless no probe hits or the roll board does not hold the ball, so the jump
        // sound plays only when some board handled the tap.
        bool haveJump = true;

        //跳起来
        Collider[] jumpLayerHit = Physics.OverlapSphere(checkPos.position, radius, jumpLayerMask);
        if (jumpLayerHit.Length > 0)
        {
            Debug.Log("执行到这里了1111111");
            GameObject hit = jumpLayerHit[0].gameObject;
            Vector3 normal = hit.transform.up.normalized;
            rigid.velocity = GetJumpVelocity(normal);
        }
        else
        {
            //滚动板
            Collider[] rollLayerHits = Physics.OverlapSphere(checkPos.position, radius, rollLayerMask);
            if (rollLayerHits.Length > 0)
            {
                // Tapping near a roll board that has not accepted the ball does nothing, and no
                // sound plays.
                if (this.beOnRollBoard)
                {
                    // HandleCollisionRoll does nothing here because the ball is already held; the
                    // jump goes straight up because X position is frozen on a roll board.
                    HandleCollisionRoll(rollLayerHits[0].gameObject);
                    this.rigid.velocity = Vector3.up * this.jumpSpeedY;
                }
                else
                {
                    haveJump = false;
                }
            }
            else
            {
                //旋转板
                Collider[] rotateLayerHits = Physics.OverlapSphere(checkPos.position, radius, rotateLayerMask);
                if (rotateLayerHits.Length > 0)
                {
                    GameObject hit = rotateLayerHits[0].gameObject;
                    // The board is started and the ball pinned first. The velocity is then
                    // replaced by a jump along the normal the board will have after rotating, and
                    // IsJumpOnThis stops later contacts from pinning the ball again.
                    HandleCollisionRotate(hit);
                    Debug.LogError("在旋转板上跳了！！！！！！！");
                    RotateBoard rotateBoard = hit.transform.parent.GetComponent<RotateBoard>();
                    Vector3 normal = rotateBoard.GetFinishNormal();
                    rigid.velocity = GetJumpVelocity(normal);
                    rotateBoard.IsJumpOnThis = true;
                }
                else
                {
                    //平移板
                    Collider[] translateLayerHits = Physics.OverlapSphere(checkPos.position, radius, translateLayerMask);
                    if (translateLayerHits.Length > 0)
                    {
                        Vector3 curSpeed = rigid.velocity;
                        TranslateBoard translateBoard = translateLayerHits[0].GetComponent<TranslateBoard>();
                        // A board that has finished moving launches the ball along its current up
                        // vector; a board still moving keeps the ball's x speed and adds
                        // translateBoardJumpY upward.
                        if (translateBoard.HaveFinishTrans)
                        {
                            Vector3 normal = translateBoard.GetNormal();
                            rigid.velocity = GetJumpVelocity(normal);
                        }
                        else
                        {
                            rigid.velocity = new Vector3(curSpeed.x, translateBoardJumpY, 0);
                        }
                        // Marks the jump on the board, which changes how TranslateBoard releases
                        // the ball when it arrives.
                        translateBoard.IsJumpOnThis = true;
                    }
                    else
                    {
                        haveJump = false;
                    }
                }
            }
        }
        if (haveJump)
        {
            Util.PlayVoice("Jump", 1f);
        }    
    }

    private void  OnCollisionEnter(Collision collision)
    {
        // Any collision with something other than a roll board releases the roll-board lock,
        // leaving only Z position frozen.
        if (collision.gameObject.layer == LayerMask.NameToLayer("RollBoard"))
        {
            HandleCollisionRoll(collision.gameObject);
        }else
        {
            rigid.constraints = RigidbodyConstraints.FreezePositionZ;
            beOnRollBoard = false;
        }
        
        if (collision.gameObject.layer == LayerMask.NameToLayer("TranslateBoard"))
        {
            TranslateBoard trans = collision.gameObject.GetComponent<TranslateBoard>();
            // Landing on a board that has finished moving ends the carry and pushes the ball down
            // at startDownSpeedOnRoate.
            if (trans != null && trans.HaveFinishTrans)
            {
                this.beOnTranslateBoard = false;
                rigid.velocity = new Vector3(0,-startDownSpeedOnRoate,0);
            }
            
            // A missing component or a fully finished board returns here, which skips the
            // jump-board, obstacle, end and rotate checks below for this collision.
            if (trans == null || trans.HaveFinishAll())
            {
                beOnTranslateBoard = false;
                return;
            }
            // Only the first contact with a board that has not yet moved starts the carry; the
            // board is given this ball so it can release it later.
            if (!beOnTranslateBoard && !trans.HaveFinishTrans)
            {
                if (!trans.HaveStartTranslate())
                {
                    trans.SetStartTranslate(gameObject);
                }
                float boardXSpeed = trans.GetXSpeed();
                // The ball moves 0.15 faster than the board in the board's direction: a board
                // speed of 2 gives 2.15, -2 gives -2.15, and 0 gives -0.15 because zero is not
                // positive.
                xSpeed = boardXSpeed > 0 ? boardXSpeed + 0.15f : boardXSpeed -  0.15f;
                rigid.velocity = new Vector3(xSpeed,0,0);
                beOnTranslateBoard = true;
            }
        }
        else
        {
            Debug.LogError("name:"+collision.gameObject.name);
            beOnTranslateBoard = false;
        }

        //从跳板上弹出来
        if (collision.gameObject.layer == LayerMask.NameToLayer("JumpBoard"))
        {
            GameObject hit = collision.gameObject;
            // The board's up vector only chooses the direction; the speed comes from its right
            // vector. Example: right (0.8,-0.6,0) and glideStartSpeed 5 give (4,-3,0) when up
            // leans right, (-4,3,0) when it leans left, and zero when up is vertical.
            Vector3 normal = hit.transform.up.normalized;
            Vector3 jumpStartSpeed = hit.transform.right * glideStartSpeed;
            Debug.LogError(jumpStartSpeed);
            if (normal.x > 0)
            {
                rigid.velocity = jumpStartSpeed ;
            }else if (normal.x < 0)
            {
                rigid.velocity = new Vector3(-jumpStartSpeed.x,-jumpStartSpeed.y,0);
            }else
            {
                rigid.velocity = Vector3.zero;
            }
            Debug.LogError(rigid.velocity);
        }
        //碰到障碍物
        else if (collision.gameObject.CompareTag("SpinBarry"))
        {
            // isDead blocks repeat handling, since Destroy takes effect only at the end of the
            // frame and more collisions can arrive before then.
            if (!isDead)
            {
                Debug.LogError("死亡！！！！！！！！！！！！！！！！！！！！！！！！");
                Util.ShakeMobile();
                isDead = true;
                this.levelControl.SetPlayerDead();
                GameObject deathPrefab = Util.GetObjectByPath("Prefabs/Death_effect");
                GameObject deathGo = GameObject.Instantiate(deathPrefab,transform.parent);
                deathGo.transform.position = transform.position;
                GameObject.Destroy(gameObject);
                LevelManager.Instance.FailedThisLevel();
                Util.PlayVoice("dead", 1f);
            }
        }
        //碰到终点
        else if (collision.gameObject.CompareTag("EndBoard"))
        {
            levelControl.FinishLevel();
        }
        //碰到旋转板
        else if (collision.gameObject.layer == LayerMask.NameToLayer("RotateBoard"))
        {
            GameObject hit = collision.gameObject;
            HandleCollisionRotate(hit);
        }
    }


    /// <summary>
    /// 获取跳起来的速度
    /// </summary>
    /// <returns></returns>
    public Vector3 GetJumpVelocity(Vector3 normal)
    {
        // Only the sign of normal.x matters. With jumpSpeedX 3 and jumpSpeedY 8, normal
        // (0.5,0.87,0) gives (3,8,0) and a vertical normal gives (0,8,0).
        float xRes = 0;
        if (normal.x != 0)
        {
            xRes = normal.x > 0 ? jumpSpeedX : -jumpSpeedX ;
        }
        return new Vector3(xRes, jumpSpeedY, 0);
    }

    /// <summary>
    /// 滚动板处理碰撞
    /// </summary>
    public void HandleCollisionRoll(GameObject obj)
    {
        RollBoard rollBoard = obj.GetComponent<RollBoard>();
        // Locks only when the ball is not already held and the board accepts it (free and inside
        // its limitX band); the constraints then leave the ball free to move vertically and spin
        // about Z.
        if (!beOnRollBoard && rollBoard.HandleCollision(transform))
        {
            rigid.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
            beOnRollBoard = true;
        }
    }

    /// <summary>
    /// 碰到旋转板
    /// </summary>
    public void HandleCollisionRotate(GameObject obj)
    {
        RotateBoard rotateParent = obj.transform.parent.GetComponent<RotateBoard>();
        if (!rotateParent.isJumpOnThis)
        {
            if (!rotateParent.IsStart())
            {
                rotateParent.StartRotate();
            }
            Debug.LogError("向下贴着旋转板！！！！！！！！！！");
            // Drops the ball straight down at startDownSpeedOnRoate with no horizontal speed while
            // the board rotates.
            rigid.velocity = new Vector3(0, -startDownSpeedOnRoate, 0);
        }
    }

    /// <summary>
    /// 被设置皮肤和拖尾
    /// </summary>
    public void InitMaterialAndTrail()
    {
        // The skin material and trail prefab are loaded from the current selections, and a missing
        // selection or asset is skipped. Each call adds another trail child.
        SkinDataObject skinDataObject = ScriptObjectManager.Instance.GetScriptObjectByName("SkinDataObject") as SkinDataObject;
        TrailDataObject trailDataObject = ScriptObjectManager.Instance.GetScriptObjectByName("TrailDataObject") as TrailDataObject;
        SkinData skinData = skinDataObject.GetCurSelectSkin();
        if (skinData != null)
        {
            Material material = Resources.Load<Material>(skinData.materialPath);
            if (material != null)
            {
                GetComponent<Renderer>().material = material;
            }
        }
        TrailData trailData = trailDataObject.GetCurSelectTrail();
        if (trailData != null)
        {
            GameObject trailObj = Util.GetObjectByPath(trailData.prefabPath);
            if (trailObj != null)
            {
                GameObject trail = GameObject.Instantiate(trailObj, transform);
                trail.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// 设置是否在平移板上
    /// </summary>
    /// <param name="beOn"></param>
    public void SetBeOnTranslate(bool beOn)
    {
        this.beOnTranslateBoard = beOn;
    }
}
