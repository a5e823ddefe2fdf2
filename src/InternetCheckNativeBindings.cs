/// <summary>
/// Empty class with no fields, methods or constructors declared.
/// </summary>
public class InternetCheckNativeBindings
{
}
