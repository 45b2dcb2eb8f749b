/*
 * Sets a UI Text's font and string from the SmartLocalization LanguageManager, using the
 * inspector-set name field as the text key. Start and Init run the same routine, and the init flag
 * makes it run only once, so whichever is called first does the work. The first instance to find
 * lanMan empty fetches the shared LanguageManager and switches it to the device language when that
 * language is supported.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Localization : MonoBehaviour {
    public string name;
    private bool init = false;
    /// <summary>
    /// Shared by every instance, so the device-language switch happens only in the first instance
    /// that runs.
    /// </summary>
    public static LanguageManager lanMan;

    // Use this for initialization
    void Start() {
        if (!init)
        {
            if (lanMan == null)
            {
                lanMan = LanguageManager.Instance;
                string deviceLanguage = lanMan.GetSystemLanguageEnglishName();
                if (lanMan.IsLanguageSupportedEnglishName(deviceLanguage))
                {
                    lanMan.ChangeLanguage(lanMan.GetSupportedSystemLanguageCode());
                }
            }
            GetComponent<Text>().font = lanMan.GetPrefab("font").GetComponent<Text>().font;
            GetComponent<Text>().text = lanMan.GetTextValue(name);
            init = true;
        }
    }

    public void Init()
    {
        if (!init)
        {
            if (lanMan == null)
            {
                lanMan = LanguageManager.Instance;
                string deviceLanguage = lanMan.GetSystemLanguageEnglishName();
                if (lanMan.IsLanguageSupportedEnglishName(deviceLanguage))
                {
                    lanMan.ChangeLanguage(lanMan.GetSupportedSystemLanguageCode());
                }
            }
            GetComponent<Text>().font = lanMan.GetPrefab("font").GetComponent<Text>().font;
            GetComponent<Text>().text = lanMan.GetTextValue(name);
            init = true;
        }

    }

}
