using UnityEngine;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// Shows a score label next to a trophy or card icon sprite. Initialize caches the sprite's
    /// starting name and a max ladder value. SetTrophyType swaps the sprite for the score type, and
    /// SetData or SetString write the label text. SetData and SetString require a successful
    /// Initialize first.
    /// </summary>
    public class TrophyUIComponent : MonoBehaviour
    {
        /// <summary>
        /// Serialized starting type. SetTrophyType compares against it, so the sprite is only set
        /// when the type changes.
        /// </summary>
        [SerializeField] private TrophyScoreType        _scoreType  = TrophyScoreType.kNormalTrophy;
        [SerializeField] private UILabel                _scoreLabel;
        [SerializeField] private UISprite               _trophySprite;

        // 트로피 스프라이트 이름은 현재 두 종류가 있다.
        private const string NORMAL_TROPHY              = "trophy_1";
        private const string LEAGUE_TROPHY              = "trophy_2";
        private const string CARD_ICON                  = "card_icon";

        public TrophyScoreType trophyType
        {
            get { return this._scoreType; }
        }
        public UILabel scoreLabel           { get { return this._scoreLabel;     } }
        public UISprite trophySprite        { get { return this._trophySprite;   } }
        public bool     isMaxTrophy         { get { return this._isMaxTrophy;    } }

        private int     _maxTrophyLimitValue    = 0;
        private bool    _isMaxTrophy            = false;
        private bool    _isInitialize           = false;
        private string  _iconName               = string.Empty;

        private void Awake()
        {
            this.Initialize();
        }

        /// <summary>
        /// Passes when only one of the two references is linked, but it then reads _trophySprite,
        /// so the sprite must be linked.
        /// </summary>
        public void Initialize()
        {
            if(this._isInitialize == true) return;

            if(null == this._scoreLabel &&
               null == this._trophySprite)
            {
                Debug.LogError("[TrophyUIComponent] Initialize, _scoreLabel and _trophySprite is null. Need to link object.", gameObject);
                gameObject.SetActive(false);
                return;
            }

            this._iconName = this._trophySprite.spriteName;
            // Reads the max ladder point with argument 1 and keeps it from the first successful
            // Initialize.
            this._maxTrophyLimitValue = TableInitTable.GetMaxLadderPoint(1);
            this._isInitialize = true;
        }

        /// <summary>
        /// Does nothing when the type is unchanged. kNone hides the sprite, and every other type
        /// sets a sprite name and shows it. The trophy types use an empty name while _isMaxTrophy
        /// is true.
        /// </summary>
        public void SetTrophyType(TrophyScoreType scoreType)
        {
            if(this._scoreType == scoreType) return;

            this._scoreType = scoreType;

            switch(this._scoreType)
            {
            case TrophyScoreType.kNone:
                this._trophySprite.gameObject.SetActive(false);
                break;
            case TrophyScoreType.kNormalTrophy:
                this._trophySprite.spriteName = this._isMaxTrophy ? string.Empty : NORMAL_TROPHY;
                break;
            case TrophyScoreType.kLeagueTrophy:
                this._trophySprite.spriteName = this._isMaxTrophy ? string.Empty : LEAGUE_TROPHY;
                break;
            case TrophyScoreType.kWinGameCard:
                this._trophySprite.spriteName = CARD_ICON;
                break;
            }

            if(TrophyScoreType.kNone != this._scoreType)
            {
                this._trophySprite.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// A negative score shows "-" and ignores additionalText. Otherwise the text is the number
        /// followed by the suffix, for example 1200 and "+" become "1200+".
        /// </summary>
        public void SetData(int score, string additionalText = "")
        {
            if(false == this._isInitialize)
            {
                Debug.LogError("[TrophyUIComponent] SetData, Need to Initialize");
                return;
            }

            if(score < 0)
            {
                this._scoreLabel.text      = "-";
            }
            else
            {
                this._scoreLabel.text      = score.ToString() + additionalText;
            }

            this.SetTrophyType(this._scoreType);
        }

        // 문자형태로 점수 세팅
        public void SetString(string contents)
        {
            if(false == this._isInitialize)
            {
                Debug.LogError("[TrophyUIComponent] SetData, Need to Initialize");
                return;
            }

            this._scoreLabel.text      = contents;

        }
    }
}
