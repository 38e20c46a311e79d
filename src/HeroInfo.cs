/// <summary>
/// 英雄信息
/// A hero as the player has it: the "Hero" table's fields, ownership and levels from the server,
/// and the stats of its current level and of its top level from the "HeroLevel" table.
/// </summary>
public class HeroInfo
{
    public int id;
    public bool IsOwn;//是否已签约
    public string name;
    public string des;
    public string talentName;
    public string talentDes;
    public int cd;//变身冷却（秒）
    public float flyPlus;//飞行器时间加成
    public float helmetPlus;//金盔甲时间加成
    public float magnetPlus;//磁铁时间加成

    public int level;
    public int maxLevel;
    public int phy;
    public int maxPhy;
    public int acting;
    public int maxActing;
    public int song;
    public int maxSong;
    public int variety;
    public int maxVariety;
    public int popular;
    public int maxPopularity;
    public Prop[] cost;//升到下一级的花费

    //可升级道具等级
    public int talentLev;
    public int rushLev;
    public int phyBottleLev;
    public int magnetLev;
    public int helmetLev;
    public int flyLev;
    public int doubleGoldLev;
}
