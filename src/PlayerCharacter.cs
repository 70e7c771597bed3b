/// <summary>
/// Four player personality kinds, implicitly numbered 0 to 3 in order.
/// </summary>
public enum PlayerCharacter {
    Hubris,
    Common,
    Smart,
    Warlike,
}
