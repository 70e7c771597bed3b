/// <summary>
/// 游戏广播事件
/// </summary>
public enum GameBroadcastEventType {
    /// <summary>
    /// Implicitly 0; each later value counts up by one, ending at 8.
    /// </summary>
    Welcome,
    /// <summary>
    /// Values 1 through 4 report survivor deaths by cause.
    /// </summary>
    SurvivorBeKilledWithGunDown,
    SurvivorBeKilledWithExplosion,
    SurvivorDrowned,
    SurvivorDrowningBeKilledWithPoison,
    ACertainAreaIsFierceFighting,
    SuppliesHaveBeenPutToTheSafetyPoint,
    SupplyPlaneCrashedInACertainAreaALargeNumberOfScatteredSupplies,
    TheSafetyPointChange
}
