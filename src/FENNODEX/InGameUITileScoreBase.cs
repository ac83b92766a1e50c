/*
 * Drives the in-game tile score bar. It builds a row of star-tile sprites sized to the stage's
 * tile count, counter labels, guardian markers and two user info panels. OpenView starts a
 * coroutine that waits for the battle timer, then refreshes every 0.5 seconds. Each refresh
 * compares live tile and guardian counts with cached previous values and redraws only what
 * changed. The redraw plays effects for gains and a punch animation on tiles that newly gained a
 * team colour. The state lists, sprite dictionary and cached counts are shared by InitUI,
 * TileScoreCheck, UpdateScoreTile and UpdateGuardianScore. InitUI must run first, since the others
 * index what it builds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using Protocol;

namespace FENNODEX
{
    public abstract class InGameUITileScoreBase : InGameUIBase
    {
        /// <summary>
        /// Key of the child that holds all directing parts; every other part is looked up beneath
        /// it.
        /// </summary>
        protected enum DirectingParentPart { kDirectingParent = 100 }
        /// <summary>
        /// Keys of children under the directing parent.
        /// </summary>
        private enum Parts
        {
            kTileScoreSet = 1,							//!< 타일 점수 획득 현황.
            kGuardianScoreSet = 2,							//!< 가디언 파괴 스코어 현황
            kTileParent = 3,
            kAlliesInfoPart = 101,                      //!< 아군 정보가 들어간 움직이는 파츠
            kEnemiesInfoPart = 102,                     //!< 적군 정보가 들어간 움직이는 파츠
        }

        /// <summary>
        /// Keys of children under the tile score set.
        /// </summary>
        private enum ScoreChildParts
        {
            kAlliesScore = 3,							//!< 아군 타일 점수.
            kEnemiesScore = 4,							//!< 적군 타일 점수.

            kAlliesScoreFX = 21,                        //!< 아군 타일 FX
            kEnemiesScoreFX = 22,                       //!< 적군 타일 FX
        }

        /// <summary>
        /// Keys of the two guardian markers per team under the guardian score set.
        /// </summary>
        private enum GuardChildParts
        {
            kAllyGuard1 = 1,							//!<  아군 가디언 UI Score용 1.
            kAllyGuard2 = 2,							//!<  아군 가디언 UI Score용 2.
            kEnemyGuard1 = 11,						//!<  적군 가디언 UI Score용 1.
            kEnemyGuard2 = 12							//!<  적군 가디언 UI Score용 2.
        }

        /// <summary>
        /// Binds one user's nickname, kingdom mark, kingdom name and trophy display under a given
        /// root, looked up once by child key.
        /// </summary>
        class UserInfoPart
        {
            private enum Parts
            {
                kNickNameLabel = 1,
                kKingdomMarkParent = 2,
                kKingdomNameLabel = 3,
                kTrophyUIComponent = 4,
            }

            UILabel _nickNameLabel = null;
            KingdomMarkItem _kingdomMarkItem = null;
            UILabel _kingdomNameLabel = null;
            TrophyUIComponent _trophyUIComponent = null;

            public UserInfoPart(GameObject rootGameObject_)
            {
                Dictionary<int, GameObject> gameObjectDictionary = TREE.GetChildList<GameObject>(rootGameObject_);
                _nickNameLabel = gameObjectDictionary[(int)Parts.kNickNameLabel].GetComponent<UILabel>();
                _kingdomMarkItem = gameObjectDictionary[(int)Parts.kKingdomMarkParent].GetComponentInChildren<KingdomMarkItem>();
                _kingdomNameLabel = gameObjectDictionary[(int)Parts.kKingdomNameLabel].GetComponent<UILabel>();
                _trophyUIComponent = gameObjectDictionary[(int)Parts.kTrophyUIComponent].GetComponent<TrophyUIComponent>();
            }

            public void SetData(UserData userData)
            {
                _nickNameLabel.text = userData.nickName;

                // A kingdom number above zero selects the kingdom mark and name. Otherwise the
                // no-kingdom mark is shown with UI string 102 as the name.
                if (userData.GetUserKingdomNo() > 0)
                {
                    _kingdomMarkItem.SetData(userData.kingdomBaseData.kingdomMarkTableNoDictionary);
                    _kingdomNameLabel.text = userData.kingdomBaseData.kingdomName;
                }
                else
                {
                    _kingdomMarkItem.SetNoKingdomMarkObjectActive();
                    _kingdomNameLabel.text = TableUIString.GetUIString(102);
                }

                _trophyUIComponent.SetData(userData.ladderPoint, string.Empty);
            }
        }

        private const string ALLY_TILE_NAME = "loading_ingauge_tile_blue";
        private const string ENEMY_TILE_NAME = "loading_ingauge_tile_red";
        private const string NONE_TILE_NAME = "loading_ingauge_tile_non";

        protected GameObject _directingParent = null;
        private UITweener[] _startDirectionTweeners = null;

        private GameObject _tileScoreParent = null;
        /// <summary>
        /// Keys start at 1, so tile key n maps to index n - 1 in the team state lists.
        /// </summary>
        private Dictionary<int/*index*/, UISprite> _tileScoreSpriteList = null;		//1번부터 시작함

        protected UILabel _alliesTileScore = null;                                  //!< 얻은 아군 타일 갯수
        protected UILabel _enemiesTileScore = null;                                 //!< 얻은 적군 타일 갯수

        private GameObject _alliesTileFxTrans = null;
        private GameObject _enemiesTileFxTrans = null;

        private Animator _alliesTileFX = null;
        private Animator _enemiesTileFX = null;

        private GameObject _guardianScoreParent = null;
        private int _prevAlliesGuardianCount = 0;
        private int _prevEnemiesGuardianCount = 0;

        protected List<GameObject> _alliesGuardian = new List<GameObject>();
        protected List<GameObject> _enemiesGuardian = new List<GameObject>();

        private UserInfoPart _alliesInfoPart;
        private UserInfoPart _enemiesInfoPart;

        protected int _alliesPrevTile = 0;                                          //이전 아군 타일 갯수
        protected int _enemiesPrevTile = 0;                                         //이전 적 타일 갯수

        /// <summary>
        /// Colour each tile had before the latest recount; compared with _teamScoreState to decide
        /// which tiles animate.
        /// </summary>
        private List<TeamColor> _prevTeamScoreState = new List<TeamColor>();
        /// <summary>
        /// Current colour per tile, one entry per star tile, filled by TileScoreCheck.
        /// </summary>
        private List<TeamColor> _teamScoreState = new List<TeamColor>();
        /// <summary>
        /// True while guardian counts differ; the guardian panel is then shown in place of the tile
        /// score set.
        /// </summary>
        private bool _isGuardianCheckMode = false;

        protected override void OnInitialize()
        {
            InitUI();
        }

        protected virtual void InitUI()
        {
            // The directing parent must be looked up first, because every later part is found
            // beneath it and the start tweeners are collected from it.
            _directingParent = TREE.GetChildList<GameObject>(gameObject)[(int)DirectingParentPart.kDirectingParent];
            _startDirectionTweeners = _directingParent.GetComponentsInChildren<UITweener>();

            Dictionary<int, GameObject> directingChildList = TREE.GetChildList<GameObject>(_directingParent);

            // Both state lists get one NONE entry per star tile for the current ladder tier. Their
            // length bounds every later tile loop.
            var scoreMax = TableStage.GetTotalStarTileCount(StorageBattle.instance.ladderTier);
            for (int i = 0; i < scoreMax; i++)
            {
                _prevTeamScoreState.Add(TeamColor.NONE);
                _teamScoreState.Add(TeamColor.NONE);
            }

            Dictionary<int, UIGrid> gridList = TREE.GetChildList<UIGrid>(directingChildList[(int)Parts.kTileParent]);
            var grid = gridList[(int)Parts.kTileParent];
            _tileScoreSpriteList = TREE.GetChildList<UISprite>(grid.gameObject);

            IDictionaryEnumerator enumerator = _tileScoreSpriteList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int tileNumber = (int)enumerator.Key;
                UISprite sprite = enumerator.Value as UISprite;

                // Sprites whose key exceeds the tile count are hidden. The grid is then
                // repositioned so only the visible tiles are laid out.
                if (tileNumber > _prevTeamScoreState.Count)
                {
                    sprite.gameObject.SetActive(false);
                }
                else
                {
                    sprite.gameObject.SetActive(true);
                }
            }

            grid.Reposition();

            _tileScoreParent = directingChildList[(int)Parts.kTileScoreSet];
            Dictionary<int, GameObject> tileScoreChildList_ = TREE.GetChildList<GameObject>(_tileScoreParent);

            _alliesTileScore = tileScoreChildList_[(int)ScoreChildParts.kAlliesScore].GetComponent<UILabel>();
            _alliesTileScore.text = "0";

            _enemiesTileScore = tileScoreChildList_[(int)ScoreChildParts.kEnemiesScore].GetComponent<UILabel>();
            _enemiesTileScore.text = "0";

            _alliesTileFxTrans = tileScoreChildList_[(int)ScoreChildParts.kAlliesScoreFX];
            _alliesTileFX = _alliesTileFxTrans.GetComponentInChildren<Animator>();
            _alliesTileFxTrans.SetActive(false);

            _enemiesTileFxTrans = tileScoreChildList_[(int)ScoreChildParts.kEnemiesScoreFX];
            _enemiesTileFX = _enemiesTileFxTrans.GetComponentInChildren<Animator>();
            _enemiesTileFxTrans.SetActive(false);

            // Both state lists are still all NONE here, so every sprite gets the neutral name and
            // none animates.
            UpdateScoreTile();

            _guardianScoreParent = directingChildList[(int)Parts.kGuardianScoreSet];
            Dictionary<int, GameObject> guardianChildList = TREE.GetChildList<GameObject>(_guardianScoreParent);
            _alliesGuardian.Add(guardianChildList[(int)GuardChildParts.kAllyGuard1]);
            _alliesGuardian.Add(guardianChildList[(int)GuardChildParts.kAllyGuard2]);
            _enemiesGuardian.Add(guardianChildList[(int)GuardChildParts.kEnemyGuard1]);
            _enemiesGuardian.Add(guardianChildList[(int)GuardChildParts.kEnemyGuard2]);
            _guardianScoreParent.gameObject.SetActive(false);

            _alliesInfoPart = new UserInfoPart(directingChildList[(int)Parts.kAlliesInfoPart]);
            _enemiesInfoPart = new UserInfoPart(directingChildList[(int)Parts.kEnemiesInfoPart]);

            // Only the first user of each team is shown in the info panels.
            var alliesUserList = StorageBattle.instance.GetAlliesUserList();
            var alliesUserData = alliesUserList[0];
            _alliesInfoPart.SetData(alliesUserData);
            var enemiesUserList = StorageBattle.instance.GetEnemiesList();
            var enemiesUserData = enemiesUserList[0];
            _enemiesInfoPart.SetData(enemiesUserData);

            //시작시엔 꺼준다.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Starts the coroutine by name, so it can only be stopped by name or by deactivating the
        /// object.
        /// </summary>
        public void OpenView()
        {
            gameObject.SetActive(true);
            StartCoroutine("UpdateTileScore");
        }

        /// <summary>
        /// Speeds up the start direction, initializing first if needed. Only tweeners in group 104
        /// are changed: duration drops to 40% and delay by 2 seconds, so a 1-second tween with a
        /// 2.5-second delay becomes 0.4 seconds after 0.5. Without tweeners it does nothing.
        /// </summary>
        public void StartDirectionSkip()
        {
            if (_isInitialize == false)
            {
                Initialize();
            }

            if (_startDirectionTweeners == null)
            {
                return;
            }

            for (int i = 0; i < _startDirectionTweeners.Length; i++)
            {
                if (_startDirectionTweeners[i].tweenGroup == 104)
                {
                    _startDirectionTweeners[i].duration *= 0.4f;
                    _startDirectionTweeners[i].delay -= 2.0f;
                    _startDirectionTweeners[i].enabled = false;
                    _startDirectionTweeners[i].enabled = true;
                }
            }
        }

        /// <summary>
        /// Waits each frame until leftTimeSecond is 181 or lower. It then clears the previous tile
        /// counts so the first UpdateUI writes fresh labels, and afterwards calls UpdateUI every
        /// 0.5 seconds for as long as it runs.
        /// </summary>
        IEnumerator UpdateTileScore()
        {
            //BattleManager값 셋팅완료 될 때까지 대기.

            while (true)
            {
                if (BattleController.instance.battleManager.battleTimer.leftTimeSecond <= 181)
                {
                    _alliesPrevTile = 0;
                    _enemiesPrevTile = 0;
                    UpdateUI();
                    break;
                }

                yield return null;
            }

            QUADABEX.Debug.LogWarning("--------------------------------------------Start Update Score UI");

            // A single WaitForSeconds is reused for every half-second tick.
            WaitForSeconds waitForSecond = new WaitForSeconds(0.5f);

            while (true)
            {
                yield return waitForSecond;

                // A null battle manager only skips the tick; the loop keeps running.
                if (BattleController.instance.battleManager == null)
                {
                    continue;
                }

                UpdateUI();
            }
        }

        /// <summary>
        /// Works only while the play state is PLAYING. It switches between tile view and guardian
        /// view based on whether the two guardian counts differ. Tile scores are checked in both
        /// modes.
        /// </summary>
        protected virtual void UpdateUI()
        {
            if (BattleController.instance.battleManager.playState != PlayState.PLAYING)
            {
                return;
            }

            // When entering guardian mode, the markers are refreshed before the panel is shown.
            // Later refreshes happen in the else branch.
            if (_isGuardianCheckMode == false)
            {
                if (BattleController.instance.battleManager.alliesGuardianCount != BattleController.instance.battleManager.enemiesGuardianCount)
                {
                    _isGuardianCheckMode = true;
                    UpdateGuardianScore();
                    _guardianScoreParent.gameObject.SetActive(true);
                    _tileScoreParent.gameObject.SetActive(false);
                }

                TileScoreCheck();
            }
            else
            {
                // Counts equal again restores the tile score view. UpdateGuardianScore still runs
                // afterwards in this tick.
                if (BattleController.instance.battleManager.alliesGuardianCount == BattleController.instance.battleManager.enemiesGuardianCount)
                {
                    _isGuardianCheckMode = false;
                    _guardianScoreParent.gameObject.SetActive(false);
                    _tileScoreParent.gameObject.SetActive(true);
                }

                TileScoreCheck();
                UpdateGuardianScore();
            }


        }

        /// <summary>
        /// Tile counts exclude each team's fixed tiles for the ladder tier. Labels are rewritten
        /// only when a count changes, and tile colours are rebuilt only if either changed.
        /// </summary>
        protected void TileScoreCheck()
        {
            var alliesTileCount = BattleController.instance.battleManager.GetTileCount(StorageBattle.instance.alliesTeamDirection) - TableStage.GetAlliesFixedTileCount(StorageBattle.instance.ladderTier);
            var enemiesTileCount = BattleController.instance.battleManager.GetTileCount(StorageBattle.instance.enemiesTeamDirection) - TableStage.GetEnemiesFixedTileCount(StorageBattle.instance.ladderTier);
            bool isChange = false;

            if (alliesTileCount != _alliesPrevTile)
            {
                // The star effect plays only for a gain from a positive previous count. A rise
                // from 0, including right after the coroutine reset, updates the label without an
                // effect.
                if (alliesTileCount > _alliesPrevTile && _alliesPrevTile > 0)
                {
                    // The effect object is switched off and on before playing so the animation
                    // restarts from frame 0 even if it was already showing.
                    _alliesTileFxTrans.SetActive(false);
                    _alliesTileFxTrans.SetActive(true);
                    _alliesTileFX.Play("Fx_InGame_Top_Ui_Star01", 0, 0f);
                }

                _alliesPrevTile = alliesTileCount;
                _alliesTileScore.text = alliesTileCount.ToString();
                isChange = true;
            }

            if (enemiesTileCount != _enemiesPrevTile)
            {
                if (enemiesTileCount > _enemiesPrevTile && _enemiesPrevTile > 0)
                {
                    _enemiesTileFxTrans.SetActive(false);
                    _enemiesTileFxTrans.SetActive(true);
                    _enemiesTileFX.Play("Fx_InGame_Top_Ui_Star02", 0, 0f);
                }

                _enemiesPrevTile = enemiesTileCount;
                _enemiesTileScore.text = enemiesTileCount.ToString();
                isChange = true;
            }

            if (isChange)
            {
                // Snapshots the current colours before recomputing so UpdateScoreTile can tell
                // which tiles changed.
                for (int i = 0; i < _teamScoreState.Count; i++)
                {
                    _prevTeamScoreState[i] = _teamScoreState[i];
                }

                var curStarTileCount = TableStage.GetTotalStarTileCount(StorageBattle.instance.ladderTier);
                var enemyScoreIndex = curStarTileCount - 1;

                // Allies fill from the left and enemies from the right, with allies checked first
                // where they overlap. With 5 tiles, 2 ally and 1 enemy, enemyScoreIndex is 4,
                // giving Blue, Blue, NONE, NONE, Red.
                for (int i = 0; i < curStarTileCount; i++)
                {
                    if (i < alliesTileCount)
                    {
                        _teamScoreState[i] = TeamColor.Blue;
                    }
                    else if (enemyScoreIndex - i < enemiesTileCount)
                    {
                        _teamScoreState[i] = TeamColor.Red;
                    }
                    else
                    {
                        _teamScoreState[i] = TeamColor.NONE;
                    }
                }

                UpdateScoreTile();
            }
        }

        /// <summary>
        /// Sets each active tile's sprite from its current colour. A tile whose colour changed to
        /// Blue or Red gets a punch-scale animation.
        /// </summary>
        private void UpdateScoreTile()
        {
            IDictionaryEnumerator enumerator = _tileScoreSpriteList.GetEnumerator();

            int tileNumber = 0;
            TeamColor prevState = TeamColor.NONE;
            TeamColor curState = TeamColor.NONE;

            UISprite sprite = null;
            while (enumerator.MoveNext())
            {
                tileNumber = (int)enumerator.Key;
                sprite = enumerator.Value as UISprite;

                // Keys past the state list length belong to sprites hidden in InitUI and have no
                // state entry.
                if (tileNumber > _prevTeamScoreState.Count) continue;

                prevState = _prevTeamScoreState[tileNumber - 1];
                curState = _teamScoreState[tileNumber - 1];

                if (curState == TeamColor.Blue)
                {
                    sprite.spriteName = ALLY_TILE_NAME;
                }
                else if (curState == TeamColor.Red)
                {
                    sprite.spriteName = ENEMY_TILE_NAME;
                }
                else
                {
                    sprite.spriteName = NONE_TILE_NAME;
                }

                // Any running iTween on the sprite is stopped and its local y reset to 0 before
                // punching. Otherwise overlapping punches could leave it offset or scaled.
                if (prevState != curState && curState != TeamColor.NONE)
                {
                    iTween.Stop(sprite.gameObject);
                    sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, 0f, sprite.transform.localPosition.z);
                    iTween.PunchScale(sprite.gameObject, Vector3.up * 0.2f, 0.5f);
                }
            }
        }

        /// <summary>
        /// Each team's markers are refreshed only when its guardian count differs from the cached
        /// one. Markers at indices below the count are hidden and the rest shown, so a count of 1
        /// hides the first of two.
        /// </summary>
        private void UpdateGuardianScore()
        {
            if (_prevAlliesGuardianCount != BattleController.instance.battleManager.alliesGuardianCount)
            {
                _prevAlliesGuardianCount = BattleController.instance.battleManager.alliesGuardianCount;

                for (int i = 0; i < _alliesGuardian.Count; i++)
                {
                    if (i < _prevAlliesGuardianCount)
                    {
                        _alliesGuardian[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        _alliesGuardian[i].gameObject.SetActive(true);
                    }
                }
            }

            if (_prevEnemiesGuardianCount != BattleController.instance.battleManager.enemiesGuardianCount)
            {
                _prevEnemiesGuardianCount = BattleController.instance.battleManager.enemiesGuardianCount;

                for (int i = 0; i < _enemiesGuardian.Count; i++)
                {
                    if (i < _prevEnemiesGuardianCount)
                    {
                        _enemiesGuardian[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        _enemiesGuardian[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }
}
