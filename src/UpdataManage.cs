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
		// The version needs at least three dot-separated parts. "1.2.3" becomes 123 before the
		// numeric comparison.
		string version = DataAppInfo.appVersion;
        //将版本号转换成三位数
        version = version.Split('.')[0] + version.Split('.')[1] + version.Split('.')[2];

        string force =  DataHelper.ReadFile("ForceUpdate");
        
		ArrayList versions = (ArrayList)MiniJSON.jsonDecode(force);
        for (int i = 0; i < versions.Count; ++i)
        {

            Hashtable item = (Hashtable)versions[i];
            string channelId = item["channel"].ToString();
            string versionMin = item["versionMin"].ToString();
            string updateUrl = item["url"].ToString();
            //将版本号转换成三位数
            versionMin = versionMin.Split('.')[0] + versionMin.Split('.')[1] + versionMin.Split('.')[2];

            // A version equal to versionMin also forces the update. Each matching entry opens its
            // own dialog.
            if (channel == channelId && Int32.Parse(version) <= Int32.Parse(versionMin))
            {
                //进行强制更新
                bForceUpdate = true;
				ViewMsg.OpenYesNo("有新版本需要更新", "更新", "更新", "退出", new UnityAction(() => {
                    Debug.LogError("URL:"+updateUrl);
                    if (!updateUrl.ToUpper().Contains("HTTP"))
                        updateUrl = "http://" + updateUrl;
                    Application.OpenURL(updateUrl);
                    // Both buttons end the app. After opening the link, it quits one second later.
                    CoroutineRunner.DelayRunUnreal(Application.Quit, 1f);

                }), new UnityAction(() =>
                {
                    Application.Quit();
                }));
            }
        }
    }
}
