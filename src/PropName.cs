/// <summary>
/// Holds six public string fields, and the constructor sets each one to a lowercase string equal to
/// the field's own name.
/// </summary>
public class PropName {
    public string thunder;
    public string magnet;
    public string cancel;
    public string freeze;
    public string stick;
    public string boom;

    public PropName() {
        thunder = "thunder";
        magnet = "magnet";
        boom = "boom";
        cancel = "cancel";
        freeze = "freeze";
        stick = "stick";
    }
}
