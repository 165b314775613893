/*
 * Holds localized strings parsed from XML text assets in two dictionaries on one static instance,
 * and serves lookups from them. The two-asset load parses the English asset first and the
 * current-language asset over it, so names the second asset lacks keep their English text. It
 * reparses only when the system language differs from the one recorded at the last such load.
 * Lookups turn '#' into newlines and fall back to the key when it is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
public class LanguageManager {

    private static readonly LanguageManager instance;
    Dictionary<string, string> stringDictionary;
    Dictionary<string, string[]> stringArrayDictionary;
    /// <summary>
    /// Null until the first two-asset load, then the system language name used to decide whether to
    /// reparse.
    /// </summary>
    string currentLanguage;

    LanguageManager() {
        stringDictionary = new Dictionary<string, string> ();
        stringArrayDictionary = new Dictionary<string, string[]> ();
    }

    static LanguageManager() {
        instance = new LanguageManager ();
    }

    public static LanguageManager Instance {
        get{ return instance; }
    }

    public void loadLanguages(TextAsset pEnglishXmlFile, TextAsset pCurrentLanguageXmlFile) {
        if (this.currentLanguage == null || this.currentLanguage != Application.systemLanguage.ToString ()) {
            this.currentLanguage = Application.systemLanguage.ToString ();
            loadLanguages (pEnglishXmlFile);

            // Reference comparison, so passing the same asset twice parses it only once.
            if (pEnglishXmlFile != pCurrentLanguageXmlFile) {
                loadLanguages (pCurrentLanguageXmlFile);
            }
        }
    }

    public void loadLanguages(TextAsset pCurrentLanguageXmlFile) {
        XmlDocument xmlDocument = new XmlDocument ();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml (pCurrentLanguageXmlFile.text);

        XmlNodeList xmlNodeList = xmlDocument.SelectNodes ("//string");
        foreach (XmlNode node in xmlNodeList) {
            // A repeated name overwrites the earlier value, which is what lets the current
            // language replace English.
            stringDictionary [node.Attributes ["name"].Value] = node.InnerText;

            Debug.Log (node.Attributes ["name"].Value + " " + node.InnerText);
        }

        XmlNodeList xmlNodeList2 = xmlDocument.SelectNodes ("//string-array");
        foreach (XmlNode node in xmlNodeList2) {
            // An array element with no children is not stored, so lookups on its name take the
            // missing-key path.
            if (node.HasChildNodes) {
                string[] values = new string[node.ChildNodes.Count];
                for (int i = 0; i < node.ChildNodes.Count; i++) {
                    values [i] = node.ChildNodes [i].InnerText;
                }

                stringArrayDictionary [node.Attributes ["name"].Value] = values;
            }
        }
    }

    public string getString(string pStringKey) {
        try {
            string text = stringDictionary [pStringKey];
            text = text.Replace ('#', '\n');

            return text;
        } catch (KeyNotFoundException) {
            Debug.Log ("KeyNotFoundException : " + pStringKey);

            return pStringKey;
        }
    }

    public string getStringArray(string pStringKey, int pIndex) {
        try {
            // An index past the end returns the fixed text "Key Not Found", while an unknown key
            // returns the key itself.
            if (stringArrayDictionary [pStringKey].Length > pIndex) {
                string text = stringArrayDictionary [pStringKey] [pIndex];
                text = text.Replace ('#', '\n');
                return text;
            } else {
                return "Key Not Found";
            }
        } catch (KeyNotFoundException) {
            Debug.Log ("KeyNotFoundException : " + pStringKey);
            return pStringKey;
        }
    }

    public int getArrayLength(string pStringKey) {
        try {
            return stringArrayDictionary [pStringKey].Length;
        } catch (KeyNotFoundException) {
            Debug.Log ("KeyNotFoundException : " + pStringKey);
            // An unknown key reports zero length.
            return 0;
        }
    }

}
