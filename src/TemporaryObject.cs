using UnityEngine;

/// <summary>
/// Destroys its game object once it has lived for life seconds.
/// </summary>
public class TemporaryObject : MonoBehaviour
{
	public float life;

	private void Update()
	{
		life -= Time.deltaTime;
		if (life <= 0f)
		{
			Object.Destroy(gameObject);
		}
	}
}
