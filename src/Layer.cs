/// <summary>
/// Layers of the run's objects, as GameObject.layer holds them.
/// </summary>
public enum Layer
{
    OBSTACLE = 10,
    COIN = 11,
}
