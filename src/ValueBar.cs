using UnityEngine;

/// <summary>
/// Sizes Bar to Value/ValueMax of BarBG's width, easing toward it like UltimateGuage.
/// </summary>
public class ValueBar : MonoBehaviour
{
    public RectTransform Bar;
    public RectTransform BarBG;
    public float Value;
    public float ValueMax;

    private float width;

    public void ResetWidth()
    {
        width = 0;
        if (Bar)
        {
            Bar.sizeDelta = new Vector2(0, Bar.sizeDelta.y);
        }
    }

    void Update()
    {
        if (Bar && BarBG)
        {
            float target = ValueMax > 0 ? BarBG.sizeDelta.x * Value / ValueMax : 0;
            width += (target - width) * 10f * Time.deltaTime;
            Bar.sizeDelta = new Vector2(width, Bar.sizeDelta.y);
        }
    }
}
