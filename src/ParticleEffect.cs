using UnityEngine;

/// <summary>
/// A particle effect to show: its name, where, how lit and tinted, and its sound.
/// </summary>
public class ParticleEffect
{
	public string name;

	public Vector3 pos;

	public float lightValue;

	public Color color;

	public string soundName;

	public Transform parentTransform;

	public bool bOnlyOnClient;

	public ParticleEffect()
	{
	}

	public ParticleEffect(string _name, Vector3 _pos, float _lightValue, Color _color)
	{
		name = _name;
		pos = _pos;
		lightValue = _lightValue;
		color = _color;
	}

	public ParticleEffect(string _name, Vector3 _pos, float _lightValue, Color _color, string _soundName, Transform _parentTransform, bool _bOnlyOnClient) : this(_name, _pos, _lightValue, _color)
	{
		soundName = _soundName;
		parentTransform = _parentTransform;
		bOnlyOnClient = _bOnlyOnClient;
	}
}
