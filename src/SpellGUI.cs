using UnityEngine;

/// <summary>
/// Maps hero and ability type ids to image paths under Resources. Unknown ids return null, so
/// callers must handle null.
/// </summary>
public class SpellGUI  
{
	string SPELL_PIC_PREFIX = "GUI/HeroButton/";
	
	public SpellGUI()
	{
	}

	public string getHeroSpellTextureNormal(int heroCharType, int spellNum)
	{
		switch (heroCharType)
		{
		case CharacterType.HERO1:
			// Any spellNum other than 1, including 0 or 3, selects the second spell.
			return this.SPELL_PIC_PREFIX + (spellNum == 1 ? "hero1_WhiteBall" : "hero1_shield");
		case CharacterType.HERO2:
			return this.SPELL_PIC_PREFIX + (spellNum == 1 ? "hero2_muscle" : "hero2_jellyShield");
		case CharacterType.HERO3:
			return this.SPELL_PIC_PREFIX + (spellNum == 1 ? "hero3_riseSpear" : "hero3_yell");
		case CharacterType.HERO4:
			return this.SPELL_PIC_PREFIX + (spellNum == 1 ? "hero4_bats" : "hero4_heal");
		case CharacterType.HERO5:
			return this.SPELL_PIC_PREFIX + (spellNum == 1 ? "hero5_UFO" : "hero5_shield");
		default:
			return null;
		}
	}
	
	/// <summary>
	/// Mirrors getHeroSpellTextureNormal with a "_pressed" suffix. The two switches must list the
	/// same heroes.
	/// </summary>
	public string getHeroSpellTextureActive(int heroCharType, int spellNum)
	{
		switch (heroCharType)
		{
		case CharacterType.HERO1:
			return this.SPELL_PIC_PREFIX + (spellNum == 1 ? "hero1_WhiteBall_pressed" : "hero1_shield_pressed");
		case CharacterType.HERO2:
			return this.SPELL_PIC_PREFIX + (spellNum == 1 ? "hero2_muscle_pressed" : "hero2_jellyShield_pressed");
		case CharacterType.HERO3:
			return this.SPELL_PIC_PREFIX + (spellNum == 1 ? "hero3_riseSpear_pressed" : "hero3_yell_pressed");
		case CharacterType.HERO4:
			return this.SPELL_PIC_PREFIX + (spellNum == 1 ? "hero4_bats_pressed" : "hero4_heal_pressed");
		case CharacterType.HERO5:
			return this.SPELL_PIC_PREFIX + (spellNum == 1 ? "hero5_UFO_pressed" : "hero5_shield_pressed");
		default:
			return null;
		}
	}
	
	/// <summary>
	/// Valid ability types are 1 through 6. getAbilityButtonActive must cover the same set.
	/// </summary>
	public string getAbilityButtonNormal(int abilityType)
	{
		switch (abilityType)
		{
		case 1:
			return this.SPELL_PIC_PREFIX + "spell1_asteroids";
		case 2:
			return this.SPELL_PIC_PREFIX + "spell2_snowflakes";
		case 3:
			return this.SPELL_PIC_PREFIX + "spell3_cupid";
		case 4:
			return this.SPELL_PIC_PREFIX + "spell4_fishTrumpet";
		case 5:
			return this.SPELL_PIC_PREFIX + "spell5_goldenWall";
		case 6:
			return this.SPELL_PIC_PREFIX + "spell6_healCore";
		default:
			return null;
		}
	}
	
	public string getAbilityButtonActive(int abilityType)
	{
		switch (abilityType)
		{
		case 1:
			return this.SPELL_PIC_PREFIX + "spell1_asteroids_pressed";
		case 2:
			return this.SPELL_PIC_PREFIX + "spell2_snowflakes_pressed";
		case 3:
			return this.SPELL_PIC_PREFIX + "spell3_cupid_pressed";
		case 4:
			return this.SPELL_PIC_PREFIX + "spell4_fishTrumpet_pressed";
		case 5:
			return this.SPELL_PIC_PREFIX + "spell5_goldenWall_pressed";
		case 6:
			return this.SPELL_PIC_PREFIX + "spell6_healCore_pressed";
		default:
			return null;
		}
	}
	
}
