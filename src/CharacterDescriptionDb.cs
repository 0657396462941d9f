/*
 * Looks up the display text for a character, brick, hero or car id. getCharacterDescription
 * compares the int id first against the CharacterType constants and then against the CarType
 * constants. For the first match it builds a new CharacterDescription from three strings fetched
 * through LocalizationText.GetText. Nothing is cached, so every call repeats the lookup and uses
 * whatever LocalizationText returns at that moment. The class keeps no state, so any instance
 * gives the same answers.
 */
using UnityEngine;

public class CharacterDescriptionDb {
	
	/// <summary>
	/// Sets nothing up, since the lookup below reads no fields.
	/// </summary>
	public CharacterDescriptionDb () {
	}
	
	/// <summary>
	/// Every branch passes three localization keys built on one pattern. The first is "cName" plus
	/// the capitalized group and number, the second is the lowercase group and number followed by "
	/// des", and the third is the same followed by " long des". For example, charType 203 equals
	/// DEF3, so the keys are "cNameDef3", "def3 des" and "def3 long des". A new id therefore needs
	/// a new branch here and entries for all three keys wherever LocalizationText reads its text.
	/// </summary>
	public CharacterDescription getCharacterDescription(int charType) {
		// Stays null when no branch matches. Ids not compared below, such as CharacterType.CORE1
		// (901) or any unlisted number, reach the return as null, so callers must handle a null
		// result.
		CharacterDescription description = null;
		
		// The branches form one if/else chain tested from the top, so only the first match runs.
		// The ATK1 to ATK21 ids (101 to 121) come first, each with its own keys even where
		// CharacterType.getResourceFileName gives several of them the same prefab.
		if (charType == CharacterType.ATK1) {
			// Each branch calls GetText in the same order: name key, then the " des" key, then the
			// " long des" key, and every branch keeps that order.
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk1"), 
				LocalizationText.GetText("atk1 des"),
				LocalizationText.GetText("atk1 long des"));
		}
		else if (charType == CharacterType.ATK2) {
			
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk2"), 
				LocalizationText.GetText("atk2 des"),
				LocalizationText.GetText("atk2 long des"));
		}
		else if (charType == CharacterType.ATK3) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk3"), 
				LocalizationText.GetText("atk3 des"),
				LocalizationText.GetText("atk3 long des"));
		}
		else if (charType == CharacterType.ATK4) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk4"), 
				LocalizationText.GetText("atk4 des"),
				LocalizationText.GetText("atk4 long des"));
		}
		else if (charType == CharacterType.ATK5) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk5"), 
				LocalizationText.GetText("atk5 des"),
				LocalizationText.GetText("atk5 long des"));
		}
		else if (charType == CharacterType.ATK6) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk6"), 
				LocalizationText.GetText("atk6 des"),
				LocalizationText.GetText("atk6 long des"));
		}
		else if (charType == CharacterType.ATK7) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk7"), 
				LocalizationText.GetText("atk7 des"),
				LocalizationText.GetText("atk7 long des"));
		}
		else if (charType == CharacterType.ATK8) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk8"), 
				LocalizationText.GetText("atk8 des"),
				LocalizationText.GetText("atk8 long des"));
		}
		else if (charType == CharacterType.ATK9) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk9"), 
				LocalizationText.GetText("atk9 des"),
				LocalizationText.GetText("atk9 long des"));
		}
		else if (charType == CharacterType.ATK10) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk10"), 
				LocalizationText.GetText("atk10 des"),
				LocalizationText.GetText("atk10 long des"));
		}
		else if (charType == CharacterType.ATK11) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk11"), 
				LocalizationText.GetText("atk11 des"),
				LocalizationText.GetText("atk11 long des"));
		}
		else if (charType == CharacterType.ATK12) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk12"), 
				LocalizationText.GetText("atk12 des"),
				LocalizationText.GetText("atk12 long des"));
		}
		else if (charType == CharacterType.ATK13) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk13"), 
				LocalizationText.GetText("atk13 des"),
				LocalizationText.GetText("atk13 long des"));
		}
		else if (charType == CharacterType.ATK14) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk14"), 
				LocalizationText.GetText("atk14 des"),
				LocalizationText.GetText("atk14 long des"));
		}
		else if (charType == CharacterType.ATK15) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk15"), 
				LocalizationText.GetText("atk15 des"),
				LocalizationText.GetText("atk15 long des"));
		}
		else if (charType == CharacterType.ATK16) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk16"), 
				LocalizationText.GetText("atk16 des"),
				LocalizationText.GetText("atk16 long des"));
		}
		else if (charType == CharacterType.ATK17) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk17"), 
				LocalizationText.GetText("atk17 des"),
				LocalizationText.GetText("atk17 long des"));
		}
		else if (charType == CharacterType.ATK18) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk18"), 
				LocalizationText.GetText("atk18 des"),
				LocalizationText.GetText("atk18 long des"));
		}
		else if (charType == CharacterType.ATK19) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk19"), 
				LocalizationText.GetText("atk19 des"),
				LocalizationText.GetText("atk19 long des"));
		}
		else if (charType == CharacterType.ATK20) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk20"), 
				LocalizationText.GetText("atk20 des"),
				LocalizationText.GetText("atk20 long des"));
		}
		else if (charType == CharacterType.ATK21) {
			description = new CharacterDescription(LocalizationText.GetText("cNameAtk21"), 
				LocalizationText.GetText("atk21 des"),
				LocalizationText.GetText("atk21 long des"));
		}
		else if (charType == CharacterType.DEF1) {
			description = new CharacterDescription(LocalizationText.GetText("cNameDef1"), 
				LocalizationText.GetText("def1 des"),
				LocalizationText.GetText("def1 long des"));
		}
		else if (charType == CharacterType.DEF2) {
			description = new CharacterDescription(LocalizationText.GetText("cNameDef2"), 
				LocalizationText.GetText("def2 des"),
				LocalizationText.GetText("def2 long des"));
		}
		else if (charType == CharacterType.DEF3) {
			description = new CharacterDescription(LocalizationText.GetText("cNameDef3"), 
				LocalizationText.GetText("def3 des"),
				LocalizationText.GetText("def3 long des"));
		}
		else if (charType == CharacterType.DEF4) {
			description = new CharacterDescription(LocalizationText.GetText("cNameDef4"), 
				LocalizationText.GetText("def4 des"),
				LocalizationText.GetText("def4 long des"));
		}
		else if (charType == CharacterType.DEF5) {
			description = new CharacterDescription(LocalizationText.GetText("cNameDef5"), 
				LocalizationText.GetText("def5 des"),
				LocalizationText.GetText("def5 long des"));
		}
		else if (charType == CharacterType.DEF6) {
			description = new CharacterDescription(LocalizationText.GetText("cNameDef6"), 
				LocalizationText.GetText("def6 des"),
				LocalizationText.GetText("def6 long des"));
		}
		else if (charType == CharacterType.DEF7) {
			description = new CharacterDescription(LocalizationText.GetText("cNameDef7"), 
				LocalizationText.GetText("def7 des"),
				LocalizationText.GetText("def7 long des"));
		}
		else if (charType == CharacterType.DEF8) {
			description = new CharacterDescription(LocalizationText.GetText("cNameDef8"), 
				LocalizationText.GetText("def8 des"),
				LocalizationText.GetText("def8 long des"));
		}
		else if (charType == CharacterType.BRICK1) {
			description = new CharacterDescription(LocalizationText.GetText("cNameBrick1"), 
				LocalizationText.GetText("brick1 des"),
				LocalizationText.GetText("brick1 long des"));
		}
		else if (charType == CharacterType.BRICK2) {
			description = new CharacterDescription(LocalizationText.GetText("cNameBrick2"), 
				LocalizationText.GetText("brick2 des"),
				LocalizationText.GetText("brick2 long des"));
		}
		else if (charType == CharacterType.BRICK3) {
			description = new CharacterDescription(LocalizationText.GetText("cNameBrick3"), 
				LocalizationText.GetText("brick3 des"),
				LocalizationText.GetText("brick3 long des"));
		}
		else if (charType == CharacterType.BRICK4) {
			description = new CharacterDescription(LocalizationText.GetText("cNameBrick4"), 
				LocalizationText.GetText("brick4 des"),
				LocalizationText.GetText("brick4 long des"));
		}
		else if (charType == CharacterType.BRICK5) {
			description = new CharacterDescription(LocalizationText.GetText("cNameBrick5"), 
				LocalizationText.GetText("brick5 des"),
				LocalizationText.GetText("brick5 long des"));
		}
		else if (charType == CharacterType.BRICK6) {
			description = new CharacterDescription(LocalizationText.GetText("cNameBrick6"), 
				LocalizationText.GetText("brick6 des"),
				LocalizationText.GetText("brick6 long des"));
		}
		else if (charType == CharacterType.BRICK7) {
			description = new CharacterDescription(LocalizationText.GetText("cNameBrick7"), 
				LocalizationText.GetText("brick7 des"),
				LocalizationText.GetText("brick7 long des"));
		}
		else if (charType == CharacterType.HERO1) {
			description = new CharacterDescription(LocalizationText.GetText("cNameHero1"), 
				LocalizationText.GetText("hero1 des"),
				LocalizationText.GetText("hero1 long des"));
		}
		else if (charType == CharacterType.HERO2) {
			description = new CharacterDescription(LocalizationText.GetText("cNameHero2"), 
				LocalizationText.GetText("hero2 des"),
				LocalizationText.GetText("hero2 long des"));
		}
		else if (charType == CharacterType.HERO3) {
			description = new CharacterDescription(LocalizationText.GetText("cNameHero3"), 
				LocalizationText.GetText("hero3 des"),
				LocalizationText.GetText("hero3 long des"));
		}
		else if (charType == CharacterType.HERO4) {
			description = new CharacterDescription(LocalizationText.GetText("cNameHero4"), 
				LocalizationText.GetText("hero4 des"),
				LocalizationText.GetText("hero4 long des"));
		}
		else if (charType == CharacterType.HERO5) {
			description = new CharacterDescription(LocalizationText.GetText("cNameHero5"), 
				LocalizationText.GetText("hero5 des"),
				LocalizationText.GetText("hero5 long des"));
		}
		
		//car
		else if (charType == CarType.CAR1) {
			// The car branches compare against CarType constants, which live outside
			// CharacterType. They are tested only after every character, brick and hero id has
			// failed to match, so a car id equal to one of those earlier constants would get that
			// entry's text instead. The keys use "Car" and "car" in the same pattern, e.g.
			// CarType.CAR2 gives "cNameCar2", "car2 des" and "car2 long des".
			description = new CharacterDescription(LocalizationText.GetText("cNameCar1"), 
				LocalizationText.GetText("car1 des"),
				LocalizationText.GetText("car1 long des"));
		}
		else if (charType == CarType.CAR2) {
			description = new CharacterDescription(LocalizationText.GetText("cNameCar2"), 
				LocalizationText.GetText("car2 des"),
				LocalizationText.GetText("car2 long des"));
		}
		else if (charType == CarType.CAR3) {
			description = new CharacterDescription(LocalizationText.GetText("cNameCar3"), 
				LocalizationText.GetText("car3 des"),
				LocalizationText.GetText("car3 long des"));
		}
		else if (charType == CarType.CAR4) {
			description = new CharacterDescription(LocalizationText.GetText("cNameCar4"), 
				LocalizationText.GetText("car4 des"),
				LocalizationText.GetText("car4 long des"));
		}
		
		// Returns a new object on every call, so changing a returned description does not affect
		// later lookups. An unknown id gives null and throws nothing.
		return description;
	}
}
