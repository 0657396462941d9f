/*
 * Links all spark men under one parent into a shared laser net. When started, each one looks for a
 * sibling with the shared name: if one exists it shares that sibling's list and net name,
 * otherwise it creates both. It then renames itself. On its first Update it finds or spawns the
 * net by that name and hands it the list. When disabled it leaves the list and destroys the net
 * once the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class SparkMan : CharacterBasic {
    public const string sparkManName="spark man";
    public string sparkManLineNetName= "line_net ";
    public GameObject linesNetGameObjectRef;
    public List<GameObject> sparkMans;
    
    private SparkLaserNet linesNet;
    private bool linesNetGotten=false;
    private bool started=false;

    protected override void Awaked()
    {
    }

    protected override void Started()
    {
        Transform others=this.transform.parent;
        Transform otherSparkMan=others.Find(sparkManName);
        this.gameObject.name=sparkManName;

        if(otherSparkMan==null){
            this.sparkMans=new List<GameObject>();
            // The tag plus a random number makes the net's name distinct per group, for example
            // line_net p1 followed by digits.
            this.sparkManLineNetName+=this.tag+Random.Range(0,99999999);
        }else{
            SparkMan sm=otherSparkMan.GetComponent<SparkMan>();
            this.sparkMans=sm.sparkMans;
            this.sparkManLineNetName=sm.sparkManLineNetName;
        }
        this.sparkMans.Add(this.gameObject);
        this.started=true;
    }

    protected virtual void FixedUpdated()
    {
    }

    private void Update()
    {
        // The net is built once per spark man, on its first Update after Started, so each new
        // member reforms the net with the list as it stands then.
        if(linesNetGotten==false&&this.started==true)
        {
            this.getLinesNetFromCar();
            this.linesNetGotten=true;
            this.makeLines();
        }
    }//Update Method.

    void OnDisable()
    {
        this.sparkMans.Remove(this.gameObject);
        if(this.sparkMans.Count==0 && this.linesNet!=null){
            DestroyObject(this.linesNet.gameObject);
            this.linesNet=null;
        }
    }


    #region calling the method of the lines
    private void getLinesNetFromCar()
    {
        GameObject linesNetObject=GameObject.Find(this.sparkManLineNetName);
        if(linesNetObject!=null){
            this.linesNet=linesNetObject.GetComponent<SparkLaserNet>();
        }else{
            GameObject linesNetGameObjectNew=(GameObject)GameObject.Instantiate(this.linesNetGameObjectRef);
            linesNetGameObjectNew.name=this.sparkManLineNetName;
            this.linesNet=linesNetGameObjectNew.GetComponent<SparkLaserNet>();
            this.linesNet.setPlayerSide(this.tag=="p1");
            this.linesNet.tag="bullet";
        }
    }

    private void makeLines()
    {
        List<Vector3> wayPoints=new List<Vector3>();
        foreach(GameObject go in this.sparkMans){
            wayPoints.Add(go.transform.position);
        }
        // The net receives the shared list object itself, so later additions and removals show in
        // it. It is drawn one sorting order below this spark man.
        this.linesNet.points=this.sparkMans;
        this.linesNet.reformLineNet(
            this.renderer.sortingLayerName,
            this.renderer.sortingOrder-1
        );
    }
    #endregion
}
