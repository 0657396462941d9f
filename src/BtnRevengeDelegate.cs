/// <summary>
/// Revenge button of FightHistoryRevengeOrReplayPanel.
/// </summary>
public delegate void BtnRevengeDelegate();
