// Stands in for the inventory classes of NGUI's examples (item databases, items, equipment, item slots).
using System.Collections.Generic;
using UnityEngine;

// An item kind as a database lists it: which slot it goes in and the levels it comes in.
[System.Serializable]
public class InvBaseItem {
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

	public int id;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

// A list of item kinds in the scene; every database that has woken up is in InvDatabase.list.
public class InvDatabase : MonoBehaviour {
	static List<InvDatabase> mAll = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	void Awake(){
		mAll.Add(this);
	}

	// The databases still alive, in the order they woke.
	public static InvDatabase[] list {
		get {
			mAll.RemoveAll(delegate(InvDatabase d){ return d == null; });
			return mAll.ToArray();
		}
	}

	// The item kind with this id in any database, or null.
	public static InvBaseItem FindByID(int id){
		foreach (InvDatabase db in list){
			foreach (InvBaseItem bi in db.items){
				if (bi != null && bi.id == id) return bi;
			}
		}
		return null;
	}
}

// One item that exists: the kind it is made from, its quality and its level.
[System.Serializable]
public class InvGameItem {
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	InvBaseItem mBaseItem;

	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi){
		mBaseItem = bi;
	}

	public InvBaseItem baseItem { get { return mBaseItem; } }
}

// What a character wears: one item per slot.
public class InvEquipment : MonoBehaviour {
	InvGameItem[] mItems = new InvGameItem[System.Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

	// Puts the item in its kind's slot; false if it has no slot.
	public bool Equip(InvGameItem item){
		if (item == null || item.baseItem == null || item.baseItem.slot == InvBaseItem.Slot.None) return false;
		Replace(item.baseItem.slot, item);
		return true;
	}

	// Puts item (or nothing, for null) in slot and gives back what was there. An item made for
	// another slot is not taken: it is handed back and the slot is left as it was.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item){
		if (slot == InvBaseItem.Slot.None) return item;
		if (item != null && (item.baseItem == null || item.baseItem.slot != slot)) return item;
		InvGameItem prev = mItems[(int)slot];
		mItems[(int)slot] = item;
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot){
		return mItems[(int)slot];
	}
}

// A slot on screen that shows an item; a tap swaps its item with the one held (picked up by an
// earlier tap), through Replace.
public abstract class UIItemSlot : MonoBehaviour {
	static InvGameItem mHeld;

	// The item the slot shows.
	protected abstract InvGameItem observedItem { get; }

	// Puts item in the slot and returns what it gives back.
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick(){
		if (mHeld == null && observedItem == null) return;
		mHeld = Replace(mHeld);
	}
}
