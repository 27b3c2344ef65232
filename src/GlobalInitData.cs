/// <summary>
/// Holds one shared, mutable static setting, maxFreeTurnTableTimes, set to 6.
/// </summary>
public class GlobalInitData
{
    public static int maxFreeTurnTableTimes = 6;
}
