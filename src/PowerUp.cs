using System.Collections.Generic;

/// <summary>
/// 可升级道具（天赋、加速、体力瓶、磁铁、金盔甲、飞行器、双倍金币）
/// One power-up from the "PowerUp" table. Levels run from 0 (not upgraded) to maxLevel; the
/// values, costs and descriptions are indexed by level.
/// </summary>
public class PowerUp
{
    public int id;
    public int maxLevel;
    private List<float> values = new List<float>();
    private List<Prop[]> costs = new List<Prop[]>();
    private List<string> dess = new List<string>();

    public PowerUp(int id)
    {
        this.id = id;
    }

    /// <summary>
    /// Rows are appended in file order, so the table must list each power-up's levels ascending
    /// from 0.
    /// </summary>
    public void AddLevel(int level, float value, Prop[] cost, string des)
    {
        values.Add(value);
        costs.Add(cost);
        dess.Add(des);
        maxLevel = level;
    }

    //该等级的数值（持续时间或回复量）
    public float value(int level)
    {
        return values[level];
    }

    //升到该等级的花费
    public Prop[] cost(int level)
    {
        return costs[level];
    }

    //该等级的描述
    public string des(int level)
    {
        return dess[level];
    }
}
