/// <summary>
/// Shared string names for the obstacle kinds.
/// </summary>
public class Obstacles {
    public const string BOMB = "BlackBomb";
    public const string ENERGY = "Energy";
    public const string BALLON = "Balloon";
    public const string POULETTE = "Poulette";
}
