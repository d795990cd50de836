using System;
using System.Collections;
using System.Collections.Generic;
using LCD;
using LCD.Bank;
using UnityEngine;

/// <summary>
/// The game's side of the maker's platform SDK (LCD): signs in when made, and keeps the access
/// token and user id that the game server's requests carry; reads the gem (hard currency) wallet
/// into the user profile; lists the gem bundles that the platform store sells (vCbundlelist, by
/// sku). Purchases are made on the bundles themselves (VirtualCurrencyBundle.Purchase).
/// </summary>
public class LCDController : Singleton<LCDController>
{
	private string accessToken = string.Empty;
	private string userId = string.Empty;

	/// <summary>The store's gem bundles, filled by GetGemBundleSKUs; empty before.</summary>
	public List<VirtualCurrencyBundle> vCbundlelist = new List<VirtualCurrencyBundle>();

	/// <summary>The platform access token; empty until the sign-in has answered.</summary>
	public string AccessToken
	{
		get { return accessToken; }
	}

	/// <summary>The platform user id (digits); empty until the sign-in has answered.</summary>
	public string UserId
	{
		get { return userId; }
	}

	void Awake()
	{
		SignIn(null);
	}

	/// <summary>
	/// Signs in to the platform; on success the token and user id are kept. done gets the error
	/// (null on success).
	/// </summary>
	private void SignIn(Action<LCDError> done)
	{
		Log.Info("LCDController: signing in");
		// Written in full: a namespace named LCDSDK hides the class from a plain name.
		global::LCD.LCDSDK.SignIn(delegate(LCDAccount account, LCDError error)
		{
			if (error == null && account != null)
			{
				accessToken = account.accessToken ?? string.Empty;
				userId = account.userId ?? string.Empty;
				Log.Info("LCDController: signed in as user {0}", userId);
			}
			else
			{
				Log.Error("LCDController: sign-in failed: {0}", error);
			}
			if (done != null)
			{
				done(error);
			}
		});
	}

	/// <summary>
	/// Reads the gem wallet and sets the user profile's gems to its balance (when a profile is
	/// loaded). Ends once the wallet has answered; a failure is logged and changes nothing.
	/// </summary>
	public IEnumerator UpdateHardCurrency()
	{
		bool done = false;
		LCDBank.GetWallet(delegate(Wallet wallet, LCDError error)
		{
			if (error != null || wallet == null)
			{
				Log.Warning("LCDController.UpdateHardCurrency: wallet not read: {0}", error);
			}
			else
			{
				UserProfile profile = Singleton<UserProfileManager>.instance.userProfile;
				if (profile != null)
				{
					profile.UpdateGems(wallet);
				}
				Log.Debug("LCDController.UpdateHardCurrency: balance {0}", wallet.balance);
			}
			done = true;
		});
		while (!done)
		{
			yield return null;
		}
	}

	/// <summary>
	/// UpdateHardCurrency, then callback (also after a failure).
	/// </summary>
	public void UpdateHardCurrencyWithCallback(Action callback)
	{
		ExecuteAfterCoroutine(UpdateHardCurrency(), callback);
	}

	/// <summary>
	/// Reads the store's gem bundles into vCbundlelist; on failure the list keeps what it had.
	/// </summary>
	public IEnumerator GetGemBundleSKUs()
	{
		bool done = false;
		LCDBank.GetBundles(delegate(List<VirtualCurrencyBundle> bundles, LCDError error)
		{
			if (error != null || bundles == null)
			{
				Log.Warning("LCDController.GetGemBundleSKUs: store not read: {0}", error);
			}
			else
			{
				vCbundlelist = bundles;
				Log.Debug("LCDController.GetGemBundleSKUs: {0} bundles", bundles.Count);
			}
			done = true;
		});
		while (!done)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Links this game to the player's platform account. The local platform's account is the one
	/// signed in, so this answers the user id once signed in (signing in first if needed), or an
	/// error with its message.
	/// </summary>
	public void LinkAccount(Action<AsyncResult<string>> callback)
	{
		Action<LCDError> answer = delegate(LCDError error)
		{
			Answer(callback, error);
		};

		if (string.IsNullOrEmpty(accessToken))
		{
			SignIn(answer);
		}
		else
		{
			answer(null);
		}
	}

	/// <summary>
	/// Loads the game data of the platform account: signs in again (a new token for the
	/// account's user) and reads its gem wallet; answers the user id, or an error with its message.
	/// </summary>
	public void LoadExistingGameData(Action<AsyncResult<string>> callback)
	{
		StartCoroutine(LoadExistingGameDataCoroutine(callback));
	}

	private IEnumerator LoadExistingGameDataCoroutine(Action<AsyncResult<string>> callback)
	{
		bool signedIn = false;
		LCDError signInError = null;
		SignIn(delegate(LCDError error)
		{
			signInError = error;
			signedIn = true;
		});
		while (!signedIn)
		{
			yield return null;
		}

		if (signInError == null)
		{
			yield return StartCoroutine(UpdateHardCurrency());
		}

		Answer(callback, signInError);
	}

	/// <summary>
	/// Gives callback a finished result: the user id, or an error (the sign-in's message, or an
	/// empty user id when there is none).
	/// </summary>
	private void Answer(Action<AsyncResult<string>> callback, LCDError error)
	{
		AsyncResult<string> result = new AsyncResult<string>();
		result.error = error != null || string.IsNullOrEmpty(userId);
		result.value = error != null ? error.ToString() : userId;
		result.isDone = true;
		if (callback != null)
		{
			callback(result);
		}
	}

	/// <summary>
	/// Opens the platform's friend invitation screen; onClosed runs when it closes. The local
	/// platform has no such screen, so it closes on the next frame.
	/// </summary>
	public void OpenFriendInvitationUI(Action onClosed)
	{
		Log.Info("LCDController: the friend invitation screen is not available on this platform");
		StartCoroutine(CloseFriendInvitationUI(onClosed));
	}

	private IEnumerator CloseFriendInvitationUI(Action onClosed)
	{
		yield return null;
		if (onClosed != null)
		{
			onClosed();
		}
	}
}
