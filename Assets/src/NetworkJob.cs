using System;
using System.Collections;
using BPProtocol;
using BPProtocol.Utility;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// A request packet sent to the server as one form field and its answer: the packet goes out as
/// the Base64 text of its bytes in the field "data", and the answer text is the Base64 of the
/// result packet's bytes. The subclass does the posting.
/// </summary>
public abstract class NetworkJob<T, U> : INetworkJob where T : IEncodable, IClientToServerPacket where U : class, IPacket, new()
{
	private const string m_kDataField = "data";

	private string m_url;
	private T m_requestPacket;
	private Action<U> m_onSuccessed;
	private Action<string> m_onFailed;
	private bool m_isDirectProcess;
	private float m_timeOut;

	private U m_result;
	private string m_error;

	public NetworkJob(string url, T requestPacket, Action<U> OnSuccessed, Action<string> OnFailed, bool isDirectProcess, float timeOut)
	{
		m_url = url;
		m_requestPacket = requestPacket;
		m_onSuccessed = OnSuccessed;
		m_onFailed = OnFailed;
		m_isDirectProcess = isDirectProcess;
		m_timeOut = timeOut;
	}

	protected abstract IEnumerator post(string url, string dataFields, string postData, float timeOut);

	public IEnumerator DoJob()
	{
		RequestPacket packet = m_requestPacket as RequestPacket;
		if (packet != null && packet.RequestMessage != null)
		{
			Debug.Log("Network: " + packet.RequestMessage.MessageType + " to " + m_url);
		}
		return post(m_url, m_kDataField, Utility.BytesToBase64String(m_requestPacket.Encode()), m_timeOut);
	}

	/// <summary>
	/// An answer that does not decode counts as a failed post.
	/// </summary>
	protected void onPostSuccessed(string text)
	{
		try
		{
			m_result = ProtobufUtility.Deserialize<U>(Utility.Base64StringToBytes(text.Trim()));
		}
		catch (Exception e)
		{
			onPostFailed(e.Message);
			return;
		}
		m_error = null;
		ResultPacket result = m_result as ResultPacket;
		if (result != null)
		{
			Debug.Log("Network: answer " + result.ErrorType + (result.ResultMessage != null ? " " + result.ResultMessage.MessageType : string.Empty));
		}
		if (m_isDirectProcess)
		{
			Process();
		}
	}

	protected void onPostFailed(string error)
	{
		m_result = null;
		m_error = error ?? string.Empty;
		Debug.Log("Network: failed (" + m_error + ")");
		if (m_isDirectProcess)
		{
			Process();
		}
	}

	public void Process()
	{
		if (m_result != null)
		{
			if (m_onSuccessed != null)
				m_onSuccessed(m_result);
		}
		else if (m_onFailed != null)
		{
			m_onFailed(m_error);
		}
	}
}
