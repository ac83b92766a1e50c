/*
 * Draws the health bar for a team's base camp in battle. InitializeProgressBar finds its sprites
 * and labels once, colours them by team, and sets the fill and the HP text. UpdateValue refreshes
 * them on each change and shakes the bar once per hit. Fill is always scaled from the fill amount
 * the bar had when it was first set up.
 */
namespace FENNODEX
{
    /// <summary>
    /// 본진 체력바 스크립트
    /// </summary>
    public class InGameCampProgress : InGameUIProgressBase
    {
        /// <summary>
        /// Fill amount read from the HP sprite on first setup. It is the value that full health
        /// maps to.
        /// </summary>
        private float _originProgressValue;
        private readonly string _progressString = "hp_bar_";

        public InGameCampProgress() : base() { }
        //HP 값 초기화
        public override void InitializeProgressBar(QUADABEX.UnitSummonType summonType, Protocol.TeamDirection teamDirection, float shieldCurHp, float shieldMaxHp, float curHp, float maxHp, int unitLv, bool isStartActive = true)
        {
            base.InitializeProgressBar(summonType, teamDirection, shieldCurHp, shieldMaxHp, curHp, maxHp, unitLv, isStartActive);

            if (_isInitialize == false)
            {
                // Components are taken by fixed position in the returned list (0, 2, 3, 4 and 11),
                // so the list must hold at least 12 children in that order.
                var gameObjDic = TREE.GetChildList<UnityEngine.GameObject>(this.gameObject);
                _progressBG = gameObjDic[0].GetComponent<UISprite>();
                _hpUI = gameObjDic[2].GetComponent<UISprite>();
                _lvLabel = gameObjDic[3].GetComponent<UILabel>();
                _lvBg = gameObjDic[4].GetComponent<UISprite>();
                _hpText = gameObjDic[11].GetComponent<UILabel>();
                _originProgressValue = _hpUI.fillAmount;
                

                _isInitialize = true;
            }

            // ex:hp_bar_blue, lv_blue
            string teamDirectionString = string.Empty;
            // The allied team always gets "blue" and any other direction gets "red". The same
            // suffix goes onto both the level background and the HP sprite names.
            if (teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection)
                teamDirectionString = "blue";
            else
                teamDirectionString = "red";
            _lvBg.spriteName = this._lvBGString + teamDirectionString; 
            _hpUI.spriteName = this._progressString + teamDirectionString;
            _lvLabel.text = unitLv.ToString();

            // For example, an original fill of 0.8 with 50 of 100 HP gives 0.4. Min caps the ratio
            // at 1 when current HP is above max.
            _hpUI.fillAmount = _originProgressValue * UnityEngine.Mathf.Min(1.0f, _curHP / _maxHP);
            // The "0.#" format keeps at most one decimal: 12.34 shows as "12.3" and 12.0 as "12".
            _hpText.text = this._curHP.ToString("0.#");
        }

        protected override void SetActiveProgress(bool isActive)
        {
            base.SetActiveProgress(isActive);
            _hpText.gameObject.SetActive(isActive);
        }

        //HP 값 갱신
        public override bool UpdateValue(float curMaxShieldHP, float curShieldHP, float curHP, bool isDirecting = true)
        {
            // When the base reports no change, the bar is only forced to empty at 0.1 HP or below,
            // and the method returns false.
            if (base.UpdateValue(curMaxShieldHP, curShieldHP, curHP) == false)
            {
                if (curHP <= 0.1f)
                {
                    _hpUI.fillAmount = 0;
                    if (_hpText != null)
                        _hpText.text = "0";
                }

                return false;
            }

            // While _isShakeDirecting stays true, later hits start no new shake. iTween calls
            // ShakeDirectionComplete on this object when the 0.4 s shake ends.
            if (isDirecting && _isShakeDirecting == false)
            {
                _isShakeDirecting = true;
                iTween.ShakeRotation(this.gameObject, iTween.Hash(
                    "amount", _vcShake,
                    "time", 0.4f,
                    "oncomplete", "ShakeDirectionComplete"));
            }

            _hpUI.fillAmount = _originProgressValue * UnityEngine.Mathf.Min(1.0f, _curHP / _maxHP);
            _hpText.text = this._curHP.ToString("0.#");
            
            return true;
        }

        public override void ActiveHpProgress()
        {
            this.gameObject.SetActive(true);
        }

        public override void DeactiveHpProgress()
        {
            base.DeactiveHpProgress();
            // The text is zeroed before the object is hidden, so it reads 0 if the bar is shown
            // again through ActiveHpProgress.
            _hpText.text = "0";
            this.gameObject.SetActive(false);
        }
    }

}
