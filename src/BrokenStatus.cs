/// <summary>
/// The trash tool's states, in the spelling BrokenController uses: waiting for the rewarded ad,
/// markers showing, ready, and spent.
/// </summary>
public enum BrokenStatus
{
    Noraml,
    Brokening,
    CanBroken,
    BrokenUsed
}
