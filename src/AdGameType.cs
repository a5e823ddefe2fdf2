/// <summary>
/// Five string keys for game places, set by the constructor; each equals its field name except
/// storePop, which is "store_pop".
/// </summary>
public class AdGameType
{
    public string gift;
    public string store;
    public string home;
    public string sign;
    public string storePop;

    public AdGameType()
    {
        gift = "gift";
        store = "store";
        home = "home";
        sign = "sign";
        storePop = "store_pop";
    }
}
