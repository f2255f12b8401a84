// Stand-in for the engine UI toolkit's inventory example: item kinds, item instances, databases, equipment and slots.
using System.Collections.Generic;
using UnityEngine;

// A kind of item as a database lists it.
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Boots, _LastDoNotUse }

    // Id within its database (the full id is databaseID << 16 | id16).
    public int id16;
    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
    public string iconName = "";
}

// One item: a kind, a quality and a level.
public class InvGameItem
{
    public enum Quality
    {
        Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary,
        _LastDoNotUse
    }

    readonly int mBaseItemID;
    InvBaseItem mBaseItem;

    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi)
    {
        mBaseItemID = id;
        mBaseItem = bi;
    }

    public int baseItemID
    {
        get { return mBaseItemID; }
    }

    public InvBaseItem baseItem
    {
        get
        {
            if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID);
            return mBaseItem;
        }
    }

    // "Quality Name", e.g. "Sturdy Sword"; null without a kind.
    public string name
    {
        get { return baseItem != null ? quality + " " + baseItem.name : null; }
    }
}

public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> mAll = new List<InvDatabase>();

    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    // The enabled databases on active objects, in the order they were enabled.
    public static InvDatabase[] list
    {
        get
        {
            mAll.RemoveAll(d => d == null);
            return mAll.FindAll(d => d.enabled && d.gameObject.activeInHierarchy).ToArray();
        }
    }

    void OnEnable()
    {
        if (!mAll.Contains(this)) mAll.Add(this);
    }

    void OnDisable()
    {
        mAll.Remove(this);
    }

    void OnDestroy()
    {
        mAll.Remove(this);
    }

    public InvBaseItem GetItem(int id16)
    {
        foreach (InvBaseItem item in items)
        {
            if (item != null && item.id16 == id16) return item;
        }
        return null;
    }

    // id = (databaseID << 16) | id16.
    public static InvBaseItem FindByID(int id)
    {
        int dbID = id >> 16;
        foreach (InvDatabase db in list)
        {
            if (db.databaseID == dbID) return db.GetItem(id & 0xFFFF);
        }
        return null;
    }
}

// What a character wears: one item per slot.
public class InvEquipment : MonoBehaviour
{
    readonly Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    // Puts the item into its kind's slot; returns what was there (or the item itself if it cannot go).
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null) return null;
        if (item.baseItem == null)
        {
            Debug.LogWarning("Can't resolve the item ID of " + item.baseItemID);
            return item;
        }
        return Replace(item.baseItem.slot, item);
    }

    // Puts the item (or nothing) into the slot and returns the previous one; an item of another slot is refused and returned.
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        InvBaseItem baseItem = item != null ? item.baseItem : null;
        if (slot == InvBaseItem.Slot.None || slot == InvBaseItem.Slot._LastDoNotUse)
        {
            if (item != null) Debug.LogWarning("Can't equip \"" + item.name + "\" because it doesn't specify an item slot");
            return item;
        }
        if (baseItem != null && baseItem.slot != slot) return item;
        InvGameItem prev = GetItem(slot);
        if (item != null) mItems[slot] = item;
        else mItems.Remove(slot);
        return prev;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        InvGameItem item;
        return mItems.TryGetValue(slot, out item) ? item : null;
    }
}

// A slot showing one item; a click picks that item up, or swaps it with the one already held.
public abstract class UIItemSlot : MonoBehaviour
{
    public UISprite icon;
    public UILabel label;

    static InvGameItem mDraggedItem;
    InvGameItem mShown;
    bool mShowing;
    string mEmptyText;

    protected abstract InvGameItem observedItem { get; }

    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick()
    {
        if (mDraggedItem != null) mDraggedItem = Replace(mDraggedItem);
        else if (observedItem != null) mDraggedItem = Replace(null);
    }

    void Update()
    {
        InvGameItem item = observedItem;
        if (mShowing && item == mShown) return;
        mShowing = true;
        mShown = item;
        if (label != null)
        {
            if (mEmptyText == null) mEmptyText = label.text;
            label.text = item != null && item.name != null ? item.name : mEmptyText;
        }
        if (icon != null)
        {
            InvBaseItem baseItem = item != null ? item.baseItem : null;
            icon.spriteName = baseItem != null ? baseItem.iconName : null;
            icon.enabled = baseItem != null;
        }
    }
}
