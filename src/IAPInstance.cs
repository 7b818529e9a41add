/*
 * One shop entry for a store product. IAPLoader fills in Item, Loader and ProductID after cloning
 * it, Update copies Item's price and name into the labels every frame, and the button handlers
 * pass Item back to the loader.
 */
using UnityEngine;
using UnityEngine.UI;
public class IAPInstance : MonoBehaviour
{
    public Image Icon;
    public Text MoneyText;
    public Text NameText;
    public Button PurchaseButton;
    public IAPData Item;
    public IAPLoader Loader;
    public string ProductID;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        if(Item == null)
        {
            return;
        }


        if(MoneyText)
        {
            MoneyText.text = Item.Price;
        }
        if(NameText)
        {
            NameText.text = Item.Name;
        }
        
        
    }

    public void ShowDes()
    {
        if(Loader)
        {
            Loader.ShowDescripton(Item);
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
