using UnityEngine;

/// <summary>
/// Small math helpers for cameras, item placement, track hit tests and aiming.
/// </summary>
public class MathUtils
{
	/// <summary>
	/// Where a shot fired from origin at speed meets a target moving at constant velocity. False if
	/// the shot can never catch it.
	/// </summary>
	public static bool CalculateIntersection(Vector3 origin, Vector3 targetPosition, Vector3 targetVelocity, float speed, out Vector3 intersection)
	{
		Vector3 toTarget = targetPosition - origin;
		float a = Vector3.Dot(targetVelocity, targetVelocity) - speed * speed;
		float b = 2f * Vector3.Dot(toTarget, targetVelocity);
		float c = Vector3.Dot(toTarget, toTarget);
		float t = -1f;

		if (Mathf.Abs(a) < 0.0001f)
		{
			if (Mathf.Abs(b) > 0.0001f)
				t = -c / b;
		}
		else
		{
			float disc = b * b - 4f * a * c;
			if (disc >= 0f)
			{
				float sq = Mathf.Sqrt(disc);
				float t1 = (-b - sq) / (2f * a);
				float t2 = (-b + sq) / (2f * a);
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				t = t1 >= 0f ? t1 : t2;
			}
		}

		if (t < 0f)
		{
			intersection = targetPosition;
			return false;
		}
		intersection = targetPosition + targetVelocity * t;
		return true;
	}

	public static float GetMaxComponent(Vector3 v)
	{
		return Mathf.Max(v.x, Mathf.Max(v.y, v.z));
	}

	/// <summary>
	/// Signed distance from point to the plane through planePoint with the given unit normal.
	/// </summary>
	public static float PointPlaneDistance(Vector3 point, Vector3 planeNormal, Vector3 planePoint)
	{
		return Vector3.Dot(point - planePoint, planeNormal);
	}

	/// <summary>
	/// Projects point onto the line a-b in the XZ plane; 0 is at a, 1 at b, not clamped.
	/// </summary>
	public static float ProjectPointToLineSegmentIgnoringYAndReturnT(Vector3 a, Vector3 b, Vector3 point)
	{
		float abx = b.x - a.x;
		float abz = b.z - a.z;
		float lenSq = abx * abx + abz * abz;
		if (lenSq < 0.000001f)
			return 0f;
		return ((point.x - a.x) * abx + (point.z - a.z) * abz) / lenSq;
	}

	/// <summary>
	/// -1 or 1 with equal odds.
	/// </summary>
	public static float RandomSign()
	{
		return Random.value < 0.5f ? -1f : 1f;
	}

	/// <summary>
	/// The ints from min (inclusive) to max (exclusive) in random order, each once.
	/// </summary>
	public static int[] RandomArrayInRange(int min, int max)
	{
		int count = Mathf.Max(0, max - min);
		int[] result = new int[count];
		for (int i = 0; i < count; i++)
			result[i] = min + i;
		for (int i = count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int tmp = result[i];
			result[i] = result[j];
			result[j] = tmp;
		}
		return result;
	}

	/// <summary>
	/// Turns from toward to by at most maxDegreesDelta degrees.
	/// </summary>
	public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
	{
		float dot = Mathf.Min(Mathf.Abs(Quaternion.Dot(from, to)), 1f);
		float angle = (float)System.Math.Acos(dot) * 2f * Mathf.Rad2Deg;
		if (angle < 0.0001f)
			return to;
		return Quaternion.Slerp(from, to, Mathf.Min(1f, maxDegreesDelta / angle));
	}

	/// <summary>
	/// Mathf.SmoothDamp, except that when no time has passed (the frame that ends a pause) nothing
	/// moves and the velocity stays as it was, where Mathf would divide 0 by 0.
	/// </summary>
	public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
	{
		if (Time.deltaTime <= 0f)
			return current;
		return Mathf.SmoothDamp(current, target, ref currentVelocity, smoothTime);
	}
}
