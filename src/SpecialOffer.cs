/*
 * Each frame copies the current sale's timer, icon sprite and price from ZS.iap into the UI
 * elements. It skips elements that are not assigned and does nothing while there is no sale item.
 */
using UnityEngine;
using UnityEngine.UI;


public class SpecialOffer : MonoBehaviour {

    public Text NameCampain;
    public Text TimeText;
    public Text OldPriceText;
    public Text NewPriceText;
    public Image ItemIcon;
    public Text NameIcon;

	// Use this for initialization
	void Start () {

	}
	
    public void AcceptOffer()
    {

    }

    public void DeclineOffer()
    {

    }
	// Update is called once per frame
	void Update () {
	    
        if (ZS.iap == null || ZS.iap.ItemSale == null)
            return;

        if (TimeText)
        {
            TimeText.text = ZS.iap.OfferTimer.ToString();
        }

        if (ItemIcon)
        {
            ItemIcon.sprite = ZS.iap.ItemSale.itemImage;
        }
    
        if (OldPriceText)
        {
            // The price is shown with a "$" prefix and no number formatting.
            OldPriceText.text = "$" + ZS.iap.ItemSale.Price;
        } 
    }
}
