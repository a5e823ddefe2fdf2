/*
 * Stores a hue-saturation-value color with H in degrees, while S and V are used as they are; no
 * range is enforced on any component.
 */
namespace UnityEngine.UI.Extensions.ColorPicker
{
    public struct HsvColor
    {
        public double H;
        public double S;
        public double V;

        public HsvColor(double h, double s, double v)
        {
            H = h;
            S = s;
            V = v;
        }

        public float NormalizedH
        {
            // Hue scales by 360: H = 180 gives 0.5, and setting 0.25 stores H = 90.
            get { return (float) H/360F; }
            set { H = value*360D; }
        }

        public float NormalizedS
        {
            get { return (float) S; }
            set { S = value; }
        }

        public float NormalizedV
        {
            get { return (float) V; }
            set { V = value; }
        }

        public override string ToString()
        {
            // Each component is written to two decimals, for example {90.00,0.50,1.00}.
            return "{" + H.ToString("f2") + "," + S.ToString("f2") + "," + V.ToString("f2") + "}";
        }
    }
}
