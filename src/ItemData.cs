/*
 * Serializable, inspector-editable record of one store item: its identity, price and price growth,
 * purchase and use flags, and an upgrade value range with its step. GameData.PurchseItem hands it
 * on to the item manager.
 */
using UnityEngine;

[System.Serializable]
public class ItemData
{
	public string Name;
    public string ID;
    public int Require;
    public Sprite itemImage;
    public string OptionTag;
	public int Price;
    public int PriceAdd;
    public bool isPurchased;
    public bool DefaultUse;
    public bool isUsed;
    public bool isUseAble;
    public ItemType Type;
    [TextArea]
    public string OptionText;
    [TextArea]
	public string Descript;
    public float UpgradeValue;
    public float UpgradeValueMax;
    public float UpgradeAdd;
    public float PriceMult;
    public int StoreType;
}
