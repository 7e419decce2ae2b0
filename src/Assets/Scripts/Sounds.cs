/// <summary>
/// Holds a fixed sound index, 19, named for collecting coins.
/// </summary>
public static class Sounds
{
    public const int coinCollect = 19;
}
