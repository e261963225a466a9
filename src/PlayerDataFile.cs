using System.IO;
using UnityEngine;

/// <summary>
/// What is kept of a player between games: where it stood and looked. A client sends it when it
/// leaves, the server saves it and gives it back when the player joins again.
/// </summary>
public class PlayerDataFile
{
	/// <summary>
	/// Set once it holds a player.
	/// </summary>
	public bool bLoaded;

	public Vector3 pos;

	public Vector3 rot;

	public void FromPlayer(EntityPlayer _player)
	{
		bLoaded = true;
		pos = _player.GetPosition();
		rot = new Vector3(_player.RotationPitch, _player.RotationYaw, 0f);
	}

	public void Read(BinaryReader _br, uint _version)
	{
		bLoaded = _br.ReadBoolean();
		pos = StreamUtils.ReadVector3(_br);
		rot = StreamUtils.ReadVector3(_br);
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(bLoaded);
		StreamUtils.Write(_bw, pos);
		StreamUtils.Write(_bw, rot);
	}
}
