/*
 * Shows an egg sprite chosen by type and, on request, plays a shake, shows a crack and reports
 * back through a delegate. Setting eggType swaps the sprite at once. shakeAndCrack runs a
 * coroutine that enables the Animator, waits 2 s, activates the crack object, waits 2.5 s more and
 * then invokes eggCrackDelegate if one is set.
 */
using UnityEngine;
using System.Collections;

public class Egg : MonoBehaviour {

    public const int EGG_TYPE_NORMAL = 0;
    public const int EGG_TYPE_SIVLER = 1;
    public const int EGG_TYPE_GOLD = 2;

    private int mEggType;

    public Sprite eggNormal;
    public Sprite eggSilver;
    public Sprite eggGold;

    public GameObject crack;

    public EggCrackedDelegate eggCrackDelegate;

    public int eggType
    {
        set
        {
            mEggType = value;
            // The sprite follows the type on every assignment. A value other than 0, 1 or 2 leaves
            // the current sprite unchanged.
            this.setEggSprite();
        }
        get
        {
            return mEggType;
        }
    }//属性模仿一下Objc

    /// <summary>
    /// shaked the egg and the crack of it.
    /// 抖动蛋蛋，然后裂开。
    /// </summary>
    public void shakeAndCrack()
    {
        this.StartCoroutine(this.shakeCrack());
    }//shakeAndCrack

    //shake and crack method.
    private IEnumerator shakeCrack()
    {
        this.GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(2f);
        this.crack.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        //delegate
        if (this.eggCrackDelegate != null)
        {
            this.eggCrackDelegate.Invoke();
        }
    }//shakeCrack Coroutine.

    private void setEggSprite()
    {
        switch (this.mEggType)
        {
            case EGG_TYPE_NORMAL:
                this.GetComponent<SpriteRenderer>().sprite = this.eggNormal;
                break;
            case EGG_TYPE_SIVLER:
                this.GetComponent<SpriteRenderer>().sprite = this.eggSilver;
                break;
            case EGG_TYPE_GOLD:
                this.GetComponent<SpriteRenderer>().sprite = this.eggGold;
                break;
        }
    }//setEggSprite Method.

}
