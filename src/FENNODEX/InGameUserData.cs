/*
 * Holds per-player match state: team side, user type, placed units, current mana, and an
 * InGameDeckData built from either live protocol cards or replay cards. Both constructors share
 * SetBaseData and differ only in which deck constructor they call.
 */
namespace FENNODEX
{
    using System.Collections.Generic;
    using UnityEngine;
    using Protocol;

    public class InGameUserData
    {
        public InGameUserData
        (
            TeamDirection teamDirection_,
            UserType userType_,
            List<Unit> placementUnitList_,
            List<Card> cardList
        )
        {
            SetBaseData(teamDirection_, userType_, placementUnitList_);
            _inGameDeckData = new InGameDeckData(cardList);
        }

        public InGameUserData
        (
            TeamDirection teamDirection_,
            UserType userType_,
            List<Unit> placementUnitList_,
            List<ReplayCardData> cardList
        )
        {
            SetBaseData(teamDirection_, userType_, placementUnitList_);
            _inGameDeckData = new InGameDeckData(cardList);
        }

        /// <summary>
        /// Stores the placement list by reference, not as a copy, so later changes to the caller's
        /// list are visible here.
        /// </summary>
        private void SetBaseData(TeamDirection teamDirection_, UserType userType_, List<Unit> placementUnitList_)
        {
            _teamDirection = teamDirection_;
            _userType = userType_;
            _placementUnitList = placementUnitList_;
        }

        /// <summary>
        /// The LEFT and PLAYER defaults apply only until SetBaseData overwrites them, which both
        /// constructors do.
        /// </summary>
        private TeamDirection _teamDirection = TeamDirection.LEFT;
        public TeamDirection teamDirection { get { return _teamDirection; } }
        private UserType _userType = UserType.PLAYER;
        public UserType userType { get { return _userType; } }

        private List<Unit> _placementUnitList = null;
        public List<Unit> placementUnitList { get { return _placementUnitList; } }

        private InGameDeckData _inGameDeckData = null;
        public InGameDeckData inGameDeckData { get { return _inGameDeckData; } }

        /// <summary>
        /// Mana is stored exactly as given, with no clamping or range check.
        /// </summary>
        private float _mana = 0;
        public float mana { get { return _mana; } }
        public void SetManaValue(float mana_)
        {
            _mana = mana_;
        }
    }
}
