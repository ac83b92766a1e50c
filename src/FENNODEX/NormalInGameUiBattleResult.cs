/*
 * Drives the end-of-battle result screen. It caches every widget once at initialization, then runs
 * a timed coroutine that shows the win, lose or draw direction, switches the music, and counts the
 * trophy, gold and tile numbers up step by step. OnInitialize must run before SetResultView,
 * because the coroutine reads the fields it fills; the reward widgets and the OK button start
 * hidden. SetResultView logs the outcome in multiplayer, starts the coroutine and, in single play,
 * may start a tutorial step whose callback can jump to the lobby. Most paths reveal the OK button
 * through OnFinishResult directly, while the plunder path hands it to the plunder selection view;
 * pressing the button runs HomeClick.
 */
using QUADABEX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class NormalInGameUIBattleResult : InGameUIBase
    {
        /// <summary>
        /// Sprite path for the booster pack when the shop item number is zero or less.
        /// </summary>
        private const string PACK_FULL_IMAGE_NAME = "texturepack/full_pack_img";
        /// <summary>
        /// Sprite name swapped onto a tile reward sprite when tileReward is negative.
        /// </summary>
        private const string TILE_FULL_IMAGE_NAME = "full_tile_img";
        /// <summary>
        /// Sprite name swapped onto a gold reward sprite when goldReward is zero and the gold slot
        /// stays visible.
        /// </summary>
        private const string GOLD_FULL_IMAGE_NAME = "full_gald_img";
        /// <summary>
        /// Keys into _parts. Explicit values such as 5, 12 and 21 must match the keys GetChildList
        /// gives this object's children; keys in the gaps are not looked up here.
        /// </summary>
        private enum Parts
        {
            kBackground = 0,
            kWinLabel,
            kLoseLabel,
            kDrawLabel,

            kWinDirection = 5,
            kLoseDirection,
            kDrawDirection,
            kTrophy,

            kTrophyKingdom,

            kGoLobby = 12,

            kWinReward = 21,
            kLoseDrawReward,
            kTutorialReward,
        }

        /// <summary>
        /// Keys into the child dictionaries of the win, lose/draw and tutorial reward groups; the
        /// lose/draw group is read only for kTile.
        /// </summary>
        private enum RewardParts
        {
            kBooster = 1,
            kTile,
            kGold,
        }

        /// <summary>
        /// Keys into the children of a tile or gold reward sprite; RewardLimitCount is read only
        /// for the gold sprites.
        /// </summary>
        private enum RewardChildParts
        {
            RewardQty = 1,
            RewardLimitCount,
            LimitMessage = 3,
        }

        /// <summary>
        /// Keys into the children of a PackUIComponent object; only kRewardBoosterName is read.
        /// </summary>
        private enum BoosterPart
        {
			kRewardBoosterHead = 1,
            kRewardBoosterName,
        }

        /// <summary>
        /// Filled once in OnInitialize and indexed by Parts values; the coroutine toggles the
        /// direction and reward groups through it.
        /// </summary>
        private Dictionary<int, GameObject> _parts;

        //UIに表示させるために参照する情報
        private GameObject _background = null;
        private GameObject _winLabel = null;
        private GameObject _loseLabel = null;
        private GameObject _drawLabel = null;

        //負け or 引き分け時に参照するタイル
        private UISprite _loseDrawTileRewardSprite = null;

        /// <summary>
        /// Quantity label under the lose/draw tile sprite; the tile count-up writes to it whenever
        /// the player did not win.
        /// </summary>
        private UILabel _loseDrawTileReward = null;

        /// <summary>
        /// Shown in place of the quantity when tileReward is negative.
        /// </summary>
        private UILabel _loseDrawTileLimitMessage = null;

        //試合結果
        private TrophyUIComponent _trophyUIComponent = null;

        /// <summary>
        /// Shown only for KingdomBattle and KingdomTeamBattle, where the trophy gain appears as
        /// plain "+n" text instead of a count-up.
        /// </summary>
        private UILabel _trophyKingdomLabel = null;

        //勝ち時に参照する値
        private PackUIComponent _winBoosterPackUIComponent = null;
        /// <summary>
        /// Pack name label under the win booster pack, filled from the shop item table or a
        /// fallback UI string.
        /// </summary>
        private UILabel _winBoosterName = null;

        private UISprite _winTileRewardSprite = null;

        private UILabel _winTileRewardLabel = null;

        private UILabel _winTileLimitMessage = null;

        private UISprite _winGoldRewardSprite = null;

        private UILabel _winGoldRewardLabel = null;

        /// <summary>
        /// Shows the daily gold reward counter as "next / maximum" on a win.
        /// </summary>
        private UILabel _winGoldRewardLimitCount = null;

        /// <summary>
        /// Replaces the gold quantity when a win pays no gold; its text depends on whether the
        /// player's current gold is over the limit.
        /// </summary>
        private UILabel _winGoldLimitMessge = null;

        //チュートリアル時の報酬
        private PackUIComponent _tutorialRewardPackUIComponent = null;

        private UILabel _tutorialRewardPackNameLabel = null;

        private UISprite _tutorialTileRewardSprite = null;

        private UILabel _tutorialTileRewardLabel = null;

        private UILabel _tutorialTileLimitMessage = null;

        private UISprite _tutorialGoldRewardSprite = null;

        private UILabel _tutorialGoldRewardLabel = null;

        /// <summary>
        /// Tutorial counterpart of the daily gold counter, using the same "next / maximum" rule.
        /// </summary>
        private UILabel _tutorialGoldRewardLimitCount = null;

        private UILabel _tutorialGoldLimitMessage = null;

        /// <summary>
        /// Hidden until OnFinishResult runs; its click handler is HomeClick.
        /// </summary>
        private UIButton _okBtn = null;

        /// <summary>
        /// Cached delay yielded between count-up steps. WaitForSeconds resumes no earlier than the
        /// delay and only on a frame, so each step lasts at least one frame; a gold count of 300
        /// takes at least 300 frames.
        /// </summary>
        private readonly WaitForSeconds WAIT_DIRECTION_SECONDS = YieldUtil.GetWaitForSeconds(0.01f);

        public NormalInGameUIBattleResult() : base()
        {
        }

        /// <summary>
        /// Looks up every widget once by key and hides the background, trophy display, reward slots
        /// and OK button, so nothing shows before the coroutine enables it. The trophy component
        /// and both PackUIComponents get Initialize before they are hidden.
        /// </summary>
        protected override void OnInitialize()
        {
            //パーツを探して格納する
            _parts = TREE.GetChildList<GameObject>(this.gameObject);

            //背景の画像の表示を切る
            this._background = _parts[(int)Parts.kBackground];
            this._background.gameObject.SetActive(false);

            //試合結果の取得
            this._winLabel = _parts[(int)Parts.kWinLabel];
            this._loseLabel = _parts[(int)Parts.kLoseLabel];
            this._drawLabel = _parts[(int)Parts.kDrawLabel];

            //ラダートロフィーの取得
            this._trophyUIComponent = _parts[(int)Parts.kTrophy].GetComponent<TrophyUIComponent>();
            this._trophyUIComponent.Initialize();
            this._trophyUIComponent.gameObject.SetActive(false);

            //キングダムの取得
            this._trophyKingdomLabel = _parts[(int)Parts.kTrophyKingdom].GetComponent<UILabel>();

            //報酬の取得（最初から取っておいて名前などを変更）
            var currentParts = TREE.GetChildList<GameObject>(_parts[(int)Parts.kWinReward]);

            // The win reward group holds booster, tile and gold slots; each slot's own children
            // are fetched next to reach its labels.
            this._winBoosterPackUIComponent = currentParts[(int)RewardParts.kBooster].GetComponent<PackUIComponent>();
            this._winBoosterPackUIComponent.Initialize();

            var currentChildParts = TREE.GetChildList<GameObject>(this._winBoosterPackUIComponent.gameObject);

            this._winBoosterName = currentChildParts[(int)BoosterPart.kRewardBoosterName].GetComponent<UILabel>();
            this._winBoosterPackUIComponent.gameObject.SetActive(false);

            this._winTileRewardSprite = currentParts[(int)RewardParts.kTile].GetComponent<UISprite>();
            // currentChildParts is reused for every slot, so each label lookup must follow the
            // GetChildList call for its own slot.
            currentChildParts = TREE.GetChildList<GameObject>(this._winTileRewardSprite.gameObject);

            this._winTileRewardLabel = currentChildParts[(int)RewardChildParts.RewardQty].GetComponent<UILabel>();
            this._winTileRewardSprite.gameObject.SetActive(false);

            this._winTileLimitMessage = currentChildParts[(int)RewardChildParts.LimitMessage].GetComponent<UILabel>();

            this._winGoldRewardSprite = currentParts[(int)RewardParts.kGold].GetComponent<UISprite>();
            currentChildParts = TREE.GetChildList<GameObject>(this._winGoldRewardSprite.gameObject);

            this._winGoldRewardLabel = currentChildParts[(int)RewardChildParts.RewardQty].GetComponent<UILabel>();

            this._winGoldRewardLimitCount = currentChildParts[(int)RewardChildParts.RewardLimitCount].GetComponent<UILabel>();

            this._winGoldRewardSprite.gameObject.SetActive(false);

            this._winGoldLimitMessge = currentChildParts[(int)RewardChildParts.LimitMessage].GetComponent<UILabel>();

            //負け or 引き分け時の報酬の取得
            var lostOrDrawParts = TREE.GetChildList<GameObject>(_parts[(int)Parts.kLoseDrawReward]);

            // Only the tile slot is read for lose and draw; no booster or gold reward is wired for
            // those outcomes.
            this._loseDrawTileRewardSprite = lostOrDrawParts[(int)RewardParts.kTile].GetComponent<UISprite>();
            this._loseDrawTileRewardSprite.gameObject.SetActive(false);
            currentChildParts = TREE.GetChildList<GameObject>(_loseDrawTileRewardSprite.gameObject);

            this._loseDrawTileReward = currentChildParts[(int)RewardChildParts.RewardQty].GetComponent<UILabel>();
            this._loseDrawTileLimitMessage = currentChildParts[(int)RewardChildParts.LimitMessage].GetComponent<UILabel>();

            // Same slot keys as the win group, read from the tutorial reward group.
            var tutorialRewardParts = TREE.GetChildList<GameObject>(_parts[(int)Parts.kTutorialReward]);

            this._tutorialRewardPackUIComponent = tutorialRewardParts[(int)RewardParts.kBooster].GetComponent<PackUIComponent>();
            this._tutorialRewardPackUIComponent.Initialize();

            var tutorialRewardPackParts = TREE.GetChildList<GameObject>(_tutorialRewardPackUIComponent.gameObject);

            this._tutorialRewardPackNameLabel = tutorialRewardPackParts[(int)BoosterPart.kRewardBoosterName].GetComponent<UILabel>();
            this._tutorialRewardPackUIComponent.gameObject.SetActive(false);

            this._tutorialTileRewardSprite = tutorialRewardParts[(int)RewardParts.kTile].GetComponent<UISprite>();
            this._tutorialTileRewardSprite.gameObject.SetActive(false);
            currentChildParts = TREE.GetChildList<GameObject>(this._tutorialTileRewardSprite.gameObject);

            this._tutorialTileRewardLabel = currentChildParts[(int)RewardChildParts.RewardQty].GetComponent<UILabel>();

            this._tutorialTileLimitMessage = currentChildParts[(int)RewardChildParts.LimitMessage].GetComponent<UILabel>();

            this._tutorialGoldRewardSprite = tutorialRewardParts[(int)RewardParts.kGold].GetComponent<UISprite>();
            this._tutorialGoldRewardSprite.gameObject.SetActive(false);
            currentChildParts = TREE.GetChildList<GameObject>(this._tutorialGoldRewardSprite.gameObject);

            this._tutorialGoldRewardLabel = currentChildParts[(int)RewardChildParts.RewardQty].GetComponent<UILabel>();

            this._tutorialGoldRewardLimitCount = currentChildParts[(int)RewardChildParts.RewardLimitCount].GetComponent<UILabel>();

            this._tutorialGoldLimitMessage = currentChildParts[(int)RewardChildParts.LimitMessage].GetComponent<UILabel>();

            _okBtn = _parts[(int)Parts.kGoLobby].GetComponent<UIButton>();
            // Registered once here; the button only becomes visible after OnFinishResult activates
            // it.
            EventDelegate.Add(_okBtn.onClick, HomeClick);
            _okBtn.gameObject.SetActive(false);
        }

        /// <summary>
        /// 対戦結果を表示
        /// </summary>
        public void OpenView()
        {
            // Only activates the object; SetResultView must still be called to play the result
            // sequence.
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Entry point once the battle ends. The coroutine is started on this component, and Unity
        /// cannot start a coroutine on an inactive object, so OpenView has to run first.
        /// </summary>
        public void SetResultView(GameResult resultType,
                                  double endTime,
                                  int gainLadderPoint,
                                  int gainShopItemNo,
                                  int gainTilePoint,
                                  int gainGold,
                                  UserData allies,
                                  UserData enemies,
                                  QUADABEX.BattleModeType battleMode)
        {

            if (StorageBattle.instance.playMode == PlayMode.MULTI)
            {
                // Any other result, such as CastleWin, leaves the title empty, and that title is
                // still exported.
                var title = string.Empty;

                if (resultType == GameResult.Win)
                {
                    title = "winner_" + allies.nickName;
                }
                else if (resultType == GameResult.Lose)
                {
                    title = "winner_" + enemies.nickName;
                }
                else if (resultType == GameResult.Draw)
                {
                    title = "winner_" + enemies.nickName;
                }

                QUADABEX.Debug.ExportSaveLog(title);

            }


            // The coroutine takes these values in a different order: gainLadderPoint becomes
            // trophy, gainShopItemNo becomes shopItemNo, gainTilePoint becomes tileReward and
            // gainGold becomes goldReward.
            StartCoroutine(DirectingResultView(endTime,
                                               allies,
                                               enemies,
                                               battleMode,
                                               resultType,
                                               gainLadderPoint,
                                               gainShopItemNo,
                                               gainTilePoint,
                                               gainGold));

            if (StorageBattle.instance.playMode == PlayMode.SINGLE)
            {
                // Both numbers come from the tutorial section table. The Section4 start number
                // decides whether to start, and the tutorial then starts from the Section3 start
                // number.
                var section3RewardSerialNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                                                                   .GetTutorialStartTableNo(TutorialSkipType.Section3);

                var section4RewardSerialNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                                                                   .GetTutorialStartTableNo(TutorialSkipType.Section4);

                if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(section4RewardSerialNo))
                {
                    // ProcessTutorialAddtionalAction is handed over as the per-step callback.
                    MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(section3RewardSerialNo,
                                                                                this.ProcessTutorialAddtionalAction);
                }
                
            }
            
        }

        /// <summary>
        /// Per-step tutorial callback. Table number 300 sends the player to the lobby through
        /// HomeClick, and every step then reports success through processEndAction.
        /// </summary>
        private void ProcessTutorialAddtionalAction(int tableNo, System.Action<bool> blockerSettingAction, System.Action<bool> processEndAction)
        {
            var isSucceed = true;
            if (tableNo == 300)
            {
                HomeClick();
            }
            processEndAction.Invoke(isSucceed);
        }

        /// <summary>
        /// 結果の演出を出す
        /// </summary>
        /// <returns></returns>
        private IEnumerator DirectingResultView(double endCheckTime,
                                                UserData allies,
                                                UserData enemies,
                                                QUADABEX.BattleModeType battleMode,
                                                GameResult userResultType,
                                                int trophy,
                                                int shopItemNo,
                                                int tileReward,
                                                int goldReward)
        {
            // Timeline: a 2.5 s pause, then the background and the result direction with its
            // music, a 3 s pause, the result music, then one branch chosen by battle mode.
            // Friendship and Training stop there; a tutorial win gets the tutorial reward panel;
            // every other case, including a tutorial loss or draw, gets the normal reward
            // count-up.
            yield return YieldUtil.GetWaitForSeconds(2.5f);

            this._background.SetActive(true);

            // CastleWin counts as a win in every branch below. Anything that is neither a win nor
            // Lose falls to the draw direction and music.
            bool isWin = (userResultType == GameResult.Win || userResultType == GameResult.CastleWin);
            //UIの演出
            var panelAlpha = this.GetComponent<TweenAlpha>();
            if (isWin)
            {
                MonoSingleton<BGMController>.instance.SetBGM(MonoSingleton<BGMController>.instance.INGAME_WIN, false, 1.0f);
                _parts[(int)Parts.kWinDirection].SetActive(true);
            }
            else if (userResultType == GameResult.Lose)
            {
                MonoSingleton<BGMController>.instance.SetBGM(MonoSingleton<BGMController>.instance.INGAME_LOSE, false, 1.0f);
                _parts[(int)Parts.kLoseDirection].SetActive(true);
            }
            else
            {
                MonoSingleton<BGMController>.instance.SetBGM(MonoSingleton<BGMController>.instance.INGAME_DRAW, false, 1.0f);
                _parts[(int)Parts.kDrawDirection].SetActive(true);
            }


            yield return YieldUtil.GetWaitForSeconds(3.0f);

            MonoSingleton<BGMController>.instance.SetBGM(MonoSingleton<BGMController>.instance.RESULT);

            //勝利時の報酬者含め、共通で使用する部分
            if (battleMode == QUADABEX.BattleModeType.FriendshipBattle
                || battleMode == QUADABEX.BattleModeType.KingdomFriendshipBattle)
            {
                // No reward counts for friendship battles: the direction stays on screen and only
                // the OK button appears.
                OnFinishResult();
            }
            else if (battleMode == QUADABEX.BattleModeType.Training)
            {
                OnFinishResult();
            }
            else if (battleMode == QUADABEX.BattleModeType.TutorialBattle && isWin)
            {
                // Hides every direction and shows only the tutorial reward group.
                _parts[(int)Parts.kWinDirection].SetActive(false);
                _parts[(int)Parts.kLoseDirection].SetActive(false);
                _parts[(int)Parts.kDrawDirection].SetActive(false);

                _parts[(int)Parts.kWinReward].SetActive(false);
                _parts[(int)Parts.kLoseDrawReward].SetActive(false);
                _parts[(int)Parts.kTutorialReward].SetActive(true);

                // Enabled now, then played after 0.4 s with Play(false), which runs the NGUI tween
                // backwards.
                panelAlpha.enabled = true;

                yield return YieldUtil.GetWaitForSeconds(0.4f);
                panelAlpha.Play(false);

                // isWin is always true in this branch, so only the win label shows.
                this._winLabel.gameObject.SetActive(isWin);
                this._loseLabel.gameObject.SetActive(userResultType == GameResult.Lose);
                this._drawLabel.gameObject.SetActive(userResultType == GameResult.Draw);

                this._tutorialRewardPackUIComponent.gameObject.SetActive(true);

                this._tutorialGoldRewardSprite.gameObject.SetActive(true);

                this._tutorialTileRewardSprite.gameObject.SetActive(true);

                // The counter shows the next claim. A stored count of 2 gives "3 / max"; with no
                // limit data it reads "1 / max", where max comes from GetAbleToGainCount.
                var limitData = StorageUser.instance.GetShopItemLimitData(PJConst.DAILY_GOLD_REWARD_DATA);

                var goldRewardCount = limitData != null ? limitData.count + 1 : 1;

                this._tutorialGoldRewardLimitCount.text = goldRewardCount + " / " + TableShopItem.GetAbleToGainCount(PJConst.DAILY_GOLD_REWARD_DATA);

                //パック周りの情報を変更する
                var packImagePath = string.Empty;

                var packNameLabelText = string.Empty;

                // A shop item number of zero or less falls back to the generic full-pack image and
                // UI string 590. Otherwise the image path and name come from the shop item table.
                if (shopItemNo <= 0)
                {
                    packImagePath = PACK_FULL_IMAGE_NAME;
                    packNameLabelText = TableUIString.GetUIString(590);
                }
                else
                {
                    var table = TableShopItem.GetData(shopItemNo);
                    packImagePath = table.imageRoute + table.imageName;
                    packNameLabelText = table.name;
                }

                // The second argument is true only when a real shop item number was given.
                this._tutorialRewardPackUIComponent.SetPackImagePath(packImagePath, shopItemNo > 0);
                this._tutorialRewardPackNameLabel.text = packNameLabelText;


                //ゴールドの演出
                var value = 0;

                // The trophy display is not used in the tutorial result.
                this._trophyUIComponent.gameObject.SetActive(false);

                // Counts from 0 up to goldReward in steps of 1, writing the label before each
                // check. goldReward = 3 shows 0, 1, 2, 3 with a wait between each; zero or a
                // negative value stops after showing 0, with no wait.
                while (true)
                {
                    this._tutorialGoldRewardLabel.text = value.ToString();
                    if (value >= goldReward)
                    {
                        break;
                    }
                    yield return WAIT_DIRECTION_SECONDS; //数字をちゃんと見せるために、Waitの処理を入れる
                    value++;
                    if (value > goldReward)
                    {
                        value = goldReward;
                    }
                }

                // A zero gold reward replaces the number. With trophy == -1 the whole slot is
                // hidden. Otherwise the full-gold sprite and the limit message show: string 761
                // when current gold is over the limit, 591 when it is not.
                if (goldReward == 0)
                {
                    //ゴールドがない場合、表示を変更
                    this._tutorialGoldRewardLimitCount.gameObject.SetActive(false);

                    if (trophy == -1)
                    {
                        this._tutorialGoldRewardSprite.gameObject.SetActive(false);
                    }
                    else
                    {
                        this._tutorialGoldRewardSprite.spriteName = GOLD_FULL_IMAGE_NAME;

                        this._tutorialGoldRewardSprite.gameObject.SetActive(true);

                        this._tutorialGoldRewardLabel.gameObject.SetActive(false);

                        this._tutorialGoldRewardLimitCount.gameObject.SetActive(false);

                        this._tutorialGoldLimitMessage.gameObject.SetActive(true);

                        if (FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Gold, StorageUser.instance.GetUserWealthQuantity(WealthType.Gold)))
                        {

                            this._tutorialGoldLimitMessage.text = TableUIString.GetUIString(761);
                        }
                        else
                        {
                            this._tutorialGoldLimitMessage.text = TableUIString.GetUIString(591);
                        }

                    }

                }
                else
                {
                    // Any non-zero gold reward keeps the quantity and counter visible and hides
                    // the limit message.
                    this._tutorialGoldRewardSprite.gameObject.SetActive(true);

                    this._tutorialGoldRewardLabel.gameObject.SetActive(true);

                    this._tutorialGoldRewardLimitCount.gameObject.SetActive(true);

                    this._tutorialGoldLimitMessage.gameObject.SetActive(false);
                }

                //タイルの演出
                value = 0;

                //値が同じだったら演出の必要すらないので条件式を入れる
                while (true)
                {
                    // Steps by 2 and clamps to tileReward, so tileReward = 5 shows 0, 2, 4, 5. A
                    // negative tileReward ends at once with 0 displayed.
                    this._tutorialTileRewardLabel.text = value.ToString();
                    if (value >= tileReward)
                    {
                        break;
                    }
                    yield return WAIT_DIRECTION_SECONDS;

                    value += 2;
                    if (value > tileReward)
                    {
                        value = tileReward;
                    }
                }

                // A negative tile reward swaps in the full-tile sprite. trophy == -1 hides the
                // slot; otherwise the quantity gives way to the limit message, whose text is not
                // changed here.
                if (tileReward < 0)
                {
                    this._tutorialTileRewardSprite.spriteName = TILE_FULL_IMAGE_NAME;

                    if (trophy == -1)
                    {
                        this._tutorialTileRewardSprite.gameObject.SetActive(false);
                    }
                    else
                    {
                        this._tutorialTileRewardSprite.gameObject.SetActive(true);

                        this._tutorialTileRewardLabel.gameObject.SetActive(false);

                        this._tutorialTileLimitMessage.gameObject.SetActive(true);
                    }


                }
                else
                {
                    this._tutorialTileRewardSprite.gameObject.SetActive(true);

                    this._tutorialTileRewardLabel.gameObject.SetActive(true);

                    this._tutorialTileLimitMessage.gameObject.SetActive(false);
                }


                // The tutorial win ends here and the OK button appears.
                OnFinishResult();
            }
            else
            {
                // Normal result path for every mode not handled above, including a tutorial loss
                // or draw.
                _parts[(int)Parts.kWinDirection].SetActive(false);
                _parts[(int)Parts.kLoseDirection].SetActive(false);
                _parts[(int)Parts.kDrawDirection].SetActive(false);

                panelAlpha.enabled = true;

                yield return YieldUtil.GetWaitForSeconds(0.4f);
                panelAlpha.Play(false);

                this._winLabel.gameObject.SetActive(isWin);
                this._loseLabel.gameObject.SetActive(userResultType == GameResult.Lose);
                this._drawLabel.gameObject.SetActive(userResultType == GameResult.Draw);

                //キングダムは勝ち演出がないので、特殊で直接勝ち演出のコンポーネントを非表示にしておいて文字を作る
                if (battleMode == QUADABEX.BattleModeType.KingdomBattle
                    || battleMode == QUADABEX.BattleModeType.KingdomTeamBattle)
                {
                    // Kingdom modes reveal the OK button at once and show the trophy gain only as
                    // text, skipping the trophy, gold and tile count-ups. With trophy = 15 the
                    // label reads "+15".
                    OnFinishResult();

                    this._trophyKingdomLabel.gameObject.SetActive(true);

                    this._trophyKingdomLabel.text = "+" + trophy.ToString();
                }
                else
                {
                    if (isWin)
                    {

                        // Win: only the win reward group is shown, with its booster, gold and tile
                        // slots.
                        this._winGoldRewardLimitCount.gameObject.SetActive(true);

                        _parts[(int)Parts.kWinReward].SetActive(true);
                        _parts[(int)Parts.kLoseDrawReward].SetActive(false);
                        _parts[(int)Parts.kTutorialReward].SetActive(false);

                        this._winBoosterPackUIComponent.gameObject.SetActive(true);

                        this._winGoldRewardSprite.gameObject.SetActive(true);

                        this._winTileRewardSprite.gameObject.SetActive(true);

                        var limitData = StorageUser.instance.GetShopItemLimitData(PJConst.DAILY_GOLD_REWARD_DATA);
                        var goldRewardCount = limitData != null ? limitData.count + 1 : 1;

                        this._winGoldRewardLimitCount.text = goldRewardCount + " / " + TableShopItem.GetAbleToGainCount(PJConst.DAILY_GOLD_REWARD_DATA);

                        //パック周りの情報を変更する
                        var packImagePath = string.Empty;

                        var packNameLabelText = string.Empty;

                        if (shopItemNo <= 0)
                        {
                            packImagePath = PACK_FULL_IMAGE_NAME;
                            packNameLabelText = TableUIString.GetUIString(590);
                        }
                        else
                        {
                            var table = TableShopItem.GetData(shopItemNo);
                            packImagePath = table.imageRoute + table.imageName;
                            packNameLabelText = table.name;
                        }

                        this._winBoosterPackUIComponent.SetPackImagePath(packImagePath, shopItemNo > 0);
                        this._winBoosterName.text = packNameLabelText;
                    }
                    else if (userResultType == GameResult.Lose)
                    {
                        // Loss: only the lose/draw group is shown, holding just the tile slot.
                        _parts[(int)Parts.kWinReward].SetActive(false);
                        _parts[(int)Parts.kLoseDrawReward].SetActive(true);
                        _parts[(int)Parts.kTutorialReward].SetActive(false);

                        this._loseDrawTileRewardSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        // Draw uses the same lose/draw group as a loss.
                        _parts[(int)Parts.kWinReward].SetActive(false);
                        _parts[(int)Parts.kLoseDrawReward].SetActive(true);
                        _parts[(int)Parts.kTutorialReward].SetActive(false);

                        this._loseDrawTileRewardSprite.gameObject.SetActive(true);

                        this._trophyUIComponent.gameObject.SetActive(false);
                    }

                    var value = 0;

                    this._trophyUIComponent.SetData(StorageUser.instance.userData.ladderPoint, string.Empty); //最初にゲーム前の値を設定し変化をさせる

                    _trophyUIComponent.gameObject.SetActive(true);

                    // Counts the magnitude of trophy up by 2, with the sign as a prefix. trophy =
                    // -5 shows -0, -2, -4, -5; trophy = 0 shows "0" once and stops.
                    while (true)
                    {

                        if (trophy > 0)
                        {
                            this._trophyUIComponent.scoreLabel.text = "+" + value.ToString();
                        }
                        else if (trophy < 0)
                        {
                            this._trophyUIComponent.scoreLabel.text = "-" + value.ToString();
                        }
                        else
                        {
                            this._trophyUIComponent.scoreLabel.text = "0";
                        }

                        if (value >= Mathf.Abs(trophy))
                        {
                            break;
                        }

                        yield return WAIT_DIRECTION_SECONDS;
                        value += 2;
                        if (value > Mathf.Abs(trophy))
                        {
                            value = Mathf.Abs(trophy);
                        }
                    }

                    //ゴールドの演出
                    value = 0;

                    //值が同じだったら演出の必要すらないので条件式を入れる
                    while (true)
                    {
                        // Same step-by-1 count as the tutorial gold, always written to the win
                        // gold label.
                        this._winGoldRewardLabel.text = value.ToString();
                        if (value >= goldReward)
                        {
                            break;
                        }
                        yield return WAIT_DIRECTION_SECONDS;

                        value++;
                        if (value > goldReward)
                        {
                            value = goldReward;
                        }
                    }

                    // On a win, a zero gold reward swaps in the full-gold sprite and the limit
                    // message (761 when current gold is over the limit, 591 otherwise). A loss or
                    // draw changes nothing here.
                    if (goldReward == 0)
                    {
                        //ゴールドがない場合、表示を変更
                        if (isWin)
                        {
                            this._winGoldRewardSprite.spriteName = GOLD_FULL_IMAGE_NAME;

                            this._winGoldRewardSprite.gameObject.SetActive(true);
                            this._winGoldRewardLimitCount.gameObject.SetActive(false);
                            this._winGoldRewardLabel.gameObject.SetActive(false);
                            this._winGoldLimitMessge.gameObject.SetActive(true);

                            if (FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Gold, StorageUser.instance.GetUserWealthQuantity(WealthType.Gold)))
                            {

                                this._winGoldLimitMessge.text = TableUIString.GetUIString(761);
                            }
                            else
                            {
                                this._winGoldLimitMessge.text = TableUIString.GetUIString(591);
                            }
                        }
                    }
                    else
                    {
                        // Non-zero gold shows the quantity and the counter and hides the limit
                        // message.
                        this._winGoldRewardSprite.gameObject.SetActive(true);
                        this._winGoldRewardLimitCount.gameObject.SetActive(true);
                        this._winGoldRewardLabel.gameObject.SetActive(true);
                        this._winGoldLimitMessge.gameObject.SetActive(false);
                    }


                    //タイルの演出
                    value = 0;

                    //勝ちと負けのオブジェクトを変数で参照し、分けていたのをやめる
                    UISprite directingSprite = null;
                    UILabel directingLabel = null;
                    UILabel limitMessage = null;

                    // Picks the win or lose/draw tile widgets so that one count-up loop serves
                    // both outcomes.
                    if (isWin)
                    {
                        directingSprite = this._winTileRewardSprite;
                        directingLabel = this._winTileRewardLabel;
                        limitMessage = this._winTileLimitMessage;
                    }
                    else
                    {
                        directingSprite = this._loseDrawTileRewardSprite;
                        directingLabel = this._loseDrawTileReward;
                        limitMessage = this._loseDrawTileLimitMessage;
                    }

                    //値が同じだったら演出の必要すらないので条件式を入れる
                    while (true)
                    {
                        // Same clamped step-by-2 count as the tutorial tile loop.
                        directingLabel.text = value.ToString();
                        if (value >= tileReward)
                        {
                            break;
                        }
                        yield return WAIT_DIRECTION_SECONDS;

                        value += 2;
                        if (value > tileReward)
                        {
                            value = tileReward;
                        }
                    }

                    // A negative tile reward hides the count and shows the limit message instead.
                    // The label text is still set to UI string 87 while hidden.
                    if (tileReward < 0)
                    {
                        directingSprite.spriteName = TILE_FULL_IMAGE_NAME;

                        directingLabel.text = TableUIString.GetUIString(87);

                        directingLabel.gameObject.SetActive(false);

                        limitMessage.gameObject.SetActive(true);
                    }
                    else
                    {
                        directingLabel.gameObject.SetActive(true);

                        limitMessage.gameObject.SetActive(false);
                    }

                    //プランダーの分岐（負けた方に投げる
                    if (userResultType != GameResult.Draw)
                    {
                        // Plunder modes pass the loser's deck to the plunder selection view: the
                        // enemy deck on a win, the player's own deck on a loss. OnFinishResult
                        // goes along as its callback rather than being called here. The cast
                        // expects the battle manager to be a MultiBattleManager in these modes.
                        switch (battleMode)
                        {
                            case QUADABEX.BattleModeType.PlunderNormal:
                            case QUADABEX.BattleModeType.PlunderHard:
                            case QUADABEX.BattleModeType.PlunderHell:
                            case QUADABEX.BattleModeType.Plunder:
                                {
                                    List<CardData> plunderTargetCardList = null;
                                    if (isWin)
                                    {
                                        plunderTargetCardList = enemies.inGameUserData.inGameDeckData.cardListInDeck;
                                    }
                                    else
                                    {
                                        plunderTargetCardList = allies.inGameUserData.inGameDeckData.cardListInDeck;
                                    }

                                    ((MultiBattleManager)MonoSingleton<BattleController>.instance.battleManager).OpenPlunderSelectView(endCheckTime, battleMode, isWin, plunderTargetCardList, OnFinishResult);
                                    break;
                                }

                            // Other modes here, and draws below, show the OK button directly.
                            default:
                                OnFinishResult();
                                break;
                        }
                    }
                    else
                    {
                        OnFinishResult();
                    }
                }
            }
        }

        /// <summary>
        /// Reveals the OK button; it is called at the end of a branch or passed on as a callback.
        /// </summary>
        private void OnFinishResult()
        {
            this._okBtn.gameObject.SetActive(true);
        }

        public void CloseView()
        {
        }
        public void SetScoreInfo(ulong winnersUserNo)
        {
        }

        /// <summary>
        /// Disconnects from the PvP server, clears in-game data and loads the lobby scene, in that
        /// order. Reached from the OK button or from tutorial table 300.
        /// </summary>
        private void HomeClick()
        {
            NetSingleton<PVPNetHandler_Clone>.instance.DisconnectServer();

            FENNODEXUtil.ResetInGameData();

            SceneChanger.ChangeScene(SceneList.Lobby);
        }
    }
}
