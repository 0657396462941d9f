/// <summary>
/// Replay button of FightHistoryRevengeOrReplayPanel.
/// </summary>
public delegate void BtnReplayDelegate();
