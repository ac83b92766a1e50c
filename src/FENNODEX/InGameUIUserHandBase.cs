/*
 * Base for the user hand UI. InitUI reads the stage's maximum mana, finds the mana double marker
 * and the two emoticon parents, and registers ReceiveEmoticon as the battle manager's emoticon
 * callback. Emoticons create one object per user on first use and reuse it afterwards. Once
 * initialized and playing, Update checks each frame for the moment to show the mana double marker,
 * then calls the subclass's UpdateUserHand.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADABEX;
namespace FENNODEX
{
    public abstract class InGameUIUserHandBase : InGameUIBase
    {
        protected enum DirectingParts
        {
            DirectingPartsParent = 100
        }

        protected enum Parts
        {
            ManaDouble = 1,
            /// <summary>
            /// Implicitly 2, the next value after ManaDouble.
            /// </summary>
            EmoticonParent
        }

        protected enum EmoticonTransParts
        {
            AlliesTrans = 1,
            EnemiesTrans = 2
        }

        protected const float FILTER_GAUGE_DIRECTION_VALUE = 0.005f;
        protected const float FILTER_GAUGE_DIRECTION_TIME = 0.03f;

        protected abstract void UpdateUserHand();

        /// <summary>
        /// Default used until InitUI replaces it with the current stage's maxMana.
        /// </summary>
        protected float _maxMana = 10f;

        private GameObject _manaDouble;
        private Transform _alliesEmoticonTrans;
        private Transform _enemiesEmoticonTrans;

        /// <summary>
        /// One emoticon object per user number, created on that user's first emoticon and reused
        /// afterwards.
        /// </summary>
        private Dictionary<ulong, GameObject> _emoticonObjList = new Dictionary<ulong, GameObject>();
        protected List<GameObject> _alliesReturnManaEffectObjList = new List<GameObject>();
        protected List<GameObject> _enemiesReturnManaEffectObjList = new List<GameObject>();

        protected override void OnInitialize()
        {
            InitUI();
        }

        protected virtual void InitUI()
        {
            _maxMana = GSingleton<StageManager>.instance.curStageData.maxMana;

            GameObject directingParent = TREE.GetChildList<GameObject>(gameObject)[(int)DirectingParts.DirectingPartsParent];
            Dictionary<int, GameObject> userInfoGaugeTR = TREE.GetChildList<GameObject>(directingParent);

            _manaDouble = userInfoGaugeTR[(int)Parts.ManaDouble];

            Dictionary<int, Transform> emoticonTransList = TREE.GetChildList<Transform>(userInfoGaugeTR[(int)Parts.EmoticonParent]);
            _alliesEmoticonTrans = emoticonTransList[(int)EmoticonTransParts.AlliesTrans];
            _enemiesEmoticonTrans = emoticonTransList[(int)EmoticonTransParts.EnemiesTrans];

            // Assigns rather than adds the callback, so any earlier handler on the battle manager
            // is replaced.
            BattleController.instance.battleManager.receiveEmoticonCallBack = ReceiveEmoticon;
        }

        /// <summary>
        /// Unknown emoticon numbers are logged and ignored. Otherwise the user's object is created
        /// once under the ally or enemy parent, switched to the chosen animation, and its tweens
        /// are restarted.
        /// </summary>
        protected virtual void ReceiveEmoticon(ulong userNo, int emoticonNo, int emoticonIdx)
        {
            var emoticonTableData = TableEmoticon.GetData(emoticonNo);

            if (emoticonTableData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[InGameUIUserHandBase] ReceiveEmoticon, emoticonTableData is null.", emoticonNo);
                return;
            }

            bool isAlliesUserNo = StorageBattle.instance.IsAlly(userNo);

            if (_emoticonObjList.ContainsKey(userNo) == false)
            {
                string resourceName = "Emoticons/" + emoticonTableData.baseResourceName;

                var emoticonObj = ResourceLoader.CreatePrefab(resourceName, isAlliesUserNo ? _alliesEmoticonTrans : _enemiesEmoticonTrans);
                _emoticonObjList.Add(userNo, emoticonObj);
            }

            string namePrefix = emoticonTableData.resourceNameList[emoticonIdx] + "_";
            var spriteAni = _emoticonObjList[userNo].GetComponent<UISpriteAnimation>();
            spriteAni.namePrefix = namePrefix;
            spriteAni.Play();

            // Frame 0 of the new prefix is set immediately so the previous emoticon's frame is not
            // shown before the animation advances.
            _emoticonObjList[userNo].GetComponent<UISprite>().spriteName = namePrefix + "0";

            _emoticonObjList[userNo].SetActive(true);
            var tweenList = _emoticonObjList[userNo].GetComponents<UITweener>();

            //tween 초기화
            for (int i = 0; i < tweenList.Length; i++)
            {
                tweenList[i].ResetToBeginning();
                tweenList[i].PlayForward();
            }
        }

        public void Update()
        {
            if (_isInitialize == false)
            {
                return;
            }

            if (BattleController.instance.battleManager == null)
            {
                return;
            }

            if (BattleController.instance.battleManager.playState <= 0)
            {
                return;
            }

            // 60 is used only when the stage manager has no current stage data.
            var maxTime = 60;

            if (GSingleton<StageManager>.instance.curStageData != null)
            {
                maxTime = GSingleton<StageManager>.instance.curStageData.inGameBattleBurningTime;
            }

            // Fires when the remaining whole seconds equal maxTime. The second condition limits it
            // to frames where playTimeSecond differs from prevTimeSecond, rather than every frame
            // of that second.
            if ((int)BattleController.instance.battleManager.battleTimer.leftTimeSecond == maxTime &&
                BattleController.instance.battleManager.battleTimer.playTimeSecond != BattleController.instance.battleManager.battleTimer.prevTimeSecond)
            {
                _manaDouble.gameObject.SetActive(true);
                ManaDoubleEvent();
            }

            UpdateUserHand();
        }

        protected virtual void ManaDoubleEvent() { }
    }
}
