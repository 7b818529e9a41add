using UnityEngine;

/// <summary>
/// Slow motion: Time.timeScale is set for a number of unscaled seconds, then back to 1 unless the
/// game is paused meanwhile. Off while the options' action cam is off.
/// </summary>
public class AS_ActionCamera : MonoBehaviour
{
    public bool InAction;

    private float endTime;

    void Awake()
    {
        AS_SniperKit.ActionCam = this;
    }

    public void SlowmotionNow(float scale, float seconds)
    {
        if (!ZS.gameData.ActionCamEnable)
        {
            return;
        }

        Time.timeScale = scale;
        endTime = Time.unscaledTime + seconds;
        InAction = true;
    }

    public void OptionSlow(float scale, float seconds)
    {
        SlowmotionNow(scale, seconds);
    }

    public void ClearTarget()
    {
        InAction = false;
        if (!ZS.IsPaused)
        {
            Time.timeScale = 1;
        }
    }

    void Update()
    {
        if (InAction && Time.unscaledTime >= endTime)
        {
            ClearTarget();
        }
    }
}
