/*
 * Snapshots a card for a replay as four values: card number, table number, level and base table
 * number. It can copy them from either of two card message types, Protocol.Card or
 * MessageProtocol.Card, through two constructors that read the same four members.
 */
using System;
using UnityEngine;

namespace FENNODEX
{
    [Serializable]
    public class ReplayCardData
    {
        // field
        ulong _cardNo;
        int _tableNo;
        int _level;
        int _baseTableNo;

        // constructor
        public ReplayCardData(Protocol.Card cardData)
        {
            // All four fields are value types, so the values are copied. Later changes to the
            // source card do not reach this snapshot.
            _cardNo = cardData.CardNo;
            _tableNo = cardData.TableNo;
            _level = cardData.Level;
            _baseTableNo = cardData.BaseTableNo;
        }

        public ReplayCardData(MessageProtocol.Card cardData)
        {
            _cardNo = cardData.CardNo;
            _tableNo = cardData.TableNo;
            _level = cardData.Level;
            _baseTableNo = cardData.BaseTableNo;
        }

        // property
        public ulong cardNo { get { return _cardNo; } }
        public int tableNo { get { return _tableNo; } }
        public int level { get { return _level; } }
        public int baseTableNo { get { return _baseTableNo; } }
    }
}
