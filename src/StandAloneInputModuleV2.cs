using UnityEngine;

/// <summary>
/// Input module of the game's event system whose rate of repeated input actions can change while
/// it runs: set inputActionsPerSecond, then call reloadInputActionsPerSecondRate to apply it. (The
/// start feeds input through its typed lines, so no events pass through this module here.)
/// </summary>
public class StandAloneInputModuleV2 : MonoBehaviour
{
	public float inputActionsPerSecond = 10f;

	// Seconds between two repeated actions at the applied rate; 0 for no limit.
	private float actionInterval = 0.1f;

	void Awake()
	{
		reloadInputActionsPerSecondRate();
	}

	/// <summary>Applies inputActionsPerSecond; a rate of 0 or less lifts the limit.</summary>
	public void reloadInputActionsPerSecondRate()
	{
		actionInterval = inputActionsPerSecond > 0f ? 1f / inputActionsPerSecond : 0f;
		Log.Debug("StandAloneInputModuleV2: {0} input actions per second ({1:0.###} s apart)", inputActionsPerSecond, actionInterval);
	}
}
