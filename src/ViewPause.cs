/*
 * Pause menu. Show pops the panel in with an unscaled tween, which still runs while the game is
 * paused. It then asks for an interstitial ad half a second later and calls Game.Pause. Quit and
 * restart first clear the guide flag, resume the game and end the current controller, and only
 * then leave for another view. Back pops the menu first and then resumes.
 */
using System.Timers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class ViewPause : View
{

	Text txt_location;

	public override void Init()
	{
		Button btn_quit = content.transform.Find("btn_quit").GetComponent<Button>();
		Button btn_restart = content.transform.Find("btn_restart").GetComponent<Button>();
		Button btn_continue = content.transform.Find("btn_continue").GetComponent<Button>();

		btn_quit.onClick.AddListener(ClickQuit);
		btn_restart.onClick.AddListener(ClickReStart);
		btn_continue.onClick.AddListener(Back);

		txt_location = content.transform.Find("location/txt_local").GetComponent<Text>();
	}

	public override void Show()
	{
		na.SetActive(true);
		content.transform.localScale = Vector3.zero;
		// SetUpdate(true) makes the tween ignore Time.timeScale, so it plays even though
		// Game.Pause is called afterwards.
		content.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetUpdate(true);
		CoroutineRunner.DelayRun(() => { AndroidInterface.Instance.adIntervalShow(); }, 0.5f);

		Level curLevel = DataScene.CurrentLevel;
		CityInfo curCity = DataScene.CurrentCity;

		txt_location.text = curLevel.name;
		Game.Pause();
	}

	public override void Hide()
	{
		Close();
	}

	private void ClickReStart()
	{
		if (ViewGuide.isGuideUpdate)
		{
			ViewGuide.isGuideUpdate = false;
		}

		Game.Resume();
		Game.curController.GameQuit();
		ViewManage.DirectPop("ViewStation");
        // Restart goes back to the setup view for the current mode: team relay or the normal ready
        // screen.
        if(Game.gameType == Game.GameType.TeamRelay)
            ViewManage.Show("ViewTeamRelay");
        else 
		    ViewManage.Show("ViewReady");
    }

	private void ClickQuit()
	{
		if (ViewGuide.isGuideUpdate)
		{
			ViewGuide.isGuideUpdate = false;
		}

		Game.Resume();
		Game.curController.GameQuit();
		ViewManage.DirectPop("ViewHome");
	}

	public override void Back()
	{
		ViewManage.Pop();
		Game.Resume();
	}
}
