using System.Collections;

/// <summary>
/// One request that NetworkManager queues: DoJob sends it and waits for the answer, Process hands
/// the answer (or the failure) to the caller.
/// </summary>
public interface INetworkJob
{
	IEnumerator DoJob();
	void Process();
}
