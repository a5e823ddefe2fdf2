/// <summary>
/// Data record for one in-app purchase item: name, tier, USD and CNY prices, gem count, firstBonus
/// and a purchased flag, all set by the constructor.
/// </summary>
public class IAPItem
{
    public string name;
    public int tier;
    public float priceUSD;
    public float priceCNY;
    public int gem;
    public int firstBonus;
    public bool purchased;

    public IAPItem(string name, int tier, float priceUSD, float priceCNY, int gem, int firstBonus, bool purchased)
    {
        this.name = name;
        this.tier = tier;
        this.priceUSD = priceUSD;
        this.priceCNY = priceCNY;
        this.gem = gem;
        this.firstBonus = firstBonus;
        this.purchased = purchased;
    }
}
