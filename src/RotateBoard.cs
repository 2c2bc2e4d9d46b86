/*
 * Rotates the board once, from its starting orientation to a Z angle of angleZ, after StartRotate.
 * PlayerBall starts it on contact and uses GetFinishNormal to jump off at the final angle.
 */
using UnityEngine;

public class RotateBoard : MonoBehaviour
{
    public float angleZ;

    /// <summary>
    /// Stays true after the rotation ends, so IsStart keeps reporting the board as started;
    /// startRotate alone controls the motion.
    /// </summary>
    public bool isStartRotate;

    private bool startRotate;

    public bool isJumpOnThis;

    private Quaternion targetQuaternion;

    /// <summary>
    /// 越大缓冲效果越弱，但是会越来越靠近
    /// </summary>
    public float rotateSpeedSmooth;

    /// <summary>
    /// 旋转速度
    /// </summary>
    public float rotateSpeed;

    private float curRotateSpeed;

    private Vector3 startUpNormal;

    private Vector3 startRight;


    /// <summary>
    /// 球是否是跳在旋转板上，跳的话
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
        targetQuaternion =  Quaternion.Euler(0, 0, angleZ);
        startUpNormal = transform.up;
        startRight = transform.right;
    }

    private void Update()
    {
        if (isStartRotate && startRotate)
        {
            // eulerAngles.z is reported in the range 0 to 360, so a negative target is mapped into
            // that range: -30 becomes 330.
            float targetZ = (angleZ >= 0 ? angleZ : 360 + angleZ);
            // Lerp approaches the target more slowly each frame, so within 0.3 degrees the
            // rotation snaps to the target and stops.
            if (Mathf.Abs(GetCurZRotate() - targetZ) > 0.3)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, targetQuaternion, Time.deltaTime * rotateSpeed);
            }
            else
            {
                transform.rotation = targetQuaternion;
                startRotate = false;
            }
        }
    }

    public void StartRotate()
    {
        isStartRotate = true;
        startRotate = true;
    }

    public Vector3 GetFinishNormal()
    {
        Quaternion qu = Quaternion.AngleAxis(angleZ, Vector3.forward);
        // Rotates the up vector saved in Start by angleZ about Z, which gives the up direction
        // after the rotation, relative to the starting pose.
        Vector3 normal = qu * startUpNormal;
        return normal.normalized;
    }

    public Vector3 GetFinishMiniGrade()
    {
        Vector3 resVec = Vector3.zero;
        // Gives the downhill direction along the tilted surface. With angleZ 30 and startRight
        // (1,0,0), -right rotated by 30 degrees is about (-0.87,-0.5,0); an angleZ of 0 or less
        // rotates startRight itself.
        if (angleZ > 0)
        {
            resVec =  Quaternion.AngleAxis(angleZ, Vector3.forward) * (new Vector3(-startRight.x, -startRight.y, 0)); 
        }
        else
        {
            resVec =  Quaternion.AngleAxis(angleZ, Vector3.forward) * startRight; 
        }
        return resVec.normalized;
    }

    public bool IsStart()
    {
        return isStartRotate;
    }

    public float GetCurZRotate()
    {
        return transform.eulerAngles.z;
    }

}
