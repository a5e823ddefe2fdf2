/// <summary>
/// Three result strings, unload, interrupt and complete, each set by the constructor to its own
/// field name.
/// </summary>
public class AdResult
{
    public string unload;
    public string interrupt;
    public string complete;

    public AdResult()
    {
        unload = "unload";
        interrupt = "interrupt";
        complete = "complete";
    }
}
