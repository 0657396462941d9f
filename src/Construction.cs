using UnityEngine;

//为每种construction声明其所包含的物品及其数量
//每种physical component按照自然顺序声明在一个数组中
public class Construction {
	
	public string constructionName;
	public CharacterSimpleData[] items;
	
	/// <summary>
	/// Neither constructor sets id, so it stays 0 unless assigned afterwards.
	/// </summary>
	public int id;
	
	public Construction(string constructionName, 
		CharacterSimpleData[] charSimpleData) {
		this.constructionName = constructionName;
		// The array is stored by reference, not copied. Later changes to the caller's array show
		// up here.
		this.items = charSimpleData;
	}//end Construction
	
	public Construction() {}//end Construction
}//end class Construction
