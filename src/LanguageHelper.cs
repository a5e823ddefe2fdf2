/*
 * Turns the language Unity reports for the device into a short locale code string. A single switch
 * over Application.systemLanguage picks the code, and any language without a case of its own falls
 * back to English.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DG.Tweening;

public class LanguageHelper
{
	/// <summary>
	/// Reads Application.systemLanguage on each call and caches nothing, so the result follows the
	/// device setting whenever it is asked.
	/// </summary>
	public static string GetLocaleCodeSystemLanguage()
	{
		// Every SystemLanguage value that no case below names, such as a language Unity adds
		// later, keeps this default.
		string localeCode = "en";
		switch (Application.systemLanguage)
		{
			case SystemLanguage.Afrikaans:       localeCode = "af";      break;
			case SystemLanguage.Arabic:          localeCode = "ar";      break;
			case SystemLanguage.Basque:          localeCode = "eu";      break;
			case SystemLanguage.Belarusian:      localeCode = "by";      break;
			case SystemLanguage.Bulgarian:       localeCode = "bg";      break;
			case SystemLanguage.Catalan:         localeCode = "ca";      break;
			// Chinese and ChineseSimplified below both give "zh-cn", so a device that only reports
			// the generic Chinese value is treated as simplified, while ChineseTraditional gets
			// its own code.
			case SystemLanguage.Chinese:         localeCode = "zh-cn";   break;
			case SystemLanguage.Czech:           localeCode = "cs";      break;
			case SystemLanguage.Danish:          localeCode = "da";      break;
			case SystemLanguage.Dutch:           localeCode = "nl";      break;
			case SystemLanguage.English:         localeCode = "en";      break;
			case SystemLanguage.Estonian:        localeCode = "et";      break;
			case SystemLanguage.Faroese:         localeCode = "fo";      break;
			case SystemLanguage.Finnish:         localeCode = "fi";      break;
			case SystemLanguage.French:          localeCode = "fr";      break;
			case SystemLanguage.German:          localeCode = "de";      break;
			case SystemLanguage.Greek:           localeCode = "el";      break;
			case SystemLanguage.Hebrew:          localeCode = "iw";      break;
            case SystemLanguage.Hungarian:       localeCode = "hu";      break;
			case SystemLanguage.Icelandic:       localeCode = "is";      break;
			case SystemLanguage.Indonesian:      localeCode = "in";      break;
			case SystemLanguage.Italian:         localeCode = "it";      break;
			case SystemLanguage.Japanese:        localeCode = "ja";      break;
			case SystemLanguage.Korean:          localeCode = "ko";      break;
			case SystemLanguage.Latvian:         localeCode = "lv";      break;
			case SystemLanguage.Lithuanian:      localeCode = "lt";      break;
			case SystemLanguage.Norwegian:       localeCode = "no";      break;
			case SystemLanguage.Polish:          localeCode = "pl";      break;
			case SystemLanguage.Portuguese:      localeCode = "pt";      break;
			case SystemLanguage.Romanian:        localeCode = "ro";      break;
			case SystemLanguage.Russian:         localeCode = "ru";      break;
			case SystemLanguage.SerboCroatian:   localeCode = "sh";      break;
			case SystemLanguage.Slovak:          localeCode = "sk";      break;
			case SystemLanguage.Slovenian:       localeCode = "sl";      break;
			case SystemLanguage.Spanish:         localeCode = "es";      break;
			case SystemLanguage.Swedish:         localeCode = "sv";      break;
			case SystemLanguage.Thai:            localeCode = "th";      break;
			case SystemLanguage.Turkish:         localeCode = "tr";      break;
			case SystemLanguage.Ukrainian:       localeCode = "uk";      break;
			case SystemLanguage.Vietnamese:      localeCode = "vi";      break;
			case SystemLanguage.ChineseSimplified:   localeCode = "zh-cn"; break;
			case SystemLanguage.ChineseTraditional:  localeCode = "zh-tw"; break;
			// Unknown has its own case, so a device that cannot report its language gets a code of
			// its own rather than the English default set above.
			case SystemLanguage.Unknown:         localeCode = "rn";      break;
		}
		return localeCode;
	}
}
