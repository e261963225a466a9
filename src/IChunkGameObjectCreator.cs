/// <summary>
/// Factory contract whose one method produces a ChunkGameObject.
/// </summary>
public interface IChunkGameObjectCreator
{
    ChunkGameObject CreateChunkGameObject();
}
