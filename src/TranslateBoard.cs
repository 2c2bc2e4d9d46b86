/*
 * Moving platform. Once SetStartTranslate hands it the ball, it slides along X at xSpeed until it
 * reaches targetXpos, then rotates to rotateAngle about Z. On arrival it releases the ball from
 * PlayerBall's carry and sets HaveFinishTrans. When the rotation ends it sets haveFinishAll, which
 * PlayerBall reads to ignore the board.
 */
using UnityEngine;

public class TranslateBoard : MonoBehaviour
{
    public float xSpeed;

    public float targetXpos;

    public bool isStartTrans;

    public bool isStartRotate;

    public float rotateAngle;

    public float rotateSpeed;

    private Quaternion targetQuaternion;

    /// <summary>
    /// Distance from targetXpos at which sliding stops and the board snaps to the target; xSpeed
    /// must point toward targetXpos, or this distance is never reached.
    /// </summary>
    public float transOffset = 0.2f;

    public float rotateOffset = 0.2f;

    private bool haveFinishTrans;

    public bool haveFinishAll;

    public bool HaveFinishTrans
    {
        get
        {
            return haveFinishTrans;
        }

        set
        {
            haveFinishTrans = value;
        }
    }

    private bool isJumpOnThis;

    private GameObject playerBall;

    private float timer;

    /// <summary>
    /// 球是否是跳在平移板上
    /// </summary>
    public bool IsJumpOnThis
    {
        get
        {
            return isJumpOnThis;
        }

        set
        {
            isJumpOnThis = value;
        }
    }

    private void Start()
    {
        targetQuaternion = Quaternion.Euler(0, 0, rotateAngle);
    }

    private void Update()
    {
        if (isStartTrans)
        {
            float x = transform.position.x;
            if (x != targetXpos)
            {
                if (Mathf.Abs(x - targetXpos) > transOffset)
                {
                    // Moves xSpeed units per second; with no space argument, Translate uses the
                    // board's local X axis.
                    transform.Translate(xSpeed * Time.deltaTime, 0, 0);
                }
                else
                {
                    transform.position = new Vector3(targetXpos, transform.position.y, transform.position.z);
                    isStartTrans = false;
                    // A ball that never jumped is released at once: its carry flag is cleared and
                    // its x velocity is zeroed. A ball that jumped is released only if it is
                    // within 4/3 of its radius vertically from the board centre, which is 0.4 for
                    // a radius of 0.3.
                    if (!IsJumpOnThis)
                    {
                        if (playerBall != null)
                        {
                            Vector3 curSpeed = playerBall.GetComponent<Rigidbody>().velocity;
                            playerBall.GetComponent<PlayerBall>().SetBeOnTranslate(false);
                            playerBall.GetComponent<Rigidbody>().velocity = new Vector3(0, curSpeed.y, curSpeed.z);
                        }

                    }else
                    {
                        if (playerBall != null)
                        {
                            PlayerBall player = playerBall.GetComponent<PlayerBall>();
                            if (Mathf.Abs(playerBall.transform.position.y - transform.position.y) <= player.radius + player.radius /3)
                            {
                                Vector3 curSpeed = playerBall.GetComponent<Rigidbody>().velocity;
                                playerBall.GetComponent<PlayerBall>().SetBeOnTranslate(false);
                                playerBall.GetComponent<Rigidbody>().velocity = new Vector3(0, curSpeed.y, curSpeed.z);
                            }
                            
                        }
                    }
                    
                    HaveFinishTrans = true;
                    isStartRotate = true;
                }
            }else
            {
                // A board that starts exactly at targetXpos goes straight to rotating, without
                // releasing the ball or setting HaveFinishTrans.
                isStartTrans = false;
                isStartRotate = true;
            }
        }
        if (isStartRotate)
        {
            if (transform.rotation != targetQuaternion)
            {
                // Uses the same 0 to 360 mapping and 0.3 degree snap as RotateBoard; a rotation
                // already equal to the target finishes at once.
                float targetZ = (rotateAngle >= 0 ? rotateAngle : 360 + rotateAngle);
                if (Mathf.Abs(GetCurZRotate() - targetZ) > 0.3)
                {
                    transform.rotation = Quaternion.Lerp(transform.rotation, targetQuaternion, Time.deltaTime * rotateSpeed);
                }
                else
                {
                    transform.rotation = targetQuaternion;
                    haveFinishAll = true;
                    isStartRotate = false;
                }
            }
            else
            {
                haveFinishAll = true;
                isStartRotate = false;
            }
        }
    }

    /// <summary>
    /// Keeps the ball so the board can release it on arrival; PlayerBall calls this on first
    /// contact.
    /// </summary>
    public void SetStartTranslate(GameObject player)
    {
        playerBall = player;
        isStartTrans = true;
    }

    public bool HaveStartTranslate()
    {
        return isStartTrans;
    }

    public bool HaveFinishAll()
    {
        return haveFinishAll;
    }

    public float GetXSpeed()
    {
        return this.xSpeed;
    }

    public float GetCurZRotate()
    {
        return transform.eulerAngles.z;
    }

    public Vector3 GetNormal()
    {
        return transform.up;
    }
}
