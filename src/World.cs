public class World : Chunk2
{
}
