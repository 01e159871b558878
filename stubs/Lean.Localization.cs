// Replacement for the Lean Localization asset: a phrase table per language, and text components that
// show a phrase's translation in the current language (the phrase name when it has none).
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    public static class LeanLocalization
    {
        static string currentLanguage = "English";
        static readonly Dictionary<string, Dictionary<string, string>> phrases = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>The language shown; changing it refreshes every active localized text.</summary>
        public static string CurrentLanguage
        {
            get => currentLanguage;
            set { currentLanguage = value; Refresh(); }
        }

        public static void AddTranslation(string language, string phraseName, string text)
        {
            if (!phrases.TryGetValue(language, out var table)) phrases[language] = table = new Dictionary<string, string>();
            table[phraseName] = text;
            Refresh();
        }

        /// <summary>The phrase in the current language, or null when it has no translation there.</summary>
        public static string GetTranslationText(string phraseName) =>
            phraseName != null && phrases.TryGetValue(currentLanguage, out var table) && table.TryGetValue(phraseName, out var text) ? text : null;

        static void Refresh()
        {
            foreach (var t in Object.FindObjectsOfType<LeanLocalizedText>()) t.UpdateTranslation();
        }
    }

    /// <summary>Shows its phrase on the Text or TextMeshProUGUI on the same object.</summary>
    public class LeanLocalizedText : MonoBehaviour
    {
        [SerializeField] string phraseName;

        public string PhraseName
        {
            get => phraseName;
            set { phraseName = value; UpdateTranslation(); }
        }

        void OnEnable() => UpdateTranslation();

        public void UpdateTranslation()
        {
            if (phraseName == null) return;
            string shown = Fill(LeanLocalization.GetTranslationText(phraseName) ?? phraseName);
            var text = GetComponent<UnityEngine.UI.Text>();
            if (text != null) text.text = shown;
            var tmp = GetComponent<TMPro.TextMeshProUGUI>();
            if (tmp != null) tmp.text = shown;
        }

        protected virtual string Fill(string translation) => translation;
    }

    /// <summary>A localized text whose translation holds {0}, {1}… filled from its args.</summary>
    public class LeanLocalizedTextArgs : LeanLocalizedText
    {
        [SerializeField] List<string> args = new List<string>();

        public void SetArg(object arg, int index)
        {
            while (args.Count <= index) args.Add("");
            args[index] = arg?.ToString() ?? "";
            UpdateTranslation();
        }

        protected override string Fill(string translation)
        {
            for (int i = 0; i < args.Count; i++) translation = translation.Replace("{" + i + "}", args[i]);
            return translation;
        }
    }
}
