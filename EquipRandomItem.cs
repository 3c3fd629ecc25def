/*
 * On click, picks a random item from the first database's item list, gives it one of twelve
 * quality values and a level within the item's range, and equips it on the assigned equipment.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This useful script demonstrates how to add random items via code.
/// </summary>
 
[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick()
	{
		if (equipment == null) return;
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;
		int qualityCount = 12;

		// The list index is also passed as the item ID to InvGameItem.
		int id = Random.Range(0, items.Count);
		InvBaseItem bi = items[id];
		InvGameItem item = new InvGameItem(id, bi);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
		equipment.Equip(item);
	}
}
