/*
 * Checks a locally stored JSON list of forced-update rules against this build's channel and
 * version, and opens an update dialog for each rule that matches.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Events;

public class UpdataManage : MonoBehaviour
{
    public static bool bForceUpdate = false;
    static UnityAction md;//ios使用
    static UnityAction mf;//android使用


    void Start()
    {
    }
    void Update()
    {
    }
    /// <summary>
    /// 监测是够强制更新
    /// </summary>
    public static void checkForceUpdate()
    {
		string channel = DataAppInfo.channelId;
		// The version needs at least three dot-separated parts. The parts are compared one by one
		// as numbers.
		string version = DataAppInfo.appVersion;

        string force =  DataHelper.ReadFile("ForceUpdate");
        
		// Expects an array of objects with channel, versionMin and url fields.
		ArrayList versions = (ArrayList)MiniJSON.jsonDecode(force);
        for (int i = 0; i < versions.Count; ++i)
        {

            Hashtable item = (Hashtable)versions[i];
            string channelId = item["channel"].ToString();
            string versionMin = item["versionMin"].ToString();
            string updateUrl = item["url"].ToString();

            // A rule matches when the app version is at or below versionMin. Example: 1.2.3
            // against 1.2.5 compares 3 with 5 and gets -1, so the update is forced; 1.3.0 against
            // 1.2.9 gets 1, so it is not.
            if (channel == channelId && CompareVersion(version, versionMin) <= 0)
            {
                //进行强制更新
                bForceUpdate = true;
				ViewMsg.OpenYesNo("有新版本需要更新", "更新", "更新", "退出", new UnityAction(() => {
                    Debug.LogError("URL:"+updateUrl);
                    // A scheme is added only when the URL contains no "http" in any case; the app
                    // quits one second after opening the URL.
                    if (!updateUrl.ToUpper().Contains("HTTP"))
                        updateUrl = "http://" + updateUrl;
                    Application.OpenURL(updateUrl);
                    CoroutineRunner.DelayRunUnreal(Application.Quit, 1f);

                }), new UnityAction(() =>
                {
                    Application.Quit();
                }));
            }
        }
    }

    private static int CompareVersion(string a, string b)
    {
        string[] pa = a.Split('.');
        string[] pb = b.Split('.');
        for (int k = 0; k < 3; ++k)
        {
            int c = Int32.Parse(pa[k]).CompareTo(Int32.Parse(pb[k]));
            if (c != 0)
                return c;
        }
        return 0;
    }
}
