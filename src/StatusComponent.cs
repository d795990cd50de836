/*
 * Base for status components: holds the owning status and its effectiveness, and Init does nothing
 * by default.
 */
using UnityEngine;

public class StatusComponent : MonoBehaviour
{
	public Status status;
	public float effectiveness;

	public virtual void Init() { }
}
