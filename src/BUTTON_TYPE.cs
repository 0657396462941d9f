/// <summary>
/// BasicButton ids of the gem shop and the ranking panel, compared as (int)BUTTON_TYPE.X. They sit
/// far from the other panels' ids (-1, 0..n, 101, 111-115, 142, 3332, 5521 ...), so a tap on them
/// never looks like another button to BasicButton.GlobalTappedButtonId readers.
/// </summary>
public enum BUTTON_TYPE
{
	X = 7700,
	P1 = 7701,
	P2 = 7702,
	P3 = 7703,
	P4 = 7704,
	P5 = 7705,
	P6 = 7706,
	GLOBAL = 7711,
	FRIENDS = 7712
}
