/// <summary>
/// How a car of the content settings is locked; FREE cars are always available.
/// </summary>
public enum LockType
{
    FREE,
    MONEY,
    ACHIEVEMENT,
    DONATE,
    AD
}
