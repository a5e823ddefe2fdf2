/*
 * Translates the text of a UI Text, TextMeshProUGUI or TextMeshPro component on the same object
 * once, in Start. The component's current text is used as the lookup key for i18n. For the two
 * TextMeshPro kinds, a font tag for zh-tw, ja, ko or ru is prefixed to the result.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Mgl;
using UnityEngine.SceneManagement;

public class LocalizationController : MonoBehaviour
{
    /// <summary>
    /// Set when the component is created, before Start runs.
    /// </summary>
    Mgl.I18n i18n = Mgl.I18n.Instance;
    void Start()
    {
        // Text is checked first, so an object that also has a TextMeshPro component only has its
        // Text translated.
        Text txt = GetComponent<Text>();
        if (txt != null)
        {
            string text = txt.text;
            string result = i18n.__(text);
            // A null result leaves the original text untouched. UI Text does not read TextMeshPro's
            // font tag, so the translation goes in without one.
            if (result != null)
            {
                txt.text = result;
            }
        }
        else if (GetComponent<TextMeshProUGUI>())
        {
            TextMeshProUGUI TextMeshProUGUI = GetComponent<TextMeshProUGUI>();
            if (TextMeshProUGUI != null)
            {
                string text = TextMeshProUGUI.text;
                string result = i18n.__(text);
                string formatTxt = string.Empty;
                // Other locales get an empty prefix, which keeps the component's own font.
                switch (Mgl.I18n.CurrentLocale)
                {
                    case "zh-tw":
                        formatTxt = "<font=\"zh_tw_SDF\">";
                        break;
                    case "ja":
                        formatTxt = "<font=\"ja_SDF\">";
                        break;
                    case "ko":
                        formatTxt = "<font=\"ko_SDF\">";
                        break;
                    case "ru":
                        formatTxt = "<font=\"ru_SDF\">";
                        break;
                    default:
                        break;
                }
                if (result != null)
                {
                    // The font tag is added only when a translation exists. A null result leaves
                    // the original text without a tag.
                    TextMeshProUGUI.text = formatTxt + result;
                }
            }
        }
        else if (GetComponent<TextMeshPro>())
        {
            // Same steps as for TextMeshProUGUI, applied to world-space TextMeshPro.
            TextMeshPro TextMeshPro = GetComponent<TextMeshPro>();
            if (TextMeshPro != null)
            {
                string text = TextMeshPro.text;
                string result = i18n.__(text);
                string formatTxt = string.Empty;
                switch (Mgl.I18n.CurrentLocale)
                {
                    case "zh-tw":
                        formatTxt = "<font=\"zh_tw_SDF\">";
                        break;
                    case "ja":
                        formatTxt = "<font=\"ja_SDF\">";
                        break;
                    case "ko":
                        formatTxt = "<font=\"ko_SDF\">";
                        break;
                    case "ru":
                        formatTxt = "<font=\"ru_SDF\">";
                        break;
                    default:
                        break;
                }
                if (result != null)
                {
                    TextMeshPro.text = formatTxt + result;
                }
            }
        }
    }
}
