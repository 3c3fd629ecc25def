using UnityEngine;

/// <summary>
/// Attaching this script to an object will equip it with an array of items when the scene begins.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// Array of IDs for the items to populate by default.
	/// </summary>

	public int[] itemIDs;

	void Start ()
	{
		// The component removes itself at the end, so it runs once even with no IDs. InvEquipment
		// is added if the object lacks it.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			int qualityCount = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem db = InvDatabase.FindByID(id);

				if (db != null)
				{
					InvGameItem item = new InvGameItem(id, db);
					// The int overload gives 0 to 11, so Quality needs at least 12 values.
					item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
					item.itemLevel = NGUITools.RandomRange(db.minItemLevel, db.maxItemLevel);

					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}

		Destroy(this);
	}
}
