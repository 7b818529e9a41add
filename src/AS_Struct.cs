using UnityEngine;


/// <summary>
/// The DamagePackage struct is defined by its int damage, Vector3 HitForce and Vector3 Point.
/// </summary>
public struct DamagePackage {
    public int Damage;
    public Vector3 HitForce;
    public Vector3 Point;
}

/// <summary>
/// This holds the same kinds of data as DamagePackage under different names. The two types do not
/// convert implicitly.
/// </summary>
public struct ZDamage {
    public int Dm;
    public Vector3 Point;
    public Vector3 Force;
}
