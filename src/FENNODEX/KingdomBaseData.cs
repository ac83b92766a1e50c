/*
 * Holds a kingdom's number, name and emblem parts, with each emblem part stored as a table number
 * keyed by LogoType. ConvertToData reads these from a server response into the five-value
 * constructor. The other constructors take a ready dictionary or copy an existing instance.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public class KingdomBaseData
    {
        public KingdomBaseData(ulong kingdomNo_, string kingdomName_, int kingdomMarkPattern_, int kingdomMarkPatternColor_, int kingdomMarkSymbol_, int kingdomMarkSymbolColor_, int kingdomMarkBorder_)
        {
            _kingdomNo = kingdomNo_;
            _kingdomName = kingdomName_;
            // An instance built this way holds exactly these five LogoType entries, one per emblem
            // part.
            _kingdomMarkTableNoDictionary = new Dictionary<LogoType, int>();
            _kingdomMarkTableNoDictionary.Add(LogoType.Pattern, kingdomMarkPattern_);
            _kingdomMarkTableNoDictionary.Add(LogoType.PatternColor, kingdomMarkPatternColor_);
            _kingdomMarkTableNoDictionary.Add(LogoType.Symbol, kingdomMarkSymbol_);
            _kingdomMarkTableNoDictionary.Add(LogoType.SymbolColor, kingdomMarkSymbolColor_);
            _kingdomMarkTableNoDictionary.Add(LogoType.Border, kingdomMarkBorder_);
        }

        public KingdomBaseData(ulong kingdomNo_, string kingdomName_, Dictionary<LogoType, int> kingdomMarkTableNoDictionary_)
        {
            _kingdomNo = kingdomNo_;
            _kingdomName = kingdomName_;
            // Stores the caller's dictionary itself, so later changes made through either
            // reference are seen by both.
            _kingdomMarkTableNoDictionary = kingdomMarkTableNoDictionary_;
        }

        public KingdomBaseData(KingdomBaseData copyKingdomBaseData)
        {
            _kingdomNo = copyKingdomBaseData.kingdomNo;
            _kingdomName = copyKingdomBaseData.kingdomName;
            // The copy gets its own dictionary with the same entries, so editing one instance's
            // emblem map leaves the other unchanged.
            _kingdomMarkTableNoDictionary = new Dictionary<LogoType, int>(copyKingdomBaseData.kingdomMarkTableNoDictionary);
        }

        public ulong kingdomNo { get { return _kingdomNo; } }
        public string kingdomName { get { return _kingdomName; } }
        public Dictionary<LogoType, int> kingdomMarkTableNoDictionary { get { return _kingdomMarkTableNoDictionary; } }

        public static KingdomBaseData ConvertToData(HTTPResponse res)
        {
            // A null response gives null, not an empty object.
            if( res == null )
                return null;

            ulong kingdomNo_ = res.DecodeUInt64("kingdomNo");

            string kingdomName_ = string.Empty;
            // An empty kingdomName field leaves the name as an empty string, and DecodeStr is not
            // called.
            if( !res.IsEmpty("kingdomName") )
                kingdomName_ = res.DecodeStr("kingdomName");

            int kingdomMarkPattern_ = res.DecodeInt("kingdomMarkPattern");
            int kingdomMarkPatternColor_ = res.DecodeInt("kingdomMarkPatternColor");
            int kingdomMarkSymbol_ = res.DecodeInt("kingdomMarkSymbol");
            int kingdomMarkSymbolColor_ = res.DecodeInt("kingdomMarkSymbolColor");
            int kingdomMarkBorder_ = res.DecodeInt("kingdomMarkBorder");

            var data = new KingdomBaseData(kingdomNo_, kingdomName_, kingdomMarkPattern_, kingdomMarkPatternColor_, kingdomMarkSymbol_, kingdomMarkSymbolColor_, kingdomMarkBorder_);

            return data;
        }

        private ulong _kingdomNo;
        private string _kingdomName = string.Empty;
        private Dictionary<LogoType, int> _kingdomMarkTableNoDictionary;
    }
}
