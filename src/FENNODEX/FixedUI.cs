/*
 * Keeps the lobby top bar in step with StorageUser: the nickname, the per-user new-emoticon flag
 * from PJPlayerPrefs, and one value label per wealth. Every label write goes through SetInfoValue,
 * which also remembers the value shown so that a later count-up can start there. Count-ups run as
 * coroutines that step a linear blend each frame and end on the exact target. OnInitialize must
 * fill the part table before any other method reads a part.
 */
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// The lobby's fixed top bar: the player's nickname, a new-emoticon mark and an info bar for
    /// each wealth in InfoType. Its parts are keyed by InfoType (each info bar holds a UILabel for
    /// the value and its plus buttons), NICKNAME_PART and NEW_EMOTICON_MARK_PART. A value shown
    /// with direction counts up to the stored value over DIRECTION_TIME.
    /// </summary>
    public class FixedUI : MonoSingleton<FixedUI>
    {
        /// <summary>
        /// The mode is not read; SetDisplayMode always shows the bar and refreshes the nickname,
        /// the mark and every value.
        /// </summary>
        public enum FixedUIDisplayMode
        {
            kNormal,
        }

        public enum InfoType
        {
            kGold = 1,
            kCandy = 2,
            kKingdomPoint = 3,
        }

        private const int NICKNAME_PART = 10;
        private const int NEW_EMOTICON_MARK_PART = 11;
        private const float DIRECTION_TIME = 0.5f;

        /// <summary>
        /// Decides which bars the loops visit and which wealth each one shows.
        /// </summary>
        private static readonly Dictionary<InfoType, WealthType> INFO_WEALTH_TYPE = new Dictionary<InfoType, WealthType>()
        {
            { InfoType.kGold, WealthType.Gold },
            { InfoType.kCandy, WealthType.Candy },
            { InfoType.kKingdomPoint, WealthType.KingdomPoint },
        };

        private Dictionary<int, GameObject> _parts = null;
        /// <summary>
        /// Last value written to each label, values from the middle of a count-up included; a bar
        /// that was never written has no entry.
        /// </summary>
        private Dictionary<InfoType, ulong> _shownValueList = new Dictionary<InfoType, ulong>();

        protected override void OnInitialize()
        {
            _parts = TREE.GetChildList<GameObject>(gameObject);
        }

        public void SetDisplayMode(FixedUIDisplayMode displayMode)
        {
            gameObject.SetActive(true);
            RefreshUserNickName();
            UpdateNewEmoticonMarkActive();
            UpdateUIData();
        }

        public void RefreshUserNickName()
        {
            UILabel nickNameLabel = TREE.GetPart<UILabel>(_parts, NICKNAME_PART);
            UserData userData = GSingleton<StorageUser>.instance.userData;
            if (nickNameLabel != null && userData != null)
            {
                nickNameLabel.text = userData.nickName;
            }
        }

        public void UpdateNewEmoticonMarkActive()
        {
            GameObject newEmoticonMark = TREE.GetPart<GameObject>(_parts, NEW_EMOTICON_MARK_PART);
            if (newEmoticonMark != null)
            {
                // The flag key ends in the user number, so each account keeps its own mark.
                newEmoticonMark.SetActive(PJPlayerPrefs.GetBool(PJConst.NEW_EMOTICON + GSingleton<StorageUser>.instance.userNo.ToString(), false));
            }
        }

        public void SetInfoBarPlusButtonActive(bool isActive)
        {
            foreach (InfoType infoType in INFO_WEALTH_TYPE.Keys)
            {
                GameObject infoBar = TREE.GetPart<GameObject>(_parts, (int)infoType);
                if (infoBar == null)
                {
                    continue;
                }

                // Passing true includes inactive buttons, so buttons hidden earlier can be shown
                // again.
                UIButton[] plusButtonList = infoBar.GetComponentsInChildren<UIButton>(true);
                for (int i = 0; i < plusButtonList.Length; i++)
                {
                    plusButtonList[i].gameObject.SetActive(isActive);
                }
            }
        }

        public Vector3 GetInfoBarWorldPosition(InfoType infoType)
        {
            GameObject infoBar = TREE.GetPart<GameObject>(_parts, (int)infoType);
            return infoBar != null ? infoBar.transform.position : Vector3.zero;
        }

        /// <summary>
        /// Shows the stored values of every info bar except the given ones.
        /// </summary>
        public void UpdateUIData(params InfoType[] exceptInfoTypeList)
        {
            foreach (InfoType infoType in INFO_WEALTH_TYPE.Keys)
            {
                // IndexOf below 0 means the type is not excluded: UpdateUIData(InfoType.kCandy)
                // refreshes gold and kingdom points, and a call with no arguments refreshes all
                // three.
                if (System.Array.IndexOf(exceptInfoTypeList, infoType) < 0)
                {
                    UpdateUISingleData(infoType);
                }
            }
        }

        public void UpdateUISingleData(InfoType infoType)
        {
            SetInfoValue(infoType, GetStoredValue(infoType));
        }

        /// <summary>
        /// The value counts up from the one shown to the stored one.
        /// </summary>
        public void UpdateUISingleDataWithDirection(InfoType infoType, Vector3 startWorldPosition)
        {
            ulong shownValue;
            // With no entry, TryGetValue leaves 0, so the first count-up for a bar starts at 0.
            _shownValueList.TryGetValue(infoType, out shownValue);
            StartCoroutine(CountUp(infoType, shownValue, GetStoredValue(infoType), DIRECTION_TIME));
        }

        /// <summary>
        /// The value counts up over directionTime from the stored value less deltaValue.
        /// </summary>
        public void StartForceDirection(InfoType infoType, WealthType wealthType, ulong deltaValue, float directionTime, Vector3 startWorldPosition, Vector3 endWorldPosition)
        {
            ulong storedValue = GSingleton<StorageUser>.instance.GetUserWealthQuantity(wealthType);
            // Clamped so a delta above the stored amount starts at 0 instead of wrapping: stored
            // 50 with delta 80 counts from 0 to 50.
            ulong startValue = storedValue > deltaValue ? storedValue - deltaValue : 0;
            StartCoroutine(CountUp(infoType, startValue, storedValue, directionTime));
        }

        private IEnumerator CountUp(InfoType infoType, ulong startValue, ulong endValue, float directionTime)
        {
            float time = 0f;
            // For example, counting from 100 to 200 over 0.5 seconds shows 150 at 0.25 seconds;
            // with a time of 0 or less the loop is skipped.
            while (time < directionTime)
            {
                SetInfoValue(infoType, (ulong)Mathf.Lerp(startValue, endValue, time / directionTime));
                time += Time.deltaTime;
                yield return null;
            }

            // The loop stops before the blend reaches 1, so this write lands exactly on the end
            // value.
            SetInfoValue(infoType, endValue);
        }

        private ulong GetStoredValue(InfoType infoType)
        {
            return GSingleton<StorageUser>.instance.GetUserWealthQuantity(INFO_WEALTH_TYPE[infoType]);
        }

        private void SetInfoValue(InfoType infoType, ulong value)
        {
            _shownValueList[infoType] = value;

            GameObject infoBar = TREE.GetPart<GameObject>(_parts, (int)infoType);
            // The first UILabel under the bar, inactive ones included, is taken as the value
            // label.
            UILabel valueLabel = infoBar != null ? infoBar.GetComponentInChildren<UILabel>(true) : null;
            if (valueLabel != null)
            {
                valueLabel.text = Util.GetPriceStringFromValue(value);
            }
        }
    }
}
