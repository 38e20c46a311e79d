/*
 * Loads tutorial guides and their steps from the "Guide" data file. Finish flags are restored from
 * a locally saved string with one '1' or '0' character per guide, in list order. GetGuideById and
 * the saved string both address guides by list position, not by the id field, so saved progress
 * matches only while the file keeps its order. SetGuideFinsh marks one guide and rewrites the
 * whole string.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using System.Collections;

[Serializable]
public class Step
{
    public int headIconID;
    public string title;
    public string dialog;
    /// <summary>
    /// Init overwrites this from each step's data, so the default holds only for steps built
    /// elsewhere.
    /// </summary>
    public string btnPath = "null";
    public bool hasFuc;
    public Vector2 btnPos;
    public bool isDisplay;
    public Vector3 dialogPos;
    public Vector3 handOffset;
    public float bgAlpha;
    public float delay;
}

[Serializable]
public class Guide
{
    public byte id;
    public string guideName;
    public int startLv;
    public bool finish;
    public Step[] steps;
}

public class DataGuide
{ 
    private static List<Guide> guideList = new List<Guide>();

    public static List<Guide> GuideList
    {
        get
        {
            return guideList;
        }
    }

    /// <summary>
    /// This flag and the three below return false unconditionally.
    /// </summary>
    public static bool upSysIsOpen
    {
        get
        {
            return false;
        }
    }
    public static bool upgradeSysIsOpen
    {
        get
        {
            return false;
        }
    }
    public static bool achvSysIsOpen
    {
        get
        {
            return false;
        }
    }
    public static bool shipSysIsOpen
    {
        get
        {
            return false;
        }
    }
    
    public static void Init()
    {
        string json = DataHelper.ReadFile("Guide");
        System.Collections.ArrayList arr = (System.Collections.ArrayList)MiniJSON.jsonDecode(json);
        for (int i = 0; i < arr.Count; i++)
        {
            Guide guide = new Guide();
            Hashtable ht = (Hashtable)arr[i];
            guide.id = (byte)int.Parse(ht["id"].ToString());
            guide.guideName = ht["guideName"].ToString();
            guide.startLv = int.Parse(ht["startLv"].ToString());
            guide.finish = false;
            System.Collections.ArrayList steps = (System.Collections.ArrayList)ht["steps"];
            guide.steps = new Step[steps.Count];
            for (int j = 0; j < steps.Count; j++)
            {
                Hashtable ht_step = (Hashtable)steps[j];
                guide.steps[j] = new Step();
                guide.steps[j].headIconID = int.Parse(ht_step["headIconID"].ToString());
                guide.steps[j].title = ht_step["title"].ToString();
                // The file key content feeds dialog, and bFinger feeds isDisplay.
                guide.steps[j].dialog = ht_step["content"].ToString();
                guide.steps[j].btnPath = ht_step["btnPath"].ToString();
                // Any nonzero integer enables hasFuc.
                guide.steps[j].hasFuc = int.Parse(ht_step["hasFuc"].ToString()) == 0 ? false : true;
                // An empty btnPos leaves the default (0,0). Coordinates go through int.Parse, so
                // "120,-40" gives (120,-40) while "12.5,3" throws.
                if (!string.IsNullOrEmpty(ht_step["btnPos"].ToString()))
                {
                    string[] pos = ht_step["btnPos"].ToString().Split(',');
                    guide.steps[j].btnPos = new Vector2(int.Parse(pos[0]), int.Parse(pos[1]));
                }

                guide.steps[j].isDisplay = int.Parse(ht_step["bFinger"].ToString()) == 0 ? false : true;
                // dialogPos and handOffset have no empty check and always get z = 0.
                string[] dPos = ht_step["dialogPos"].ToString().Split(',');
                guide.steps[j].dialogPos = new Vector3(int.Parse(dPos[0]), int.Parse(dPos[1]), 0);
                dPos = ht_step["handOffset"].ToString().Split(',');
                guide.steps[j].handOffset = new Vector3(int.Parse(dPos[0]), int.Parse(dPos[1]), 0);
                guide.steps[j].delay = float.Parse(ht_step["delay"].ToString());
                guide.steps[j].bgAlpha = float.Parse(ht_step["bgAlpha"].ToString());
            }
            guideList.Add(guide);
        }
        Debug.Log("DataGuide init()...");
        string localDataStr = DataHelper.LoadString("localDataGuide", string.Empty);
        if (!string.IsNullOrEmpty(localDataStr))
        {
            char[] charData = localDataStr.ToCharArray();
            Debug.Log("localDataStr:" + localDataStr);
            // Character i sets guide i: '1' marks it finished and any other character leaves it
            // unfinished. Characters past the guide count are ignored, and guides past the
            // string's end stay unfinished. For example, "101" finishes guides 0 and 2.
            for (int i = 0; i < charData.Length; i++)
            {
                bool isFinished = charData[i].Equals('1') ? true : false;
                if (i < guideList.Count)
                {
                    guideList[i].finish = isFinished;
                }
            }
        }
    }

    public static Guide GetGuideById(int id)
    {
        // id is a list position, not the guide's id field; an id at or past the count logs a
        // message and returns null.
        if (id < guideList.Count)
        {
            return guideList[id];
        }
        Debug.Log("指引不存在");
        return null;
    }

    public static void SetGuideFinsh(Guide guide)
    {
        guide.finish = true;
        // Append(int) writes "1" or "0", giving one character per guide in list order, which is
        // the layout Init reads back.
        StringBuilder finishData = new StringBuilder(64);
        for (int i = 0; i < guideList.Count; i++)
        {
            finishData.Append(guideList[i].finish ? 1 : 0);
        }
        DataHelper.Save("localDataGuide", finishData.ToString());
    }
}
