/*
 * After SetStart, eases the board each frame toward a Z rotation of rotateZ, covering a fraction
 * Time.deltaTime * rotateSpeed of the remaining turn, and stops once the rotations compare equal.
 */
using UnityEngine;

public class StartBoard : MonoBehaviour
{
    private bool isStart;

    private Quaternion targetQuaternion;

    public float rotateZ;

    public float rotateSpeed;

    private void Start()
    {
        targetQuaternion = Quaternion.Euler(0, 0, rotateZ);        
    }

    private void Update()
    {
        if (isStart && transform.rotation != targetQuaternion)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, targetQuaternion, Time.deltaTime * rotateSpeed);
        }
    }

    /// <summary>
    /// 设置开始移动
    /// </summary>
    public void SetStart()
    {
        isStart = true;
    }

}
