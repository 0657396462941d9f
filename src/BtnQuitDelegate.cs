/// <summary>
/// Close button of FightHistoryRevengeOrReplayPanel.
/// </summary>
public delegate void BtnQuitDelegate();
