/*
 * Sets a UI Text to the localized value for the key in name on Start. The first instance to run
 * fetches the shared LanguageManager and switches it to the device language if that language is
 * supported.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class text_scr : MonoBehaviour {
    public string name;
    public static LanguageManager lanMan;

    // Use this for initialization
    void Start() {
        if (lanMan==null)
        {
            lanMan = LanguageManager.Instance;
            string deviceLanguage = lanMan.GetSystemLanguageEnglishName();
            if (lanMan.IsLanguageSupportedEnglishName(deviceLanguage))
            {
                lanMan.ChangeLanguage(lanMan.GetSupportedSystemLanguageCode());
            }
        }
        GetComponent<Text>().text = lanMan.GetTextValue(name);
    }
}
