/*
 * Pairs a language number with its display name and shows it as one entry of the language list.
 * OnInitialize finds the name label, and OnSetSimpleInfo keeps the data and writes the name into
 * it. The language property reads the number back, for example to learn which entry was picked.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// One language the settings table allows: its LocalizingNations number and shown name.
    /// </summary>
    public class LanguageSimpleInfoData : DataStructBase
    {
        private int _language = 0;
        public int language { get { return _language; } }

        private string _languageName = string.Empty;
        public string languageName { get { return _languageName; } }

        public LanguageSimpleInfoData(int language_, string languageName_)
        {
            _language = language_;
            _languageName = languageName_;
        }
    }

    /// <summary>
    /// A language's entry in LanguageSelectPopup's list.
    /// </summary>
    public class LanguageSimpleInfo : SimpleInfoBase
    {
        private enum Parts
        {
            kNameLabel = 1,
        }

        private UILabel _nameLabel = null;

        private LanguageSimpleInfoData _languageSimpleInfoData = null;

        public static new LanguageSimpleInfo current
        {
            get { return _current as LanguageSimpleInfo; }
        }

        public int language
        {
            // Returns 0 when no data has been set or when the data set was of another type.
            get { return _languageSimpleInfoData == null ? 0 : _languageSimpleInfoData.language; }
        }

        protected override void OnInitialize()
        {
            _nameLabel = GetPart<UILabel>(Parts.kNameLabel);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            _languageSimpleInfoData = data as LanguageSimpleInfoData;
            // For data of another type, the method returns before writing the label, so the label
            // keeps its previous text.
            if (_languageSimpleInfoData == null)
            {
                return;
            }

            _nameLabel.text = _languageSimpleInfoData.languageName;
        }
    }
}
