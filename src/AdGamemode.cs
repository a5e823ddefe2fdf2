/// <summary>
/// Same five fields as AdGameType, but the constructor sets every one to "all".
/// </summary>
public class AdGamemode
{
    public string gift;
    public string store;
    public string home;
    public string sign;
    public string storePop;

    public AdGamemode()
    {
        gift = "all";
        store = "all";
        home = "all";
        sign = "all";
        storePop = "all";
    }
}
