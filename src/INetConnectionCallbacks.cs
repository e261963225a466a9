/*
 * Lists what incoming packages may ask of the game. A package's Process gets an implementation as
 * its second argument, next to the World, so a package can act on game state that the World does
 * not hold. The packages shown here use only the World.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's side of the network: what the packages ask of the server or the client when they
/// arrive. GameManager implements it.
/// </summary>
public interface INetConnectionCallbacks
{
	/// <summary>
	/// Block changes carry a persistent player id string, while the client calls below use an int
	/// client id.
	/// </summary>
	void ChangeBlocks(string _persistentPlayerId, List<BlockChangeInfo> _blockChanges);

	void ChunkClusterInfo(string _name, int _idx, int _blockSize, int _layerMappingId, bool _variableSize, Vector2i _chunkMinPos, Vector2i _chunkMaxPos, string _parentTransformName, Vector3 _position, Quaternion _rotation);

	void ConfigFileReceived(string _name, byte[] _data);

	IGameStateManager GetGameStateManager();

	void PersistentPlayerEvent(string _playerId, string _otherPlayerId, EnumPersistentPlayerDataReason _reason);

	void PersistentPlayerLogin(PersistentPlayerData _ppData);

	void PlayerId(int _id, int _teamNumber, PlayerDataFile _playerDataFile);

	void RemoveChunk(long _chunkKey);

	void RequestToEnterGame(int _clientId, string _playerName);

	void RequestToSpawnPlayer(int _clientId, string _playerName, int _chunkViewDim, PlayerProfile _playerProfile);

	void SavePlayerData(int _clientId, PlayerDataFile _playerDataFile);

	void SetBlocksOnClients(int _exceptThisEntityId, NetPackage_SetBlock _package);

	void SetSpawnPointList(SpawnPointList _spawnPoints);

	void ShowMessagePlayerDenied(string _reason);

	void SimpleRPC(int _entityId, SimpleRPCType _type, bool _bExeLocal, bool _bOnlyLocal);

	void WorldInfo(string _gameMode, string _levelName, string _gameName, PersistentPlayerList _playerList, ulong _ticks);
}
