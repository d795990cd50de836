using UnityEngine;

/// <summary>
/// Frame-rate monitor for the debug screen: while active it counts frames and, every
/// sampleSeconds of real time, logs the frames per second of that span. Starts inactive.
/// </summary>
public class FPSMonitor : Singleton<FPSMonitor>
{
	public float sampleSeconds = 1f;

	private bool active;
	private int frames;
	private float sampleStart;

	/// <summary>
	/// Switches the monitor on or off and answers whether it is now on. Switching on starts a
	/// new span.
	/// </summary>
	public bool ToggleActiveState()
	{
		active = !active;
		frames = 0;
		sampleStart = Time.realtimeSinceStartup;
		return active;
	}

	void Update()
	{
		if (!active)
		{
			return;
		}
		frames++;
		float elapsed = Time.realtimeSinceStartup - sampleStart;
		if (elapsed >= sampleSeconds && elapsed > 0f)
		{
			Log.Debug("FPSMonitor: {0:0.0} fps", frames / elapsed);
			frames = 0;
			sampleStart = Time.realtimeSinceStartup;
		}
	}
}
