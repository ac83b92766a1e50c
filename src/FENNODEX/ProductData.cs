/*
 * Describes one change to a player's holdings from a server response: a number, a wealth type, a
 * direction type, a sub value and a quantity delta. ConvertToData reads the five values by key and
 * returns null for a null response.
 */
namespace FENNODEX
{
    using UnityEngine;
    using QUADABEX;

    public class ProductData
    {
        private ulong _no = 0;
        public ulong no { get { return _no; } }

        private WealthType _wealthType;
        public WealthType wealthType { get { return _wealthType; } }

        private DirectionType _directionType;
        public DirectionType directionType { get { return _directionType; } }

        private ulong _subValue = 0;
        public ulong subValue { get { return _subValue; } }

        /// <summary>
        /// deltaQuantity is a signed int, while subValue is an unsigned 64-bit value; both are
        /// stored exactly as decoded.
        /// </summary>
        private int _deltaQuantity = 0;
        public int deltaQuantity { get { return _deltaQuantity; } }

        /// <summary>
        /// The wealth and direction integers are cast to their enums without range checks.
        /// </summary>
        public ProductData(ulong no_, int wealthType_, int directionType_, ulong subValue_, int deltaQuantity_)
        {
            _no = no_;
            _wealthType = (WealthType)wealthType_;
            _directionType = (DirectionType)directionType_;
            _subValue = subValue_;
            _deltaQuantity = deltaQuantity_;
        }

        public static ProductData ConvertToData(HTTPResponse res)
        {
            if (null == res)
            {
                return null;
            }

            ulong no = res.DecodeUInt64("no");
            int wealthType = res.DecodeInt("wealthType");
            int directionType = res.DecodeInt("directionType");
            ulong subValue = res.DecodeUInt64("subValue");
            int deltaQuantity = res.DecodeInt("deltaQuantity");

            ProductData productData = new ProductData(no, wealthType, directionType, subValue, deltaQuantity);

            return productData;
        }
    }
}
