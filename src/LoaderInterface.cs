/// <summary>
/// A loader that can be told to start loading its ad units.
/// </summary>
public abstract class LoaderInterface
{
    public abstract void load();
}
