/// <summary>
/// Called by DialogCharacterInfo after a level-up is saved, with the upgraded character type.
/// </summary>
public delegate void UpgradeSuccessDelegate(int charType);
