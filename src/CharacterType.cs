/*
 * Defines the int ids for characters, bricks, heroes and the core, grouped by hundreds (1xx ATK,
 * 2xx DEF, 3xx BRICK, 5xx HERO, 901 CORE1), and maps each id to a resource path.
 * getResourceFileName joins one of the folder prefixes to a prefab name. CharacterDescriptionDb
 * branches on the same ids to pick localized text.
 */
using UnityEngine;

public class CharacterType {

	/// <summary>
	/// Each prefix ends in a slash, so appending a prefab name directly gives a path such as
	/// "characters/big_eye". This value equals CharacterBasic.STUN_PREFAB_DIR.
	/// </summary>
	public const string PREFIX_CHARACTER = "characters/";
	public const string PREFIX_BRICK = "bricks/";
	public const string PREFIX_HERO = "Heroes/";
	
	/// <summary>
	/// Ids must stay unique across all groups, because both the switch below and the description
	/// lookup branch on the bare int.
	/// </summary>
	public const int ATK1 = 101;
	public const int ATK2 = 102;
	public const int ATK3 = 103;
	public const int ATK4 = 104;
	public const int ATK5 = 105;
	public const int ATK6 = 106;
	public const int ATK7 = 107;
	public const int ATK8 = 108;
	public const int ATK9 = 109;
	public const int ATK10 = 110;
	public const int ATK11 = 111;
	public const int ATK12 = 112;
	public const int ATK13 = 113;
	public const int ATK14 = 114;
	public const int ATK15 = 115;
	public const int ATK16 = 116;
	public const int ATK17 = 117;
	public const int ATK18 = 118;
	public const int ATK19 = 119;
	public const int ATK20 = 120;
	public const int ATK21 = 121;
	public const int DEF1 = 201;
	public const int DEF2 = 202;
	public const int DEF3 = 203;
	public const int DEF4 = 204;
	public const int DEF5 = 205;
	public const int DEF6 = 206;
	public const int DEF7 = 207;
	public const int DEF8 = 208;
	public const int BRICK1 = 301;
	public const int BRICK2 = 302;
	public const int BRICK3 = 303;
	public const int BRICK4 = 304;	
	public const int BRICK5 = 305;
	public const int BRICK6 = 306;	
	public const int BRICK7 = 307;	
	//character type 4xx is a car,should find it at CarType.cs
	
	public const int HERO1 = 501;
	public const int HERO2 = 502;
	public const int HERO3 = 503;
	public const int HERO4 = 504;
	public const int HERO5 = 505;
	
	/// <summary>
	/// The only id in the 9xx range. It maps to a prefab under the characters folder but has no
	/// branch in CharacterDescriptionDb, which returns null for it.
	/// </summary>
	public const int CORE1 = 901;
	
	/// <summary>
	/// Takes any character id. It returns the prefix plus the prefab
	/// name, or null for ids not listed here. Car ids (4xx) are not listed, so they also return
	/// null.
	/// </summary>
	public static string getResourceFileName(int characterType) {
		// Several ids share one prefab: ATK4, ATK6, ATK7, ATK13, ATK17 and ATK21 all return
		// "characters/red_wizard", so a path cannot be turned back into a single id. For example,
		// ATK1 (101) gives "characters/big_eye" and HERO3 (503) gives "Heroes/sparta".
		switch(characterType) {
		case ATK1:
			return PREFIX_CHARACTER + "big_eye";
		case ATK2:
			return PREFIX_CHARACTER + "big_bomber";
		case ATK3:
			return PREFIX_CHARACTER + "ninja";
		case ATK4:
			return PREFIX_CHARACTER + "red_wizard";
		case ATK5:
			return PREFIX_CHARACTER + "toxic_man";
		case ATK6:
			return PREFIX_CHARACTER + "red_wizard";
		case ATK7:
			return PREFIX_CHARACTER + "red_wizard";
		case ATK8:
			return PREFIX_CHARACTER + "cloud_man";
		case ATK9:
			return PREFIX_CHARACTER + "faceless";
		case ATK10:
			return PREFIX_CHARACTER + "snoozer";
		case ATK11:
			return PREFIX_CHARACTER + "blind_gunner";
		case ATK12:
			return PREFIX_CHARACTER + "axer";
		case ATK13:
			return PREFIX_CHARACTER + "red_wizard";
		case ATK14:
			return PREFIX_CHARACTER + "duck";
		case ATK15:
			return PREFIX_CHARACTER + "king";
		case ATK16:
			return PREFIX_CHARACTER + "candy_man";
		case ATK17:
			return PREFIX_CHARACTER + "red_wizard";
		case ATK18:
			return PREFIX_CHARACTER + "cyclone_man";
		case ATK19:
			return PREFIX_CHARACTER + "missile_pig";
		case ATK20:
			return PREFIX_CHARACTER + "missile_pig_big";
		case ATK21:
			return PREFIX_CHARACTER + "red_wizard";
		case DEF1:
			return PREFIX_CHARACTER + "umbrella_man";
		case DEF2:
			return PREFIX_CHARACTER + "bubble_man";
		case DEF3:
			return PREFIX_CHARACTER + "spark_man";
		case DEF4:
			return PREFIX_CHARACTER + "healer";
		case DEF5:
			return PREFIX_CHARACTER + "umbrella_man_green";
		case DEF6:
			return PREFIX_CHARACTER + "light_bulb_man";
		case DEF7:
			return PREFIX_CHARACTER + "brick_maker";
		case DEF8:
			return PREFIX_CHARACTER + "ball_shield_man";
		case BRICK1:
			return PREFIX_BRICK + "brick_wood";
		case BRICK2:
			return PREFIX_BRICK + "brick_rock";
		case BRICK3:
			return PREFIX_BRICK + "brick_silver";
		case BRICK4:
			return PREFIX_BRICK + "brick_gold";
		case BRICK5:
			// CharacterBasic.die looks for an instance named "brick_turbo(Clone)", the name Unity
			// gives a clone of this prefab. This prefab name and that string must stay in step.
			return PREFIX_BRICK + "brick_turbo";
		case BRICK6:
			return PREFIX_BRICK + "brick_left_right";
		case BRICK7:
			return PREFIX_BRICK + "brick_up_down";
		case HERO1:
			return CharacterType.PREFIX_HERO + "iron_man";
		case HERO2:
			return CharacterType.PREFIX_HERO + "jelly_man";
		case HERO3:
			return CharacterType.PREFIX_HERO + "sparta";
		case HERO4:
			return CharacterType.PREFIX_HERO + "vampire";
		case HERO5:
			return CharacterType.PREFIX_HERO + "eve";
		case CORE1:
			return CharacterType.PREFIX_CHARACTER + "core";
		default:
			return null;
		}
	}//end getResourceFileName()
}//end CharacterType
