/*
 * Holds the ring-generation settings for one level step: per-colour counts stored as a
 * comma-separated string and a 0–100 chance of double same-colour rings.
 */
using System.Collections.Generic;

namespace RingGameInfoObjects
{
    public class BornRingInfo
    {
        public int step;                    //关卡阶段step
        public string color;                //不同颜色方块生成个数,字符串如'1,3'表示生成1红2绿
        public int fullDoubleRingPer;       //每关里面圈圈的组合里出现双同色环的概率，为0时不会出现双同色，为100时候必然出现双同色

        public BornRingInfo() { }

        public List<int> GetColorIntList() {
            List<int> colors = new List<int>();
            // Splits on commas and parses each part, so "1,3" gives [1, 3]. A null color or a
            // non-numeric part throws.
            string[] strs = color.Split(',');
            for (int i = 0; i < strs.Length; i++) {
                colors.Add(int.Parse(strs[i]));
            }
            return colors;
        }

        public override string ToString() {
            return "step" + step + ", color " + color + " fullDoubleRingPer " + fullDoubleRingPer;
        }
    }
}
