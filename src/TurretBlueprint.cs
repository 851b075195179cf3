/*
 * Inspector-editable pair of a turret prefab and its cost.
 */
using UnityEngine;

[System.Serializable]
public class TurretBlueprint
{
	public GameObject prefab;
	public int cost;
}
