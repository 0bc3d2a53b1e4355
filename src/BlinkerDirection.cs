/// <summary>
/// Side of the indicator that a BlinkerEnabler trigger switches on.
/// </summary>
public enum BlinkerDirection
{
    LEFT,
    RIGHT
}
