using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英雄可升级道具配置
/// The seven power-ups a hero can upgrade, read from the "PowerUp" table. Their ids are the prop
/// ids that GameAssist.UsePowerUp uses for the same effects.
/// </summary>
public class DataHeroPowerUp
{
    public static PowerUp talent;//天赋（进化）
    public static PowerUp rush;//超级加速
    public static PowerUp phyBottle;//体力瓶
    public static PowerUp magnet;//磁铁
    public static PowerUp helmet;//金盔甲
    public static PowerUp fly;//飞行器
    public static PowerUp doubleGold;//双倍金币

    private static Dictionary<int, PowerUp> powerUps = new Dictionary<int, PowerUp>();

    public static void Init()
    {
        string json = DataHelper.ReadFile("PowerUp");
        ArrayList arr = (ArrayList)MiniJSON.jsonDecode(json);
        for (int i = 0; i < arr.Count; i++)
        {
            Hashtable ht = (Hashtable)arr[i];
            int id = int.Parse(ht["id"].ToString());
            int level = int.Parse(ht["level"].ToString());
            float value = float.Parse(ht["value"].ToString());
            Prop[] cost = DataProp.GenPropArr(ht["cost"].ToString());
            string des = ht["des"].ToString();
            // Several rows share an id, one per level: the first row creates the PowerUp, and
            // every row, that one included, adds its level in file order.
            if (!powerUps.ContainsKey(id))
            {
                powerUps.Add(id, new PowerUp(id));
            }
            powerUps[id].AddLevel(level, value, cost, des);
        }
        // The indexer throws KeyNotFoundException if the table lacks any of the seven ids. Init
        // must therefore run before any of these fields is read.
        talent = powerUps[Consts.POWERUP_ID_TALENT];
        rush = powerUps[Consts.POWERUP_ID_RUSHTIME];
        phyBottle = powerUps[Consts.POWERUP_ID_PHY];
        magnet = powerUps[Consts.POWERUP_ID_MAGNET];
        helmet = powerUps[Consts.POWERUP_ID_HELMET];
        fly = powerUps[Consts.POWERUP_ID_FLY];
        doubleGold = powerUps[Consts.POWERUP_ID_DOUBLEGOLD];
        Debug.Log("powerUps:" + powerUps.Count);
    }
}
