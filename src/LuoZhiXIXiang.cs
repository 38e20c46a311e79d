/// <summary>
/// A Hero that calls SetDef(0.5f) on Evo and SetDef(0f) on UnEvo.
/// </summary>
public class LuoZhiXiXiang : Hero
{
    public override void Evo()
    {
        SetDef(0.5f);
    }

    public override void UnEvo()
    {
        SetDef(0f);
    }
}
