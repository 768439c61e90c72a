/*
 * Fires when the avatar is close to a water track surface and no fueled vehicle blocks jumping.
 */
using System;
using UnityEngine;

public class EvnWaterSkip : IEvent
{
	public EvnWaterSkip() : base(EventCode.EVN_WATER_SKIP)
	{
	}

	public override bool Check()
	{
		return IsCloseToWaterSkippingDistance();
	}

	private bool IsCloseToWaterSkippingDistance()
	{
		var pathInfo = physics.lastChunkBelowHitInfo;
		// Needs a plane distance strictly between -0.5 and 0.2 (0.1 passes, -0.6 fails) and a
		// tangent offset within the waypoint half width; a null chunk fails first.
		return pathInfo.chunk != null && pathInfo.chunk.trackMeshGenerator.type == TrackMeshGeneratorType.Water && pathInfo.pathPlaneDistance < 0.2f && pathInfo.pathPlaneDistance > -0.5f && Math.Abs(pathInfo.pathTangetDistance) < pathInfo.waypoint.halfWidth && (avatar.ActiveVehicle == null || avatar.ActiveVehicle.allowJumping || !avatar.ActiveVehicle.HasFuel);
	}
}
