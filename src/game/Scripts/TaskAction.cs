/// <summary>
/// Kinds of mission goal; Scenes checks Save and Bring to decide which mission objects to build.
/// </summary>
public enum TaskAction
{
    Eat,
    Reach,
    Kill,
    Save,
    Bring,
    Bite
}
