/*
 * Periodically wobbles the object around its z axis with a DOTween sequence of decaying swings.
 * Update counts time and starts a shake every _pulseTime seconds unless one is still running. Stop
 * kills the sequence and resets the rotation, and enabling the component again resumes the pulses.
 */
using UnityEngine;

using DG.Tweening;

public class ShakeEffect : MonoBehaviour
{
    //节拍器
    public float _pulseTime = 2.0f;
    //震荡速度
    public float _speed = 100f;
    //震荡幅度
    public float _range = 20f;

    public bool _enable = true;
	// Use this for initialization
	void Start ()
	{
	}

    void OnEnable()
    {
        _enable = true;
    }

    void OnDisable()
    {
        if (_enable)
        {
            Stop();
        }
    }

    //震动动画
    void Anim()
    { 
        if (isRunning) return;
        isRunning = true;

        // SetUpdate(true) runs the tween on unscaled time, while the pulse timer in Update uses
        // scaled time. With the defaults, the swings go 20, -20, 16, -12, 10, -6, 2 and 0 degrees
        // over 44/100 = 0.44 seconds.
        s = DOTween.Sequence();
        s.SetUpdate(true);
        transform.localRotation = Quaternion.identity;
        s.Append(transform.DORotate(new Vector3(0, 0, _range), 10 / _speed));
        s.Append(transform.DORotate(new Vector3(0, 0, -_range), 10 / _speed));
        s.Append(transform.DORotate(new Vector3(0, 0, 0.8f * _range), 8 / _speed));
        s.Append(transform.DORotate(new Vector3(0, 0, -0.6f * _range), 6 / _speed));
        s.Append(transform.DORotate(new Vector3(0, 0, 0.5f * _range), 5 / _speed));
        s.Append(transform.DORotate(new Vector3(0, 0, -0.3f * _range), 3 / _speed));
        s.Append(transform.DORotate(new Vector3(0, 0, 0.1f * _range), 1 / _speed));
        s.Append(transform.DORotate(new Vector3(0, 0, 0), 1 / _speed)).OnComplete(() =>
        {
            isRunning = false;
        });
    }

    public void Stop()
    {
        _enable = false;
        if (s != null && s.IsPlaying())
        {
            s.Kill();
            transform.DOKill();
            isRunning = false;

            transform.localRotation = Quaternion.identity;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!_enable) return;

        if (time > _pulseTime)
        {
            time = 0;
            Anim();
        }
        else
        {
            time += Time.deltaTime;
        }
    }

    /// <summary>
    /// Starts above _pulseTime, so the first shake fires on the first enabled frame.
    /// </summary>
    private float time = 1000;
    private bool isRunning = false;

    Sequence s;
}
