/*
 * Finds its energy, gem, gold and mass child bars once in Awake, then reads or writes each bar's
 * "text" child. The getters parse those texts back, so they need the format that the matching
 * setter writes.
 */
using UnityEngine;

public class UITopBarController : MonoBehaviour {
	private Transform topBar;
	private Transform energyBar;
	private Transform gemBar;
	private Transform goldBar;
	//mass bar
	private Transform massBar;
	
	public UITopBarController() 
	{
	}
	
	void Awake() 
	{
		this.topBar = this.transform;
		
		if (this.topBar == null)
		{
			Debug.Log("TopBar is not found in Scene");
		}
		
		// Children are found by name; a missing one leaves its field null, and calls that use it
		// will then throw.
		this.energyBar = this.topBar.Find("energy_bar");
		this.gemBar = this.topBar.Find("gem_bar");
		this.goldBar = this.topBar.Find("gold_bar");
		//initialize massbar
		this.massBar = this.topBar.Find("mass_bar");
	}
	
	public void showTopBar(bool show)
	{
		this.topBar.gameObject.SetActive(show);
	}
	
	public void showEnergyBar(bool show)
	{
		this.energyBar.gameObject.SetActive(show);
	}
	//showmass
	public void showMassBar(bool show)
	{
		this.massBar.gameObject.SetActive(show);
	}
	
	public void setEnergy(int value, int total)
	{
		// Written as value/total, e.g. "7/10"; getEnergyValue and getEnergyTotal split it at the
		// slash.
		string text = value + "/" + total;
		this.energyBar.Find("text").guiText.text = text;
	}
	//setmass
	public void setMass(int value, int total)
	{
		string text = value + "/" + total;
		this.massBar.Find("text").guiText.text = text;
	}
	
	public void setGem(int value)
	{
		this.gemBar.Find("text").guiText.text = value.ToString();
	}
	
	public void setGold(int value)
	{
		this.goldBar.Find("text").guiText.text = value.ToString();
	}
	
	public int getEnergyValue()
	{
		string text = this.energyBar.Find("text").guiText.text;
		int index = text.IndexOf('/');
		// Takes the text before the first slash, so "7/10" gives 7.
		string sub1 = text.Substring(0, index);
		int value = int.Parse(sub1);
		return value;
	}
	
	public int getEnergyTotal()
	{
		string text = this.energyBar.Find("text").guiText.text;
		int index = text.IndexOf('/');
		// Takes the text after the first slash, so "7/10" gives 10.
		string sub2 = text.Substring(index+1, text.Length - (index+1));
		int total = int.Parse(sub2);
		return total;
	}
	//get mass value
	public int getMassValue()
	{
		string text = this.massBar.Find("text").guiText.text;
		int index = text.IndexOf('/');
		string sub1 = text.Substring(0, index);
		int value = int.Parse(sub1);
		return value;
	}
	//get mass total
	public int getMassTotal()
	{
		string text = this.massBar.Find("text").guiText.text;
		int index = text.IndexOf('/');
		string sub2 = text.Substring(index+1, text.Length - (index+1));
		int total = int.Parse(sub2);
		return total;
	}

	public int getGem()
	{
		string text = this.gemBar.Find("text").guiText.text;
		// int.Parse throws unless the text is a plain integer, as setGem writes it.
		return int.Parse(text);
	}
	
	public int getGold()
	{
		string text = this.goldBar.Find("text").guiText.text;
		return int.Parse(text);
	}
}
