/*
 * Chooses the localization language at startup from two JSON configs: the languages the build was
 * made with and the languages the project offers. Start copies both lists. SetLanguages then drops
 * each build language the project does not offer, logs it, and sets Localization.language. The
 * arrays languages and sys_languages run in parallel, so the code at index i pairs with the system
 * language at the same index.
 */
using UnityEngine;
using System.Collections.Generic;
using AMConfigsParser;

public class Parser : MonoBehaviour
{
	[HideInInspector]
	public List<string> build_languages;
    private List<string> avaliable_languages;
		
	private string[] languages = new string[] {
		"EN",
		"CN",
		"DE",
		"ES",
		"FR",
		"IT",
		"JP",
		"KR",
		"PL",
		"PT",
		"RU",
		"GB",
		"AU",
		"TR",
		"IN",
		"DK"
	};
	
	private SystemLanguage[] sys_languages = new SystemLanguage[] {
		SystemLanguage.English,
		SystemLanguage.Chinese,
		SystemLanguage.German,
		SystemLanguage.Spanish,
		SystemLanguage.French,
		SystemLanguage.Italian,
		SystemLanguage.Japanese,
		SystemLanguage.Korean,
		SystemLanguage.Polish,
		SystemLanguage.Portuguese,
		SystemLanguage.Russian,
		SystemLanguage.English,
		SystemLanguage.English,
		SystemLanguage.Turkish,
		SystemLanguage.Indonesian,
        SystemLanguage.Danish,
	};
	
	[HideInInspector]
	public string payment;
	
	private void Start()
	{
        AMProjectInfo projectInfo = AMParseJsonConfig.GetAMProjectInfo(); 
        AMBuildParams buildInfo = AMParseJsonConfig.GetAMBuildParams();    
        // If either config is missing, the language is left unset and only a warning is logged.
        if (projectInfo != null && buildInfo != null)
        {
            build_languages = new List<string>();
            for (int i = 0; i < buildInfo.language.Length; i++)
            {
                build_languages.Add(buildInfo.language[i]);
            }
            avaliable_languages = new List<string>();
            for (int i = 0; i < projectInfo.availableLanguages.Length; i++)
            {
                avaliable_languages.Add(projectInfo.availableLanguages[i]);
            }
        
            // An empty build list skips SetLanguages, so the language stays unset.
            if(build_languages.Count > 0) //Set player defualt language
                SetLanguages();
        }
        else
        {
            Debug.LogWarning("MAD TEMPLATE WARNING: Parser could not found config files or AMConfigParser script. Localization isn't set!");
        }
	}
	
	/// <summary>
	/// Codes are matched as exact strings, so "en" does not match "EN".
	/// </summary>
	private void SetLanguages()
	{
        List<string> removeFromList = new List<string>();
        for (int i = 0; i < build_languages.Count; i++)
        {
            if (!avaliable_languages.Contains(build_languages[i]))
            {
                Debug.LogError("MAD TEMPLATE WARNING: Language " + build_languages[i] + " is not avaliable for this project");
                removeFromList.Add(build_languages[i]);
            }
        }
        foreach (string lang in removeFromList)
			build_languages.Remove(lang);
        
        if (build_languages.Count == 0)
        {
            Debug.LogWarning("MAD TEMPLATE WARNING: No avaliable languages found!");
            return;
        }

        // With several build languages the system language decides when the build includes it,
        // defaulting to "EN", or to the first build language when the build lacks "EN".
        if (build_languages.Count > 1)
		{
			// The loop follows array order, so on an English system "EN" wins if it was built,
			// then "GB", then "AU". For example, builds {"DE","GB"} give "GB" on an English system
			// and "DE" on a French one.
			Localization.language = build_languages.Contains("EN") ? "EN" : build_languages[0];
			for(int i=0; i<languages.Length; i++)
			{
				if(Application.systemLanguage == sys_languages[i] && build_languages.Contains(languages[i]))
				{
					Localization.language = languages[i];
					break;
				}
			}
		} else Localization.language = GetLangIndex(build_languages[0]) == -1 ? build_languages[0] : languages[GetLangIndex(build_languages[0])];
	}
	
	/// <summary>
	/// Searches languages in order and returns -1 for any code it does not list, such as "NL".
	/// </summary>
	private int GetLangIndex(string lang)
	{
		for(int i=0; i<languages.Length; i++)
		{
			if(lang == languages[i])
				return i;
		}
		return -1;
	}
}
