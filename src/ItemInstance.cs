/*
 * One shop or upgrade entry for an ItemData, cloned and filled in by ItemLoader. Every frame
 * LateUpdate reads Item again and, by item type, decides which labels, buy button, toggle,
 * progress bar and max-level markers are visible. ShowDes, Purchase and SetUse send the item back
 * to the loader or to ZS.itemManager.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemInstance : MonoBehaviour
{
	public Image Icon;
	public Text MoneyText;
	public Text NameText;
	public Button PurchaseButton;
	public ItemData Item;
	public ItemLoader Loader;
	public Toggle Tog;


	//---- For upgrade----//
	public ValueBar LevelProgress;
	public Text NameText2;
	public Text UpgradeDes;
	public Image MaxUpgrademage;
	public Image Star;
	// Start is called before the first frame update
	void Start()
	{
		// Only usable items take their starting toggle state from ZS.itemManager.
		if(Tog && Item != null && Item.isUseAble)
		{
			Tog.isOn = ZS.itemManager.GetToggleUse(Item);
		}
		
	}

	public void RefreshOption()
	{
		if(Item != null)
		{
			Tog.isOn = Item.isUsed; 
		}
	}
	// Update is called once per frame
	void LateUpdate()
	{

		if(Item == null)
		{
			return;
		}
		switch(Item.Type)
		{
			case ItemType.GunEquip:
				if(MoneyText)
				{
					// The shown price is the base price plus the added amount, formatted as
					// currency with no decimals.
					MoneyText.text =  (Item.Price+Item.PriceAdd).ToString("C0");
				}
				if(NameText)
				{
					NameText.gameObject.SetActive(true);
					NameText.text = Item.Name;
				}
				if(NameText2)
				{
					NameText2.gameObject.SetActive(false);
				}

				if(PurchaseButton)
				{
					// The buy button shows only until the item is bought.
					PurchaseButton.gameObject.SetActive(!Item.isPurchased);
				}

				if(UpgradeDes)
				{
					UpgradeDes.gameObject.SetActive(false);
				}

				if(Tog)
				{
					if(Item.isUseAble)
					{
						// For usable gear the toggle appears once the item is bought. Items that
						// are not usable never show it.
						Tog.gameObject.SetActive(Item.isPurchased);
					}
					else
					{
						Tog.gameObject.SetActive(false);
					}
				}

				if(LevelProgress)
				{
					LevelProgress.gameObject.SetActive(false);
				}

				if(MaxUpgrademage)
				{
					MaxUpgrademage.gameObject.SetActive(false);
				}

				if(Star)
				{
					Star.gameObject.SetActive(false);
				}

				// Puts the toggle back in line with Item.isUsed whenever the two differ, so
				// changes made outside this entry appear here.
				if(Tog && Tog.isOn != Item.isUsed)
				{
					Tog.isOn = Item.isUsed; 
				}
			break;

			// Same layout as GunEquip, except that the toggle is not synced with Item.isUsed.
			case ItemType.Item:
				if(MoneyText)
				{
					MoneyText.text = (Item.Price+Item.PriceAdd).ToString("C0");
				}
				if(NameText)
				{
					NameText.gameObject.SetActive(true);
					NameText.text = Item.Name;
				}
				if(NameText2)
				{
					NameText2.gameObject.SetActive(false);
				}

				if(PurchaseButton)
				{
					PurchaseButton.gameObject.SetActive(!Item.isPurchased);
				}

				if(UpgradeDes)
				{
					UpgradeDes.gameObject.SetActive(false);
				}

				if(Tog)
				{
					if(Item.isUseAble)
					{
						Tog.gameObject.SetActive(Item.isPurchased);
					}
					else
					{
						Tog.gameObject.SetActive(false);
					}
				}

				if(LevelProgress)
				{
					LevelProgress.gameObject.SetActive(false);
				}

				if(MaxUpgrademage)
				{
					MaxUpgrademage.gameObject.SetActive(false);
				}

				if(Star)
				{
					Star.gameObject.SetActive(false);
				}
			break;

			//-- Upgrade --//
			case ItemType.Upgrade:
				if(MoneyText)
				{
					MoneyText.text = (Item.Price+Item.PriceAdd).ToString("C0");
				}
				// A positive UpgradeAdd switches to the upgrade layout: the second name label, a
				// progress bar and a percentage line.
				if(Item.UpgradeAdd > 0)
				{
					if(NameText)
					{
						NameText.gameObject.SetActive(false);
					}
					if(NameText2)
					{
						NameText2.gameObject.SetActive(true);
						NameText2.text = Item.Name;
					}

					if(LevelProgress)
					{
						LevelProgress.gameObject.SetActive(true);
						LevelProgress.Value = Item.UpgradeValue;
						LevelProgress.ValueMax = Item.UpgradeValueMax;
					}

					if(UpgradeDes)
					{
						UpgradeDes.gameObject.SetActive(true);
						// UpgradeValue is shown as a percentage. The int cast truncates, so 0.257
						// gives OptionText followed by " 25%".
						UpgradeDes.text = Item.OptionText +" "+ ((int)(Item.UpgradeValue*100)).ToString() + "%";
					}
				}
				else
				{
					if(NameText)
					{
						NameText.gameObject.SetActive(true);
						NameText.text = Item.Name;
					}
					if(NameText2)
					{
						NameText2.gameObject.SetActive(false);
					}

					if(LevelProgress)
					{
						LevelProgress.gameObject.SetActive(false);
					}

					if(UpgradeDes)
					{
						UpgradeDes.gameObject.SetActive(false);
					}
				}

				
				
				

				if(Tog)
				{
					
						Tog.gameObject.SetActive(false);
					
				}

				// At or above the maximum, the max marker and star replace the bar and the buy
				// button is hidden. This runs after the branch above, so it overrides any bar
				// shown there.
				if(Item.UpgradeValue >= Item.UpgradeValueMax)
				{
					if(MaxUpgrademage)
					{
						MaxUpgrademage.gameObject.SetActive(true);
					}

					if(LevelProgress)
					{
						LevelProgress.gameObject.SetActive(false);
					}
					
					if(Star)
					{
						Star.gameObject.SetActive(true);
					}

					if(PurchaseButton)
					{
						PurchaseButton.gameObject.SetActive(false);
					}
				}
				else
				{
					if(PurchaseButton)
					{
						PurchaseButton.gameObject.SetActive(true);
					}

					

					if(MaxUpgrademage)
					{
						MaxUpgrademage.gameObject.SetActive(false);
					}
					
					if(Star)
					{
						Star.gameObject.SetActive(false);
					}
				}
			break;
		}
		
	}

	public void ShowDes()
	{
		if(Loader)
		{
			Loader.ShowDescripton(Item);
		}
		
	}

	public void SetUse(Toggle tog)
	{
		
		// Passes on only real changes, so a toggle that already matches Item.isUsed does nothing.
		if(tog.isOn != Item.isUsed)
		{
			ZS.itemManager.ToggleUse(Item,tog.isOn);
		}
		
	}

	public void Purchase()
	{
		if(Loader)
		{
			Loader.Purchase(Item);
		}
		
	    
	}
}
