/*
 * Initializes game, sound and app info in Awake, then caps frame rate and opens the index view;
 * Update maps keys to debug actions.
 */
using UnityEngine;

/// <summary>
/// 主窗口
/// </summary>
public class Main : MonoBehaviour
{
	void Awake()
	{
		Debug.Log ("Main");

		Game.Init();
		SoundManage.Init ();
		DataAppInfo.Init ();
	}

	void Start()
	{
		Application.targetFrameRate = 45;

		ViewManage.Show("ViewIndex");
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.V))
		{
			ViewManage.DebugView();
		}
		if (Input.GetKeyDown (KeyCode.K))
		{
		}
		if (Input.GetKeyDown (KeyCode.Q))
		{
			Time.timeScale = 1;
		}
		if (Input.GetKeyDown (KeyCode.R))
		{
			Time.timeScale = 3;
		}
		if (Input.GetKeyDown (KeyCode.E))
		{
			Time.timeScale = 0.3f;
		}
		if (Input.GetKeyDown (KeyCode.M))
		{
			DataHero.TempFullGrade(201);
		}
		if (Input.GetKeyDown(KeyCode.N))
		{
			DataHero.InitHerosInfo();
		}
	}

	void OnApplicationFocus(bool hasFocus)
	{
		if (ViewGuide.isGuideUpdate)
			return;
		Debug.Log("OnApplicationFocus:" + hasFocus);
		if (!hasFocus)
		{
			// Losing focus pauses the game; the pause view opens only when Game.Pause reports
			// success and no guide is running.
			bool flag = Game.Pause();
			if (flag)
			{
				if(!ViewGuide.isGuideUpdate)
					ViewManage.Show("ViewPause", View.ViewType.Undefined);
			}
		}
	}
}
