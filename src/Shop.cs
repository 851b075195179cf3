/*
 * Button handlers hand one of two inspector-set turret blueprints to the shared BuildManager as
 * the turret to build next.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
	public TurretBlueprint StardardTurret;
	public TurretBlueprint MissileLauncher;


	BuildManager buildManager;

	void Start ()
	{
		buildManager = BuildManager.instance;
	}

	public void PurchaseStardardTurret ()
	{
		buildManager.SelectTurretToBuild (StardardTurret);
	}

	public void PurchaseMissileLauncher ()
	{
		buildManager.SelectTurretToBuild (MissileLauncher);
	}
}
