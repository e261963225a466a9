public class Chunk2
{
}
