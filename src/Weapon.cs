using UnityEngine;

/// <summary>
/// Base for weapons. leftSide stays true until setPlayerSide is called.
/// </summary>
public abstract class Weapon : MonoBehaviour {
	
	protected bool leftSide = true;
	public float castAttackDelayTime;
	public GameObject bullet;
	public Vector3 shootPointOffset;

	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public abstract void CastAttack(int dmg);
	
	/// <summary>
	/// MissilePigBigMissile passes tag == "p1", so there true means the p1 side.
	/// </summary>
	public void setPlayerSide(bool isPlayer)
	{
		leftSide = isPlayer;
	}
}
