/*
 * Drives a friendly-battle popup that either sends a match request for a chosen ladder tier or
 * accepts one that was received. OnInitialize caches the UI parts and wires the battle and arrow
 * buttons. A caller then calls SetPopup, and SetTokenData for the receive variant, before the
 * battle button is pressed. SetPopup and both arrow handlers end in RefreshDioramaMap, which
 * redraws the world name, logo and map for _currentSelectTier. RequestFriendMatching branches on
 * _popupType: the request branch opens a match for the selected tier behind a three-second guard,
 * and the receive branch accepts with the stored token and sequence.
 */
using UnityEngine;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class FriendBattleFormPopup : PopupBase
    {
        private enum Parts
        {
            kInputBox = 1,
            kBattleMessage = 2,
            kWorldName = 3,

            kBattleButton = 11,

            kMapDiorama = 21,
            kLogo = 22,

            kTo = 31,
            kFrom = 32,

            kLeftMapButton = 41,
            kRightMapButton = 42
        }

        public enum FriendBattlePopupType
        {
            kNONE = 0,
            kRequestPopup,
            kReceivePopup
        }
        private UIInput     _inputBox;
        private UILabel     _battleMessage;
        private UILabel     _worldName;
        private UIButton    _battleButton;
        private UITexture   _dioramaMap;
        private UISprite    _logoSprite;
       
        private UIButton _leftButton;
        private UIButton _rightButton;
        private UIPlayTween _playTween;

        /// <summary>
        /// Tier that is shown and sent with a request; the arrow buttons step it and wrap it within
        /// the numeric range 2 to 7.
        /// </summary>
        private LadderTier _currentSelectTier;
        /// <summary>
        /// Highest tier the requester may pick; tiers above it are drawn gray in request popups. It
        /// is LadderTier.NONE when SetPopup omits the argument.
        /// </summary>
        private LadderTier _maxTier;
        private UILabel _toNickName;
        private UILabel _fromNickName;

        private FriendBattlePopupType _popupType;

        /// <summary>
        /// Read only by the accept branch of RequestFriendMatching, so they stay empty and zero
        /// unless SetTokenData runs before the button is pressed.
        /// </summary>
        private string _receivedToken = string.Empty;
        private ulong _receivedSequence;

        /// <summary>
        /// Set when a request is sent and cleared three seconds later by ActivateRequestBattle, so
        /// repeated taps in that window only show a toast.
        /// </summary>
        private bool _isRequestBattle = false;

        protected override void OnInitialize()
        {
            _inputBox = GetPart<UIInput>((int)Parts.kInputBox);
            _battleMessage = GetPart<UILabel>((int)Parts.kBattleMessage);
            _worldName = GetPart<UILabel>((int)Parts.kWorldName);


            _battleButton = GetPart<UIButton>((int)Parts.kBattleButton);
            // One button serves both popup types; RequestFriendMatching picks the action from
            // _popupType at click time.
            EventDelegate.Add(_battleButton.onClick, new EventDelegate.Callback(RequestFriendMatching));

            _dioramaMap = GetPart<UITexture>((int)Parts.kMapDiorama);
            
            _logoSprite = GetPart<UISprite>((int)Parts.kLogo);
            _toNickName = GetPart<UILabel>((int)Parts.kTo);
            _fromNickName = GetPart<UILabel>((int)Parts.kFrom);

            _leftButton = GetPart<UIButton>((int)Parts.kLeftMapButton);
            _rightButton = GetPart<UIButton>((int)Parts.kRightMapButton);

            EventDelegate.Add(_leftButton.onClick, new EventDelegate.Callback(MapChangeLeft));
            EventDelegate.Add(_rightButton.onClick, new EventDelegate.Callback(MapChangeRight));

            // Taken from this popup's own GameObject rather than a numbered part;
            // RefreshDioramaMap replays it on every redraw.
            _playTween = GetComponent<UIPlayTween>();
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
        }

        /// <summary>
        /// Must run after OnInitialize, because it toggles the cached arrows and input box. Request
        /// popups show the arrows and input box and hide the battle message; receive popups do the
        /// reverse.
        /// </summary>
        public void SetPopup(FriendBattlePopupType type, string toNick, string fromNick,LadderTier tier,LadderTier maxTier = LadderTier.NONE)
        {
            _popupType = type;
            _toNickName = GetPart<UILabel>((int)Parts.kTo);
            _fromNickName = GetPart<UILabel>((int)Parts.kFrom);
            _toNickName.text = toNick;
            _fromNickName.text = fromNick;
            _currentSelectTier = tier;
            _maxTier = maxTier;

            bool isRequest = type == FriendBattlePopupType.kRequestPopup ? true : false;
            _leftButton.gameObject.SetActive(isRequest);
            _rightButton.gameObject.SetActive(isRequest);
            _inputBox.gameObject.SetActive(isRequest);
            _battleMessage.gameObject.SetActive(!isRequest);

            RefreshDioramaMap();
        }

        public void SetTokenData(string token, ulong seq)
        {
            _receivedToken = token;
            _receivedSequence = seq;
        }

        /// <summary>
        /// When the tier has no table row it logs and returns, so the previous name, logo and map
        /// stay on screen.
        /// </summary>
        public void RefreshDioramaMap()
        {
            TableLadderTierData ladderTierData = TableLadderTier.GetData((int)_currentSelectTier);
            
            if (ladderTierData == null)
            {
                Debug.LogErrorWithAdditionalData("[MapInfoPage] SetUI, ladderTierTableData is null. tableNo= ", (int)_currentSelectTier);
                return;
            }

            _worldName.text = FENNODEXUtil.GetTierName(_currentSelectTier);
            _logoSprite.spriteName = ladderTierData.lobbyResourceIPIcon;

            string dioramaMapPath = ladderTierData.dioramaMapResourceRoute + ladderTierData.dioramaMapResourceName;
            _dioramaMap.mainTexture = ResourceLoader.LoadResource<Texture>(dioramaMapPath, true);

            // A tier whose enum value is greater than _maxTier is tinted gray. Receive popups are
            // always white, because the sender already chose the tier.
            if (_popupType == FriendBattlePopupType.kRequestPopup)
            {
                _dioramaMap.color = _currentSelectTier <= _maxTier ? Color.white : Color.gray;
            }
            else
            {
                _dioramaMap.color = Color.white;
            }

            // The logo takes the map's tint, so both gray out together.
            _logoSprite.color = _dioramaMap.color;

            _playTween.Play(true);
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        private void MapChangeLeft()
        {
            // Steps one tier down. If the value falls below 2, for example 2 becomes 1, the
            // selection wraps to Show6. The wrap does not check _maxTier, so locked tiers can
            // still be selected and simply appear gray.
            _currentSelectTier--;
            if((int)_currentSelectTier < 2)
            {
                _currentSelectTier = LadderTier.Show6;
            }
            RefreshDioramaMap();
        }
        private void MapChangeRight()
        {
            // Mirror of MapChangeLeft: a value above 7 wraps to Show1.
            _currentSelectTier++;
            if((int)_currentSelectTier > 7)
            {
                _currentSelectTier = LadderTier.Show1;
            }
            RefreshDioramaMap();
        }

        private void RequestFriendMatching()
        {
            if(_popupType == FriendBattlePopupType.kRequestPopup)
            {
                // A user whose kingdom number is zero or less gets a silent return, with no
                // request and no toast.
                if (GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() <= 0)
                    return;

                if (_isRequestBattle)
                {
                    MonoSingleton<ToastMessage>.instance.SetMessage("Already in request battle.", 0.75f);
                    return;
                }

                MonoSingleton<MatchmakingManager>.instance.RequestCustomizeFriendMatchOpen(
                    BattleModeType.FriendshipBattle,
                    MatchmakingProtocol.Target.USER,
                    _currentSelectTier,
                    "730");

                // Invoke looks the method up by name. If ActivateRequestBattle is renamed without
                // changing this string, the flag never clears and every later request is refused.
                Invoke("ActivateRequestBattle", 3f);
                _isRequestBattle = true;
            }                
            else
                MonoSingleton<MatchmakingManager>.instance.RequestCustomizedFriendMatchAccept(
                    BattleModeType.FriendshipBattle,
                    MatchmakingProtocol.Target.USER,
                    _receivedToken,
                    _receivedSequence);
        }

        private void ActivateRequestBattle()
        {
            _isRequestBattle = false;
        }
    }
}
