/*
 * Converts colors between RGB and HSV for the color picker. ConvertRgbToHsv turns a Unity Color
 * into 0–255 integers and passes them to the double overload, which returns H in degrees and S and
 * V in 0..1. ConvertHsvToRgb turns that range back into a Color with the given alpha. Neither
 * method keeps any state.
 */
using System;
using UnityEngine;

namespace UnityEngine.UI.Extensions.ColorPicker

{
    public static class HSVUtil
    {
        public static HsvColor ConvertRgbToHsv(Color color)
        {
            // Each channel is truncated, not rounded, so 0.999 becomes 254. The arguments are
            // passed in r, g, b order to parameters declared r, b, g, so green lands in b.
            return ConvertRgbToHsv((int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255));
        }

        /// <summary>
        /// Computes hue from max and min, then mirrors it as 360 − h. Example: green 0,255,0 binds
        /// b = 255, b is the max, h = 4·60 = 240, and H = 120. Red gives h = 0, which is lifted to
        /// 360, so H = 0.
        /// </summary>
        public static HsvColor ConvertRgbToHsv(double r, double b, double g)
        {
            double min, max, delta;
            double tmp;
            double h, s, v;

            tmp = Math.Min(r, g);
            min = Math.Min(tmp, b);
            tmp = Math.Max(r, g);
            max = Math.Max(tmp, b);
            delta = max - min;
            if (max == 0)
            {
                s = 0;
            }
            else
            {
                s = delta / max;
            }
            if (s == 0)
            {
                h = 360;
            }
            else
            {
                if (r == max)
                {
                    h = (g - b) / delta;
                }
                else if (g == max)
                {
                    h = 2 + (b - r) / delta;
                }
                else if (b == max)
                {
                    h = 4 + (r - g) / delta;
                }
                else
                {
                    h = 0.0;
                }
                h *= 60;
                // Lifts negative results into range, so −30 becomes 330. It also maps 0 to 360 so
                // that the mirror yields 0.
                if (h <= 0.0)
                {
                    h += 360;
                }
            }

            var h2 = 360 - h;
            var s2 = s;
            var v2 = max / 255d;

            return new HsvColor { H = h2, S = s2, V = v2 };
        }

        /// <summary>
        /// Example with h = 120 and s = v = 1: h becomes 2, i = 2, f = 0, p = 0 and t = 0, so r =
        /// 0, b = 1, g = 0, giving pure green.
        /// </summary>
        public static Color ConvertHsvToRgb(double h, double s, double v, float alpha)
        {
            double r;
            double b;
            double g;

            if (s == 0)
            {
                r = v;
                b = v;
                g = v;
            }
            else
            {
                double f;
                double p;
                double q;
                double t;

                if (h == 360)
                    h = 0;
                else
                    h = h / 60;

                int i = (int)h;
                f = h - i;

                p = v * (1.0 - s);
                q = v * (1.0 - (s * f));
                t = v * (1.0 - (s * (1.0 - f)));

                // Any i outside 0–4 takes the default branch, including sector 5, which covers
                // 300–360 degrees.
                switch (i)
                {
                    case 0:
                        r = v;
                        b = t;
                        g = p;
                        break;

                    case 1:
                        r = q;
                        b = v;
                        g = p;
                        break;

                    case 2:
                        r = p;
                        b = v;
                        g = t;
                        break;

                    case 3:
                        r = p;
                        b = q;
                        g = v;
                        break;

                    case 4:
                        r = t;
                        b = p;
                        g = v;
                        break;

                    default:		// case 5:
                        r = v;
                        b = p;
                        g = q;
                        break;
                }
            }

            // Color takes red, green and blue in that order, so the local b fills green and g
            // fills blue.
            return new Color((float)r, (float)b, (float)g, alpha);
        }
    }

}
