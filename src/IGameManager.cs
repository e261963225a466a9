/// <summary>
/// What blocks ask of the game manager.
/// </summary>
public interface IGameManager
{
	void SpawnParticleEffect(ParticleEffect _pe, bool _bOnlyOnServer, int _entityIdThatCaused);
}
