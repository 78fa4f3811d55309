/*
 * Holds the isPaidVersion flag read from the "config" text resource and offers key lookups in the
 * same file. The instance property builds the object lazily and runs init once. Both readers treat
 * each line as key=value with exactly one '=' and take the first matching key.
 */
using System.IO;
using UnityEngine;

public class JRClientSettingsManager {

	static JRClientSettingsManager _instance;

    public bool isPaidVersion;

	public static JRClientSettingsManager instance{
		get{ 
			if(_instance != null) {
				return _instance;
			} else {
				_instance = new JRClientSettingsManager();
				_instance.init();
				return _instance;
			}
		}
		private set{
		}
	}

	public void init(){
        TextAsset textAsset = Resources.Load<TextAsset>("config");   
        // Assigning here means that calling init on another object replaces the shared instance.
        _instance = this;
        if (null != textAsset) {
            string fileText = textAsset.text;
            StringReader stringReader = new StringReader(fileText);
            
            string line = string.Empty;
            do {
                line = stringReader.ReadLine();
                
                if (line != null) {
                    string[] lineSplit = line.Split('=');

                    // A line such as "PaidVersion=true" sets the flag and ends reading. bool.Parse
                    // accepts true or false in any case and throws FormatException on other text.
                    if ((2 == lineSplit.Length) && (lineSplit[0] == "PaidVersion")) {
                        this.isPaidVersion = bool.Parse(lineSplit[1]);
                        Debug.Log(isPaidVersion);
                        return;
                    }
                }
            } while (line != null);
        }
        
        // Reached when the file is missing or has no usable PaidVersion line; isPaidVersion then
        // keeps its default false.
        Debug.LogWarning("Config file not found or empty, assuming paid is false");
     }

    public static string getValueFromConfig(string aValueKey) {
        TextAsset textAsset = Resources.Load<TextAsset>("config");   
        // The resource is loaded again on every call. A missing key returns the empty string and
        // logs an error; a missing file returns it and logs a warning.
        string ret = string.Empty;
        if (null != textAsset) {
            string fileText = textAsset.text;
            StringReader stringReader = new StringReader(fileText);
            
            string line = string.Empty;
            do {
                line = stringReader.ReadLine();
                
                if (line != null) {
                    string[] lineSplit = line.Split('=');
                    
                    // Lines with more than one '=', such as "url=a=b", split into three parts and
                    // are skipped.
                    if ((2 == lineSplit.Length) && (lineSplit[0] == aValueKey)) {
                        ret = lineSplit[1];
                        return ret;
                    }
                }
            } while (line != null);
            
            Debug.LogError(aValueKey + " could not be found in config");

            return ret;
        }
        
        Debug.LogWarning("Config file not found or empty");

        return ret;
    }
}
