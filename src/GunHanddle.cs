using UnityEngine;

/// <summary>
/// The player: holds the guns, shows the current one and fires it on Fire1, zooms on Fire2.
/// </summary>
public class GunHanddle : MonoBehaviour
{
    public Gun[] Guns;
    public Gun CurrentGun;

    public void SetCurrentGun(int index)
    {
        for (int i = 0; i < Guns.Length; i++)
        {
            Guns[i].gameObject.SetActive(i == index);
        }
        CurrentGun = Guns[index];
    }

    public void Reload()
    {
        CurrentGun.Reload();
    }

    void Update()
    {
        if (ZS.IsPaused)
        {
            return;
        }

        if (Input.GetButtonDown("Fire1"))
        {
            CurrentGun.Shoot();
        }

        if (Input.GetButtonDown("Fire2"))
        {
            CurrentGun.Zoom();
        }
    }
}
