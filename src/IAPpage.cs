using UnityEngine;
using UnityEngine.UI;
public class IAPpage : MonoBehaviour
{
    public Text Money;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()
    {
        // Runs on every opening of the page: it connects the first time and refreshes localized
        // prices afterwards.
        ZS.iap.InitializePurchasing();
    }

    // Update is called once per frame
    void Update()
    {
        if(Money)
		{
			// Money is formatted as currency with no decimals and refreshed every frame.
			Money.text = ZS.gameData.Money.ToString("C0");
		}
    }

    public void CancelPurchase()
    {
        ZS.iap.Cancel();
    }
}
