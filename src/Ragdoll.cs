using UnityEngine;

/// <summary>
/// The physics bones a dead model falls with.
/// </summary>
public class Ragdoll : MonoBehaviour
{
	/// <summary>
	/// The bones follow the animation again.
	/// </summary>
	public void DisableRagdoll(float _blendTime)
	{
		foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
		{
			body.isKinematic = true;
		}
	}
}
