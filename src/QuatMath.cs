/*
 * Builds rotations facing forward, with the up axis taken from the cross product of forward and
 * direction, so it is perpendicular to both.
 */
using UnityEngine;


public static class QuatMath
{

	public static Quaternion RotateToVector(Vector3 direction, Vector3 forward)
	{
		return Quaternion.LookRotation(forward, Vector3.Cross(forward, direction));
	}

	public static Quaternion RotateToVector(Vector3 direction)
	{
		return RotateToVector(direction, Vector3.forward);
	}
}
