/*
 * Deactivates the animator's game object as soon as the animator enters the state this behaviour
 * is attached to.
 */
using UnityEngine;
using UnityEngine.Experimental.Networking;

public class PopUpDsiableState : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.gameObject.SetActive(false);
	}
}
