/*
 * Drives a three-level camera rig: the root follows the hero, the child Pivot eases toward a
 * height and distance, and the grandchild Camera takes an offset and shakes. The preset methods
 * only change the target angle, height, distance and offset; LateUpdate eases toward them each
 * frame, so switches glide rather than jump. Stop parks the rig at the origin and disables
 * following until SetTarget runs.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class GameCamera : MonoBehaviour
{
	static GameCamera instance;
	public static GameCamera Instance
	{
		get
		{
			return instance; 
		}
	}

	bool isEnable = false;

	public Vector3 defaultAngle = new Vector3 (15, 0, 0);
	public float defaultDistance =-4;
	public float defaultHeight = 2.5f;

	public Transform target;
	public Vector3 offest = new Vector3(0,1,0);
	public Vector3 angle = new Vector3(15, 0, 0);
	public float distance = -4.0f;
	public float height = 2.5f;
	public int rotateSpeed = 1;
	public int moveSpeed= 2;

	Vector3 posCamera;
	Vector3 angleCam;

	Transform tran;
	Transform pivot;
	Transform cam;

	Tweener camShakeTweener;
	Tweener camMoveTweener;
	Sequence camMoveSequence;

	static GameObject speedLine;

	void Start()
	{
		// Instance stays null until this Start has run.
		instance = GetComponent<GameCamera>();
		tran = transform;
		pivot = tran.Find ("Pivot");
		cam = pivot.Find("Camera");
		speedLine = pivot.Find ("Game_chongci").gameObject;
		Stop ();
	}

	public void SetTarget()
	{
		Stop ();
		target = HeroAgent.tran;
		isEnable = true;

		angle= new Vector3 (0, -95, 0);
		distance = -5.5f;
		height = 2.8f;
		offest = new Vector3 (0.17f, 0, 0);
	}

	public void SetTargetNull()
	{
		target = null;
	}

	public void SetTargetBack()
	{
		target = HeroAgent.tran;
	}

	void LateUpdate()
	{
		if (isEnable)
		{
			if (target == null)
				return;
			posCamera.x = target.position.x*0.8f;
			// The rig sinks only while the hero is below 0.12: at y = 0.02 it drops to (0.02 -
			// 0.12) * 1.1 = -0.11, otherwise it stays at 0.
			posCamera.y = HeroAgent.heroPos.y < 0.12f ? (HeroAgent.heroPos.y - 0.12f) * 1.1f : 0;
			posCamera.z = target.position.z;

			tran.position = posCamera;
			// Each frame closes a deltaTime * moveSpeed share of the gap, about 2/45 at 45 fps.
			pivot.localPosition = Vector3.Lerp(pivot.localPosition,new Vector3(0, height, distance),Time.deltaTime * moveSpeed);

			angleCam = Vector3.Lerp(angleCam, angle, Time.deltaTime * rotateSpeed);
			tran.eulerAngles = angleCam;

			cam.localPosition= offest;
		}
	}

	public void SetDistance(float addValue,float dura)
	{
		float curDistanc = defaultDistance + addValue;

		if(camMoveTweener!= null && camMoveTweener.IsPlaying())
			camMoveTweener.Kill(true);

		if (camMoveSequence != null && camMoveSequence.IsPlaying())
			camMoveSequence.Kill (true);
		
		// Tweens from the current distance to defaultDistance + addValue, so addValue -2 ends at
		// -6; running tweens are completed first so two never fight over distance.
		camMoveTweener = DOTween.To (() => distance, x => distance = x,curDistanc, dura);
	}

	public void SetGameLens(){
		distance = defaultDistance;
		angle = defaultAngle;
		height = defaultHeight;

		offest = Vector3.zero;
		Scene.Instance.roadOffest = new Vector4 (UnityEngine.Random.Range (-1, 2) * 3, -5, 0);
		Scene.Instance.SkyTransform ();
	}

	public void SetFly(){
		distance =-15;
		angle = new Vector3 (20, 0, 0);
		height = 14;
	}

	public void CamReset(){
		angle = defaultAngle;
	}

	public void Stop()
	{
		isEnable = false;
		tran.position = Vector3.zero;
		tran.rotation = Quaternion.Euler (Vector3.zero);
		pivot.position = Vector3.zero;
		pivot.rotation = Quaternion.Euler (Vector3.zero);

		offest = Vector3.zero;
		cam.localPosition = offest;
	}

	public void Shake()
	{
		if (camShakeTweener != null)
		{
			camShakeTweener.Kill();
		}
		cam.transform.localPosition = Vector3.zero;
		// Resetting the local position first keeps a killed shake from leaving the camera
		// displaced; the device vibrates for 300 ms if enabled.
		camShakeTweener = cam.DOShakePosition(0.1f, 0.12f, 30, 90);

		//震动
		if (SoundManage.isVibrateEnable())
		{
			AndroidInterface.Instance.Vibrate((long)(0.3 * 1000));
		}
	}

	/// <summary>
	/// sten 震动幅度
	/// </summary>
	public void Shake(float dura,float sten)
	{
		if (camShakeTweener != null)
		{
			camShakeTweener.Kill();
		}
		cam.transform.localPosition = Vector3.zero;
		camShakeTweener = cam.DOShakePosition(dura, sten, 30, 0, true);

		//震动
		if (SoundManage.isVibrateEnable())
		{
			AndroidInterface.Instance.Vibrate((long)(0.3 * 1000));
		}
	}

	public void ShowSpeedLine(bool value){
		speedLine.SetActive (value);
	}

	public void ToSide()
	{
		angle = new Vector3 (0, -90, 0);
		distance = defaultDistance;
		height = defaultHeight;
	}

	public void ToRun()
	{
		angle = defaultAngle;
		distance = defaultDistance;
		height = defaultHeight;
	}

	public void ToLookTarget()
	{
		angle = new Vector3 (0, 180, 0);
		distance = -4.0f;
		height = 1f;
	}

	public void SetNear()
	{
		angle = new Vector3 (15, 0, 0);
		distance = defaultDistance*0.5f;
		height = defaultHeight*.7f;
	}

	public void UpdateCamHeightOnGround(float heroY)
	{
		if (heroY > 1f) {
			height = defaultHeight + heroY;
		} else {
			height = defaultHeight;
		}
	}

	public void UpdateCamHeightInFly(float heroY)
	{
		if (heroY > 3.5f) {
			// At heroY 5, height becomes 2.5 + 3.5 = 6 and distance -4 - 1 = -5; at or below 3.5
			// both return to defaults.
			height = defaultHeight + heroY * 0.7f;
			distance = defaultDistance - heroY * 0.2f;
		} else {
			height = defaultHeight;
			distance = defaultDistance;
		}
	}
}
