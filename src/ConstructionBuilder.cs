/*
 * Builds and edits the player's construction as children of a car container: one car, at most one
 * core, and other characters, each instantiated from a Resources prefab chosen by type id. Each
 * tracked object sits at the same index in mCharacterDatas (type, local position, rotation) and in
 * mCharacterGameObjects (the scene object). Every add appends to both lists, every removal drops
 * that index from both, and position, rotation, type lookup and delete all find the index with
 * IndexOf. startWithCarContainer must run first, since it sets the container and creates the
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Construction builder. Responsible for managing current PLAYER character constructions and display it on the stage.
/// Remember to cleanAll() and startWithCarContainer() to start building a new construction.
/// </summary>
public class ConstructionBuilder : MonoBehaviour
{
    private const bool SHOW_LOG = false;
    public GameObject theCar
    {
        get
        {
            return car;
        }
    }
    public int defaultCar = CarType.CAR1;

    private GameObject carContainer;
    private GameObject car;
	private GameObject core;
	public const float coreDefaultY = 6f;
    /// <summary>
    /// Local-space clamps applied by setCharacterLocalPosition: the core stays inside x -2.7..2.7
    /// and y 2.5..6, while every other character only has its y raised to at least 0.5.
    /// </summary>
    public const float corePosYUpperBound = 6f;
    public const float corePosYLowerBound = 2.5f;
    public const float corePosXUpperBound = 2.7f;
    public const float corePosXLowerBound = -2.7f;
    public const float objPosYLowerBound = 0.5f;
	
    [HideInInspector]
    public List<CharacterData> mCharacterDatas;
    [HideInInspector]
    public List<GameObject> mCharacterGameObjects;   
    
    /// <summary>
    /// Must precede every other call, because replaceCar and putCore parent to carContainer and
    /// append to the lists created here. The default core starts at local (0, 6), the top of its y
    /// range.
    /// </summary>
    public GameObject startWithCarContainer(GameObject carContainer)
    {
        this.carContainer = carContainer;
        mCharacterDatas = new List<CharacterData>();
        mCharacterGameObjects = new List<GameObject>();
		GameObject ret = replaceCar(defaultCar);
		putCore(CharacterType.CORE1, new Vector2(0, coreDefaultY), 0);
		return ret;
    }

    public GameObject replaceCar(int carType)
    {
        /// delete old car.
        if (car != null)
        {
            // Removes the old car from both lists and destroys it, so the lists never hold two
            // cars.
            deleteCharacter(car);
        }

        // put new car.
        string resFileName = CarType.getResourceFileName(carType);
        GameObject prefab = Resources.Load(resFileName) as GameObject;
        car = (GameObject)Instantiate(prefab);
        car.transform.parent = carContainer.transform;

        UnityEngine.Vector2 localPosition = UnityEngine.Vector2.zero;
        BoxCollider2D collider2D = car.GetComponent<BoxCollider2D>();
        // Raises the car by half its collider height, e.g. a collider 2 units tall gives local y
        // 1.
        localPosition.y = (collider2D.size.y / 2);
        car.transform.localPosition = localPosition;

        mCharacterDatas.Add(new CharacterData(carType, localPosition, 0));
        mCharacterGameObjects.Add(car);

        return car;
    }
    private GameObject putCore(int coreType, Vector2 location, float rotationZ)
    {
        /// delete old core.
        if (core != null)
        {
            deleteCharacter(core);
        }

        // put new core.
        string resFileName = CharacterType.getResourceFileName(coreType);
        GameObject prefab = Resources.Load(resFileName) as GameObject;
        core = (GameObject)Instantiate(prefab);
        core.transform.parent = carContainer.transform;

        Vector2 localPosition = location;
        core.transform.localPosition = location;
        core.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotationZ));

        mCharacterDatas.Add(new CharacterData(coreType, localPosition, rotationZ));
        mCharacterGameObjects.Add(core);

        return core;
    }
    /// <summary>
    /// Takes a world position. A core request always builds CORE1 via putCore, which sets
    /// localPosition, so the point is converted to container space first; other types get the world
    /// position directly.
    /// </summary>
    public GameObject addCharacterFace(int characterType, Vector2 location, float rotationZ)
    {
        GameObject obj = null;
        if (CharacterData.isCore(characterType))
        {
            obj = putCore(CharacterType.CORE1, carContainer.transform.InverseTransformPoint(location), rotationZ);
        }
        else
        {
            string resFileName = CharacterType.getResourceFileName(characterType);
            GameObject prefab = Resources.Load(resFileName) as GameObject;
            obj = (GameObject)Instantiate(prefab);
            obj.transform.parent = carContainer.transform;
            obj.layer = LayerMask.NameToLayer("p1");
            obj.transform.position = location;
            obj.transform.rotation = Quaternion.Euler(0, 0, rotationZ);
        }

        CharacterBasic cb = (CharacterBasic)obj.GetComponent(typeof(CharacterBasic));
        cb.setTag("p1");

        // Bricks and cores end on the Default layer, overriding the p1 layer set above; other
        // characters stay on p1.
        if (CharacterData.isBrick(characterType) || CharacterData.isCore(characterType))
        {
            obj.layer = LayerMask.NameToLayer("Default");
        }
        // Cores were already appended by putCore, so appending them here would give them a second
        // slot.
        if (!CharacterData.isCore(characterType))
        {
            // Only one hero is kept: any hero already tracked is deleted first. The loop runs
            // backwards so each RemoveAt shifts only slots already checked.
            if (CharacterData.isHero(characterType))
            {
                for (int i = mCharacterDatas.Count - 1; i >= 0; i--)
                {
                    if (CharacterData.isHero(mCharacterDatas[i].characterType))
                    {
                        deleteCharacter(mCharacterGameObjects[i]);
                    }
                }
            }
            // The stored position is read back as local, not the world point passed in.
            mCharacterDatas.Add(new CharacterData(characterType, obj.transform.localPosition, rotationZ));
            mCharacterGameObjects.Add(obj);
        }

        setControlOnCharacterFace(obj);

        return obj;
    }


    /// <summary>
    /// Like addCharacterFace, but with a container-local position and without removing an existing
    /// hero first.
    /// </summary>
    public GameObject addCharacterFaceInLocalPosition(int characterType, Vector2 locationLocal, float rotationZ)
    {
        GameObject obj = null;
        if (CharacterData.isCore(characterType))
        {
            obj = putCore(CharacterType.CORE1, locationLocal, rotationZ);
                    }
        else
        {
            string resFileName = CharacterType.getResourceFileName(characterType);
            GameObject prefab = Resources.Load(resFileName) as GameObject;
            obj = (GameObject)Instantiate(prefab);
            obj.transform.parent = carContainer.transform;
            obj.layer = LayerMask.NameToLayer("p1");
            obj.transform.localPosition = locationLocal;
            obj.transform.rotation = Quaternion.Euler(0, 0, rotationZ);
        }

        CharacterBasic cb = (CharacterBasic)obj.GetComponent(typeof(CharacterBasic));
        cb.setTag("p1");

        if (CharacterData.isBrick(characterType) || CharacterData.isCore(characterType))
        {
            obj.layer = LayerMask.NameToLayer("Default");
        }
        if (!CharacterData.isCore(characterType))
        {
            mCharacterDatas.Add(new CharacterData(characterType, obj.transform.localPosition, rotationZ));
            mCharacterGameObjects.Add(obj);
        }

        setControlOnCharacterFace(obj);

        return obj;
    }
    
    /// <summary>
    /// Attaches a copy of the scene object named Character Control as a child and calls init on it;
    /// without that object nothing is attached.
    /// </summary>
    private void setControlOnCharacterFace(GameObject obj)
	{
		GameObject controlPrefab = GameObject.Find("Character Control");
		if(controlPrefab == null){ // is in test case
			return;
		}
		GameObject charControl = (GameObject)Instantiate(controlPrefab);
		charControl.transform.parent = obj.transform;
		CharacterControl control = charControl.GetComponent<CharacterControl>();
		control.init();
	}

    public void setCharacterPosition(GameObject obj, Vector2 location)
    {
        // Converts to local space by subtracting only the container's world position, e.g.
        // container at (10, 0) and location (12, 3) give local (2, 3); container rotation and
        // scale are not applied.
        location.x = location.x - carContainer.transform.position.x;
        location.y = location.y - carContainer.transform.position.y;
        setCharacterLocalPosition(obj, location);
    }

    public void setCharacterLocalPosition(GameObject obj, Vector2 location)
    {
        // obj must be tracked, since both the type lookup and the data update below index by its
        // slot.
        int type = getCharacterTypeFromGameObj(obj);
        if (CharacterData.isCore(type))
        {
            // Example for a core: local (4, 1) is clamped to (2.7, 2.5); a non-core at (4, 0.2)
            // becomes (4, 0.5).
            location.y = Mathf.Max(Mathf.Min(location.y, corePosYUpperBound), corePosYLowerBound);
            location.x = Mathf.Max(Mathf.Min(location.x, corePosXUpperBound), corePosXLowerBound);
        }
        else
        {
            location.y = Mathf.Max(location.y, objPosYLowerBound);
        }
        obj.transform.localPosition = location;

        int index = mCharacterGameObjects.IndexOf(obj);
        mCharacterDatas[index].position = obj.transform.localPosition;
    }

    
    public void setCharacterRotation(GameObject obj, float rotationZ)
    {
        obj.transform.rotation = Quaternion.Euler(0, 0, rotationZ);

        int index = mCharacterGameObjects.IndexOf(obj);
        mCharacterDatas[index].rotationZ = rotationZ;
    }

    public void deleteCharacter(GameObject obj)
    {
        int index = mCharacterGameObjects.IndexOf(obj);
        // An untracked object is still destroyed; Destroy itself takes effect at the end of the
        // frame.
        if (index != -1)
        {
            mCharacterDatas.RemoveAt(index);
            mCharacterGameObjects.RemoveAt(index);
        }
        Destroy(obj);
    }

    /// <summary>
    /// Stops tracking obj but leaves it in the scene; obj must be tracked, as RemoveAt(-1) throws.
    /// </summary>
    public void deleteCharacterWithoutDestroy(GameObject obj)
    {
        int index = mCharacterGameObjects.IndexOf(obj);
        mCharacterDatas.RemoveAt(index);
        mCharacterGameObjects.RemoveAt(index);
    }
    

    /// <summary>
    /// Clears out character data, removes all characters in container.
    /// </summary>
	public void cleanAll()
    {
        // Deleting inside the loop keeps GetChild indices valid because Destroy is deferred to the
        // end of the frame, so the children stay in place while the loop runs.
        for (int i = 0, length = carContainer.transform.childCount; i < length; i++)
        {
            Transform tf = carContainer.transform.GetChild(i);
            deleteCharacter(tf.gameObject);
        }

        replaceCar(defaultCar);
    }

    public int getCharacterTypeFromGameObj(GameObject gameObj)
    {
        int index = mCharacterGameObjects.IndexOf(gameObj);
        return mCharacterDatas[index].characterType;
    }

	private void printCharData(){
        if(mCharacterDatas == null){
			Debug.Log("mCharacterDatas is null.");
			return;
		}
		foreach(CharacterData cData in mCharacterDatas){
			Debug.Log("cData type: " + cData.characterType + " pos: " + cData.position + "  rotation: " + cData.rotationZ);
		}
    }
}
