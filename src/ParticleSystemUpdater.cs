using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the particle effects spawned at a source, such as a gun's nozzle, where the source is:
/// each Update moves the effects still alive to the position and, but for those added to keep
/// their own rotation, the rotation given.
/// </summary>
public class ParticleSystemUpdater
{
	private List<Transform> effects = new List<Transform>();

	private List<bool> keepRotation = new List<bool>();

	public void Add(Transform _effect, bool _bKeepRotation)
	{
		effects.Add(_effect);
		keepRotation.Add(_bKeepRotation);
	}

	public void Update(Vector3 _position, Quaternion _rotation)
	{
		for (int i = effects.Count - 1; i >= 0; i--)
		{
			if (effects[i] == null)
			{
				effects.RemoveAt(i);
				keepRotation.RemoveAt(i);
				continue;
			}
			effects[i].position = _position;
			if (!keepRotation[i])
			{
				effects[i].rotation = _rotation;
			}
		}
	}
}
