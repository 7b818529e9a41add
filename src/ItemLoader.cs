/*
 * Fills a horizontal shop list with the entries in ZS.itemManager.Items that belong to the chosen
 * store type, cloning the itemInstance template under Canvas. It keeps the last store type so
 * Reload redraws the same tab. Purchases go to ZS.gameData.PurchseItem. A refused purchase plays a
 * sound and opens the IAP panel of the Mainmenu object.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemLoader : MonoBehaviour
{
	
    public RectTransform itemInstance;
	
	
	public Transform Canvas;
	public Text DescriptText;
	


	public AudioClip SoundSelect;
	public AudioClip SoundBuy;
	public AudioClip SoundCantBuy;
	public AudioSource Audio;


	/// <summary>
	/// The store type drawn last. It starts at 0, which matches the list drawn in Start.
	/// </summary>
	private int latestType;
	// Start is called before the first frame update
	void Start()
    {
		DrawItemList(0);
	}

    // Update is called once per frame
    void Update()
    {
        
    }

	public void ChooseStore(int storetype)
	{
		DrawItemList(storetype);
	}

	public void Purchase(ItemData item)
	{
		if(ZS.gameData.PurchseItem(item))
		{
			if(Audio && SoundBuy)
			{
				Audio.PlayOneShot(SoundBuy);	
			}
		}
 		else
 		{
 			if(Audio)
			{
				if(SoundCantBuy)
				{
					Audio.PlayOneShot(SoundCantBuy);
				}
			}

			// The menu is found by object name, so if it is renamed the IAP panel is not opened.
			GameObject go = GameObject.Find("Mainmenu");
			if(go)
			{
				go.GetComponent<GameMenuKit.PanelsManager>().OpenPanelByName("IAP");
			}
 		}
		    
	}

	public void Reload()
	{
		DrawItemList(latestType);
	}


	public void ClearCanvas()
	{
		if(Canvas == null)
		{
			return;
		}
		foreach(Transform item in Canvas.transform)
		{
			Destroy(item.gameObject);
		}
	}

	public void ShowDescripton(ItemData item)
	{
		
		if(Audio && SoundSelect)
		{
			Audio.PlayOneShot(SoundSelect);	
		}

		if(DescriptText)
		{
			DescriptText.text = item.Descript;
		}
	}
	
	public void DrawItemList(int storetype)
	{
		if(Canvas == null || itemInstance == null || ZS.itemManager == null)
		{
			return;
		}
		if(ZS.gameData != null)
		{	
			// Runs only when ZS.gameData exists. Without it the old entries stay and only
			// latestType changes.
			ClearCanvas();	
			int drawn = 0;	
			for(int i=0;i<ZS.itemManager.Items.Length;i++)
			{
				if(ZS.itemManager.Items[i].StoreType == storetype)
				{
					// Items with Require 1 stay hidden until ZS.itemManager.CheckAllUpgrade
					// returns true.
					if(ZS.itemManager.Items[i].Require == 1 && ZS.itemManager.CheckAllUpgrade() == false)
					{
						continue;
					}
					
					//--- If the item require an other => check it---//
					bool draw = true;
					// Require is a 1-based index of a prerequisite in Items, and 0 means none. For
					// example, Require 3 hides this item until Items[2] is purchased.
					if(ZS.itemManager.Items[i].Require != 0 && ZS.itemManager.Items[ZS.itemManager.Items[i].Require - 1].isPurchased == false)
					{

						draw = false;
					}
					
					//--- Check Draw ---//
					if(draw)
					{
				
						GameObject newitem = GameObject.Instantiate(itemInstance.gameObject,Vector3.zero,Quaternion.identity);
						newitem.transform.SetParent(Canvas.transform);
						ItemInstance inst = newitem.GetComponent<ItemInstance>();
						if(inst)
						{
							inst.Icon.sprite = ZS.itemManager.Items[i].itemImage;
							inst.Item = ZS.itemManager.Items[i];
							inst.Loader = this;
							
						}
						RectTransform rectTrans = newitem.GetComponent<RectTransform>();
						if(rectTrans)
						{
							
							rectTrans.anchoredPosition = new Vector2((itemInstance.sizeDelta.x + 5) *drawn ,0);
							rectTrans.anchoredPosition3D = new Vector3(rectTrans.anchoredPosition3D.x,rectTrans.anchoredPosition3D.y,0);
							rectTrans.localScale = itemInstance.gameObject.transform.localScale;
							
						}
						// drawn counts only the shown entries, so skipped items leave no gaps.
						drawn++;
					}
				}
			}

			RectTransform canvasRectTrasnform = Canvas.gameObject.GetComponent<RectTransform>();
			canvasRectTrasnform.anchoredPosition = new Vector2(0,0);
				// The width fits all shown entries, so 4 entries of width 80 give 340, and no
				// entries give 0.
				canvasRectTrasnform.sizeDelta = new Vector2((itemInstance.sizeDelta.x + 5) * (drawn ),canvasRectTrasnform.sizeDelta.y);
		}

		latestType = storetype;

	}

	
}
