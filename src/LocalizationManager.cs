/*
 * Looks up translated strings by key, from a text resource loaded by the static constructor for
 * the system language. Each resource line holds a key and a value separated by '|'.
 * getLocalizedText returns the value for a key, or null when the key is unknown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


	public static class LocalizationManager
	{
		/// <summary>
		/// Only the first two fields of a line are used. Any further fields are ignored.
		/// </summary>
		static char separator = '|'; 

		static SystemLanguage currentLanguage;

		static Dictionary<string, string> localizationDictionarry = new Dictionary<string, string>();

		static LocalizationManager()
		{
			LoadLoca(Application.systemLanguage, "Loca/");
		}

		static void LoadLoca(SystemLanguage aLanguage, string aPathToLoca)
		{
		    // Example: German loads the resource "Loca/LocaGerman" through Resources.Load.
		    string fullPath = aPathToLoca + "Loca" + aLanguage;

		    currentLanguage = aLanguage;
		    TextAsset localizationData = Resources.Load<TextAsset>(fullPath);
		 
		    if (localizationData != null && !String.IsNullOrEmpty(localizationData.text)) 
		    {
		        StringReader reader = new StringReader(localizationData.text);
		 
		        string wholeLine = reader.ReadLine();
		 
		        while (wholeLine != null)
		        {
		            // Lines with an empty key or no second field are skipped. For a duplicate key
		            // the first value is kept and a warning is logged.
		            string[] splitLine = wholeLine.Split(separator);
		            string translationKey = splitLine[0];
		            string translationValue = splitLine.Length > 1 ? splitLine[1] : null;
		 
		            if (!String.IsNullOrEmpty(translationKey) && !String.IsNullOrEmpty(translationValue)) 
		            {
		                if(!localizationDictionarry.ContainsKey(translationKey))
		                {
		                    localizationDictionarry.Add(translationKey, translationValue);
		                }
		                else
		                {
		                    Debug.LogWarning("Warning: Localization Dictionary already has a value for key: " + translationKey);
		                }
		            }
		            wholeLine = reader.ReadLine();
		        }
		    }
		    else if(localizationData != null && currentLanguage != SystemLanguage.English)
		    {
		        // fallback on English

				LoadLoca(SystemLanguage.English, aPathToLoca);
		    }
		    else
		    {
		        // Reached when the resource is missing, or when English itself is empty. English
		        // is retried only for other languages, which stops the recursion.
		        Debug.LogError("Can't load localization file from: " + aPathToLoca + " language: " + aLanguage);
				// fallback, ultimate. Needed because on windows SystemLanguage.English is not default!?

				if (aLanguage != SystemLanguage.English)
					LoadLoca(SystemLanguage.English, aPathToLoca);
		    }
		}



		/// <summary>
		/// Replaces "%n" with a newline and "%s" with aValue, so "Level %s" with aValue "3" gives
		/// "Level 3". secondTry limits the reload path to a single retry.
		/// </summary>
		public static string getLocalizedText(string aKey, string aValue = "", bool secondTry = false)
		{
			if (localizationDictionarry != null)
			{
			    string result = null;
			 
			    if (localizationDictionarry.TryGetValue(aKey, out result))
			    {
			        if(result.Contains("%s")||result.Contains("%n"))
			        {
			            result = result.Replace("%n","\n");
			            result = result.Replace("%s",aValue);
			 
			            return result;
			        }
			        else
			        {
			            return result;
			        }
			    }

				return null;
			}
			else
			{
				if(secondTry)
					return null;

				LoadLoca(Application.systemLanguage, "Loca/");
				return getLocalizedText(aKey , string.Empty, true);
			}
		}
	}
