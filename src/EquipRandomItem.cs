/*
 * On click, equips a random item from the first item database onto the assigned equipment, with a
 * random quality from 0 to 11 and a level within the item's range.
 */
using System.Collections.Generic;
using UnityEngine;
using ItemEntry = System.Collections.Generic.KeyValuePair<int, InvBaseItem>;

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
    public InvEquipment equipment;

    void OnClick()
    {
        if (equipment == null) return;

        List<InvBaseItem> list = InvDatabase.list[0].items;
        // An empty database leaves the equipment unchanged.
        if (list.Count == 0) return;

        int max = 12;
        int random = Random.Range(0, list.Count);
        InvBaseItem item = list[random];

        // The list index, not a database ID, is passed as the item's ID.
        InvGameItem gi = new InvGameItem(random, item);
        gi.quality = (InvGameItem.Quality)Random.Range(0, max);
        gi.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
        equipment.Equip(gi);
    }
}
