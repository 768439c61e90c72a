/*
 * Tuning values for a single starting difficulty. startingDistance is the offset that
 * DifficultyParameters adds to every distance before looking up a progression stretch.
 */
using System;
using UnityEngine;


[Serializable]
public class ParametersByDifficulty
{
	public int startingDistance;
	public bool carrierThrowItems;
	public bool enableNpcDoubleSpear;
	public bool enableNpcBombCarrier;
	public float adrNpcSmash = 10f;
	public float adrTrapDestroy = 10f;
	public float adrSprAirtime = 10f;
	public float adrSprAirtimeTime = 2;
	public float adrNearMiss = 30f;
	public float adrReaperSpawn = 30f;
	public float reaperSpeedMultiplier = 1f;

	public int reaperMaxPlayerHitWalls = 3;
}
