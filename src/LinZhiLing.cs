/// <summary>
/// Evo calls GameAssist.UsePowerUp with ID 108 and the talent time; UnEvo is empty.
/// </summary>
public class LinZhiLing : Hero
{
    public override void Evo()
    {
        GameAssist.UsePowerUp(108, true, GameAssist.TalentTime);
    }

    public override void UnEvo()
    {
    }
}
