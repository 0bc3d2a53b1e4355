/// <summary>
/// Steering input, stored by ToggleControls as its number.
/// </summary>
public enum ControlTypeEnum
{
    Accelerometr = 0,
    Arrows = 1,
    SteeringWheel = 2
}
