/// <summary>
/// Called by Egg when its crack animation has finished.
/// </summary>
public delegate void EggCrackedDelegate();
