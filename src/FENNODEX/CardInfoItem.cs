/*
 * Tiles are set up lazily: SetData calls Initialize, which maps the parts, instantiates the card
 * prefab under the card parent, wraps the gauge, hides the button row and then calls OnInitialize.
 * SetData passes the card and this tile's SlotClick to the InGameCard, so a tap on the card
 * reaches SlotClick. SlotClick stores this tile in the static shared by all tiles, then runs the
 * delegate set by SetSlotEventDelegate. The base SetUI only writes the level; SetData does not
 * call it, and OnSelectSlot is empty. The Parts Active methods let the owner toggle single parts.
 */
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// A card tile: the card (an InGameCard made from UIUnitCard/SummonCard under the card
    /// parent), its level, the copies gauge, a row of buttons, and the marks for a card not found
    /// yet or locked by tier. A tap on the card makes this the current tile and runs the slot
    /// delegate; the owner then selects or deselects it.
    /// </summary>
    public class CardInfoItem : MonoBehaviour
    {
        /// <summary>
        /// Resource path of the card prefab, instantiated once per tile in Initialize.
        /// </summary>
        private const string SUMMON_CARD_PREFAB_PATH = "UIUnitCard/SummonCard";

        /// <summary>
        /// Keys of the tile's children; Initialize indexes all seven, so each must exist.
        /// </summary>
        private enum Parts
        {
            kSummonCardParent = 1,
            kLevelLabel = 2,
            kCardInfoGaugeParent = 3,
            kButtonsParent = 4,
            kDisableObject = 5,
            kUnlockLabel = 6,
            kNotFoundObject = 7,
        }

        /// <summary>
        /// The copies gauge: copies against the copies the next level needs, a full bar at max
        /// level, and the mark shown when an upgrade can be paid.
        /// </summary>
        public class CardInfoGauge
        {
            /// <summary>
            /// Keys of the children under the gauge root; the constructor indexes all three.
            /// </summary>
            private enum GaugeParts
            {
                kProgressBar = 1,
                kQuantityLabel = 2,
                kUpgradeMark = 3,
            }

            private UIProgressBar _progressBar = null;
            private UILabel _quantityLabel = null;
            private GameObject _upgradeMark = null;

            public CardInfoGauge(GameObject gaugeObject)
            {
                Dictionary<int, GameObject> gaugeParts = TREE.GetChildList<GameObject>(gaugeObject);
                _progressBar = gaugeParts[(int)GaugeParts.kProgressBar].GetComponent<UIProgressBar>();
                _quantityLabel = gaugeParts[(int)GaugeParts.kQuantityLabel].GetComponent<UILabel>();
                _upgradeMark = gaugeParts[(int)GaugeParts.kUpgradeMark];
            }

            public void SetData(int quantity, int maxQuantity, bool isMaxExp, bool isGoldSatisfied, bool isUpgradeMarkActive)
            {
                // The bar is full at max level, or when the needed count is zero or less, which
                // also avoids dividing by zero. For example, 3 of 10 gives 0.3.
                _progressBar.value = (isMaxExp || maxQuantity <= 0) ? 1f : (float)quantity / maxQuantity;
                // Shows the raw counts, such as "3/10", even at max level.
                _quantityLabel.text = Util.StringFormat(quantity.ToString(), "/", maxQuantity.ToString());
                // Shown only when every condition holds. For example, with enough gold and the
                // mark allowed, 10 of 10 shows it and 9 of 10 does not.
                _upgradeMark.SetActive(!isMaxExp && isGoldSatisfied && isUpgradeMarkActive && quantity >= maxQuantity);
            }
        }

        /// <summary>
        /// Static, so it holds one tile across all instances; it is set on each tap and never
        /// cleared here.
        /// </summary>
        protected static CardInfoItem _current = null;
        public static CardInfoItem current { get { return _current; } }

        private Dictionary<int, GameObject> _parts = null;
        protected Dictionary<int, GameObject> parts { get { return _parts; } }

        private Dictionary<int, GameObject> _buttons = null;
        protected Dictionary<int, GameObject> buttons { get { return _buttons; } }

        private CardData _cardData = null;
        public CardData cardData { get { return _cardData; } }

        private InGameCard _summonCard = null;
        protected InGameCard summonCard { get { return _summonCard; } }

        private Transform _summonCardParent = null;
        protected Transform summonCardParent { get { return _summonCardParent; } }

        private Vector3 _cardOriginScale = Vector3.one;
        protected Vector3 cardOriginScale { get { return _cardOriginScale; } }

        private CardInfoGauge _cardInfoGauge = null;
        protected CardInfoGauge cardInfoGauge { get { return _cardInfoGauge; } }

        private UILabel _levelLabel = null;
        private GameObject _cardInfoGaugeParent = null;
        private GameObject _buttonsParent = null;
        private GameObject _disableObject = null;
        private UILabel _unlockLabel = null;
        private GameObject _notFoundObject = null;

        protected bool _isUnlockConfitionSatified = false;
        protected int _nextLevelExp = 0;
        protected int _nextLevelUpgradeCost = 0;

        /// <summary>
        /// Set by SetData, 0 by default, so the owner can tell its tiles apart.
        /// </summary>
        private int _slotIndex = 0;
        public int slotIndex { get { return _slotIndex; } }

        private EventDelegate _slotEventDelegate = null;
        private bool _isInitialize = false;

        public void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }

            // Set before anything else, so an OnInitialize override that calls SetData or
            // Initialize does not build the tile twice.
            _isInitialize = true;
            _parts = TREE.GetChildList<GameObject>(gameObject);

            _summonCardParent = _parts[(int)Parts.kSummonCardParent].transform;
            // The card is made once here; later SetData calls reuse it.
            _summonCard = ResourceLoader.CreatePrefab(SUMMON_CARD_PREFAB_PATH, _summonCardParent, false).GetComponent<InGameCard>();
            // Read right after the card is made, giving subclasses the parent's starting scale.
            _cardOriginScale = _summonCardParent.localScale;

            _levelLabel = _parts[(int)Parts.kLevelLabel].GetComponent<UILabel>();

            _cardInfoGaugeParent = _parts[(int)Parts.kCardInfoGaugeParent];
            _cardInfoGauge = new CardInfoGauge(_cardInfoGaugeParent);

            _buttonsParent = _parts[(int)Parts.kButtonsParent];
            _buttons = TREE.GetChildList<GameObject>(_buttonsParent);
            // The button row starts hidden; SetButtonsParentActive shows it.
            _buttonsParent.SetActive(false);

            _disableObject = _parts[(int)Parts.kDisableObject];
            _unlockLabel = _parts[(int)Parts.kUnlockLabel].GetComponent<UILabel>();
            _notFoundObject = _parts[(int)Parts.kNotFoundObject];

            // Runs after all base parts are read, so a subclass can use parts, buttons and the
            // gauge.
            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
        }

        public void SetSlotEventDelegate(EventDelegate slotEventDelegate)
        {
            _slotEventDelegate = slotEventDelegate;
        }

        public void SetData(CardData cardData, int slotIndex = 0)
        {
            // Lets a tile be filled without a separate Initialize call first.
            Initialize();

            _cardData = cardData;
            _slotIndex = slotIndex;
            // Passing SlotClick makes a tap on the card a tap on the tile.
            _summonCard.SetData(cardData, SlotClick);
        }

        /// <summary>
        /// Shows the card's level; the subclass sets the rest by the tile's kind.
        /// </summary>
        protected virtual void SetUI()
        {
            _levelLabel.text = Util.StringFormat("Lv.", _cardData.level.ToString());
        }

        public void SelectSlot(bool isSelect)
        {
            // Only forwards to the virtual hook, which does nothing in this class.
            OnSelectSlot(isSelect);
        }

        protected virtual void OnSelectSlot(bool isSelect)
        {
        }

        private void SlotClick()
        {
            // Set before the delegate runs, so the handler can read current to learn which tile
            // was tapped.
            _current = this;
            if (_slotEventDelegate != null)
            {
                _slotEventDelegate.Execute();
            }
        }

        #region Parts Active
        public void SetDisplayLevel(bool isActive)
        {
            _levelLabel.gameObject.SetActive(isActive);
        }

        public void SetCardInfoGaugeParentActive(bool isActive)
        {
            _cardInfoGaugeParent.SetActive(isActive);
        }

        public void SetCardInfoGaugeParentPosition(Vector3 localPosition)
        {
            _cardInfoGaugeParent.transform.localPosition = localPosition;
        }

        public void SetButtonsParentActive(bool isActive)
        {
            _buttonsParent.SetActive(isActive);
        }

        public void SetDisableObjectActive(bool isActive)
        {
            _disableObject.SetActive(isActive);
        }

        /// <summary>
        /// For a card the user has not found: the tier that brings it, and whether that tier is
        /// reached (then the not-found mark shows in place of the tier).
        /// </summary>
        public void SetUnlockCardInfo(string tierName, bool isUnlockConditionSatisfied)
        {
            _unlockLabel.text = tierName;
            _unlockLabel.gameObject.SetActive(!isUnlockConditionSatisfied);
            _notFoundObject.SetActive(isUnlockConditionSatisfied);
        }

        /// <summary>
        /// Shows or hides both marks together, unlike SetUnlockCardInfo, which shows exactly one.
        /// </summary>
        public void SetUnlockLabelAndNotFoundObjectActive(bool isActive)
        {
            _unlockLabel.gameObject.SetActive(isActive);
            _notFoundObject.SetActive(isActive);
        }
        #endregion
    }
}
