namespace QUADABEX
{
    /// <summary>
    /// Holds the language of the localized tables. Changing it loads nothing by itself: each
    /// localized table compares its loaded language with this one on its next text lookup and
    /// reloads its sheet then. Being a table singleton, it is reset to NONE (the base sheets) when
    /// all tables are cleared.
    /// </summary>
    public class StringTableLoader : TableSingleton<StringTableLoader>
    {
        private LocalizingNations _localizing = LocalizingNations.NONE;

        public LocalizingNations localizing { get { return _localizing; } }

        public void ChangeLocalizeNation(LocalizingNations nation)
        {
            _localizing = nation;
            Debug.Log("[StringTableLoader] ChangeLocalizeNation, localizing= " + nation);
        }
    }
}
