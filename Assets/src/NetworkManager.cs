/*
 * Sends game requests to the server as packets over HTTP POST and routes the results back to
 * callers. RequestMessage wraps a message in a RequestPacket with session auth and device data,
 * stores a retry closure in m_lastReqeustFunction, and passes the job to sendPacket, which posts
 * it at once or queues it. A job moves from m_requestQueue to m_postedQueue while its coroutine
 * runs, then to m_responseQueue, and Update processes queued responses before it sends the next
 * request. Auth-key errors trigger a relogin and a resend of the failed packet. Other failures go
 * to the callbacks set through SetRetryActions, SetShowNetworkErrorAction and
 * SessionKeyInvalidRecieved, which must be assigned before a request fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System;

using BPProtocol;
using BPProtocol.Utility;

public class NetworkManager : PelbeLor.Library.TMonoSingleton<NetworkManager>
{
	/// <summary>
	/// Jobs waiting to be posted, kept in first-in, first-out order.
	/// </summary>
	List<INetworkJob> m_requestQueue;
	/// <summary>
	/// Jobs whose post coroutine is still running.
	/// </summary>
	List<INetworkJob> m_postedQueue;
	/// <summary>
	/// Jobs whose post has finished and which wait for Update to call Process.
	/// </summary>
	List<INetworkJob> m_responseQueue;

	AuthenticationSessionInfo m_sessionInfo;

	/// <summary>
	/// Packet that ResendLastRequest sends again; createRequest sets it for every request except
	/// relogin.
	/// </summary>
	MessagePacket m_lastRequestMessagePacket;
	/// <summary>
	/// Re-runs the most recent RequestMessage or RequestMessageAsync; it stays null until the first
	/// of them is called.
	/// </summary>
	Action m_lastReqeustFunction;
	Action<int> m_showRetryReqeustMessage;
	/// <summary>
	/// Attempts for the current request: reset to 0 by each RequestMessage and raised by each try,
	/// so the first failure reports 1.
	/// </summary>
	int m_currentTryCount;

	public static event Action<ResultPacket> OnRequestMessageReceiveSuccessed;
	public Action<RequestErrorType> SessionKeyInvalidRecieved;
	public Action<RequestErrorType, Action<RequestErrorType>> ShowOnFailedErrorType;

    public override void Initialize()
	{
		m_requestQueue = new List<INetworkJob>();
		m_postedQueue = new List<INetworkJob>();
		m_responseQueue = new List<INetworkJob>();

		// The serializer must be set here, before any packet is encoded or decoded.
		BPProtocol.Utility.ProtobufUtility.SetSerializer(new PrecompiledSerializer());
    }

    public override void Destroy()
    {
    }

	public void SetSessionData(AuthenticationSessionInfo sessionInfo)
	{
		m_sessionInfo = sessionInfo;
	}
	
	/// <summary>
	/// Posts directly only when nothing is queued, posted or waiting to be processed; otherwise the
	/// job is appended and Update sends it later, which keeps one job in flight and preserves
	/// order.
	/// </summary>
	void sendPacket<T, U> (string url, T requestPacket, Action<U> OnSuccessed, Action<string> OnFailed, float timeOut = 30.0f)
		where T : IEncodable, IClientToServerPacket
		where U : class, IPacket, new()
	{
		INetworkJob job = new WWWPostJob<T, U>(url, requestPacket, OnSuccessed, OnFailed, timeOut: timeOut);

		if (!isWaitSend() && canPost())
			send(job);
		else
			m_requestQueue.Add(job);
	}

	/// <summary>
	/// Skips the queue and the canPost check, so this job can run alongside a queued one.
	/// </summary>
	void sendPacketAsync<T, U>(string url, T requestPacket, Action<U> OnSuccessed, Action<string> OnFailed, float timeOut = 30.0f)
		where T : IEncodable, IClientToServerPacket
		where U : class, IPacket, new()
	{
		INetworkJob job = new WWWPostJob<T, U>(url, requestPacket, OnSuccessed, OnFailed, timeOut : timeOut);
		
		send(job);
	}
	
	public void SetRetryActions (Action<int> showRetryReqeustMessage)
	{
		m_showRetryReqeustMessage = showRetryReqeustMessage;
	}

	/// <summary>
	/// Re-sends the same RequestPacket object that was built once by the last RequestMessage; it is
	/// not rebuilt, so its encoded auth payload stays the same.
	/// </summary>
	public void SendLastReqeustAction ()
	{
		m_lastReqeustFunction ();
	}

	public void RequestMessage<T, U> (T requestMessage, Action<U> OnSuccessed, Action<RequestErrorType> OnFailed, float timeOut = 30.0f)
		where T : IEncodable, IMessage
		where U : class, IMessage, new()
	{
		m_currentTryCount = 0;
		RequestPacket createdReqeustMessage = createRequest(requestMessage);
		m_lastReqeustFunction = delegate () {
			m_currentTryCount ++;
			sendPacket<RequestPacket, ResultPacket> (NetworkConfig.RequestUrl, createdReqeustMessage, delegate (ResultPacket requestResult) {
				onRequestMessageReceiveSuccessed(requestResult, createdReqeustMessage.RequestMessage, OnSuccessed, OnFailed);
			}, delegate (string error) {
				// A transport failure never reaches OnFailed here; it only passes the attempt
				// count to the retry UI, which can call SendLastReqeustAction.
				m_showRetryReqeustMessage(m_currentTryCount);
			}, timeOut);
		};
		
		m_lastReqeustFunction ();
	}

	public void RequestMessage<T> (T requestMessage, Action OnSuccessed, Action<RequestErrorType> OnFailed, float timeOut = 30.0f)
		where T : IEncodable, IMessage
	{
		m_currentTryCount = 0;
		RequestPacket createdReqeustMessage = createRequest(requestMessage);
		m_lastReqeustFunction = delegate () {
			m_currentTryCount ++;
			sendPacket<RequestPacket, ResultPacket> (NetworkConfig.RequestUrl, createdReqeustMessage, delegate (ResultPacket requestResult) {
				onRequestMessageReceiveSuccessed(requestResult, createdReqeustMessage.RequestMessage, OnSuccessed, OnFailed);
			}, delegate (string error) {
				m_showRetryReqeustMessage(m_currentTryCount);
			}, timeOut);
		};
		
		m_lastReqeustFunction ();
	}

	public void RequestMessageAsync<T, U> (T requestMessage, Action<U> OnSuccessed, Action<RequestErrorType> OnFailed, float timeOut = 30.0f)
		where T : IEncodable, IMessage
		where U : class, IMessage, new()
	{
		m_currentTryCount = 0;
		RequestPacket createdReqeustMessage = createRequest(requestMessage);
		m_lastReqeustFunction = delegate () {
			m_currentTryCount ++;
			sendPacket<RequestPacket, ResultPacket> (NetworkConfig.RequestUrl, createdReqeustMessage, delegate (ResultPacket requestResult) {
				onRequestMessageReceiveSuccessed(requestResult, createdReqeustMessage.RequestMessage, OnSuccessed, OnFailed);
			}, delegate (string error) {
				m_showRetryReqeustMessage(m_currentTryCount);
			}, timeOut);
		};
		
		m_lastReqeustFunction ();
	}

	RequestPacket createRequest<T> (T requestMessage)
		where T : IEncodable, IMessage
	{
		// The message is first packed into a MessagePacket, then wrapped by the overload below.
		return createRequest(MessagePacket.PackMessage(requestMessage));
	}

	RequestPacket createRequest (MessagePacket messagePacket)
	{
		RequestPacket createdReqeustMessage = new RequestPacket();
		
		if (m_sessionInfo != null)
		{
			// RequestNum rises before encoding, so each created packet carries a new number; for
			// example RequestNum 5 is encoded as 6.
			++m_sessionInfo.RequestNum;
			createdReqeustMessage.AuthInfo = new AuthenticationInfo
			{
				AuthType = AuthenticaionType.SessionAuth,
				Payload = m_sessionInfo.Encode()
            };
		}
		
		createdReqeustMessage.RequestMessage = messagePacket;
		// Device ID, region, version and platform are attached to every request, whether or not a
		// session exists.
		createdReqeustMessage.DeviceID = SystemInfo.deviceUniqueIdentifier;
		createdReqeustMessage.Region = ApplicationMain.CountryCode;
		createdReqeustMessage.Version = ApplicationMain.ClientVersion;
		createdReqeustMessage.Platform = ApplicationMain.Platform;

		// Relogin packets are not remembered; after a relogin the auth-error handler puts back the
		// packet of the request that failed authentication before ResendLastRequest.
		if (messagePacket.MessageType != MessageType.kUserReloginRequestMessage)
			m_lastRequestMessagePacket = messagePacket;


		return createdReqeustMessage;
    }

    /// <summary>
    /// On an auth-key error this relogs in and resends requestMessagePacket, the request that
    /// failed; mission and achievement progress is then applied from the resent result.
    /// </summary>
    void onRequestMessageReceiveSuccessed<T> (ResultPacket result, MessagePacket requestMessagePacket, Action<T> OnSuccessed, Action<RequestErrorType> OnFailed)
		where T : class, IMessage, new()
	{
		if (result.ErrorType == RequestErrorType.kInvalidAuthKey || 
			result.ErrorType == RequestErrorType.kKeyAuthenticationFailed)
		{
			// Unlike the non-generic overload, this relogin branch does not raise
			// OnRequestMessageReceiveSuccessed after a successful resend.
			SendReloginRequestMessage(delegate() {
				// The failed packet is set again before resending, so the resend targets it even
				// if another request was created in the meantime.
				m_lastRequestMessagePacket = requestMessagePacket;
				ResendLastRequest(delegate (ResultPacket requestResult) {
					if (requestResult.ErrorType == RequestErrorType.kSucceed)
					{
						if (MissionManager.Instance != null
							&& requestResult.UpdateInfo != null)
						{
							if (requestResult.UpdateInfo.MissionList != null)
							{
								foreach(MissionInfo missionInfo in requestResult.UpdateInfo.MissionList)
								{
									MissionManager.Instance.UpdateProgress(missionInfo.MissionID, missionInfo.Count, missionInfo.IsClear);
								}
							}

							if (requestResult.UpdateInfo.AchivementList != null)
							{
								foreach(AchievementInfo achievementInfo in requestResult.UpdateInfo.AchivementList)
								{
									AchievementManager.Instance.UpdateProgress(achievementInfo.AchievementID, achievementInfo.Count, achievementInfo.IsClear);
								}
							}
						}
						
						OnSuccessed(ProtobufUtility.Deserialize<T>(requestResult.ResultMessage.Payload));
					}
					else
					{
						// Any non-success result after relogin sends the player back to the login
						// scene.
						SceneManager.Instance.ChangeScene(SceneType.kLogin);
					}
				}, delegate (string error) {
					// A transport failure on the resend reaches the caller's OnFailed through
					// onRequestMessageReceiveFailed.
					onRequestMessageReceiveFailed(error, OnFailed);
				});
			});
		}
		else
		{
			// Every result that is not an auth-key error goes through the non-generic overload,
			// which handles success, user-ID mismatch and other errors. This closure runs only on
			// kSucceed; it applies mission and achievement progress before deserializing the
			// payload into T.
			onRequestMessageReceiveSuccessed(result, requestMessagePacket, delegate() {
				if (MissionManager.Instance != null
					&& result.UpdateInfo != null)
				{
					if (result.UpdateInfo.MissionList != null)
					{
						foreach(MissionInfo missionInfo in result.UpdateInfo.MissionList)
						{
							MissionManager.Instance.UpdateProgress(missionInfo.MissionID, missionInfo.Count, missionInfo.IsClear);
						}
					}
					
					if (result.UpdateInfo.AchivementList != null)
					{
						foreach(AchievementInfo achievementInfo in result.UpdateInfo.AchivementList)
						{
							AchievementManager.Instance.UpdateProgress(achievementInfo.AchievementID, achievementInfo.Count, achievementInfo.IsClear);
						}
					}
				}

				OnSuccessed(ProtobufUtility.Deserialize<T>(result.ResultMessage.Payload));
			}, OnFailed);
		}
    }

	void onRequestMessageReceiveSuccessed (ResultPacket result, MessagePacket requestMessagePacket, Action OnSuccessed, Action<RequestErrorType> OnFailed)
	{
		if (result.ErrorType == RequestErrorType.kSucceed)
		{
			OnSuccessed();

			// The static event fires after the caller's own success callback.
			if (OnRequestMessageReceiveSuccessed != null)
			{
				OnRequestMessageReceiveSuccessed(result);
			}
        }
        else if (result.ErrorType == RequestErrorType.kInvalidAuthKey ||
            result.ErrorType == RequestErrorType.kKeyAuthenticationFailed)
		{
			SendReloginRequestMessage(delegate() {
				m_lastRequestMessagePacket = requestMessagePacket;
				ResendLastRequest(delegate (ResultPacket requestResult) {
					if (requestResult.ErrorType == RequestErrorType.kSucceed)
					{
						OnSuccessed();
						
						if (OnRequestMessageReceiveSuccessed != null)
						{
							OnRequestMessageReceiveSuccessed(requestResult);
						}
					}
					else
					{
						SceneManager.Instance.ChangeScene(SceneType.kLogin);
					}
				}, delegate (string error) {
					onRequestMessageReceiveFailed(error, OnFailed);
				});
			});
		}
		else if (result.ErrorType == RequestErrorType.kKeyUserIDNotMatched)
		{
			// A user-ID mismatch does not attempt a relogin; it is handed straight to
			// SessionKeyInvalidRecieved.
			SessionKeyInvalidRecieved(result.ErrorType);
		}
		else
        {
            // Other errors go to the UI handler together with OnFailed, so the handler decides
            // when OnFailed runs.
            ShowOnFailedErrorType(result.ErrorType, OnFailed);
        }
    }

	public void ResendLastRequest (Action<ResultPacket> OnSuccessed, Action<string> OnFailed, float timeOut = 30.0f)
	{
		// The packet is rebuilt through createRequest, so the resend carries a new RequestNum and
		// the current session key, and it goes through the queue.
		sendPacket<RequestPacket, ResultPacket> (NetworkConfig.RequestUrl, createRequest(m_lastRequestMessagePacket), OnSuccessed, OnFailed, timeOut);
	}

	public void ResendLastJob ()
	{

    }
	
	public void SendReloginRequestMessage (Action OnSuccessed)
	{
        UserReloginRequestMessage requestMessage = new UserReloginRequestMessage();

        requestMessage.ID = UserManager.Instance.UserProperty.userID;
        requestMessage.Password = UserManager.Instance.UserProperty.userPW;
		requestMessage.LastSessionKey = ClientDataManager.Instance.LastSessionKey;

		// Going through RequestMessage resets m_currentTryCount and replaces
		// m_lastReqeustFunction, so a later SendLastReqeustAction repeats this relogin.
		RequestMessage<UserReloginRequestMessage, UserReloginResultMessage> (requestMessage, 
			delegate (UserReloginResultMessage userReloginResultMessage) {
                    // The new session key is stored and the session data is replaced before
                    // OnSuccessed, so the resend that follows is signed with the new key.
                    ClientDataManager.Instance.LastSessionKey = userReloginResultMessage.SessionKey;
					SetSessionData(new AuthenticationSessionInfo
                   {
						UID = ClientDataManager.Instance.UserUID,
						SessionKey = ClientDataManager.Instance.LastSessionKey
               });
                   
                   OnSuccessed();
		},
		delegate (RequestErrorType errorType) {
            // Any relogin error returns the player to the login scene.
            SceneManager.Instance.ChangeScene(SceneType.kLogin);
		});
    }

	public void SetShowNetworkErrorAction (Action<RequestErrorType, Action<RequestErrorType>> showOnFailedErrorType)
	{
		ShowOnFailedErrorType = showOnFailedErrorType;
	}

	void onRequestMessageReceiveFailed (string error, Action<RequestErrorType> OnFailed)
	{
		// The error text is not used; every transport failure reaches OnFailed as
		// kFailedRequestBattleStage.
		OnFailed(RequestErrorType.kFailedRequestBattleStage);
	}

	#region NetworkJobHandle
	void send(INetworkJob job)
	{
		StartCoroutine(sendRoutine(job));
	}
	
	IEnumerator sendRoutine(INetworkJob job)
	{
		// The job counts as posted for as long as its coroutine runs, which blocks canPost.
		m_postedQueue.Add(job);

		yield return StartCoroutine( job.DoJob() );
		
		m_postedQueue.Remove(job);
		// The result is not handled inside the coroutine; it waits in m_responseQueue for Update.
		m_responseQueue.Add(job);
	}
	
	void sendFromQueue()
	{
		if (0 >= m_requestQueue.Count)
			return;
		
		INetworkJob job = m_requestQueue[0];
		m_requestQueue.RemoveAt(0);
		
		send(job);
	}
	
	void processFromQueue()
	{
		if (0 >= m_responseQueue.Count)
			return;
		
		INetworkJob job = m_responseQueue[0];
		m_responseQueue.RemoveAt(0);
		
		// Process runs from Update, one job per frame.
		job.Process();
	}
	
	bool canPost()
	{
		// Posting is allowed only when no job is in flight and no response is waiting to be
		// processed.
		return !(isWaitResponse() || isWaitProcess());
	}
	
	bool isWaitResponse()
	{
		return ( 0 < m_postedQueue.Count );
	}
	
	bool isWaitSend()
	{
		return ( 0 < m_requestQueue.Count );
	}
	
	bool isWaitProcess()
	{
		return ( 0 < m_responseQueue.Count );
	}
	
	void Update()
	{
		// Each frame does at most one thing. A queued request is sent only when nothing is posted
		// or unprocessed, so a pending response is processed first and the next request goes out
		// on a later frame.
		if ( isWaitSend() && canPost() )
			sendFromQueue();
		else if ( isWaitProcess() )
			processFromQueue();
	}
	#endregion
}
