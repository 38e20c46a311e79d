/*
 * Play accepts a video index and has an empty body.
 */
using UnityEngine;

public class Movie : MonoBehaviour
{
    #region 视频控制方法
    public void Play(int index)
    {
    }
    #endregion
}
