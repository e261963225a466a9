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

	/// <summary>
	/// What the other sides need to show it: its name, place, light, colour and sound.
	/// </summary>
	public void Read(System.IO.BinaryReader _br)
	{
		name = _br.ReadString();
		pos = StreamUtils.ReadVector3(_br);
		lightValue = _br.ReadSingle();
		color = new Color(_br.ReadSingle(), _br.ReadSingle(), _br.ReadSingle(), _br.ReadSingle());
		soundName = _br.ReadString();
		soundName = soundName.Length == 0 ? null : soundName;
	}

	public void Write(System.IO.BinaryWriter _bw)
	{
		_bw.Write(name);
		StreamUtils.Write(_bw, pos);
		_bw.Write(lightValue);
		_bw.Write(color.r);
		_bw.Write(color.g);
		_bw.Write(color.b);
		_bw.Write(color.a);
		_bw.Write(soundName ?? string.Empty);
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
