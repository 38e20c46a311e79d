/*
 * Loads the guide table from the LevelGuide data file into a static list, then marks entries
 * finished from a stored string of '0' and '1' characters, one per list position. SetGuideFinsh
 * flags a guide and rewrites that whole string, so a guide is tied to its saved flag by its list
 * position, not by its id field. GetGuideById and getGuideFinsh also look guides up by position.
 * The four system-open properties always return false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// 客户端通用数据，不在服务器上保存

[System.Serializable]
public class LevelGuide
{
    public byte id;//指引步骤
    public string guideName;
    public int startLv;
    public bool finish;
    public LevelStep[] steps;
}
[System.Serializable]
public class LevelStep
{
    public int keyPosZ;
    public string arrow;
    public int headIconID;
    public string title;
    public string dialog;
    public float delay;
    public string btnPath;
}
public class DataLevelGuide
{
    /// <summary>
    /// Starts empty; Init must run before any lookup.
    /// </summary>
    private static List<LevelGuide> levelGuidelist = new List<LevelGuide>();

    public static List<LevelGuide> LevelguideList { get { return levelGuidelist; } }
    public static bool upSysIsOpen { get { return false; } }
    public static bool upgradeSysIsOpen { get { return false; } }
    public static bool achvSysIsOpen { get { return false; } }
    public static bool shipSysIsOpen { get { return false; } }
    public static void Init()
    {
        string content = DataHelper.ReadFile("LevelGuide");//获取数据数组
        // Each field is read through ToString and then parsed, so numeric values may appear in the
        // JSON either as numbers or as strings.
        ArrayList List = (ArrayList)MiniJSON.jsonDecode(content); //新的ArrayList存放列表
        for (int i = 0; i < List.Count; i++)
        {
            LevelGuide table = new LevelGuide();
            Hashtable hashtable = (Hashtable)List[i];
            // The value is cast to byte, so values above 255 wrap.
            table.id = (byte)int.Parse(hashtable["id"].ToString());
            table.guideName = hashtable["guideName"].ToString();
            table.startLv = int.Parse(hashtable["startLv"].ToString());
            table.finish = false;
            ArrayList arrayList = (ArrayList)hashtable["steps"];
            table.steps = new LevelStep[arrayList.Count];
            for (int j = 0; j < arrayList.Count; j++)
            {
                Hashtable _stepTable = (Hashtable)arrayList[j];
                table.steps[j] = new LevelStep();
                table.steps[j].headIconID = int.Parse(_stepTable["headIconID"].ToString());
                table.steps[j].arrow = _stepTable["arrow"].ToString();
                table.steps[j].title = _stepTable["title"].ToString();
                // The step's dialog text is read from the "content" key.
                table.steps[j].dialog = _stepTable["content"].ToString();
                table.steps[j].delay = float.Parse(_stepTable["delay"].ToString());
                table.steps[j].btnPath = _stepTable["btnPath"].ToString();
                table.steps[j].keyPosZ =int.Parse(_stepTable["keyPosZ"].ToString());
            }
            levelGuidelist.Add(table);
        }
        Debug.Log("DataGuide init()...");
        string localDataStr = DataHelper.LoadString("localDataLevelGuide", string.Empty);
        if (!string.IsNullOrEmpty(localDataStr))
        {
            char[] chr = localDataStr.ToCharArray();
            Debug.Log("localDataStr:" + localDataStr);
            for (int i = 0; i < chr.Length; i++)
            {
                // Any character other than '1' counts as unfinished.
                bool isFinished = chr[i].Equals('1') ? true : false;
                // Characters beyond the list length are ignored, and a shorter string leaves the
                // remaining guides unfinished.
                if (i < levelGuidelist.Count)
                {
                    levelGuidelist[i].finish = isFinished;
                }
            }
        }
    }
    public static LevelGuide GetGuideById(int id)
    {
        // Only the upper bound is checked, and id is treated as a list position.
        if (id < levelGuidelist.Count)
        {
            return levelGuidelist[id];
        }
        else
        {
            Debug.Log("指引不存在");
            return null;
        }
    }
    /// <summary>
    /// 更新指引完成实例
    /// 保存指引完成缓存
    /// </summary>
    public static void SetGuideFinsh(LevelGuide guide)
    {
        guide.finish = true;
        StringBuilder sb = new StringBuilder(64);
        // Writes one digit per guide in list order; three guides with only the second finished
        // give "010".
        for (int i = 0; i < levelGuidelist.Count; i++)
        {
            sb.Append(levelGuidelist[i].finish ? 1 : 0);
        }
        DataHelper.Save("localDataLevelGuide", sb.ToString());
    }

    public static bool getGuideFinsh(int id)
    {
        return levelGuidelist[id].finish;
    }
}
