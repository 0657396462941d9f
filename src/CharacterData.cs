using UnityEngine;

/// <summary>
/// A unit's stats at one level (from CharacterDataDb) and, once placed, its spot on the construction.
/// The id groups follow CharacterType: 1xx attackers, 2xx defenders, 3xx bricks, 4xx cars, 5xx heroes,
/// 9xx core.
/// </summary>
public class CharacterData
{
	public int characterType;
	public int hp;
	public int dmg;
	public float attackSpeed;
	public float moveSpeed;
	public float mass;
	public int level;
	public Vector2 position;
	public float rotationZ;

	public CharacterData(int characterType, Vector2 position, float rotationZ)
	{
		this.characterType = characterType;
		this.position = position;
		this.rotationZ = rotationZ;
	}

	public CharacterData(int characterType, int hp, int dmg, int attackSpeed, int moveSpeed, int mass, int level, int rotationZ)
	{
		this.characterType = characterType;
		this.hp = hp;
		this.dmg = dmg;
		this.attackSpeed = attackSpeed;
		this.moveSpeed = moveSpeed;
		this.mass = mass;
		this.level = level;
		this.rotationZ = rotationZ;
	}

	public CharacterData(CharacterData other)
	{
		this.characterType = other.characterType;
		this.hp = other.hp;
		this.dmg = other.dmg;
		this.attackSpeed = other.attackSpeed;
		this.moveSpeed = other.moveSpeed;
		this.mass = other.mass;
		this.level = other.level;
		this.position = other.position;
		this.rotationZ = other.rotationZ;
	}

	public bool canRotate()
	{
		return checkIfCanRotate(this.characterType);
	}

	/// <summary>
	/// Cars, heroes and the core stay upright; the other pieces can be turned.
	/// </summary>
	public static bool checkIfCanRotate(int characterType)
	{
		return !isCar(characterType) && !isHero(characterType) && !isCore(characterType);
	}

	public static bool isCar(int characterType)
	{
		return characterType / 100 == 4;
	}

	public static bool isBrick(int characterType)
	{
		return characterType / 100 == 3;
	}

	public static bool isHero(int characterType)
	{
		return characterType / 100 == 5;
	}

	public static bool isCore(int characterType)
	{
		return characterType / 100 == 9;
	}
}
