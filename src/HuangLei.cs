/// <summary>
/// A Hero whose Evo and UnEvo overrides both do nothing.
/// </summary>
public class HuangLei : Hero {
    public override void Evo()
    {

    }

    public override void UnEvo()
    {

    }
}
