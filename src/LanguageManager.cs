/*
 * Loads every text asset under the Resources "Languages" folder at Start and parses each into a
 * LanguageData table of key-to-text pairs named after its asset. Awake publishes the component
 * through the static Instance so other scripts can reach it. ChangeLanguage only records the
 * chosen language name. ActiveObjs adds an extension that toggles a whole array of GameObjects at
 * once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
	public static LanguageManager Instance { get; private set; }
    public List<LanguageData> datas { get; private set; }

    public string currentLanguage { get; private set; }

    void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start ()
	{
        // When no assets are found, datas is never created and stays null.
        UnityEngine.Object[] files = Resources.LoadAll("Languages", typeof(TextAsset));

        if (files.Length == 0) return;

        datas = new List<LanguageData>();

        foreach (var asset in files)
        {
            datas.Add(new LanguageData(asset as TextAsset));
        }
    }

	public void ChangeLanguage(string language)
	{
		currentLanguage = language;
	}

    public class LanguageData
    {
        public LanguageData(TextAsset asset)
        {
            this.language = asset.name;
            this.data = new Dictionary<string, string>();

            // Splits on any line ending, so a file saved on another platform reads the same.
            string[] lines = asset.text.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);

            foreach (string line in lines)
            {
                // Lines without the separator, such as blanks, are skipped; for "hello|Hi", the
                // key is "hello" and the text is "Hi".
                if (!line.Contains("|")) continue;

                string[] keyValue = line.Split(new string[] { "|" }, StringSplitOptions.None);
                // Only the first two pieces are used, so text after a second "|" is dropped; a
                // repeated key makes Dictionary.Add throw.
                this.data.Add(keyValue[0], keyValue[1]);
            }


        }

        public string language { get; private set; }
        public Dictionary<string, string> data { get; private set; }
    }
}

public static class ActiveObjs
{
    public static void Active(this GameObject[] objs,bool active)
    {
        foreach(GameObject obj in objs)
        {
            obj.SetActive(active);
        }
    }
}
