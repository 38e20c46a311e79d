/// <summary>
/// 英雄某一等级的基础属性
/// One row of the "HeroLevel" table: a hero's base stats at one level, and the cost of rising
/// from that level to the next (empty at the top level).
/// </summary>
public class HeroLevelInfo
{
    public int maxLvel;//该英雄的最高等级
    public int phy;//能量值
    public int song;//歌艺
    public int acting;//演技
    public int variety;//综艺
    public int popular;//人气
    public Prop[] cost;//升到下一级的花费
}
