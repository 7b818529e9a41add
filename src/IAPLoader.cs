/*
 * Builds a horizontal row of shop entries, one per element of ZS.iap.IAPs, by cloning the
 * itemInstance template under Canvas, and handles buy and select requests from those entries.
 * DrawItemList runs at Start and on Reload and clears the earlier clones first. Purchase passes
 * the product ID to ZS.iap.Buy and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;
public class IAPLoader : MonoBehaviour
{
	
    public RectTransform itemInstance;
	
	
	public Transform Canvas;
	public Text DescriptText;
	


	public AudioClip SoundBuy;
    public AudioClip SoundSelect;
	public AudioSource Audio;

	// Start is called before the first frame update
	void Start()
    {
		DrawItemList();
	}

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Purchase(IAPData item)
    {
        // The buy sound below plays whether or not ZS.iap is set.
        if(ZS.iap)
		{
			ZS.iap.Buy(item.ID);
		}	
        if(Audio && SoundBuy)
		{
			Audio.PlayOneShot(SoundBuy);	
		} 
	}

    public void Reload()
    {
        DrawItemList();
    }

	void ClearCanvas()
	{
		if(Canvas == null)
		{
			return;
		}
		// Destroy takes effect at the end of the frame, so the old children still exist while the
		// new entries are added.
		foreach(Transform item in Canvas.transform)
		{
			Destroy(item.gameObject);
		}
	}

	public void ShowDescripton(IAPData item)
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
	
	public void DrawItemList()
	{
		if(Canvas == null || itemInstance == null)
		{
			return;
		}
		if(ZS.iap != null)
		{	
			ClearCanvas();	
			int drawn = 0;	
			for(int i=0;i<ZS.iap.IAPs.Length;i++)
			{
				GameObject newitem = GameObject.Instantiate(itemInstance.gameObject,Vector3.zero,Quaternion.identity);
				newitem.transform.SetParent(Canvas.transform);
				IAPInstance inst = newitem.GetComponent<IAPInstance>();
				if(inst)
				{
					
					inst.Icon.sprite = ZS.iap.IAPs[i].itemImage;
					inst.Item = ZS.iap.IAPs[i];
					inst.Loader = this;
					inst.ProductID = ZS.iap.IAPs[i].ID;
					
					
				}
				RectTransform rectTrans = newitem.GetComponent<RectTransform>();
				if(rectTrans)
				{
					
					// Entries are spaced by the template width plus 5, so with width 100 the third
					// entry (drawn = 2) sits at x = 210.
					rectTrans.anchoredPosition = new Vector2((itemInstance.sizeDelta.x + 5) *drawn ,0);
					rectTrans.anchoredPosition3D = new Vector3(rectTrans.anchoredPosition3D.x,rectTrans.anchoredPosition3D.y,0);
					rectTrans.localScale = itemInstance.gameObject.transform.localScale;
					
				}

				RectTransform canvasRectTrasnform = Canvas.gameObject.GetComponent<RectTransform>();
				canvasRectTrasnform.anchoredPosition = new Vector2(0,0);
				// The content width grows to fit the entries placed so far, so three entries of
				// width 100 give 315.
				canvasRectTrasnform.sizeDelta = new Vector2((itemInstance.sizeDelta.x + 5) * (drawn + 1),canvasRectTrasnform.sizeDelta.y);
				drawn++;
			}
		}

	}
}
