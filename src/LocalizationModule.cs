/*
 * Fills one TextMeshPro label with the localized string for its key when the object starts,
 * optionally lowercased.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Solitaire
{
    [System.Serializable]
    public class LocalizationModule : MonoBehaviour
    {
        [SerializeField]
        private string key;
        [SerializeField]
        private TMP_Text localizableText;
        [SerializeField]
        private bool toLower;

        #region Getters & Setters

        public string Key { get => key; set => key = value;  }
        public TMP_Text LocalizableText { get => localizableText; set => localizableText = value; }
        public bool ToLower { get => toLower; set => toLower = value; }

        #endregion

        private void Start()
        {
            LocalizeText();
        }

        /// <summary>
        /// A key with no translation shows the key itself. The lookup runs even with no label
        /// assigned, and then nothing is set. Rerunning it picks up strings reloaded by
        /// Localizator.Initialize.
        /// </summary>
        public void LocalizeText()
        {
            string tempString = Localizator.GetText(Key);
            if(ToLower == true)
            {
                tempString = tempString.ToLower();
            }
            if (localizableText != null)
            {
                localizableText.SetText(tempString);
            }
        }
    }
}
