/*
 * Shows the battle-start panel with two player cards and controls the timing of its intro.
 * OnInitialize finds the Mine and Enemy children and binds an InGameUIBattleUserInfo card to each.
 * OpenView then fills the cards from the first ally and first enemy stored in StorageBattle.
 * SetData starts two coroutines, and each waits until the battle manager reports PLAYING: one
 * plays the panel tween, and the other swaps the start BGM for the looping main BGM. Once
 * StartDirectionSkip sets _isStartDirectionSkip, the panel tween is no longer played on either
 * path.
 */
using QUADABEX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    // 전투시작 UI를 컨트롤 한다.
    public class InGameUIBattleStart : InGameUIBase
    {
        private UIPlayTween _playTweener;
        /// <summary>
        /// When true, neither UpdateCameraDirection nor SkipOpenDirection plays the panel tween.
        /// Only StartDirectionSkip sets it, and nothing in this class clears it.
        /// </summary>
        private bool _isStartDirectionSkip;

        private enum Parts
        {
            Background = 0,
            FinFace,
            JakeFace,
            Mine,
            Enemy
        };

        /// <summary>
        /// Binds one player card: level, nickname, kingdom mark and name, and the point label with
        /// its icon. Initialize must run before SetUserInfo, or the label and sprite fields are
        /// still null.
        /// </summary>
        private class InGameUIBattleUserInfo
        {
            private const string KingdomIconName = "kingdom_score_icon";
            private const string TrophyIconName = "trophy_score_icon";
            private const string MaxTrophyIconName = "trophy_score_icon_max";

            private Dictionary<int, GameObject> _parts;

            private UILabel _userLevel;
            private UILabel _userNick;
            private KingdomMarkItem _kingdomMark;
            private UILabel _kingdomLabel;
            private UILabel _point;
            private UISprite _ladderPointMark;

            private int _maxTrophyLimitValue;

            /// <summary>
            /// These values are keys into the dictionary TREE.GetChildList returns for the card's
            /// parent, so they must match that child layout. A missing key makes the indexers in
            /// Initialize throw.
            /// </summary>
            private enum Parts
            {
                kUserLevel = 1,
                kUserName,
                kKingdomIcon,
                kKingdomName,
                kKingdomLadderPoint,
                kLadderPointMark,
            };

            public void Initialize(GameObject parentObj)
            {
                // This guard turns repeat calls into no-ops, so a card binds only once, to the
                // first parent it is given.
                if(_parts != null)
                {
                    return;
                }

                _parts = TREE.GetChildList(parentObj);

                _userLevel = _parts[(int)Parts.kUserLevel].GetComponent<UILabel>();
                _userNick = _parts[(int)Parts.kUserName].GetComponent<UILabel>();
                _kingdomMark = _parts[(int)Parts.kKingdomIcon].GetComponentInChildren<KingdomMarkItem>();
                _kingdomLabel = _parts[(int)Parts.kKingdomName].GetComponent<UILabel>();
                _point = _parts[(int)Parts.kKingdomLadderPoint].GetComponent<UILabel>();
                _ladderPointMark = _parts[(int)Parts.kLadderPointMark].GetComponent<UISprite>();

                // The texts start blank so nothing stale shows before SetUserInfo runs. The point
                // label is not cleared here.
                _userLevel.text = string.Empty;
                _userNick.text = string.Empty;
                _kingdomLabel.text = string.Empty;

                _maxTrophyLimitValue = TableInitTable.GetMaxLadderPoint(1);
            }

            public void SetUserInfo(int userLevel, string userNick, Dictionary<LogoType, int> kingdomMarkDataDic, string kingdomName, int point, BattleModeType battleMode)
            {
                _userLevel.text = userLevel.ToString();
                _userNick.text = userNick;
                _kingdomMark.SetData(kingdomMarkDataDic);     // 킹덤 마크 출력
                _kingdomLabel.text = kingdomName;

                int trophyValue = point;

                // Both kingdom battle modes show the kingdom icon. Every other mode takes the
                // default branch and uses the trophy sprite names.
                switch(battleMode)
                {
                    case BattleModeType.KingdomBattle:
                    case BattleModeType.KingdomTeamBattle:
                        _ladderPointMark.spriteName = KingdomIconName;
                        break;
                    default:
                        bool isMaximumValue = false;
                        _ladderPointMark.spriteName = isMaximumValue ? MaxTrophyIconName : TrophyIconName;
                        break;
                }

                _point.text = trophyValue.ToString();
            }
        }

        /// <summary>
        /// Both cards exist as soon as the panel does, but their fields stay unbound until
        /// OnInitialize calls Initialize on them.
        /// </summary>
        private InGameUIBattleUserInfo _alliesInfo = new InGameUIBattleUserInfo();
        private InGameUIBattleUserInfo _enemiesInfo = new InGameUIBattleUserInfo();


        protected override void OnInitialize()
        {
            _playTweener = GetComponent<UIPlayTween>();

            Dictionary<int, GameObject> parentList = TREE.GetChildList(gameObject);

            // Parts.Mine is 3 and Parts.Enemy is 4. They index the child dictionary of this
            // object, so the order of the Parts enum must match that layout.
            GameObject alliesParent = parentList[(int)Parts.Mine];
            GameObject enemiesParent = parentList[(int)Parts.Enemy];

            _alliesInfo.Initialize(alliesParent);
            _enemiesInfo.Initialize(enemiesParent);
        }

        public void OpenView()
        {
            gameObject.SetActive(true);
            // Takes index 0 of both lists, so each list must hold at least one user. SetData then
            // fills the cards and starts the intro coroutines.
            SetData(GSingleton<StorageBattle>.instance.GetAlliesUserList()[0], GSingleton<StorageBattle>.instance.GetEnemiesList()[0]);
        }

        /// <summary>
        /// Stopping a coroutine by name works only because both coroutines were started with string
        /// names. The tween then plays at once, which replaces the delayed play, unless the skip
        /// flag is already set.
        /// </summary>
        public void SkipOpenDirection()
        {
            StopCoroutine("WaitGameStart");
            StopCoroutine("UpdateCameraDirection");

            if(_isStartDirectionSkip == false)
            {
                _playTweener.Play(true);
            }
        }

        public void SetData(UserData allies, UserData enemies)
        {
            // Both kingdom names default to UI string 102, and both mark dictionaries default to
            // null. A player's kingdom data replaces them only when GetUserKingdomNo returns more
            // than 0.
            string alliesKingdomName = TableUIString.GetUIString(102);
            string enemiesKingdomName = TableUIString.GetUIString(102);
            Dictionary<LogoType, int> allieDic = null;
            Dictionary<LogoType, int> enemiesDic = null;

            if(allies.GetUserKingdomNo() > 0)
            {
                alliesKingdomName = allies.kingdomBaseData.kingdomName;
                allieDic = allies.kingdomBaseData.kingdomMarkTableNoDictionary;
            }
            if(enemies.GetUserKingdomNo() > 0)
            {
                enemiesKingdomName = enemies.kingdomBaseData.kingdomName;
                enemiesDic = enemies.kingdomBaseData.kingdomMarkTableNoDictionary;
            }

            _alliesInfo.SetUserInfo(allies.level, allies.nickName, allieDic, alliesKingdomName, allies.ladderPoint, GSingleton<StorageBattle>.instance.battleMode);
            _enemiesInfo.SetUserInfo(enemies.level, enemies.nickName, enemiesDic, enemiesKingdomName, enemies.ladderPoint, GSingleton<StorageBattle>.instance.battleMode);

            // Both coroutines are started by name so that SkipOpenDirection can stop WaitGameStart
            // with the matching string.
            StartCoroutine("WaitGameStart");
            StartCoroutine("UpdateSoundPlayDirection");
        }

        /// <summary>
        /// After a 1 s delay, this polls every 0.1 s until the battle is PLAYING, then hands off to
        /// OpenBattleMap and ends.
        /// </summary>
        IEnumerator WaitGameStart()
        {
            yield return YieldUtil.GetWaitForSeconds(1.0f);

            gameObject.SetActive(true);

            // The wait object is fetched once and yielded again on each pass of the loop.
            WaitForSeconds returnCallTime = YieldUtil.GetWaitForSeconds(0.1f);

            while(true)
            {
                if(BattleController.instance.battleManager.playState == PlayState.PLAYING)
                {
                    OpenBattleMap();
                    break;
                }

                yield return returnCallTime;
            }
        }

        public void OpenBattleMap()
        {
            // Started by name so that SkipOpenDirection can stop it before its 0.1 s delay ends.
            StartCoroutine("UpdateCameraDirection");
        }

        public IEnumerator UpdateCameraDirection()
        {
            yield return new WaitForSeconds(0.1f);

            if(_isStartDirectionSkip == false)
            {
                _playTweener.Play(true);
            }
        }

        // 배경 음악 타이머 재생
        public IEnumerator UpdateSoundPlayDirection()
        {            
            // Polls the play state the same way as WaitGameStart, then waits one more frame before
            // changing music.
            yield return YieldUtil.GetWaitForSeconds(1.0f);

            WaitForSeconds returnCallTime = YieldUtil.GetWaitForSeconds(0.1f);

            while(true)
            {
                if(BattleController.instance.battleManager.playState == PlayState.PLAYING)
                {
                    break;
                }

                yield return returnCallTime;
            }

            string bgmName = string.Empty;

            yield return null;

            // Both sound lookups use ladderTier cast to int. The start sound plays once without
            // looping, and after 2 s the main sound replaces it with looping on.
            bgmName = TableStage.GetMapStartSound((int)GSingleton<StorageBattle>.instance.ladderTier);

            BGMController.instance.SetBGM(bgmName, false, 1.0f);

            yield return YieldUtil.GetWaitForSeconds(2.0f);

            bgmName = TableStage.GetMapMainSound((int)GSingleton<StorageBattle>.instance.ladderTier);

            BGMController.instance.SetBGM(bgmName, true, 1.0f);
        }

        /// <summary>
        /// To take effect, this must be called before UpdateCameraDirection or SkipOpenDirection
        /// reaches its tween check. After that, this class never plays the panel tween.
        /// </summary>
        public void StartDirectionSkip()
        {
            _isStartDirectionSkip = true;
        }
    }
}
