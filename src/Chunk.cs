public class Chunk
{
}
