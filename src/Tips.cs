/*
 * Shows one randomly picked TipsList entry; Range excludes its upper bound, so every index is
 * valid.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour
{
	public Text text;

    [TextArea]
	public string[] TipsList;

	private void Start()
	{
        text.text = TipsList[Random.Range(0, TipsList.Length)];
	}
}
