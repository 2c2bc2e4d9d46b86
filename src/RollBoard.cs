/*
 * Spins about Z at rollSpeed degrees per second once SetStartRotate is called. Through
 * HandleCollision, which PlayerBall uses to lock the ball onto the board, it accepts at most one
 * ball.
 */
using UnityEngine;

public class RollBoard : MonoBehaviour
{

    public float rollSpeed;

    public float limitX;

    private bool isStart;

    private bool haveQiuOn;

    public bool HaveQiuOn
    {
        get
        {
            return haveQiuOn;
        }

        set
        {
            haveQiuOn = value;
        }
    }

    private void Update()
    {
        if (isStart)
        {
            transform.Rotate(0, 0, rollSpeed * Time.deltaTime);
        }
    }

    public bool HandleCollision(Transform ball)
    {
        if (HaveQiuOn)
        {
            return false;
        }
        Vector3 ballPos = ball.position;
        Vector3 curP = transform.position;
        Debug.LogError("limitX" + limitX);
        // Accepts the ball when its x is within limitX of the board centre, ends included: a
        // centre of 10 and a limitX of 0.5 accept 9.5 to 10.5.
        if (ballPos.x >= (curP.x - limitX) && ballPos.x <= (curP.x + limitX))
        {
            Debug.LogError("符合！！！！！！！！！！！！！！！");
            HaveQiuOn = true;
            return true;
        }
        Debug.LogError("不符合！！！！！！！！！！！！！！！");
        return false;
    }

    public void SetStartRotate()
    {
        isStart = true;
    }

}
