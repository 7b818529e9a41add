/*
 * Keeps the shop's item list and turns purchases into money, upgrade and equip changes that
 * persist between sessions. Awake numbers the items and restores their saved flags, upgrade levels
 * and price surcharges from PlayerPrefs. PurchseItem and ToggleUse change the ItemData entries,
 * and SetupItem pushes them into ZS.gameData through ApplyItem. Every saved list is matched to
 * Items by position, so reordering or inserting array entries moves saved state onto other items.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    /// <summary>
    /// Items are matched by reference and saved by array position.
    /// </summary>
    public ItemData[] Items;

    void Awake()
    {
        ZS.itemManager = this;

        for (int i = 0; i < Items.Length; i++)
        {
            // The ID is the array index as text, so the third item gets "2".
            Items[i].ID = i.ToString();
        }

        // Loading here puts the saved flags in place before this component's Start checks the
        // upgrade levels.
        LoadItem();
    }

    void OnDestroy()
    {
        if (ZS.itemManager)
        {
            ZS.itemManager = null;
        }
    }

    void Start()
    {
        ZS.social.VersionCheck();
        // Runs the upgrade unlocks again against the levels just loaded.
        CheckAllUpgrade();
    }

    /// <summary>
    /// Returns true only when ZS.gameData exists, the item is in Items by reference and the
    /// decrypted balance covers Price + PriceAdd; otherwise nothing changes.
    /// </summary>
    public bool PurchseItem(ItemData item)
    {
        if (ZS.gameData == null)
            return false;

        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i] == item)
            {
                int cost = Items[i].Price + Items[i].PriceAdd;
                // The balance is re-read from its encrypted copy, and a value that fails to parse
                // counts as 0, so the purchase is refused.
                ZS.gameData.Money = 0; int.TryParse(ZS.gameData.aes.Decrypt(ZS.gameData.MoneyEncrypt), out ZS.gameData.Money);

                if (ZS.gameData.Money >= cost)
                {
                    // A type outside these cases still pays and runs the steps below, but no flag
                    // or level changes.
                    switch (Items[i].Type)
                    {
                        case ItemType.GunEquip:
                            Items[i].isPurchased = true;

                            if (ZS.gameData.ActionText) ZS.gameData.ActionText.AddActionText("You have " + Items[i].Name);

                            break;

                        case ItemType.Item:
                            Items[i].isPurchased = true;

                            if (ZS.gameData.ActionText) ZS.gameData.ActionText.AddActionText("You have " + Items[i].Name);
                            break;

                        case ItemType.Upgrade:
                            Items[i].isPurchased = true;
                            Items[i].UpgradeValue += Items[i].UpgradeAdd;

                            if (Items[i].UpgradeValue >= Items[i].UpgradeValueMax)
                            {
                                ZS.archivement.GetUnlocking("ar25");
                            }

                            // The surcharge grows by a fixed truncated step of Price * PriceMult:
                            // Price 100 and PriceMult 0.5 give costs of 100, 150, then 200.
                            Items[i].PriceAdd += (int)(Items[i].Price * Items[i].PriceMult);

                            if (ZS.gameData.ActionText) ZS.gameData.ActionText.AddActionText(Items[i].Name + " Upgraded + 1");
                            break;
                    }

                    // For a gun this also unequips every other gun.
                    if (Items[i].isUseAble)
                    {
                        ToggleUse(Items[i], true);
                    }

                    SetupItem();
                    SaveItem();

                    // Effects are applied and item state saved before the money is taken; the new
                    // balance is saved by SaveMoney at the end.
                    ZS.gameData.Money -= cost;
                    ZS.gameData.MoneyEncrypt = ZS.gameData.aes.Encrypt(ZS.gameData.Money.ToString());
                    // Experience comes from the base Price, not the cost including the surcharge.
                    ZS.gameData.ApplyEXP(Items[i].Price);

                    CheckAllUpgrade();

                    ZS.archivement.SaveArchivement();
                    ZS.gameData.SaveMoney();
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Writes four comma-separated lists with one entry per item and a trailing comma; with three
    /// items where only the first and last are bought, the flags give "1,0,1,".
    /// </summary>
    public void SaveItem()
    {
        string str0 = string.Empty;
        string str1 = string.Empty;
        string str2 = string.Empty;
        string str3 = string.Empty;
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i].isPurchased)
            {
                str0 = str0 + "1,";
            }
            else
            {
                str0 = str0 + "0,";
            }

            if (Items[i].isUsed)
            {
                str1 = str1 + "1,";
            }
            else
            {
                str1 = str1 + "0,";
            }

            // The invariant culture keeps a decimal point, which a comma-decimal locale would turn
            // into an extra split point.
            str2 = str2 + Items[i].UpgradeValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            str3 = str3 + Items[i].PriceAdd + ",";
        }

        PlayerPrefs.SetString("Items", str0);
        PlayerPrefs.SetString("ItemsUse", str1);
        PlayerPrefs.SetString("ItemsUpgrade", str2);
        PlayerPrefs.SetString("ItemsPriceAdd", str3);
        Debug.Log("Save item");
    }

    /// <summary>
    /// Only the length of the purchased list is checked; items past it keep their inspector values.
    /// </summary>
    public void LoadItem()
    {
        string[] listPurchesed = PlayerPrefs.GetString("Items").Split(',');
        string[] listItemUse = PlayerPrefs.GetString("ItemsUse").Split(',');

        string[] listUpgradeValue = PlayerPrefs.GetString("ItemsUpgrade").Split(',');
        string[] listPriceAdd = PlayerPrefs.GetString("ItemsPriceAdd").Split(',');
        for (int i = 0; i < Items.Length; i++)
        {
            if (listPurchesed.Length > i)
            {
                // A saved 0 never clears the flag, so loading can only add purchases.
                if (listPurchesed[i] == "1")
                {
                    Items[i].isPurchased = true;
                }

                if (listItemUse[i] == "1")
                {
                    Items[i].isUsed = true;
                }
                else
                {
                    Items[i].isUsed = false;
                }

                // TryParse writes 0 on failure, so an unreadable entry resets the level or
                // surcharge to 0.
                float.TryParse(listUpgradeValue[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Items[i].UpgradeValue);
                int.TryParse(listPriceAdd[i], out Items[i].PriceAdd);
            }
        }

        // If no usable gun is equipped after loading, the first gun marked DefaultUse is equipped;
        // ToggleUse then also applies and saves.
        bool defaultUse = false;
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i].Type == ItemType.GunEquip && Items[i].isUseAble)
            {
                if (Items[i].isUsed)
                {
                    defaultUse = true;
                }
            }
        }
        if (defaultUse == false)
        {
            for(int i = 0; i < Items.Length; i++)
            {
                if(Items[i].Type == ItemType.GunEquip && Items[i].DefaultUse == true)
                {
                    ToggleUse(Items[i], true);
                    break;
                }
            }
        }

        Debug.Log("Load item");
    }

    /// <summary>
    /// Copies one item into the ZS.gameData setting named by OptionTag: most tags take
    /// UpgradeValue, two take isUsed and three set GunIndex to 0, 1 or 2; an unknown tag does
    /// nothing.
    /// </summary>
    public void ApplyItem(ItemData itam)
    {
        Debug.Log("Apply " + itam.OptionTag);

        switch (itam.OptionTag)
        {
            case "sc1":
                ZS.gameData.ScopeLevel = itam.UpgradeValue;
                break;

            case "sil":
                ZS.gameData.Silencer = itam.isUsed;
                break;

            case "stb":
                ZS.gameData.Stabilizer = itam.UpgradeValue;
                break;

            case "amp":
                ZS.gameData.DamageMult = itam.UpgradeValue;
                break;

            case "lsr":
                ZS.gameData.LaserPoint = itam.isUsed;
                break;

            case "sqe1":
                ZS.gameData.SqurdExpert = itam.UpgradeValue;
                break;

            case "lst1":
                ZS.gameData.BunkerLevel = itam.UpgradeValue;
                break;

            case "clp":
                ZS.gameData.ClipsizeMult = itam.UpgradeValue;
                break;

            case "spr":
                ZS.gameData.SpecialRoundRad = itam.UpgradeValue;
                break;

            case "gbs":
                ZS.gameData.GoldBonusRate = itam.UpgradeValue;
                break;

            case "sbs":
                ZS.gameData.ScoreBonusRate = itam.UpgradeValue;
                break;

            case "rec":
                ZS.gameData.RecoilReduce = itam.UpgradeValue;
                break;

            case "bxp":
                ZS.gameData.BarrelExplose = itam.UpgradeValue;
                break;

            case "cod":
                ZS.gameData.CooldownReduce = itam.UpgradeValue;
                break;

            case "hob":
                ZS.gameData.Holdbreathtime = itam.UpgradeValue;
                break;

            case "m24":
                ZS.gameData.GunIndex = 0;
                break;

            case "bartt":
                ZS.gameData.GunIndex = 1;
                break;

            case "drav":
                ZS.gameData.GunIndex = 2;
                break;
        }
    }

    /// <summary>
    /// Only purchased items apply: guns only while equipped, also setting GunImage, and other items
    /// whatever their isUsed, so switching a toggle item off writes false into its setting.
    /// </summary>
    public void SetupItem()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i].isPurchased)
            {
                if (Items[i].Type == ItemType.GunEquip)
                {
                    if (Items[i].isUsed)
                    {
                        ZS.gameData.GunImage = Items[i].itemImage;
                        Debug.Log("Equip " + Items[i].Name);
                        ApplyItem(Items[i]);
                    }
                }
                else
                {
                    Debug.Log("Use " + Items[i].Name);
                    ApplyItem(Items[i]);
                }
            }
        }

        Debug.Log("Setup!");
    }

    /// <summary>
    /// Guns are exclusive: every other gun is unequipped, and the target is equipped only when use
    /// is true, so passing false unequips the others but leaves the target unchanged. Other items
    /// take the given flag. The result is always applied and saved.
    /// </summary>
    public void ToggleUse(ItemData item, bool use)
    {
        if (item.Type == ItemType.GunEquip)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                if (Items[i].Type == ItemType.GunEquip)
                {
                    if (Items[i] == item)
                    {
                        if (!Items[i].isUsed && use)
                        {
                            Items[i].isUsed = true;
                        }
                    }
                    else
                    {
                        Items[i].isUsed = false;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < Items.Length; i++)
            {
                if (Items[i] == item)
                {
                    Items[i].isUsed = use;
                }
            }
        }

        SetupItem();
        SaveItem();
    }

    /// <summary>
    /// Returns false for an item that is not in Items.
    /// </summary>
    public bool GetToggleUse(ItemData item)
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i] == item)
            {
                return Items[i].isUsed;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks Upgrade items whose Require is not 1 and stops at the first below UpgradeValueMax
    /// with false; each maxed item met before it unlocks "ar25". If none falls short, even when no
    /// such item exists, "ar26" unlocks and true is returned.
    /// </summary>
    public bool CheckAllUpgrade()
    {
        bool All = true;
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i].Type == ItemType.Upgrade && Items[i].Require != 1)
            {
                if (Items[i].UpgradeValue < Items[i].UpgradeValueMax)
                {
                    All = false;
                    break;
                }

                ZS.archivement.GetUnlocking("ar25");
            }
        }

        if(All)
        {
            ZS.archivement.GetUnlocking("ar26");
        }

        return All;
    }
}
