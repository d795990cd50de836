/*
 * Jitters a target object around its starting position for a limited time, with the shake
 * weakening as the remaining time runs down. RequestObjectShake arms a shake, and Update applies
 * one random offset per frame until the duration is spent, then puts the object back.
 */
using System;
using System.Linq;
using UnityEngine;

public class ObjectShaker : MonoBehaviour
{
	public GameObject shakedObject;

	private Vector3 initialPosition;

	private float currentDuration;

	private float currentMagnitude;

	private bool shakeRequested;

	private bool fixXCoord;

	private bool fixYCoord;

	private void Start()
	{
		if (shakedObject == null)
		{
			Log.Error("ObjectShaker - no shakedObject assigned!");
		}
		currentDuration = 0f;
		currentMagnitude = 0f;
		initialPosition = shakedObject.transform.position;
	}

	private void Update()
	{
		if (!shakeRequested)
		{
			return;
		}
		// Resetting to the start position every frame keeps the random offsets from adding up into
		// a drift.
		shakedObject.transform.position = initialPosition;
		if (currentDuration > 0f)
		{
			shakedObject.transform.position += GetRandomVector3();
			currentDuration = Mathf.Max(currentDuration - Singleton<MiniGameRealTime>.instance.deltaTime, 0f);
			return;
		}
		currentDuration = 0f;
		currentMagnitude = 0f;
		shakeRequested = false;
		shakedObject.transform.position = initialPosition;
	}

	public void RequestObjectShake(float intensity, float duration, bool fixedX = false, bool fixedY = false)
	{
		// A request replaces the running shake only if neither its duration nor its intensity is
		// smaller, so a weaker shake cannot cut a stronger one short.
		if (currentDuration <= duration && currentMagnitude <= intensity)
		{
			fixXCoord = fixedX;
			fixYCoord = fixedY;
			currentDuration = duration;
			currentMagnitude = intensity;
			shakeRequested = true;
		}
	}

	private Vector3 GetRandomVector3()
	{
		// The range shrinks as time runs out: magnitude 0.5 with 2 seconds left gives offsets in
		// [-1, 1], and with 0.2 seconds left in [-0.1, 0.1].
		float range = currentMagnitude * currentDuration;
		float x = ((!fixXCoord) ? UnityEngine.Random.Range(0f - range, range) : shakedObject.transform.rotation.x);
		float y = ((!fixYCoord) ? UnityEngine.Random.Range(0f - range, range) : shakedObject.transform.rotation.y);
		float z = shakedObject.transform.rotation.z;
		return new Vector3(x, y, z);
	}
}
