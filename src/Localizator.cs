/*
 * Loads the key-to-text table for Game.Instance.Language from strings.xml and serves lookups from
 * a static dictionary. It reads the file under the data folder and falls back to a Resources text
 * asset when that load fails. Until Initialize runs the table is empty, so every key comes back
 * unchanged. Initialize also sets the Windows title bar to the localized window name.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using System.Xml;
using System.Text.RegularExpressions;

namespace Solitaire
{
    public class Localizator
    {
        private static Dictionary<string, string> text = new Dictionary<string, string>();
        public static Dictionary<string, string> Text { get => text; set => text = value; }

        [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", EntryPoint = "SetWindowText", CharSet = CharSet.Unicode)]
        static extern bool SetWindowText(IntPtr hwnd, String lpString);

        /// <summary>
        /// Replaces the table on each call, so changing Language and calling again reloads every
        /// string.
        /// </summary>
        public static void Initialize()
        {
            Text = new Dictionary<string, string>();
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            try
            {
                document.Load(Application.dataPath + "/Resources/Localization/" + Game.Instance.Language + "/" + "strings.xml");
            } catch
            {
                // Any exception from the file load leads here; Resources paths leave out the file
                // extension.
                TextAsset tempDoc = (TextAsset)Resources.Load("Localization/" + Game.Instance.Language + "/" + "strings");
                document.LoadXml(tempDoc.text);
            }
            XmlNodeList strings = document.GetElementsByTagName("Row");

            // In each Row the first child holds the key and the last child holds the text, each
            // inside its own first child node. Empty keys are skipped, and when a key repeats the
            // first row wins.
            for (int i = 0; i < strings.Count; i ++)
            {
                string key = strings[i].FirstChild.FirstChild.InnerText;
                if (!Text.ContainsKey(key) && key.Length >= 1)
                {
                    Text.Add(key, strings[i].LastChild.FirstChild.InnerText);
                }
            }

            // Renames the Windows title bar to the localized "windowname_pc"; where user32 is
            // missing the title stays as it is.
            try
            {
                var windowHandle = FindWindow(null, Application.productName);
                SetWindowText(windowHandle, GetText("windowname_pc"));
            }
            catch (DllNotFoundException)
            {
            }
        }

        /// <summary>
        /// A missing key returns the key itself, so untranslated text shows up instead of staying
        /// blank.
        /// </summary>
        public static string GetText(string key)
        {
            if(Text.ContainsKey(key))
            {
                return Text[key];
            } else
            {
                return key;
            }
        }

        /// <summary>
        /// symbol is inserted as regex syntax, so characters such as . or * keep their regex
        /// meaning, and one dot right after it is replaced too; e.g. text "Level #." with symbol
        /// "#" and replace "5" gives "Level 5".
        /// </summary>
        public static string GetRegexText(string key, string symbol, string replace)
        {
            return Regex.Replace(GetText(key), "(" + symbol + "\\.?)", replace);
        }

    }
}
