using UnityEngine;

/// <summary>
/// A component the scene holds once: Instance finds it.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance
	{
		get { return (T)FindObjectOfType(typeof(T)); }
	}
}
