/*
 * Records which card table entry is attached to a unit number and at which slot. Only the slot
 * index can change after construction, through SetSlotIndex.
 */
namespace FENNODEX
{
    using UnityEngine;
    using Protocol;

    public class CardSpecialData
    {
        private ulong _unitNo { get; set; }
        private int _cardTableNo { get; set; }
        private int _slotIndex { get; set; } // 0 ~ 3

        public ulong unitNo { get { return _unitNo; } }
        public int cardTableNo { get { return _cardTableNo; } }
        public int slotIndex { get { return _slotIndex; } }

        public CardSpecialData(ulong unitNo_, int cardTableNo_, int slotIndex_)
        {
            _unitNo = unitNo_;
            _cardTableNo = cardTableNo_;
            _slotIndex = slotIndex_;
        }

        /// <summary>
        /// Stores the index without checking it against the 0 to 3 range noted on the field.
        /// </summary>
        public void SetSlotIndex(int slotIdx_)
        {
            _slotIndex = slotIdx_;
        }
    }
}
