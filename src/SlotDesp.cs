/// <summary>
/// A slot of the ColorPops grid: its row and column. The default value (no row) means "no slot".
/// </summary>
public struct SlotDesp
{
    public RowDesp row;
    public int col;
}
