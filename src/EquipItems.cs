/*
 * On start, equips each listed item ID on this object's InvEquipment, adding that component if
 * absent, with a random quality and level. The component then removes itself.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
    {
        // With no IDs nothing is equipped, but the component still destroys itself below.
        if (itemIDs != null && itemIDs.Length > 0)
        {
            InvEquipment e = GetComponent<InvEquipment>();
            if (e == null) e = gameObject.AddComponent<InvEquipment>();

            // Quality is drawn from 0 to 11, because Random.Range with int arguments excludes the
            // upper bound.
            int max = 12;

            for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
            {
                int id = itemIDs[i];
                InvBaseItem bi = InvDatabase.FindByID(id);

                if (bi != null)
                {
                    InvGameItem item = new InvGameItem(id, bi);
                    item.quality = (InvGameItem.Quality)Random.Range(0, max);
                    item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
                    e.Equip(item);
                }
                else Debug.LogWarning("Can't resolve the item ID of " + id);
            }
        }

        // No need for this script anymore
        Destroy(this);
    }
}
