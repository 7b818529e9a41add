using UnityEngine;

/// <summary>
/// Value type, so copies are independent. A default instance has an all-zero Rotation, not
/// identity.
/// </summary>
public struct ObjectPoolTmp
{
	public Vector3 Position;

	public int Type;

	public Quaternion Rotation;
}
