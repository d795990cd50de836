using UnityEngine;

/// <summary>
/// Input module of the game's event system whose rate of repeated input actions can change while
/// it runs: set inputActionsPerSecond, then call reloadInputActionsPerSecondRate to apply it. (The
/// start feeds input through its typed lines, so no events pass through this module here.)
/// </summary>
public class StandAloneInputModuleV2 : MonoBehaviour
{
	public float inputActionsPerSecond = 10f;

	void Awake()
	{
		reloadInputActionsPerSecondRate();
	}

	/// <summary>Takes up inputActionsPerSecond (logged; no events pass through this module here).</summary>
	public void reloadInputActionsPerSecondRate()
	{
		Log.Debug("StandAloneInputModuleV2: {0} input actions per second", inputActionsPerSecond);
	}
}
