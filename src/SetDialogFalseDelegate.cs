/// <summary>
/// Called by a shop panel when it closes, so the screen that opened it clears its dialog flag.
/// </summary>
public delegate void SetDialogFalseDelegate();
