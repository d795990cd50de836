using System;

using UnityEngine;

/// <summary>
/// The device's network reachability as the engine reports it (Application.internetReachability),
/// checked every frame; NetworkStatusChanged is raised on the frame it changes.
/// </summary>
public class NetworkStatus : Singleton<NetworkStatus>, INetworkStatusProvider
{
	public delegate void NetworkStatusChangedHandler();
	public event NetworkStatusChangedHandler NetworkStatusChanged;

	private NetworkReachability reachability;

	private void Awake()
	{
		reachability = Application.internetReachability;
	}

	public NetworkReachability Reachability
	{
		get { return reachability; }
	}

	public NetworkReachability GetReachability()
	{
		return reachability;
	}

	private void Update()
	{
		NetworkReachability now = Application.internetReachability;
		if (now == reachability)
		{
			return;
		}

		Log.Info("NetworkStatus: {0} -> {1}", reachability, now);
		reachability = now;
		if (NetworkStatusChanged != null)
		{
			NetworkStatusChanged();
		}
	}
}
