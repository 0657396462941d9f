/// <summary>
/// Called by ClickDialogOutside when the player taps outside the panel.
/// </summary>
public delegate void ClickDialogOutsideDelegate();
