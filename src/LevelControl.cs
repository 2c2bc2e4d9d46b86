using UnityEngine;

/// <summary>
/// On a level's root, the ball's parent. The first tap starts the start board and the roll
/// boards; every later tap is the ball's. No tap counts once the ball is dead or the level is
/// finished.
/// </summary>
public class LevelControl : MonoBehaviour
{
    private PlayerBall playerBall;
    private StartBoard startBoard;
    private RollBoard[] rollBoards;

    private bool isStart;
    private bool isDead;
    private bool isFinish;

    private void Awake()
    {
        playerBall = transform.Find("PlayerBall").GetComponent<PlayerBall>();
        startBoard = transform.Find("StartBoard").GetComponent<StartBoard>();
        rollBoards = GetComponentsInChildren<RollBoard>();
    }

    private void Start()
    {
        playerBall.InitMaterialAndTrail();
    }

    private void Update()
    {
        if (isDead || isFinish || !Input.GetMouseButtonDown(0))
        {
            return;
        }
        if (!isStart)
        {
            isStart = true;
            startBoard.SetStart();
            foreach (RollBoard rollBoard in rollBoards)
            {
                rollBoard.SetStartRotate();
            }
        }
        else
        {
            playerBall.HandleClick();
        }
    }

    public void SetPlayerDead()
    {
        isDead = true;
    }

    /// <summary>
    /// Passes the level and opens the win panel, once.
    /// </summary>
    public void FinishLevel()
    {
        if (isFinish)
        {
            return;
        }
        isFinish = true;
        LevelManager.Instance.PassThisLevel();
        UIManager.Instance.CreateUI(UIType.UI_FINISH_LEVEL);
    }
}
