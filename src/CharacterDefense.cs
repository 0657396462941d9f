using UnityEngine;

//defense characters does not shoot, though their character type is Shoot Char
//for easy implementation, I did not change the base class
public class CharacterDefense : CharacterShoot {

	public CharacterDefense () {
		
	}//end DefenseChar
}//end CharacterDefense
