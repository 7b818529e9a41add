/*
 * Holdbreath forwards to AS_SniperKit.ActionCam.OptionSlow and lengthens its second argument by
 * the Holdbreathtime upgrade.
 */
using UnityEngine;

public class PlayerOption : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
  
    }

    public void ThrowGrenade()
    {
        
    }

    public void ThrowFlash()
    {

    }

    public void Holdbreath()
    {
        // Holdbreathtime 0.5 gives a second argument of 3 + 1.5 = 4.5.
        AS_SniperKit.ActionCam.OptionSlow(0.2f, 3f + (3f *  ZS.gameData.Holdbreathtime));
    }
}
