/*
 * Eases the bar width toward the special count's share of the background width, and fills it fully
 * while the current gun uses special bullets.
 */
using UnityEngine;

public class UltimateGuage : MonoBehaviour
{
    public RectTransform Bar;

    public RectTransform BarBG;

    private float width;

    private void Start()
	{
	}

    private void Update()
	{
		if (Bar && BarBG)
		{
            // For example, a width of 200, a max of 10 and a count of 4 gives 80.
            float currentWidth = (BarBG.sizeDelta.x / ZS.gamePlay.specialcountMax) * ZS.gamePlay.specialcount;
			if(ZS.gamePlay.Player.CurrentGun.UseSpecialBulelt) {
                currentWidth = BarBG.sizeDelta.x;
            }
			width += (currentWidth- width) * 10f * Time.deltaTime;
			Bar.sizeDelta = new Vector2(width, Bar.sizeDelta.y);
		}
	}
}
