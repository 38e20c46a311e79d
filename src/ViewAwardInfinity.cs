/*
 * Shows a reward popup with a score and gold and diamond amounts. The static Open stores the
 * values and the callback, then asks ViewManage to show the view; Show reads them, pops the panel
 * in and counts the score up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;


public class ViewAwardInfinity : View
{
	Button btn_get;
	Text score;
	Text gold_num;
	Text diamond_num;
	/// <summary>
	/// Static so that Open can fill them before the instance's Show reads them.
	/// </summary>
	static int s, g, d;
	static UnityAction callback;

	Tween text_tween;

	public ViewAwardInfinity() { }

	public override void Init()
	{
		btn_get = content.transform.Find("btn_get").GetComponent<Button>();
		score = content.transform.Find("score").GetComponent<Text>();
		gold_num = content.transform.Find("icon_gold/value").GetComponent<Text>();
		diamond_num = content.transform.Find("icon_diamond/value").GetComponent<Text>();
		btn_get.onClick.AddListener(Back);
	}

	public static void Open(int yesterdayScore, int gold_num, int diamond_num, UnityAction call)
	{
		s = yesterdayScore;
		g = gold_num;
		d = diamond_num;
		callback = call;
		ViewManage.Show("ViewAwardInfinity");
	}

	public override void Show()
	{
		na.SetActive(true);
		content.transform.localScale = Vector3.zero;
		// SetUpdate(true) runs the 0.2 s pop on unscaled time.
		content.transform.DOScale(1f, 0.2f).SetEase(ICurve).SetUpdate(true);
		diamond_num.text = d + string.Empty;
		gold_num.text = g + string.Empty;

		var tmp_s = 0f;
		score.text = tmp_s.ToString();
		if (text_tween != null && text_tween.IsPlaying()) {
			text_tween.Kill();
		}
		// Tweens a local float from 0 to s over 2 seconds and writes each value to the label, so
		// fractional values appear while it runs.
		text_tween = DOTween.To(() => tmp_s, x => {
			tmp_s = x;
			score.text = tmp_s.ToString();
		}, s, 2f);
	}

	/// <summary>
	/// Runs the callback given to Open before closing.
	/// </summary>
	public override void Hide()
	{
		if (callback != null)
			callback();
		Close();
	}
}
