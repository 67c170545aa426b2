/*
 * Each time the animator enters the named state, writes a random integer from 0 up to but not
 * including m_maxRandomValueNotIncluded into the named integer parameter.
 */
using UnityEngine;
using UnityEngine.Experimental.Networking;

public class RandomValueGeneratorForStateMachine : StateMachineBehaviour
{
	public int m_maxRandomValueNotIncluded;

	public string TargetState;
	int TargetStateHash;
	public string TargetParameter;
	int TargetParameterHash;
	bool isInitialized;


	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// The hashes are computed once, on the first state entry, because the names are assigned
		// as fields on the behaviour.
		if (isInitialized == false)
		{
			isInitialized = true;
			TargetStateHash = Animator.StringToHash(TargetState);
			TargetParameterHash = Animator.StringToHash(TargetParameter);
		}

		// The match is checked by name; TargetStateHash is computed but not used for this check.
		if(true == stateInfo.IsName(TargetState))
		{
			// The integer overload of Random.Range excludes its maximum, so a value of 3 yields 0,
			// 1 or 2.
			int randomValue = Random.Range(0, m_maxRandomValueNotIncluded);
			animator.SetInteger(TargetParameterHash, randomValue);
		}
	}
}
