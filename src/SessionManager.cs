/*
 * Keeps the client's game-server session: it logs in, brings the downloaded data model up to date
 * and sends every game request through one serialized queue. Connect runs ConnectCoroutine, which
 * waits for an access token, queues the login request, refreshes currency and SKU data, checks the
 * data model against the hash and version the server reported, and only then switches the state to
 * Connected. Endpoint methods build a Thrift message and wrap it with BaseRequest, whose response
 * handler copies any returned session into serverSession and turns server error codes into popups,
 * retries or restarts. QueueRequest and ProcessNextRequest share currentRequest and requestQueue
 * so that only one non-forced request is in flight at a time. connectionError is cleared by
 * Connect, set by failing steps, and read after each step to stop the sequence.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Thrift.Protocol;

/// <summary>
/// Singleton so endpoint calls and the static restartCallback body can reach the one shared
/// instance and its request queue.
/// </summary>
public class SessionManager : Singleton<SessionManager> {
	public enum ConnectedState {
		Offline,
		Connecting,
		Connected,
		Tutorial
	}
	/// <summary>
	/// Starts as Connecting, so the first Connect does not raise ConnectionEvent for the Connecting
	/// state, because SetConnectedState ignores unchanged values.
	/// </summary>
	private ConnectedState _connectedState = ConnectedState.Connecting;
	public ConnectedState connectedState {
		get {
			return _connectedState;
		}
	}
	/// <summary>
	/// Raises ConnectionEvent only when the state actually changes, so a repeated value never
	/// notifies listeners twice.
	/// </summary>
	private void SetConnectedState(ConnectedState connectedState) {
		if (connectedState == _connectedState) {
			return;
		}
		_connectedState = connectedState;
		if (ConnectionEvent != null) {
			ConnectionEvent(connectedState);
		}
	}

	public delegate void ConnectionCallback(ConnectedState connectedState);
	public event ConnectionCallback ConnectionEvent;

	/// <summary>
	/// Cleared at the start of each Connect and set by a failed login or data model download; the
	/// connect steps and the update callbacks read it to decide whether to go on.
	/// </summary>
	public bool connectionError = false;

	public void Connect() {
		Connect(null);
	}

	/// <summary>
	/// Clears serverSession before the login is queued, so QueueRequest attaches no stale session
	/// to it, and resets the error flag so an earlier failure cannot end this attempt.
	/// </summary>
	private void Connect(Action cb) {
		SetConnectedState(ConnectedState.Connecting);

		serverSession = null;
		connectionError = false;

		// The delegate runs after ConnectCoroutine ends, whether it reached Connected or stopped
		// early with connectionError set; cb runs only on success.
		ExecuteAfterCoroutine(ConnectCoroutine(), delegate {
			if (connectionError) {
				PopupManager.ShowPopup(
					PopupModelBuilder.SystemFull(
						Singleton<AppLocalization>.instance.Get("popup_cannot_connect_title"),
						Singleton<AppLocalization>.instance.Get("popup_try_again_question"),
						Singleton<AppLocalization>.instance.Get("quit"), delegate {
							QuitUtility.Quit();
						}, Singleton<AppLocalization>.instance.Get("retry"), delegate {
							// Retry starts the whole sequence again with the same callback, so a
							// caller's follow-up still runs once a later attempt succeeds.
							Connect(cb);
						}, false, true, PopupSceneRegistry.InfoTestPopup
					)
				);
			} else if (cb != null) {
				cb();
			}
		});
	}

	private IEnumerator ConnectCoroutine() {
		Log.Info("SessionManager Connecting");

		var userProfileUpdated = false;
		UserProfileManager.UpdatedCallback userProfileUpdatedHandler = null;
		// The handler removes itself on its first call, so it fires at most once per connect
		// attempt and leaves no subscription behind. It is declared before it is assigned so the
		// lambda can refer to itself.
		userProfileUpdatedHandler = delegate (UserProfile newUserProfile) {
			userProfileUpdated = true;
			Singleton<UserProfileManager>.instance.Updated -= userProfileUpdatedHandler;
		};
		Singleton<UserProfileManager>.instance.Updated += userProfileUpdatedHandler;

		Log.Info("SessionManager Waiting for LCD AccessToken");
		// Polls once per frame; with no token the login is never queued and the coroutine waits
		// here with no time limit.
		while (string.IsNullOrEmpty(Singleton<LCDController>.instance.AccessToken)) {
			yield return null;
		}

		Log.Info("SessionManager SessionLogin");
		bool sessionLoginDone = false;
		// This callback goes through the single-argument BaseRequest overload, which calls it only
		// when the server returned no error.
		SessionLogin(
			delegate(SessionLoginResponse response) {
				if (response == null) {
					Log.Error("Something went wrong with the SessionLogin call");
					connectionError = true;
					sessionLoginDone = true;
					return;
				}

				sessionLoginDone = true;
				Singleton<GameStateVariables>.instance.arenaTopRankingUsers = response.payload;
			}
		);

		// If another request is already in flight, the login waits at the head of requestQueue;
		// this sends it at once instead of waiting, and makes it the current request.
		if (requestQueue.Count > 0 && requestQueue.Peek().url == AppConfig.serverUrl + "/session/login") {
			ProcessNextRequest();
		}

		// Goes on as soon as either the login callback ran or the user profile reported an update,
		// whichever happens first.
		while (!sessionLoginDone && !userProfileUpdated) {
			yield return null;
		}

		yield return StartCoroutine(Singleton<LCDController>.instance.UpdateHardCurrency());
		yield return StartCoroutine(Singleton<LCDController>.instance.GetGemBundleSKUs());

		// The data model check below reads serverSession, which a failed login leaves unset, so
		// the sequence must stop here on error.
		if (connectionError) {
			yield break;
		}

		Log.Info("SessionManager Datamodel Coroutines");

		yield return StartCoroutine(CheckIfDMNeedsUpdate());

		if (connectionError) {
			yield break;
		}

		// Runs only after any data model download and reconnect has finished, so the cache is
		// built from the current model.
		yield return StartCoroutine(Singleton<InitializationManager>.instance.DataModelCacheData());

		// Go online!
		Log.Info("SessionManager LoginDone");
		SetConnectedState(ConnectedState.Connected);
	}

	/// <summary>
	/// The token field is set only when FB.IsLoggedIn holds; otherwise it is left unset. The
	/// request is never force-enqueued, so it takes part in the normal one-at-a-time queue.
	/// </summary>
	public void SessionLogin(Action<SessionLoginResponse> cb) {
		var request = new SessionLoginRequest();
		if (FB.IsLoggedIn) {
			request.facebookAccessToken = FB.AccessToken;
		}

		QueueRequest(
			BaseRequest("POST", "/session/login", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	/// <summary>
	/// A difference in either the hash or the version triggers a download; when both match the
	/// coroutine ends at once. It waits a frame at a time until UpdateDataModelFile calls back,
	/// which it does on both success and failure.
	/// </summary>
	private IEnumerator CheckIfDMNeedsUpdate() {
		if (Singleton<InitializationManager>.instance.dataModelHash != serverSession.dataModelHash || Singleton<InitializationManager>.instance.dataModelVersion != serverSession.dataModelVersion) {
			var requestDone = false;
			UpdateDataModelFile(
				delegate {
					requestDone = true;
				}
			);
			while (!requestDone) {
				yield return 0;
			}
		}
	}

	/// <summary>
	/// On success the new file is connected before action runs; on failure action runs at once with
	/// connectionError left set, so callers must check the flag.
	/// </summary>
	private void UpdateDataModelFile(Action action) {
		Log.Warning("SessionManager.UpdateDataModelFile");
		Log.Warning("serverSession.dataModelUrl " + serverSession.dataModelUrl);

		DownloadDataModelFile(
			serverSession.dataModelUrl,
			delegate {
				if (!connectionError) {
					Log.Info("SessionManager.UpdateDataModelFileDone");
					ExecuteAfterCoroutine(Singleton<InitializationManager>.instance.DataModelConnect(), action);
				} else {
					action();
				}
			}
		);
	}

	/// <summary>
	/// retries counts the retries still allowed. With networkRetries = 2, the first failure leaves
	/// 1 and logs 2 more, the second leaves 0 and logs 1 more, and the third makes it -1 and gives
	/// up, so there are three attempts in all.
	/// </summary>
	private void DownloadDataModelFile(string url, Action action) {
		Log.Debug("SessionManager.DownloadDataModelFile");
		var retries = AppConfig.networkRetries;
		Action<string> cb = null;
		// The delegate is assigned after its declaration so it can pass itself back as the
		// callback of each retried download.
		cb = delegate(string error) {
			if (error != null) {
				if (--retries >= 0) {
					Log.Warning("DownloadDataModelFile failed, will retry {0} more times. Error: {1}", retries + 1, error);
					Singleton<DataModelFile>.instance.DownloadThriftDynamic(url, cb);
				} else {
					Log.Error("DownloadDataModelFile failed: " + error);
					connectionError = true;
					action();
				}
			} else {
				Log.Info("SessionManager.DownloadDataModelFileDone");
				action();
			}
		};

		Singleton<DataModelFile>.instance.DownloadThriftDynamic(url, cb);
	}

	/// <summary>
	/// Used by the DataModelUpdateRequired handler: it refreshes and connects the model, rebuilds
	/// the cached data, then runs action. The rebuild is skipped if the download failed.
	/// </summary>
	public void UpdateDataModelFileAndCacheData(Action action) {
		Log.Info("SessionManager.UpdateDataModelFileAndCacheData");

		UpdateDataModelFile(
			delegate {
				if (!connectionError) {
					ExecuteAfterCoroutine(Singleton<InitializationManager>.instance.DataModelCacheData(), action);
				} else {
					action();
				}
			}
		);
	}

	/// <summary>
	/// Wraps a success-only callback: on error, cb is never called and only the error handling in
	/// the full overload runs, so these callers see nothing when a request fails.
	/// </summary>
	private NetworkQueue.Request BaseRequest<ResponseType>(string requestMethod, string endpoint, TBase requestMessage, float showLoadingPopupDelay, RequestType requestType, Action<ResponseType> cb) where ResponseType : TBase, new() {
		return BaseRequest<ResponseType>(requestMethod, endpoint, requestMessage, showLoadingPopupDelay, requestType, delegate(Error error, ResponseType response) {
			if (error == null) {
				cb(response);
			}
		});
	}

	public enum RequestType {
		FatalOnError,
		HandleError
	}

	/// <summary>
	/// Builds the full URL, serializes the body as binary Thrift and attaches a response handler
	/// that runs on completion. The same request object can be sent again through
	/// RetryCurrentRequest, because nothing here is bound to a single send.
	/// </summary>
	private NetworkQueue.Request BaseRequest<ResponseType>(string requestMethod, string endpoint, TBase requestMessage, float showLoadingPopupDelay, RequestType requestType, Action<Error, ResponseType> cb) where ResponseType : TBase, new() {
		var url = AppConfig.serverUrl + endpoint;

		var req = new NetworkQueue.Request(url, requestMethod);
		req.showLoadingPopupDelay = showLoadingPopupDelay;
		req.requestType = requestType;

		req.bodyBytes = ThriftUtility.SerializeBinary(requestMessage);
		// The JSON copy is used only for tracing; the wire body is always the binary form.
		if (req.trace) {
			req.traceBodyBytes = Encoding.UTF8.GetString(ThriftUtility.SerializeJson(requestMessage));
		}

		req.Callback(delegate (NetworkQueue.Response res) {
			GameServer.ParseNetworkResponse<ResponseType>(res, delegate(Error error, ResponseType response, GameServer.Session session) {
				if (DisposableSingleton<LoadingManager>.instance != null) {
					DisposableSingleton<LoadingManager>.instance.Hide();
				}

				// Any response carrying a session, including an error response, refreshes
				// serverSession, which later requests and the data model check read.
				if (session != null) {
					GameServer.CopySession(ref serverSession, session);
				}

				if (error != null) {
					// Updates the data model and then re-sends the same request. currentRequest is
					// not advanced, so the queue stays blocked until the retry completes.
					if (error.code == ErrorCode.DataModelUpdateRequired) {
						UpdateDataModelFileAndCacheData(RetryCurrentRequest);
					} else if (error.code == ErrorCode.SessionExpired) {
						PopupManager.ShowPopup(
							PopupModelBuilder.SystemOkWithCallback(
								Singleton<AppLocalization>.instance.Get("popup_session_expired_t"),
								Singleton<AppLocalization>.instance.Get("popup_session_expired_m"),
								delegate {
									// Reconnects from scratch. After success it destroys any arena
									// season manager and returns to the world map, and the failed
									// request's callback is never called.
									Connect(delegate {
										if (DisposableSingleton<ArenaSeasonManager>.instance != null) {
											GameObject.Destroy(DisposableSingleton<ArenaSeasonManager>.instance);
										}
										Singleton<SceneTransitionManager>.instance.GoToScene(SceneRegistry.WorldMapScene);
									});
								},
								PopupSceneRegistry.InfoTestPopup
							)
						);
					} else if (error.code == ErrorCode.BinaryUpdateRequired) {
						PopupManager.ShowPopup(
							PopupModelBuilder.BinaryUpdateRequired(error.extraData)
						);
					} else if (error.code == ErrorCode.Maintenance) {
						PopupManager.ShowPopup(
							PopupModelBuilder.SystemCancelOk(
								"We'll be right back",
								error.extraData,
								delegate {
									QuitUtility.Quit();
								},
								null,
								PopupSceneRegistry.InfoTestPopup
							)
						);
					} else if (error.code == ErrorCode.Communication) {
						Log.Error("Communication error on endpoint: {0}, Error: {1}", res.request.url, error);
						// FatalOnError requests offer only quit or retry; retry re-sends
						// currentRequest, so the queue stays blocked meanwhile.
						if (requestType == RequestType.FatalOnError) {
							PopupManager.ShowPopup(
								PopupModelBuilder.SystemFull(
									Singleton<AppLocalization>.instance.Get("popup_cannot_connect_title"),
									Singleton<AppLocalization>.instance.Get("popup_try_again_question"),
									Singleton<AppLocalization>.instance.Get("quit"), delegate {
										QuitUtility.Quit();
									}, Singleton<AppLocalization>.instance.Get("retry"),
									RetryCurrentRequest,
									false, false, PopupSceneRegistry.InfoTestPopup
								)
							);
						} else {
							// HandleError requests get an informational popup; dismissing it gives
							// the caller the error and then moves the queue on.
							PopupManager.ShowPopup(
								PopupModelBuilder.SystemOkWithCallback(
									Singleton<AppLocalization>.instance.Get("popup_cannot_connect_title"),
									Singleton<AppLocalization>.instance.Get("popup_try_again_message"),
									delegate {
										cb(error, default(ResponseType));
										ProcessNextRequest();
									},
									PopupSceneRegistry.InfoTestPopup
								)
							);
						}
					} else if (error.code == ErrorCode.OutOfSync) {
						// Passes the error straight to the caller with no popup and without
						// calling ProcessNextRequest.
						cb(error, default(ResponseType));
					} else if (error.code == ErrorCode.Flood) {
						PopupManager.ShowPopup(
							PopupModelBuilder.SystemOkWithCallback(
								"Too many requests",
								"Please, try again in a minute.",
								delegate {
									cb(error, default(ResponseType));
									ProcessNextRequest();
								},
								PopupSceneRegistry.InfoTestPopup
							)
						);
					} else if (requestType == RequestType.HandleError) {
						cb(error, default(ResponseType));
						ProcessNextRequest();
					} else if (error.code == ErrorCode.UserBanned) {
						Action leftAction = delegate {
							QuitUtility.Quit();
						};
						Action rightAction = delegate {
							SupportUtility.GoToSupportUrl();
							QuitUtility.Quit();
						};
						PopupManager.ShowPopup(
							PopupModelBuilder.SystemFull(
								Singleton<AppLocalization>.instance.Get("popup_userbanned_t"),
								Singleton<AppLocalization>.instance.Get("popup_userbanned_m"),
								Singleton<AppLocalization>.instance.Get("popup_userbanned_quit"),
								leftAction,
								Singleton<AppLocalization>.instance.Get("popup_userbanned_support"),
								rightAction,
								false, false, PopupSceneRegistry.InfoTestPopup
							)
						);
					} else {
						Log.Error("Error on endpoint: {0}, Error: {1}", res.request.url, error);
						// Every remaining error reaches the caller as OutOfSync, whatever its real
						// code, and the app then restarts through restartCallback.
						Action action = delegate {
							error = Error.OutOfSync();
							cb(error, default(ResponseType));
							restartCallback();
						};

						// verboseErrors only changes the popup text; the same action runs in both
						// branches.
						if (!AppConfig.verboseErrors) {
							PopupManager.ShowPopup(
								PopupModelBuilder.SystemOkWithCallback(
									Singleton<AppLocalization>.instance.Get("popup_outofsync_t"),
									Singleton<AppLocalization>.instance.Get("popup_outofsync_m"),
									action,
									PopupSceneRegistry.InfoTestPopup
								)
							);
						} else {
							PopupManager.ShowPopup(
								PopupModelBuilder.SystemOkWithCallback(
									Singleton<AppLocalization>.instance.Get("popup_network_error_title"),
									"Debug Code: " + error,
									action,
									PopupSceneRegistry.InfoTestPopup
								)
							);
						}
					}
				} else {
					cb(null, response);
					// The queue moves on after a success only when the request allows it;
					// otherwise currentRequest stays set and later non-forced requests keep
					// waiting.
					if (req.processNextRequest) {
						ProcessNextRequest();
					}
				}
			});
		});

		return req;
	}
	/// <summary>
	/// Replaced wholesale by Connect and filled through GameServer.CopySession from responses; null
	/// between Connect and the first response that carries a session.
	/// </summary>
	private GameServer.Session serverSession;

	/// <summary>
	/// Non-forced requests waiting behind currentRequest, sent in order by ProcessNextRequest.
	/// </summary>
	private Queue<NetworkQueue.Request> requestQueue = new Queue<NetworkQueue.Request>();
	/// <summary>
	/// The non-forced request now in flight; null means idle, and the next QueueRequest call sends
	/// at once.
	/// </summary>
	private NetworkQueue.Request currentRequest = null;

	/// <summary>
	/// Public and replaceable. itsRebooting is true only while the queue and popups are cleared and
	/// the scene change is started, then reset in the same call.
	/// </summary>
	public Action restartCallback = () => {
		PopupManager.itsRebooting = true;
		Singleton<SessionManager>.instance.ClearRequestQueue();
		PopupManager.ClearAllPopUps();
		Singleton<InitializationManager>.instance.PrepareToGoOnlineAgain();
		Singleton<SceneTransitionManager>.instance.GoToScene(SceneRegistry.SplashScene);
		PopupManager.itsRebooting = false;
	};

	/// <summary>
	/// Loading indicator, headers, unique id and session are added every time, including when a
	/// request is re-sent. No session is attached during the tutorial or before a session exists.
	/// </summary>
	private void QueueRequest(NetworkQueue.Request request, bool forceEnqueue = false) {
		if (DisposableSingleton<LoadingManager>.instance != null) {
			DisposableSingleton<LoadingManager>.instance.Show(request.showLoadingPopupDelay);
		}

		GameServer.AddCommonHeadersToRequest(request);
		GameServer.AddUniqueRequestId(serverSession, request);

		if (_connectedState != ConnectedState.Tutorial && serverSession != null) {
			GameServer.AddSessionToRequest(serverSession, request);
		}

		// Forced requests go straight to the network queue and do not touch currentRequest, so
		// they neither wait for nor block the serialized queue.
		if (forceEnqueue) {
			Singleton<NetworkQueue>.instance.Enqueue(request);
		} else {
			if (currentRequest == null) {
				currentRequest = request;
				Singleton<NetworkQueue>.instance.Enqueue(request);
			} else {
				requestQueue.Enqueue(request);
			}
		}
	}

	/// <summary>
	/// Called after a request completes or is given up on; an empty queue marks the manager idle.
	/// </summary>
	private void ProcessNextRequest() {
		if (requestQueue.Count == 0) {
			currentRequest = null;
		} else {
			currentRequest = requestQueue.Dequeue();
			Singleton<NetworkQueue>.instance.Enqueue(currentRequest);
		}
	}

	/// <summary>
	/// Every waiting request's callback receives a made-up failed response whose body is a
	/// serialized OutOfSync error, so its handler runs as if the server had failed it. The
	/// in-flight request gets no such callback, only its slot is cleared.
	/// </summary>
	public void ClearRequestQueue() {
		NetworkQueue.Response cancelledResponse = new NetworkQueue.Response();
		cancelledResponse.headers["success"] = "false";
		cancelledResponse.bodyBytes = ThriftUtility.SerializeBinary(Error.OutOfSync());

		foreach (var req in requestQueue) {
			req.callback(cancelledResponse);
		}
		requestQueue.Clear();
		currentRequest = null;
	}

	/// <summary>
	/// currentRequest is cleared first so QueueRequest sees the manager as idle and sends this
	/// request at once, making it current again; ResetState runs before it is sent again.
	/// </summary>
	private void RetryCurrentRequest() {
		var req = currentRequest;
		currentRequest = null;
		req.ResetState();
		QueueRequest(req);
	}

	#region Game endpoints
	/// <summary>
	/// powers must not be null, since ToArray is called on it directly.
	/// </summary>
	public void PveBegin(Action<PveBeginResponse> cb, string stageId, List<string> powers, string towerInstanceId) {
		var request = new PveBeginRequest();
		request.stageId = stageId;
		request.selectedPowers = powers.ToArray();
		request.selectedTower = towerInstanceId;
		QueueRequest(
			BaseRequest("POST", "/pve/begin", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	/// <summary>
	/// Like the other endpoints, this shows the loading indicator with no delay and treats errors
	/// as FatalOnError.
	/// </summary>
	public void NukePveStage(Action<PveNukeResponse> cb, string stageId) {
		Log.Debug("NukePveStage with stageId {0}", stageId);
		var request = new PveNukeRequest();
		request.stageId = stageId;
		QueueRequest(
			BaseRequest("POST", "/pve/nuke", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void PveEnd(Action<PveEndResponse> cb, bool win) {
		var request = new PveEndRequest();
		request.didWin = win;
		QueueRequest(
			BaseRequest("POST", "/pve/end", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	/// <summary>
	/// The deck array is passed by reference, not copied, so changes made before serialization
	/// would be sent.
	/// </summary>
	public void PvpBegin(Action<PvpBeginResponse> cb, List<string> powers, string[] deck, string towerInstanceId) {
		var request = new PvpBeginRequest();
		request.selectedPowers = powers.ToArray();
		request.selectedTower = towerInstanceId;
		request.deck = deck;
		QueueRequest(
			BaseRequest("POST", "/pvp/begin", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void PvpEnd(Action<PvpEndResponse> cb, bool win) {
		var request = new PvpEndRequest();
		request.didWin = win;
		QueueRequest(
			BaseRequest("POST", "/pvp/end", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}
	#endregion

	#region Store endpoints

	public void FreeGachaBoxPull(Action<StoreFreeGachaBoxPullResponse> cb) {
		var request = new DefaultRequest();
		QueueRequest(
			BaseRequest("POST", "/store/freeGachaBoxPull", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void PremiumGachaBoxPull(Action<StorePremiumGachaBoxPullResponse> cb) {
		var request = new DefaultRequest();
		QueueRequest(
			BaseRequest("POST", "/store/premiumGachaBoxPull", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	/// <summary>
	/// The buy and reset endpoints share one request message type and differ only in path.
	/// </summary>
	public void ArenaStoreItemRequest(Action<DefaultResponse> cb, string itemId) {
		var request = new StoreArenaStoreItemBuyRequest();
		request.storeItemId = itemId;
		QueueRequest(
			BaseRequest("POST", "/store/arenaStoreItemBuy", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void ArenaStoreItemResetRequest(Action<DefaultResponse> cb, string itemId) {
		var request = new StoreArenaStoreItemBuyRequest();
		request.storeItemId = itemId;
		QueueRequest(
			BaseRequest("POST", "/store/arenaStoreItemReset", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void CoinStorePurchaseRequest(Action<DefaultResponse> cb, string storeItemId) {
		var request = new StoreCoinStoreItemBuyRequest();
		request.storeItemId = storeItemId;
		QueueRequest(
			BaseRequest("POST", "/store/coinStoreItemBuy", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void TicketStorePurchaseRequest(Action<DefaultResponse> cb, string storeItemId) {
		var request = new StoreTicketStoreItemBuyRequest();
		request.storeItemId = storeItemId;
		QueueRequest(
			BaseRequest("POST", "/store/ticketStoreItemBuy", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void HeartStorePurchaseRequest(Action<DefaultResponse> cb, string storeItemId) {
		var request = new StoreHeartStoreItemBuyRequest();
		request.storeItemId = storeItemId;
		QueueRequest(
			BaseRequest("POST", "/store/heartStoreItemBuy", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	/// <summary>
	/// sku is sent as given; the response type is specific to this endpoint, unlike the other store
	/// purchases.
	/// </summary>
	public void BuyStoreOffer(Action<StoreBuyOfferResponse> cb, string sku) {
		var request = new StoreBuyOfferRequest();
		request.sku = sku;

		Log.Debug("BuyStoreOffer, buying sku {0}", sku);

		QueueRequest(
			BaseRequest("POST", "/store/buyOffer", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	#endregion

	#region Ranking endpoints

	public void RankingGetUserRank(Action<RankingGetUserRankResponse> cb, long userId) {
		var request = new RankingGetUserRankRequest();
		request.userId = userId;
		QueueRequest(
			BaseRequest("POST", "/ranking/getUserRank", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void RankingGetFullRanking(Action<RankingResponse> cb) {
		var request = new DefaultRequest();
		QueueRequest(
			BaseRequest("POST", "/ranking/getFullRanking", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void RankingGetMyRanking(Action<RankingResponse> cb) {
		var request = new DefaultRequest();
		QueueRequest(
			BaseRequest("POST", "/ranking/getMyRanking", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	/// <summary>
	/// As in SessionLogin, the token field is left unset unless FB.IsLoggedIn holds.
	/// </summary>
	public void RankingGetFacebookFriendsRanking(Action<RankingResponse> cb) {
		var request = new RankingGetFbFriendsRankRequest();
		if (FB.IsLoggedIn) {
			request.facebookAccessToken = FB.AccessToken;
		}
		QueueRequest(
			BaseRequest("POST", "/ranking/getFbFriendsRank", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void RankingGetTop10Ranking(Action<RankingResponse> cb) {
		var request = new DefaultRequest();
		QueueRequest(
			BaseRequest("POST", "/ranking/getTop10Ranking", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	#endregion

	#region Debug endpoints
	/// <summary>
	/// Debug endpoints use the same queue and FatalOnError handling as game calls.
	/// </summary>
	public void GiveAllHeroes(Action<DefaultResponse> cb) {
		var request = new DefaultRequest();
		QueueRequest(
			BaseRequest("POST", "/Debug/giveAllHeroes", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void UnlockProgress(Action<DefaultResponse> cb) {
		var request = new DefaultRequest();
		QueueRequest(
			BaseRequest("POST", "/Debug/unlockProgress", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void RankUpAllHeroes(Action<DefaultResponse> cb) {
		var request = new DefaultRequest();
		QueueRequest(
			BaseRequest("POST", "/Debug/rankUpAllHeroes", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void GiveRandomHero(Action<DefaultResponse> cb) {
		var request = new DefaultRequest();
		QueueRequest(
			BaseRequest("POST", "/Debug/giveRandomHero", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void GiveAllTreasures(Action<DefaultResponse> cb) {
		var request = new DefaultRequest();
		QueueRequest(
			BaseRequest("POST", "/Debug/giveAllTreasures", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void ResetAccount(Action<DefaultResponse> cb) {
		var request = new DefaultRequest();
		QueueRequest(
			BaseRequest("POST", "/Debug/resetAccount", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	/// <summary>
	/// apGiven is sent unchanged; no range check is done here.
	/// </summary>
	public void AddApPoints(Action<DefaultResponse> cb, int apGiven) {
		var request = new DebugGiveAPRequest();
		request.ap = apGiven;
		QueueRequest(
			BaseRequest("POST", "/Debug/giveAP", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}
	public void AddPlayerLevel(Action<DefaultResponse> cb) {
		var request = new DefaultRequest();
		QueueRequest(
			BaseRequest("POST", "/Debug/playerLevelUp", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}
	public void AddXpItems(Action<DefaultResponse> cb) {
		var request = new DefaultRequest();
		QueueRequest(
			BaseRequest("POST", "/Debug/giveAllXpItems", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	/// <summary>
	/// currencyId and amount are sent unchanged, with no check on their values.
	/// </summary>
	public void AddCurrency(Action<DefaultResponse> cb, int currencyId, int amount) {
		var request = new DebugAddCurrencyRequest();
		request.currencyId = currencyId;
		request.amount = amount;
		QueueRequest(
			BaseRequest("POST", "/Debug/addCurrency", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	#endregion

	#region Card EndPoints

	/// <summary>
	/// newDeck must not be null; it is copied to an array before sending.
	/// </summary>
	public void UpdateDeck(Action<CardUpdateDeckResponse> cb, List<string> newDeck) {
		var request = new CardUpdateDeckRequest();
		request.newDeck = newDeck.ToArray();
		QueueRequest(
			BaseRequest("POST", "/card/updateDeck", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void CardLevelUpRequest(Action<DefaultResponse> cb, string id) {
		CardEndPointRequest(cb, id, "/card/coinsLevelUp");
	}

	public void CardRankUpRequest(Action<DefaultResponse> cb, string id) {
		CardEndPointRequest(cb, id, "/card/rankUp");
	}

	public void CardEvolveRequest(Action<DefaultResponse> cb, string id) {
		CardEndPointRequest(cb, id, "/card/evolve");
	}

	/// <summary>
	/// Shared by the level-up, rank-up and evolve calls, which differ only in the endpoint path.
	/// </summary>
	private void CardEndPointRequest(Action<DefaultResponse> cb, string id, string url) {
		var request = new CardRequest();
		request.id = id;
		QueueRequest(
			BaseRequest("POST", url, request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	#endregion

	#region Tutorial EndPoints

	/// <summary>
	/// animationDelay is passed as the loading popup delay, not as part of the request body.
	/// </summary>
	public void AddTutorialEvent(string tutorialEventId, float animationDelay,
		Action<DefaultResponse> cb) {
		var request = new TutorialAddTutorialEventRequest();
		request.tutorialEvent = tutorialEventId;
		QueueRequest(
			BaseRequest("POST", "/tutorial/addTutorialEvent", request, animationDelay, RequestType.FatalOnError, cb),
			false
		);
	}

	#endregion

	#region Notification EndPoints
	public void ClaimRewards(NotificationType notification, int[] collectedRewardIndexes, Action<DefaultResponse> cb) {
		var request = new NotificationDismissNotificationRequest();
		request.type = notification;
		// A null index list is sent as an empty array rather than left unset.
		request.rewardIndexes = (collectedRewardIndexes == null) ? new int[0] : collectedRewardIndexes;
		QueueRequest(
			BaseRequest("POST", "/notification/dismissNotification", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	public void RegisterSeenPromoNotifications(string[] seenPromoNotificationIds, Action<DefaultResponse> cb) {
		var request = new NotificationAddSeenBannersRequest();
		// A null id list is sent as an empty array rather than left unset.
		request.bannerIds = (seenPromoNotificationIds == null) ? new string[0] : seenPromoNotificationIds;
		QueueRequest(
			BaseRequest("POST", "/notification/addSeenBanners", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}
	#endregion

	#region Powers
	/// <summary>
	/// The endpoint follows the current level type; any other type sends nothing and cb is never
	/// called. Both cases use a 10 second loading delay instead of 0.
	/// </summary>
	public void UsePower(string powerId, Action<DefaultResponse> cb) {
		switch (DisposableSingleton<LevelManager>.instance.type) {
		case GameType.PLAYER_VS_CPU: {
				var request = new PvpUsePowerRequest();
				request.powerId = powerId;
				QueueRequest(
					BaseRequest("POST", "/pvp/usePower", request, 10f, RequestType.FatalOnError, cb),
					false
				);
				break;
			}
		case GameType.PLAYER_VS_WAVE: {
				var request = new PveUsePowerRequest();
				request.powerId = powerId;
				QueueRequest(
					BaseRequest("POST", "/pve/usePower", request, 10f, RequestType.FatalOnError, cb),
					false
				);
				break;
			}
		}
	}
	#endregion

	#region STAGE
	public void PvEStageRefillTries(string stageDataId, Action<DefaultResponse> cb) {
		var request = new PveRefillTriesRequest();
		request.stageId = stageDataId;

		Log.Debug("PvEStageRefillTries stageDataId {0}", stageDataId);

		QueueRequest(
			BaseRequest("POST", "/pve/refillTries", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}
	#endregion

	#region USER
	public void UpdateDailyBonus(Action<UserDailyLoginResponse> cb) {
		var request = new DefaultRequest();

		// Passes float.MaxValue as the loading popup delay, unlike the 0 used by most endpoints.
		QueueRequest(
			BaseRequest("POST", "/user/dailyLogin", request, float.MaxValue, RequestType.FatalOnError, cb),
			false
		);
	}

	public void ClaimPlayerTask(string taskId, Action<DefaultResponse> cb) {
		var request = new UserClaimPlayerTaskRewardRequest();
		request.taskId = taskId;

		QueueRequest(
			BaseRequest("POST", "/user/claimPlayerTaskReward", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}
	#endregion

	#region TOWERS
	public void TowerUpgrade(TowerDefinition tDef, Action<DefaultResponse> cb) {
		var request = new TowerUpgradeRequest {
			towerId = tDef.id
		};

		QueueRequest(
			BaseRequest("POST", "/tower/upgrade", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}

	/// <summary>
	/// The items dictionary is passed by reference into the request, not copied.
	/// </summary>
	public void TowerUseItem(TowerDefinition tDef, Dictionary<string, int> items, Action<DefaultResponse> cb) {
		var request = new TowerUseItemRequest {
			towerId = tDef.id,
			items = items
		};

		QueueRequest(
			BaseRequest("POST", "/tower/useItem", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}
	#endregion

	/// <summary>
	/// Sends the user id LCDController holds at the time of the call.
	/// </summary>
	public void UserExists(Action<UserExistsResponse> cb) {
		var request = new UserExistsRequest {
			lcdId = Singleton<LCDController>.instance.UserId
		};

		QueueRequest(
			BaseRequest("POST", "/user/exists", request, 0f, RequestType.FatalOnError, cb),
			false
		);
	}
}
