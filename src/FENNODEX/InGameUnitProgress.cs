/*
 * Shows a unit's floating HP and shield bars with a level badge. Child parts are looked up once on
 * the first initialization and the hp sprite's width is recorded as the full-bar width. On every
 * initialization the sprites are recoloured blue or red by team, and each bar width is set to a
 * 15% floor plus 85% scaled by the current ratio. Alpha tweens fade the bar out on deactivation.
 * Their recorded starting positions and angles are restored when it is reactivated.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using QUADABEX;
using Protocol;

namespace FENNODEX
{
    public class InGameUnitProgress : InGameUIProgressBase
    {
        /// <summary>
        /// Prefix for the hp sprite name; "blue" or "red" is appended.
        /// </summary>
        private readonly string _progressString = "hp_";

        private float _originWidth = 0;
        private UIWidget[] _widgetList;
        private TweenAlpha[] _tweenList;
        /// <summary>
        /// Starting angle per alpha tween's transform, recorded once in the same order as
        /// _tweenList so index i pairs with tween i.
        /// </summary>
        private List<Vector3> _originAngle = new List<Vector3>();
        private List<Vector3> _originPos = new List<Vector3>();

        public override void InitializeProgressBar(UnitSummonType summonType, TeamDirection teamDirection, float shieldCurHp, float shieldMaxHp, float curHp, float maxHp, int unitLv, bool isStartActive = true)
        {
            base.InitializeProgressBar(summonType, teamDirection, shieldCurHp, shieldMaxHp, curHp, maxHp, unitLv, isStartActive);

            // The child lookup runs only once; children are keyed 0 to 4. _originWidth is captured
            // before any resize, so later widths stay relative to the unscaled bar.
            if (_isInitialize == false)
            {
                Dictionary<int, GameObject> gameObjectList = TREE.GetChildList<GameObject>(gameObject);
                _progressBG = gameObjectList[0].GetComponent<UISprite>();
                _shieldUI = gameObjectList[1].GetComponent<UISprite>();
                _hpUI = gameObjectList[2].GetComponent<UISprite>();
                _lvLabel = gameObjectList[3].GetComponent<UILabel>();
                _lvBg = gameObjectList[4].GetComponent<UISprite>();
                _widgetList = GetComponentsInChildren<UIWidget>();
                _tweenList = GetComponentsInChildren<TweenAlpha>();

                _originWidth = _hpUI.width;
                _isInitialize = true;
            }

            string teamColor = string.Empty;
            // Any direction other than the allies' direction, not only the enemy's, gets red.
            if (teamDirection == StorageBattle.instance.alliesTeamDirection)
            {
                teamColor = "blue";
            }
            else
            {
                teamColor = "red";
            }

            _lvBg.spriteName = _lvBGString + teamColor;
            _hpUI.spriteName = _progressString + teamColor;
            _lvLabel.text = unitLv.ToString();

            // Positions and angles are recorded only on the first call, before any tween has moved
            // the transforms.
            if (_originAngle.Count <= 0)
            {
                for (int i = 0; i < _tweenList.Length; i++)
                {
                    _originAngle.Add(_tweenList[i].transform.localEulerAngles);
                    _originPos.Add(_tweenList[i].transform.localPosition);
                }
            }

            // The ratio is capped at 1 and mapped onto 15%–100%. With _originWidth 100 and half
            // HP, 100 × (0.15 + 0.5 × 0.85) = 57.5, truncated to 57; at zero HP the bar stays at
            // 15.
            _shieldUI.width = (int)(_originWidth * (0.15f + Mathf.Min(1, _curShieldHP / _maxShieldHP) * 0.85f));
            _hpUI.width = (int)(_originWidth * (0.15f + Mathf.Min(1, _curHP / _maxHP) * 0.85f));
        }

        protected override void SetActiveProgress(bool isActive)
        {
            base.SetActiveProgress(isActive);

            _progressBG.enabled = isActive;
            _shieldUI.enabled = isActive;
            _hpUI.enabled = isActive;

            if (_hpText != null)
            {
                _hpText.enabled = isActive;
            }

            // When activating, running fades are disabled and all widgets forced to full alpha so
            // a half-faded bar shows fully.
            if (isActive)
            {
                for (int i = 0; i < _tweenList.Length; i++)
                {
                    _tweenList[i].enabled = false;
                }

                for (int i = 0; i < _widgetList.Length; i++)
                {
                    _widgetList[i].alpha = 1.0f;
                }
            }
        }

        /// <summary>
        /// Undoes DeactiveHpProgress: shows the parts, restores alpha, then resets each tween and
        /// puts its transform back to the recorded position and angle.
        /// </summary>
        public override void ActiveHpProgress()
        {
            _shieldUI.gameObject.SetActive(true);
            _hpUI.gameObject.SetActive(true);
            _lvLabel.gameObject.SetActive(true);

            for (int i = 0; i < _widgetList.Length; i++)
            {
                _widgetList[i].alpha = 1.0f;
            }

            for (int i = 0; i < _tweenList.Length; i++)
            {
                _tweenList[i].ResetToBeginning();
                _tweenList[i].enabled = false;
                _tweenList[i].transform.localPosition = _originPos[i];
                _tweenList[i].transform.localEulerAngles = _originAngle[i];
            }
        }

        public override void DeactiveHpProgress()
        {
            base.DeactiveHpProgress();

            _shieldUI.gameObject.SetActive(false);
            _hpUI.gameObject.SetActive(false);
            _lvLabel.gameObject.SetActive(false);

            // Only tweens active in the hierarchy are restarted; each fades in from its beginning
            // after a 0.3-second delay.
            for (int i = 0; i < _tweenList.Length; i++)
            {
                if (_tweenList[i].gameObject.activeInHierarchy == false) continue;
                _tweenList[i].delay = 0.3f;
                _tweenList[i].ResetToBeginning();
                _tweenList[i].PlayForward();
            }
        }

        /// <summary>
        /// When the base rejects the update, the bars get no 15% floor: an empty shield or HP is
        /// set to width 0 and the HP text to "0", and false is returned. Otherwise it shakes and
        /// resizes with the same formula as initialization.
        /// </summary>
        public override bool UpdateValue(float curMaxShieldHP, float curShieldHP, float curHP, bool isDirecting = true)
        {
            if(base.UpdateValue(curMaxShieldHP, curShieldHP, curHP) == false)
            {
                if(curShieldHP <= 0)
                {
                    _shieldUI.width = 0;
                }

                if(curHP <= 0)
                {
                    _hpUI.width = 0;

                    if(_hpText != null)
                    {
                        _hpText.text = "0";
                    }
                }

                return false;
            }

            // A new shake starts only when none is running. iTween calls ShakeDirectionComplete on
            // this object when the 0.4-second shake ends.
            if (isDirecting && _isShakeDirecting == false)
            {
                _isShakeDirecting = true;
                iTween.ShakeRotation(gameObject, iTween.Hash("amount", _vcShake, "time", 0.4f, "oncomplete", "ShakeDirectionComplete"));
            }

            _shieldUI.width = (int)(_originWidth * (0.15f + Mathf.Min(1, _curShieldHP / _maxShieldHP) * 0.85f));
            _hpUI.width = (int)(_originWidth * (0.15f + Mathf.Min(1, _curHP / _maxHP) * 0.85f));

            if (_hpText != null)
            {
                // The HP text shows the value truncated toward zero.
                _hpText.text = ((int)_curHP).ToString();
            }

            return true;
        }
    }
}
