/*
 * A Unity component that holds one assignable Transform reference.
 */
using UnityEngine;

public class RootTransformReference : MonoBehaviour
{
	public Transform RootTransform;
}
