/*
 * Holds shop item balance data indexed by item name. When names repeat, the first item added is
 * kept and later ones are ignored. GetItem returns null for unknown names instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopBalance
{
	public Dictionary<string,ShopItemBalance> items;

	public ShopBalance(ShopItemBalance[] itemsList)
	{
		this.items = new Dictionary<string, ShopItemBalance>();
		for (int i = 0; i < itemsList.Length; i++) 
		{
			this.AddItem (itemsList[i]);		
		}
	}

	public void AddItem(ShopItemBalance item)
	{
		if (!this.items.ContainsKey (item.name))
			this.items.Add (item.name, item);
	}

	public ShopItemBalance GetItem(string name)
	{
		if (this.items.ContainsKey (name))
			return this.items [name];
		return null;
	}
}
