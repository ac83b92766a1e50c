using UnityEngine;
using QUADABEX;
using Protocol;

namespace FENNODEX
{
    /// <summary>
    /// Health (and shield) bar over a field object. The base keeps the values; the unit and camp
    /// bars find their widgets on first set-up and draw them.
    /// </summary>
    public class InGameUIProgressBase : MonoBehaviour
    {
        protected float _curHP;
        protected float _maxHP;
        protected float _curShieldHP;
        protected float _maxShieldHP;

        protected UISprite _progressBG;
        protected UISprite _shieldUI;
        protected UISprite _hpUI;
        protected UISprite _lvBg;
        protected UILabel _lvLabel;
        protected UILabel _hpText;

        /// <summary>
        /// Level badge sprites are this prefix with the team colour, e.g. "lv_blue".
        /// </summary>
        protected string _lvBGString = "lv_";

        /// <summary>
        /// How far a hit shakes the bar (degrees about each axis).
        /// </summary>
        protected Vector3 _vcShake = new Vector3(0f, 0f, 10f);

        protected bool _isInitialize;
        protected bool _isShakeDirecting;

        public InGameUIProgressBase()
        {
        }

        public virtual void InitializeProgressBar(UnitSummonType summonType, TeamDirection teamDirection, float shieldCurHp, float shieldMaxHp, float curHp, float maxHp, int unitLv, bool isStartActive = true)
        {
            _curShieldHP = shieldCurHp;
            _maxShieldHP = shieldMaxHp;
            _curHP = curHp;
            _maxHP = maxHp;
            _isShakeDirecting = false;
        }

        /// <summary>
        /// Takes new values; false when nothing changed or the object has no health left, in which
        /// case the bar is not redrawn as a hit.
        /// </summary>
        public virtual bool UpdateValue(float curMaxShieldHP, float curShieldHP, float curHP, bool isDirecting = true)
        {
            bool isChanged = _curHP != curHP || _curShieldHP != curShieldHP || _maxShieldHP != curMaxShieldHP;
            _maxShieldHP = curMaxShieldHP;
            _curShieldHP = Mathf.Max(0f, curShieldHP);
            _curHP = Mathf.Max(0f, curHP);

            if (isChanged == false || curHP <= 0f)
            {
                return false;
            }

            SetActiveProgress(true);
            return true;
        }

        protected virtual void SetActiveProgress(bool isActive)
        {
            gameObject.SetActive(true);
        }

        public virtual void ActiveHpProgress()
        {
            gameObject.SetActive(true);
        }

        public virtual void DeactiveHpProgress()
        {
            _isShakeDirecting = false;
        }

        /// <summary>
        /// Called by name when the hit shake ends.
        /// </summary>
        private void ShakeDirectionComplete()
        {
            _isShakeDirecting = false;
            transform.localEulerAngles = Vector3.zero;
        }
    }
}
