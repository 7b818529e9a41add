/*
 * Kinds of item: plain item, upgrade, consumable, or gun equipment.
 */
using UnityEngine;

public enum ItemType
{
	Item,

	Upgrade,

	Consumable,

	GunEquip
}
