/// <summary>
/// Empty class with no members; it declares nothing callable.
/// </summary>
public class OpenIosSettingsNativeBindings
{
}
