/*
 * Maps text keys to English strings through one fixed dictionary. GetText looks a key up and falls
 * back to the key itself, so a key without an entry still shows readable text. GetLanguage tells
 * callers how to order the pieces of split sentences around their numbers.
 */
using System.Collections.Generic;

/// <summary>
/// The game's texts by key, in English. Keys ending in 1/2 (or gold1..3) are the pieces of one
/// sentence that the callers join around a number, e.g. "building reach max1" + 15 +
/// "building reach max2". An unknown key comes back as it is.
/// </summary>
public static class LocalizationText {
	
	/// <summary>
	/// Each entry goes through Add, so a duplicate key in this initializer would throw on the first
	/// use of the class. Keys match exactly and case-sensitively: "GEMS" and "Gems" are separate
	/// entries, and a key may differ from its text, as "GOLDS" gives "GOLD". Split pieces keep
	/// their spaces in the text so a number can be dropped in between. For example, "building reach
	/// max1" + 15 + "building reach max2" reads "You can have at most 15 troops." Each piece has
	/// three keys: its name, a short description and a long description.
	/// </summary>
	private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
	{
		// titles and labels
		{ "BATTLE HISTORY", "BATTLE HISTORY" },
		{ "HIGH SCORES", "HIGH SCORES" },
		{ "SHOP", "SHOP" },
		{ "TROOPS", "TROOPS" },
		{ "Defense Troops", "Defense Troops" },
		{ "Choose Spells", "Choose Spells" },
		{ "hatch egg title", "HATCH AN EGG" },
		{ "Global", "Global" },
		{ "Friends", "Friends" },
		{ "GEMS", "GEMS" },
		{ "GOLDS", "GOLD" },
		{ "Gems", "Gems" },
		{ "Level", "Level" },
		{ "Rewards", "Rewards" },
		{ "mass", "Mass" },
		{ "hp", "HP" },
		{ "atk speed", "Atk Speed" },
		{ "damage", "Damage" },
		{ "min lv to buy", "Min. level to buy:" },
		{ "Min.Lv needed: ", "Min. Lv needed: " },
		
		// buttons
		{ "Attack", "Attack" },
		{ "Attack!", "Attack!" },
		{ "Scout", "Scout" },
		{ "Cancel", "Cancel" },
		{ "Revenge", "Revenge" },
		{ "Replay", "Replay" },
		{ "Search Next", "Search Next" },
		
		// battle history
		{ "being attacked", "You were attacked" },
		{ "win", "Win" },
		{ "defeat", "Defeat" },
		{ "No Record", "No record yet." },
		
		// player search (PvP)
		{ "Searching Player...", "Searching for a player..." },
		{ "Retrieving Player...", "Retrieving player..." },
		{ "not found player", "No player found." },
		
		// messages
		{ "Loading...", "Loading..." },
		{ "updating server...", "Updating server..." },
		{ "no internet", "No internet connection." },
		{ "not enough gold", "Not enough gold!" },
		{ "not enough gem", "Not enough gems!" },
		{ "delete slot?", "Delete this troop?" },
		{ "defense team used already", "This troop is already defending." },
		{ "got all chars in egg set", "You already have every monster from this egg." },
		{ "egg normal des", "Hatches a common monster." },
		{ "egg silver des", "Hatches a rare monster." },
		{ "egg gold des", "Hatches a hero." },
		
		// sentences split around a number
		{ "building reach max1", "You can have at most " },
		{ "building reach max2", " troops." },
		{ "minimum energy start battle1", "You need at least " },
		{ "minimum energy start battle2", " energy to start a battle." },
		{ "lv up dialog1", "Level up for " },
		{ "lv up dialog2", " gold?" },
		{ "lv too high1", "Your level is " },
		{ "lv too high2", ". A monster can't be raised above your level." },
		{ "construction overload 1", "Too heavy! This car carries a mass of " },
		{ "construction overload 2", " at most." },
		{ "car mass underload 1", "This car carries a mass of only " },
		{ "car mass underload 2", ". Take some pieces off first." },
		{ "do u want to refill energy for ", "Do you want to refill your energy for " },
		{ "buy gold1", "Buy " },
		{ "buy gold2", " gold for " },
		{ "buy gold3", " gems?" },
		{ "time limit", "Time left: " },
		
		// rating prompt
		{ "like us dialog text", "Enjoying the game? Please take a moment to rate it!" },
		{ "like us dialog btn1", "Rate now" },
		{ "like us dialog btn2", "Later" },
		{ "like us dialog btn3", "No, thanks" },
		
		// time-limited sale
		{ "sale dialog title", "SPECIAL SALE" },
		{ "sale dialog slogan1", "Limited-time offer!" },
		{ "sale dialog slogan2", "More gems for less!" },
		{ "sale dialog new price", "Sale price!" },
		{ "sale dialog old price", "Was " },
		{ "sale dialog buy", "Buy" },
		{ "sale dialog miss", "No, thanks" },
		{ "sale dialog limited time", "Time left: " },
		
		// tutorials
		{ "def cons tutorial 1", "Pick a troop to defend your islands." },
		{ "pvp battle tutorial", "Tap here to fight other players!" },
		
		// attackers: name, short description, long description
		{ "cNameAtk1", "Big Eye" },
		{ "atk1 des", "Shoots from its big eye." },
		{ "atk1 long des", "A floating eyeball that fires bullets at the enemy from afar." },
		{ "cNameAtk2", "Big Bomber" },
		{ "atk2 des", "Drops exploding bombs." },
		{ "atk2 long des", "Its bombs explode on impact and hurt every enemy caught in the blast." },
		{ "cNameAtk3", "Ninja" },
		{ "atk3 des", "Quick and sharp." },
		{ "atk3 long des", "A swift fighter who strikes the enemy with thrown blades." },
		{ "cNameAtk4", "Red Wizard" },
		{ "atk4 des", "Attacks with fire magic." },
		{ "atk4 long des", "A wizard who hurls fireballs at the enemy from a distance." },
		{ "cNameAtk5", "Toxic Man" },
		{ "atk5 des", "Throws toxic balls." },
		{ "atk5 long des", "His ball bursts on impact and leaves a gas cloud that hurts enemies inside it." },
		{ "cNameAtk6", "Flame Wizard" },
		{ "atk6 des", "Attacks with stronger fire magic." },
		{ "atk6 long des", "A wizard whose flames burn hotter than the Red Wizard's." },
		{ "cNameAtk7", "Frost Wizard" },
		{ "atk7 des", "Attacks with ice magic." },
		{ "atk7 long des", "A wizard who throws shards of ice at the enemy." },
		{ "cNameAtk8", "Cloud Man" },
		{ "atk8 des", "Attacks from the sky." },
		{ "atk8 long des", "A cloud that drifts toward the enemy and strikes from above." },
		{ "cNameAtk9", "Faceless" },
		{ "atk9 des", "Its shots can stun." },
		{ "atk9 long des", "Fires a cycle of bullets; some of them leave the target dizzy for a while." },
		{ "cNameAtk10", "Snoozer" },
		{ "atk10 des", "A sleepy ghost." },
		{ "atk10 long des", "A drowsy ghost that floats toward the enemy and haunts it." },
		{ "cNameAtk11", "Blind Gunner" },
		{ "atk11 des", "Fires without looking." },
		{ "atk11 long des", "He can't see a thing, but his gun never stops firing." },
		{ "cNameAtk12", "Axer" },
		{ "atk12 des", "Swings a heavy axe." },
		{ "atk12 long des", "A tough warrior whose axe deals heavy damage up close." },
		{ "cNameAtk13", "Thunder Wizard" },
		{ "atk13 des", "Attacks with lightning." },
		{ "atk13 long des", "A wizard who calls lightning down on the enemy." },
		{ "cNameAtk14", "Laser Duck" },
		{ "atk14 des", "Fires a laser beam." },
		{ "atk14 long des", "A duck that shoots a laser beam straight through its enemies." },
		{ "cNameAtk15", "King" },
		{ "atk15 des", "Rules the battlefield." },
		{ "atk15 long des", "A mighty king who leads the attack with great strength." },
		{ "cNameAtk16", "Candy Man" },
		{ "atk16 des", "Throws candies." },
		{ "atk16 long des", "His candies look sweet, but they hurt a lot." },
		{ "cNameAtk17", "Shadow Wizard" },
		{ "atk17 des", "Attacks with dark magic." },
		{ "atk17 long des", "A wizard who strikes the enemy with bolts of shadow." },
		{ "cNameAtk18", "Cyclone Man" },
		{ "atk18 des", "Whips up cyclones." },
		{ "atk18 long des", "Sends spinning cyclones that tear through the enemy." },
		{ "cNameAtk19", "Missile Pig" },
		{ "atk19 des", "Launches missiles." },
		{ "atk19 long des", "A pig with a missile launcher that keeps firing at the enemy." },
		{ "cNameAtk20", "Big Missile Pig" },
		{ "atk20 des", "Launches a giant missile." },
		{ "atk20 long des", "Its big missile climbs high, then falls slowly onto the enemy." },
		{ "cNameAtk21", "Grand Wizard" },
		{ "atk21 des", "Master of all magic." },
		{ "atk21 long des", "The most powerful wizard, casting spells of every kind." },
		
		// defenders
		{ "cNameDef1", "Umbrella Man" },
		{ "def1 des", "Blocks bullets with his umbrella." },
		{ "def1 long des", "Opens his umbrella to shield the fortress from incoming shots." },
		{ "cNameDef2", "Bubble Man" },
		{ "def2 des", "Blows bouncing bubbles." },
		{ "def2 long des", "His bubbles send enemy bullets bouncing back." },
		{ "cNameDef3", "Spark Man" },
		{ "def3 des", "Builds an electric net." },
		{ "def3 long des", "Spark Men link up into an electric net that zaps anything passing through." },
		{ "cNameDef4", "Healer" },
		{ "def4 des", "Heals teammates nearby." },
		{ "def4 long des", "Heals every teammate inside her circle at regular intervals." },
		{ "cNameDef5", "Green Umbrella Man" },
		{ "def5 des", "A sturdier Umbrella Man." },
		{ "def5 long des", "His green umbrella holds out against heavier fire." },
		{ "cNameDef6", "Light Bulb Man" },
		{ "def6 des", "Lights up and zaps enemies." },
		{ "def6 long des", "Flashes with light and shocks enemies that come near." },
		{ "cNameDef7", "Brick Maker" },
		{ "def7 des", "Builds new bricks." },
		{ "def7 long des", "Keeps building bricks to patch up the fortress during battle." },
		{ "cNameDef8", "Ball Shield Man" },
		{ "def8 des", "Guards with a shield ball." },
		{ "def8 long des", "Throws out a ball that shields the fortress from attacks." },
		
		// bricks
		{ "cNameBrick1", "Wooden Brick" },
		{ "brick1 des", "A light brick." },
		{ "brick1 long des", "Cheap and light, but it breaks easily." },
		{ "cNameBrick2", "Rock Brick" },
		{ "brick2 des", "A solid brick." },
		{ "brick2 long des", "Heavier than wood and much harder to break." },
		{ "cNameBrick3", "Silver Brick" },
		{ "brick3 des", "A strong metal brick." },
		{ "brick3 long des", "Metal plating that stands up to a lot of damage." },
		{ "cNameBrick4", "Golden Brick" },
		{ "brick4 des", "The toughest brick." },
		{ "brick4 long des", "Solid gold: heavy, but almost impossible to break." },
		{ "cNameBrick5", "Turbo Brick" },
		{ "brick5 des", "A brick with a turbo." },
		{ "brick5 long des", "Gives your fortress an extra push forward." },
		{ "cNameBrick6", "Sliding Brick" },
		{ "brick6 des", "Moves left and right." },
		{ "brick6 long des", "A brick that keeps sliding from side to side." },
		{ "cNameBrick7", "Lift Brick" },
		{ "brick7 des", "Moves up and down." },
		{ "brick7 long des", "A brick that keeps rising and falling." },
		
		// heroes
		{ "cNameHero1", "Iron Man" },
		{ "hero1 des", "Fires a barrage of shots." },
		{ "hero1 long des", "His spell unleashes a rapid stream of shots for a few seconds." },
		{ "cNameHero2", "Jelly Man" },
		{ "hero2 des", "Shields teammates with jelly." },
		{ "hero2 long des", "Wraps his teammates in wobbly jelly shields." },
		{ "cNameHero3", "Spartan" },
		{ "hero3 des", "Calls down a volley of arrows." },
		{ "hero3 long des", "His spell rains arrows from the sky onto the enemy." },
		{ "cNameHero4", "Vampire" },
		{ "hero4 des", "Heals teammates when hurt." },
		{ "hero4 long des", "Every wound she takes heals the teammates around her." },
		{ "cNameHero5", "Eve" },
		{ "hero5 des", "Casts two spells in turn." },
		{ "hero5 long des", "Switches between her two spells, each with its own cooldown." },
		
		// cars
		{ "cNameCar1", "Cart" },
		{ "car1 des", "A small, light car." },
		{ "car1 long des", "Your first car. It carries only a small troop." },
		{ "cNameCar2", "Buggy" },
		{ "car2 des", "Carries a bigger troop." },
		{ "car2 long des", "A sturdy buggy with room for more pieces." },
		{ "cNameCar3", "Truck" },
		{ "car3 des", "Carries a heavy troop." },
		{ "car3 long des", "A big truck that can carry a heavy fortress." },
		{ "cNameCar4", "Monster Truck" },
		{ "car4 des", "Carries the heaviest troop." },
		{ "car4 long des", "The strongest car, built for the biggest fortresses." },
	};
	
	/// <summary>
	/// The text for the key, or the key itself when the table has none.
	/// </summary>
	public static string GetText (string key) {
		// TryGetValue throws on a null key, so null is checked first and falls through to be
		// returned as it is.
		string text;
		if (key != null && texts.TryGetValue(key, out text))
			return text;
		// An unknown key comes back unchanged, so a missing entry shows its key on screen instead
		// of failing; e.g. "Shop" comes back as "Shop", since only "SHOP" is listed.
		return key;
	}
	
	/// <summary>
	/// The language of the texts. Callers order sentence pieces differently for "JP", "CH" and "CHS".
	/// </summary>
	public static string GetLanguage () {
		// This is never "JP", "CH" or "CHS", so callers never take those orderings of sentence
		// pieces.
		return "EN";
	}
}
