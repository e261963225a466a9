/// <summary>
/// A decorator that places a prefab model; DecorationRingList takes them in turn.
/// </summary>
public class PrefabModelDecorator
{
}
