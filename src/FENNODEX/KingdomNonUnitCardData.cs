using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The level of a kingdom building that is not a unit card: its castle (Camp) or its guardian.
    /// </summary>
    public class KingdomNonUnitCardData
    {
        private UnitSummonType _unitSummonType = UnitSummonType.NONE;
        private int _unitLevel = 0;

        public KingdomNonUnitCardData(UnitSummonType unitSummonType_, int unitLevel_)
        {
            _unitSummonType = unitSummonType_;
            _unitLevel = unitLevel_;
        }

        public UnitSummonType unitSummonType { get { return _unitSummonType; } }
        public int unitLevel { get { return _unitLevel; } }

        public static KingdomNonUnitCardData ConvertToData(HTTPResponse res)
        {
            if (res == null)
            {
                return null;
            }

            return new KingdomNonUnitCardData((UnitSummonType)res.DecodeInt("unitSummonType"), res.DecodeInt("level"));
        }
    }
}
