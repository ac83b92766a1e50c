using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Field root of a battle the player takes part in (single and multi): the player picks a card
    /// in the hand and drops it on a tile of his own, which asks the battle manager for the summon.
    /// </summary>
    public abstract class NormalBattleFieldRoot : BattleFieldRootBase
    {
        protected InGameTile _curSelectedTile;
        protected InGameUIUserHand _userHandUI;

        private ObjectPicker _objectPicker;

        protected override void BattleFieldInitialize()
        {
            base.BattleFieldInitialize();

            _userHandUI = GetInGameUI(UIInGameViewNo.kUserHands) as InGameUIUserHand;
            _objectPicker = GetComponent<ObjectPicker>();
            _objectPicker.InitPicker(0, true);

            _isInitialize = true;
        }

        /// <summary>
        /// Each frame: a release over a tile with a card selected summons the card there, and the
        /// hand follows the deck.
        /// </summary>
        protected override void UpdateBattleField()
        {
            GameObject pickObj;
            MouseState mouseState = _objectPicker.UpdatePickerFrame(out pickObj, Vector3.zero);
            if (mouseState == MouseState.UP && pickObj != null && BattleController.instance.battleManager.selectedCardData != null)
            {
                InGameTile tile = pickObj.GetComponent<InGameTile>();
                if (tile != null && tile.tileType == InGameTile.TileType.UnitLine && IsDropAble(tile))
                {
                    _curSelectedTile = tile;
                    SummonSelectedCard();
                }
            }

            UpdateDrawCard();
        }

        /// <summary>
        /// A card goes on the player's own tiles, or anywhere when the field allows more.
        /// </summary>
        private bool IsDropAble(InGameTile tile)
        {
            if (DropAbleAdditionalConditionCheck())
            {
                return true;
            }

            return tile.owner == StorageBattle.instance.alliesTeamDirection;
        }

        /// <summary>
        /// Whether the selected card may go on any tile: a card whose location type is All.
        /// </summary>
        protected virtual bool DropAbleAdditionalConditionCheck()
        {
            CardData cardData = BattleController.instance.battleManager.selectedCardData;
            return cardData != null && cardData.cardTableData.unitLocationType == UnitLocationType.All;
        }

        protected abstract void SummonSelectedCard();

        /// <summary>
        /// Redraws the hand when the deck has moved on (a card was used).
        /// </summary>
        protected virtual void UpdateDrawCard()
        {
            if (_userHandUI == null)
            {
                return;
            }

            if (StorageBattle.instance.GetMyUserData().inGameUserData.inGameDeckData.isDeckChanged)
            {
                _userHandUI.RefreshHand();
            }
        }

        /// <summary>
        /// The summon was refused: the request is dropped and the card stays in hand, unselected.
        /// </summary>
        protected void SummonFailedDirection()
        {
            ResourceLoader.PlayEffectSound("Sound/Se/", "failure_sound");
            if (_userHandUI != null)
            {
                _userHandUI.CancelSelect();
            }
        }

        /// <summary>
        /// The summon was taken: the request is answered and the hand lets go of the card, which the
        /// deck replaces when the unit spawns (at spawnTimeTicks).
        /// </summary>
        protected void UseCardAndDirection(long spawnTimeTicks)
        {
            BattleController.instance.battleManager.RemoveRequestCardNoAtFirst();
            if (_userHandUI != null)
            {
                _userHandUI.CancelSelect();
            }
            else
            {
                BattleController.instance.battleManager.selectedCardData = null;
            }
        }
    }
}
