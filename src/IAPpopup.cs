/*
 * Shows a message popup by activating its GameObject and setting the given text; Close hides it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPpopup : MonoBehaviour
{
    public Image Icon;
    public Text Next;

    void Start()
    {
       
    }

	public void Show(string text)
    {
        gameObject.SetActive(true);
        Next.text = text;
    }

    public void Close() => gameObject.SetActive(false);

    // Update is called once per frame
    void Update()
    {
        
    }
}
