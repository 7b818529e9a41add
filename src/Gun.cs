/*
 * Fires the player's rifle. Shoot reloads on an empty clip, otherwise waits out a cooldown, spends
 * a round and casts one ray from NormalCamera along its forward. Upgrade values in ZS.gameData
 * scale the damage and shorten the cooldown. Each fired shot is reported to ZS.gamePlay, and as a
 * miss too when the ray finds no DamageManager. An armed special round is spawned where the ray
 * ends.
 */
using UnityEngine;

/// <summary>
/// A hitscan rifle: each shot casts a ray along NormalCamera's view.
/// </summary>
public class Gun : MonoBehaviour
{
    public int Damage = 100;
    // Seconds between shots before the cooldown upgrade.
    public float FireRate = 1f;
    public float Range = 1000f;
    public float KickPower = 1f;

    public int ClipSize = 5;
    public int Clip = 5;
    public int AmmoPackMax = 30;
    public int AmmoPack = 30;
    public bool InfinityAmmo;

    public bool IsSilencer;
    public bool UseSpecialBulelt;
    public GameObject SpecialRound;

    public Camera NormalCamera;
    public ScopeGUI scopeHUD;
    public bool Zooming;

    private float nextFireTime;

    public void Shoot()
    {
        // Pulling the trigger on an empty clip reloads instead.
        if (Clip <= 0) { Reload(); return; }

        if (Time.time < nextFireTime)
        {
            return;
        }

        // Upgrades shorten the wait: FireRate 1 with CooldownReduce 0.25 allows the next shot 0.8
        // seconds later.
        nextFireTime = Time.time + FireRate / (1f + ZS.gameData.CooldownReduce);
        Clip--;
        Light flash = GetComponentInChildren<Light>();
        if (flash) flash.intensity = 1f;
        // Read before the hit: the kill that fills the meter arms the next shot, not this one.
        bool special = UseSpecialBulelt;
        ZS.gamePlay.Shoot();

        Vector3 origin = NormalCamera.transform.position;
        Vector3 direction = NormalCamera.transform.forward;
        int damage = (int)(Damage * (1f + ZS.gameData.DamageMult));

        RaycastHit hit;
        bool isHit = Physics.Raycast(origin, direction, out hit, Range);
        if (isHit)
        {
            hit.collider.SendMessage("HitDamage", (float)damage, SendMessageOptions.DontRequireReceiver);

            DamageManager damageManager = null;
            // Climbs from the hit collider through its parents to the first DamageManager, so a
            // hit on a child collider still damages its enemy, while that collider's own tag picks
            // the kill type.
            for (Transform t = hit.collider.transform; t != null && damageManager == null; t = t.parent)
            {
                damageManager = t.GetComponent<DamageManager>();
            }

            if (damageManager)
            {
                damageManager.ApplyDamage(damage, hit.collider.tag);
            }
            else
            {
                ZS.gamePlay.Miss();
            }
        }
        else
        {
            ZS.gamePlay.Miss();
        }

        if (special)
        {
            UseSpecialBulelt = false;
            if (SpecialRound)
            {
                // With no hit, the special round appears at the far end of the ray, Range units
                // ahead.
                Vector3 point = isHit ? hit.point : origin + direction * Range;
                Instantiate(SpecialRound, point, Quaternion.identity);
            }
        }
    }

    public void Reload()
    {
        // Fills up to ClipSize: Clip 2, ClipSize 5 and AmmoPack 1 load 1, leaving Clip 3 and
        // AmmoPack 0.
        int load = ClipSize - Clip;
        if (!InfinityAmmo)
        {
            load = Mathf.Min(load, AmmoPack);
            AmmoPack -= load;
        }
        Clip += load;
    }

    public void Zoom()
    {
        Zooming = !Zooming;
        if (scopeHUD)
        {
            scopeHUD.IsZoom = Zooming;
        }
    }
}
