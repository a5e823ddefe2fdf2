// Stand-in for TextMesh Pro (TMPro): text components that keep their text, colour and font settings. Nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : Object { }
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2 }
    public enum TextAlignmentOptions { Center = 514, Left = 513, Right = 516 }

    public abstract class TMP_Text : MaskableGraphic
    {
        string value = "";
        public virtual string text { get => value; set => this.value = value ?? ""; }
        public float fontSize { get; set; } = 36;
        public TMP_FontAsset font { get; set; }
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.Center;
        public bool richText { get; set; } = true;
        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }
        public void SetText(string text) => this.text = text;
        public void ForceMeshUpdate() { }
    }
    public class TextMeshProUGUI : TMP_Text { }
    /// <summary>The world-space text, drawn by a renderer with a sorting order.</summary>
    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
    }
}
