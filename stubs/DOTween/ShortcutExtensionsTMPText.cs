// Stand-in for DOTween (DG.Tweening): the TextMesh Pro shortcut tweens (TMP_Text colour).
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOColor(this TMP_Text target, Color endValue, float duration) =>
            new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue, duration, Lerps.Color);
    }
}
