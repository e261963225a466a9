/// <summary>
/// A public class with nothing but an empty parameterless constructor.
/// </summary>
public class EmptyType {

    public EmptyType() {
    }
}
