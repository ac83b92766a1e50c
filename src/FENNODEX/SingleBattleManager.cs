//
//  SingleBattleManager.cs
//  FENNODEX
//

using System;
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// Single-player battle driver: builds both sides' user data, decks, placement units, tiles and
    /// timer from local tables, then advances the battle, AI, summons, mana and the end of the
    /// battle locally.
    /// </summary>
    public sealed class SingleBattleManager : BattleManagerBase
    {
        //-----------------------------------------------
        // field...
        //-----------------------------------------------               
        private BattleAIProcess _battleAIProcess = null;                    // AI
        /// <summary>
        /// Shared counter for unit sequence numbers, post-incremented by SetPlacementUnitList and
        /// RequestSummon so every unit created in one battle gets a distinct number starting at 1.
        /// </summary>
        private ulong _localUnitSeqOnlySingle = 1;                          // 유닛번호

        //-----------------------------------------------
        // constructor/destructor...
        //-----------------------------------------------
        public SingleBattleManager() : base() { }

        //------------------------------------------------------------
        // property..
        //------------------------------------------------------------
        public BattleAIProcess battleAIProcess { get { return _battleAIProcess; } }
        /// <summary>
        /// The setter lets outside code reset or move the sequence; any value it sets becomes the
        /// next number handed out.
        /// </summary>
        public ulong localUnitSeqOnlySingle { get { return _localUnitSeqOnlySingle; } set { _localUnitSeqOnlySingle = value; } }

        //------------------------------------------------------------
        // Function - public..
        //------------------------------------------------------------
        // battle data 를 설정한다.
        protected override void SetBattleData(List<int> dummyUnits = null)
        {
            // The state is set to PLAYING first, so UpdateBattle starts stepping as soon as setup
            // returns.
            _playState = PlayState.PLAYING;

            UserData myUserData = null;
            UserData aiUserData = null;

            Unit enemyUnit = null;
            Card cardData = null;
            TableCardData cardTableData = null;

            TeamDirection myLine = TeamDirection.TEAM_LEFT;
            TeamDirection enemiesLine = TeamDirection.TEAM_RIGHT;

            string nick = string.Empty;
            LadderTier myTier = LadderTier.NONE;
            LadderTier myMaxTier = LadderTier.NONE;
            int level = 1;            
            int ladderPoint = 0;            
            ulong myKingdomNo = 0;

            // deckCardList keeps the player's cards for the UserHand level calibration below, and
            // cachedDeck holds the protocol cards that become the player's in-game deck.
            List<CardData> deckCardList = new List<CardData>();
            List<Card> cachedDeck = new List<Card>();

            // With stored user data the deck comes from the player's current deck. Without it, a
            // "[TESTER]" profile is built from dummyUnits, all at level 1.
            if (GSingleton<StorageUser>.instance.userData != null)
            {
                nick = GSingleton<StorageUser>.instance.userData.nickName;
                myTier = GSingleton<StorageUser>.instance.userData.tier;
                level = GSingleton<StorageUser>.instance.userData.level;
                myMaxTier = GSingleton<StorageUser>.instance.userData.maxTier;
                ladderPoint = GSingleton<StorageUser>.instance.userData.ladderPoint;
                myKingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();

                // The order of cardUnitNoList sets the card order in the deck and the CardNo
                // values given below.
                OutGameDeckData outGameDeckData = GSingleton<StorageUser>.instance.userData.privateUserData.currentDeckData;

                CardData card = null;
                List<int> myUnitTableNos = new List<int>();
                List<int> myUnitLevels = new List<int>();

                List<CardData> transforCardList = new List<CardData>();

                for (int i = 0; i < outGameDeckData.cardUnitNoList.Count; i++)
                {
                    card = GSingleton<StorageUser>.instance.GetCardData(outGameDeckData.cardUnitNoList[i]);
                    deckCardList.Add(card);

                    myUnitTableNos.Add(card.tableNo);
                    myUnitLevels.Add(card.level);
                    // Cards with transformation data are collected again so their transformed form
                    // can be added as extra deck entries after the normal cards.
                    if (card.transformationData != null)
                    {
                        transforCardList.Add(card);
                    }
                }
                // cachedDeck 구성!!
                for (int i = 0; i < myUnitTableNos.Count; ++i)
                {
                    cardData = new Protocol.Card();
                    cardData.Qty = 1;
                    // Normal deck cards are numbered from 11, so eight cards get CardNo 11 to 18.
                    cardData.CardNo = (ulong)(i + 1 + 10);
                    cardData.TableNo = myUnitTableNos[i];
                    cardData.Level = myUnitLevels[i];
                    cardData.BaseTableNo = 0;
                    cachedDeck.Add(cardData);
                }

                for (int i = 0; i < transforCardList.Count; ++i)
                {
                    cardData = new Card();
                    cardData.Qty = 1;
                    // Transformed entries are numbered from 101 and carry the source card's
                    // tableNo as BaseTableNo. Two transformable cards give CardNo 101 and 102,
                    // sharing the level of their source cards.
                    cardData.CardNo = (ulong)(i + 1 + 100);
                    cardData.TableNo = transforCardList[i].transformationData.subTableNo;
                    cardData.Level = transforCardList[i].level;
                    cardData.BaseTableNo = transforCardList[i].tableNo;
                    cachedDeck.Add(cardData);
                }
            }
            else
            {
                nick = "[TESTER]";
                myTier = LadderTier.Prologue;
                level = 1;
                myMaxTier = LadderTier.Prologue;
                ladderPoint = 0;
                myKingdomNo = 0;

                List<int> myUnitTableNos = dummyUnits;
                // Eight levels are listed, so only up to eight dummy unit numbers can be indexed
                // here.
                List<int> myUnitLevels = new List<int>() { 1, 1, 1, 1, 1, 1, 1, 1 };

                CardData dummyCard = null;
                for (int i = 0; i < myUnitTableNos.Count; ++i)
                {
                    cardData = new Card();
                    cardData.Qty = 1;
                    cardData.CardNo = (ulong)(i + 1 + 10);
                    cardData.TableNo = myUnitTableNos[i];
                    cardData.Level = myUnitLevels[i];
                    cardData.BaseTableNo = 0;
                    cachedDeck.Add(cardData);
                    // A matching CardData is built for each dummy card so deckCardList is filled
                    // in this branch too and the UserHand calibration still has cards to read.
                    dummyCard = new CardData(cardData.CardNo, cardData.TableNo, cardData.Level, 1, 0);
                    deckCardList.Add(dummyCard);
                }
            }

            string myNick = nick;

            List<Protocol.Unit> myUnits = new List<Protocol.Unit>();
            // One placement unit is made per line from Top up to Count. The line value minus one
            // indexes the tier's placement list, so Top reads entry 0.
            for (LineType line = LineType.Top; line < LineType.Count; ++line)
            {
                enemyUnit = new Protocol.Unit();
                // Placement units are chosen by the player's tier. The AI side below reads the
                // same list, so both sides get the same placement unit types.
                cardTableData = TableCard.GetData(TableStage.GetPlacementUnitList((int)myTier)[(int)line - 1]);
                enemyUnit.TableNo = cardTableData.unitLinkList[0];
                enemyUnit.UnitLinkStat = cardTableData.unitLinkStatList[0];
                enemyUnit.Level = level;
                enemyUnit.SummonType = (int)cardTableData.unitSummonType;
                myUnits.Add(enemyUnit);
            }
            // The player is user number 0 and the AI is user number 1. The room and the AI process
            // depend on these values.
            myUserData = AllocateSingleBattleUserData(0, myNick, level, myTier, ladderPoint, myMaxTier, myUnits, cachedDeck, myLine);

            // A kingdom link is attached only when the player has a kingdom number. A copy of the
            // stored kingdom data is linked, not the stored instance.
            if (myKingdomNo > 0)
            {
                KingdomBaseData copiedKingdomBaseData = new KingdomBaseData(GSingleton<StorageUser>.instance.userData.kingdomBaseData);
                myUserData.SetKingdomBaseDataLink(ref copiedKingdomBaseData);
            }

            // When the tutorial AI table has a row for aiTableNo, a calibrated AI opponent with
            // its own AI process is built. Otherwise the opponent mirrors the player's units and
            // deck and has no AI process.
            TableTutorialAIData tutoAIData = TableTutorialAI.GetData(GSingleton<StorageBattle>.instance.aiTableNo);
            if (tutoAIData != null)
            {
                string aiNickName = tutoAIData.aiName;

                // In LadderAI battles the AI's table name is replaced by a random row from the AI
                // nickname table.
                if (GSingleton<StorageBattle>.instance.battleMode == BattleModeType.LadderAI)
                {
                    int nickCount = TableAINickName.GetTableCount();
                    TableAINickNameData nickNameData = null;
                    // The seed comes from the millisecond part of the current time, so it is one
                    // of 1000 values. Next(1, nickCount + 1) picks an index from 1 to nickCount
                    // inclusive.
                    System.Random random = new System.Random(System.DateTime.UtcNow.Millisecond);

                    // Rows that return null are redrawn until a non-null row is found.
                    while (nickNameData == null)
                    {
                        nickNameData = TableAINickName.GetData(random.Next(1, nickCount + 1));
                    }

                    aiNickName = nickNameData.aINickName;
                }

                List<Protocol.Unit> enemiesUnits = new List<Protocol.Unit>();
                List<Card> cardList = new List<Card>();

                int aiCastleLevel = 0;
                int aiGuardianLevel = 0;

                Dictionary<CardRarity, int> cardLevelByRarityDictionary = new Dictionary<CardRarity, int>();

                // The player's level picks the AI base-info row. Later the variable is reused to
                // hold the calibrated castle level passed to the AI user.
                int userLevelToRefer = level;

                TableAIBaseInfoData aiBaseInfoTableData = TableAIBaseInfo.GetData(userLevelToRefer);
                TableAICalibrationData calibrationTableData = TableAICalibration.GetData(tutoAIData.calibrationData);

                aiCastleLevel = aiBaseInfoTableData.aICastleLv;
                aiGuardianLevel = aiBaseInfoTableData.aIGuardianLv;
                // Entry i of aICardLvList becomes the base card level for rarity value i + 1, so
                // the list order must follow the rarity enum from value 1 up.
                for (int i = 0; i < aiBaseInfoTableData.aICardLvList.Count; ++i)
                {
                    cardLevelByRarityDictionary.Add((CardRarity)(i + 1), aiBaseInfoTableData.aICardLvList[i]);
                }

                // The calibration type changes the base levels before the offsets are applied.
                // UserHand follows the player's deck, Select zeroes everything, and any other type
                // keeps the base-info levels.
                switch (tutoAIData.lVCalibrationType)
                {
                    // UserHand groups the player's deck levels by rarity and replaces each base
                    // level with the floored average of that group. Rarities the deck lacks keep
                    // their base-info level.
                    case LVCalibrationType.UserHand:
                        {
                            Dictionary<CardRarity, List<int>> deckCardInfoLevelsByRarity = new Dictionary<CardRarity, List<int>>();

                            CardData cardData2 = null;
                            CardRarity rarity = CardRarity.NONE;

                            for (int i = 0; i < deckCardList.Count; ++i)
                            {
                                cardData2 = deckCardList[i];
                                rarity = cardData2.cardTableData.rarity;
                                if (!deckCardInfoLevelsByRarity.ContainsKey(rarity))
                                {
                                    deckCardInfoLevelsByRarity.Add(rarity, new List<int>());
                                }
                                deckCardInfoLevelsByRarity[rarity].Add(cardData2.level);
                            }

                            System.Collections.IDictionaryEnumerator ie = deckCardInfoLevelsByRarity.GetEnumerator();

                            List<int> rarityCardLevels = null;
                            int rarityCardLevelsSum = 0;

                            // The non-generic enumerator yields object keys and values, so both
                            // are cast back to CardRarity and List<int>.
                            while (ie.MoveNext())
                            {
                                rarity = (CardRarity)ie.Key;
                                rarityCardLevels = ie.Value as List<int>;
                                rarityCardLevelsSum = 0;

                                for (int i = 0; i < rarityCardLevels.Count; i++)
                                {
                                    rarityCardLevelsSum += rarityCardLevels[i];
                                }

                                if (cardLevelByRarityDictionary.ContainsKey(rarity))
                                {
                                    // Example: two Rare cards at levels 3 and 4 sum to 7, and 7 /
                                    // 2 = 3.5 floors to 3. A group is only created when a card is
                                    // added, so Count is never zero here.
                                    cardLevelByRarityDictionary[rarity] = Mathf.FloorToInt(((float)rarityCardLevelsSum / (float)rarityCardLevels.Count));
                                }
                            }
                        }
                        break;

                    // Select sets castle, guardian and every rarity level to 0, so after
                    // calibration each level equals its table offset, raised to at least 1.
                    case LVCalibrationType.Select:
                        {
                            aiCastleLevel = 0;
                            aiGuardianLevel = 0;
                            List<CardRarity> ramRarityList = new List<CardRarity>(cardLevelByRarityDictionary.Keys);
                            for (int i = 0; i < ramRarityList.Count; ++i)
                            {
                                cardLevelByRarityDictionary[ramRarityList[i]] = 0;
                            }
                        }
                        break;
                }

                // The same variables are passed as inputs and out results. The inputs are copied
                // into the parameters before the outs are written, so the calibrated levels
                // replace the old ones.
                ApplyCalibrationData(calibrationTableData, aiCastleLevel, aiGuardianLevel, out aiCastleLevel, out aiGuardianLevel, ref cardLevelByRarityDictionary);

                userLevelToRefer = aiCastleLevel;

                Debug.Log("[SingleBattleManager] SetBattleData, AI Level= " + userLevelToRefer + " , calibration type = " + tutoAIData.lVCalibrationType);

                // AI placement units use the same tier placement list as the player's. The Middle
                // line gets castle values and every other line gets guardian values.
                for (LineType line = LineType.Top; line < LineType.Count; ++line)
                {
                    enemyUnit = new Unit();
                    cardTableData = TableCard.GetData(TableStage.GetPlacementUnitList((int)myTier)[(int)line - 1]);
                    enemyUnit.TableNo = cardTableData.unitLinkList[0];
                    // A revise value of zero or less falls back to the card table's own link stat.
                    int calibrationUnitStatRevise = (line == LineType.Middle) ? tutoAIData.aICastleRevise : tutoAIData.aIGuardianRevise;
                    if (calibrationUnitStatRevise <= 0)
                    {
                        calibrationUnitStatRevise = cardTableData.unitLinkStatList[0];
                    }
                    enemyUnit.UnitLinkStat = calibrationUnitStatRevise;
                    enemyUnit.Level = (line == LineType.Middle) ? aiCastleLevel : aiGuardianLevel;
                    enemyUnit.SummonType = (int)cardTableData.unitSummonType;
                    enemiesUnits.Add(enemyUnit);
                }

                // The AI deck is the tutorial row's unit list, numbered from 11 like the player's
                // normal cards.
                List<int> placementTableUnitTableNos = tutoAIData.unitNoLinkList;
                for (int i = 0; i < placementTableUnitTableNos.Count; ++i)
                {
                    cardData = new Card();
                    cardData.Qty = 1;
                    cardData.CardNo = (ulong)(i + 1 + 10);
                    cardData.TableNo = placementTableUnitTableNos[i];
                    cardTableData = TableCard.GetData(placementTableUnitTableNos[i]);
                    // Each card's level is looked up by its rarity with the indexer, so every
                    // rarity in the AI list must be a key in the level dictionary.
                    cardData.Level = cardLevelByRarityDictionary[cardTableData.rarity];
                    cardData.BaseTableNo = 0;
                    cardList.Add(cardData);
                }

                // The AI's trophy window is the player's ladder points plus the permitted range,
                // held inside the table's min and max. Example: 1000 points, ranges -100 and +150,
                // table 950 to 1200 gives 950 to 1150.
                int aiMinPoint = Mathf.Max(tutoAIData.aITrophymin, ladderPoint + tutoAIData.aITrophyMinusPermissibleRange);
                int aiMaxPoint = Mathf.Min(tutoAIData.aITrophymax, ladderPoint + tutoAIData.aITrophyPlusPermissibleRange);

                // Unity's integer Random.Range leaves out its upper bound, so the + 1 lets
                // aiMaxPoint itself be chosen.
                int addTrophyPoint = UnityEngine.Random.Range(aiMinPoint, aiMaxPoint + 1);

                aiUserData = AllocateSingleBattleUserData(1, aiNickName, userLevelToRefer, myTier, addTrophyPoint,
                    myMaxTier, enemiesUnits, cardList, enemiesLine);
                // The AI process receives the AI user's number, the AI table number, the AI's
                // in-game deck and a reference to the tile list.
                _battleAIProcess = new BattleAIProcess(aiUserData.userNo, GSingleton<StorageBattle>.instance.aiTableNo, aiUserData.inGameUserData.inGameDeckData, ref _tileList);
            }
            else
            {
                // In this branch the opponent gets the player's own placement units and deck, and
                // _battleAIProcess stays null, so UpdateBattleData and DestroyUnit skip all AI
                // work.
                aiUserData = AllocateSingleBattleUserData(1, "[Tester2]", level, myTier, ladderPoint, myMaxTier, myUnits, cachedDeck, enemiesLine);
            }

            // The player is added first, so users[0] is the player and its tier is passed to the
            // room.
            List<UserData> users = new List<UserData>();
            users.Add(myUserData);
            users.Add(aiUserData);

            GSingleton<StorageBattle>.instance.SetTeamDirectionData(myLine);
            GSingleton<StorageBattle>.instance.SetRoomData(0, 1, users, users[0].tier);
            // The emoticon number is only set when stored user data exists, which leaves the
            // tester profile without one.
            if (GSingleton<StorageUser>.instance.userData != null)
            {
                GSingleton<StorageBattle>.instance.SetMyEmoticonTableNo(GSingleton<StorageUser>.instance.GetUsingEmoticonTableNo());
            }

            ///현재 타일 데이터 설정.            
            int lineCount = GSingleton<StageManager>.instance.lineCount;
            //타일 data
            for (int i = 0; i < lineCount; ++i)
            {
                // Each line's tile-init row gives the tile numbers owned by each team.
                // MakeTileState turns them into that line's tile ownership list, keyed by line
                // index plus one, so index 0 is Top.
                int tileInitTableNo = GSingleton<StageManager>.instance.curStageData.tileInitTableList[i];
                List<int> team1TileNoList = TableStageTileInit.GetTeam1TileNoList(tileInitTableNo);
                List<int> team2TileNoList = TableStageTileInit.GetTeam2TileNoList(tileInitTableNo);
                List<TeamDirection> tileState = MakeTileState(i, team1TileNoList, team2TileNoList);
                _tileList.Add((LineType)(i + 1), tileState);
            }

            //고정 타일 data
            for (int i = 0; i < lineCount; ++i)
            {
                // The fixed-tile lists are built from the same tile-init number through the
                // fixed-tile table and kept apart from the changeable tile state.
                int tileInitTableNo = GSingleton<StageManager>.instance.curStageData.tileInitTableList[i];
                List<int> team1TileNoList = TableStageFixedTIleInit.GetTeam1FixedTileNoList(tileInitTableNo);
                List<int> team2TileNoList = TableStageFixedTIleInit.GetTeam2FixedTileNoList(tileInitTableNo);
                List<TeamDirection> tileState = MakeTileState(i, team1TileNoList, team2TileNoList);
                _fixedTileList.Add((LineType)(i + 1), tileState);
            }

            // The create-tile callback reads both dictionaries, so it runs only after both loops
            // have filled every line.
            for (int i = 0; i < lineCount; ++i)
            {
                _createTileObjCallback((LineType)(i + 1), _tileList[(LineType)(i + 1)], _fixedTileList[(LineType)(i + 1)]);
            }


            ///현재 타이머 데이터 설정.
            int singleGameMaxTime = GSingleton<StorageBattle>.instance.aiTableNo;
            // aiTableNo is read here as singleGameMaxTime. With 0, the stage's battle time and
            // base mana are used. Otherwise the tutorial AI row's limit time and starting mana are
            // used.
            if (singleGameMaxTime == 0)
            {
                _battleTimer.SetTimerForSingle(GSingleton<StageManager>.instance.curStageData.inGameBattleTime);
                myUserData.inGameUserData.SetManaValue(GSingleton<StageManager>.instance.curStageData.baseMana);
            }
            else
            {
                int singleGameLimitTime = TableTutorialAI.GetLimitTime(singleGameMaxTime);
                _battleTimer.SetTimerForSingle(singleGameLimitTime);
                myUserData.inGameUserData.SetManaValue(TableTutorialAI.GetInitMana(singleGameMaxTime));
            }

            // The shuffle seed is a random integer from 0 to 99.
            ulong seed = (ulong)UnityEngine.Random.Range(0, 100);

            // Tutorial battles replace it with a fixed seed, so the shuffle gets the same seed in
            // every tutorial battle.
            if (GSingleton<StorageBattle>.instance.battleMode == BattleModeType.TutorialBattle)
            {
                seed = 84;
            }

            // Only the player's deck is shuffled here.
            myUserData.inGameUserData.inGameDeckData.ShuffleCard(seed);            
        }

        /// <summary>
        /// Applies a calibration row as additive offsets. Castle and guardian levels are clamped to
        /// 1 up to the user level limit, and each rarity's card level is clamped to 1 up to that
        /// rarity's card max level.
        /// </summary>
        private void ApplyCalibrationData(TableAICalibrationData aiCalibrationTableData, int baseCastleLevel, int baseGuardianLevel, out int castleLevel, out int guardianLevel, ref Dictionary<CardRarity, int> cardLevelByRarityDictionary)
        {
            //초기화..
            castleLevel = baseCastleLevel;
            guardianLevel = baseGuardianLevel;

            // With no calibration row, the out levels equal the inputs and the dictionary is left
            // unchanged.
            if (aiCalibrationTableData == null)
            {
                return;
            }

            int maxUserLevelLimit = TableInitTable.GetUserMaxLvLimit(1);

            // Example: base castle level 5 with offset -7 gives -2, which is raised to 1. With a
            // limit of 30, a result of 34 would be set to 30.
            castleLevel += aiCalibrationTableData.aICastleLv;
            if (castleLevel < 1)
            {
                castleLevel = 1;
            }

            if (castleLevel >= maxUserLevelLimit)
            {
                castleLevel = maxUserLevelLimit;
            }

            guardianLevel += aiCalibrationTableData.aIGuardianLv;
            if (guardianLevel < 1)
            {
                guardianLevel = 1;
            }

            if (guardianLevel >= maxUserLevelLimit)
            {
                guardianLevel = maxUserLevelLimit;
            }

            //카드별 레벨
            TableCustomDataManager.CardMaxLevelData cardMaxLevelData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardMaxLevelData>(TableCustomDataManager.TableCustomDataType.kCardMaxLevelData);
            List<CardRarity> ramRarityList = new List<CardRarity>(cardLevelByRarityDictionary.Keys);
            CardRarity curRarity = CardRarity.NONE;
            int revisedCardLevel = 0;
            int maxCardLevel = 0;
            // The keys are copied into a list first because the dictionary values are written
            // inside the loop.
            for (int i = 0; i < ramRarityList.Count; ++i)
            {
                curRarity = ramRarityList[i];
                revisedCardLevel = 0;

                // Rarities not named in the switch get offset 0 but are still clamped below.
                switch (curRarity)
                {
                    case CardRarity.Normal:
                        revisedCardLevel = aiCalibrationTableData.aINormalLv;
                        break;

                    case CardRarity.Rare:
                        revisedCardLevel = aiCalibrationTableData.aIRareLv;
                        break;

                    case CardRarity.Unique:
                        // Unique cards take their offset from the aIUltimate field.
                        revisedCardLevel = aiCalibrationTableData.aIUltimate;
                        break;

                    case CardRarity.Hero:
                        revisedCardLevel = aiCalibrationTableData.aIHeroLv;
                        break;

                    case CardRarity.Legend:
                        revisedCardLevel = aiCalibrationTableData.aILegendLv;
                        break;
                }

                // Example: Rare at base 4 with aIRareLv 2 gives 6, which is kept if the Rare max
                // level is at least 6.
                revisedCardLevel = cardLevelByRarityDictionary[curRarity] + revisedCardLevel;
                if (revisedCardLevel < 1)
                {
                    revisedCardLevel = 1;
                }

                maxCardLevel = cardMaxLevelData.GetCardMaxLevel(curRarity);
                if (revisedCardLevel >= maxCardLevel)
                {
                    revisedCardLevel = maxCardLevel;
                }

                cardLevelByRarityDictionary[curRarity] = revisedCardLevel;
            }
        }

        //설치유닛 셋팅
        public override void SetPlacementUnitList()
        {
            // The first ally and the first enemy get their placement units from the room's user
            // lists. Allies are numbered first, so with three units each the allies get sequence
            // numbers 1 to 3 and the enemies 4 to 6.
            UserData allyUserData = GSingleton<StorageBattle>.instance.GetAlliesUserList()[0];
            ulong curUnitSeqOnlySingle = 0;
            for (int i = 0; i < allyUserData.inGameUserData.placementUnitList.Count; i++)
            {
                curUnitSeqOnlySingle = _localUnitSeqOnlySingle++;
                // The Camp unit's sequence number is stored so the camp can be identified later by
                // that number.
                if (allyUserData.inGameUserData.placementUnitList[i].SummonType == (int)UnitSummonType.Camp)
                {
                    _alliesCampSeqNo = curUnitSeqOnlySingle;
                }
                // Placement list index i is placed on line i + 1, matching the Top-first order
                // used when the list was built.
                CreateCamp(
                    allyUserData,
                    (LineType)(i + 1),
                    new SummonUnit(
                        curUnitSeqOnlySingle,
                        allyUserData.inGameUserData.placementUnitList[i].TableNo,
                        allyUserData.inGameUserData.placementUnitList[i].Level,
                        (UnitSummonType)(allyUserData.inGameUserData.placementUnitList[i].SummonType)
                        , 0f, 0f,//cardTableNo로부터 셋. 해당 클래스 내부에서 처리.. 
                        allyUserData.inGameUserData.placementUnitList[i].UnitLinkStat
                        ),
                   allyUserData.inGameUserData.placementUnitList[i].Level
                    );
            }

            // Enemy units take the next numbers from the same counter, so they never repeat ally
            // numbers.
            UserData enemyUserData = GSingleton<StorageBattle>.instance.GetEnemiesList()[0];
            for (int i = 0; i < enemyUserData.inGameUserData.placementUnitList.Count; i++)
            {
                curUnitSeqOnlySingle = _localUnitSeqOnlySingle++;
                if (enemyUserData.inGameUserData.placementUnitList[i].SummonType == (int)UnitSummonType.Camp)
                {
                    _enemiesCampSeqNo = curUnitSeqOnlySingle;
                }
                CreateCamp(
                    enemyUserData,
                    (LineType)(i + 1),
                    new SummonUnit(
                        curUnitSeqOnlySingle,
                        enemyUserData.inGameUserData.placementUnitList[i].TableNo,
                        enemyUserData.inGameUserData.placementUnitList[i].Level,
                        (UnitSummonType)(enemyUserData.inGameUserData.placementUnitList[i].SummonType)
                        , 0f, 0f,//cardTableNo로부터 셋. 해당 클래스 내부에서 처리..
                        enemyUserData.inGameUserData.placementUnitList[i].UnitLinkStat
                        ),
                    enemyUserData.inGameUserData.placementUnitList[i].Level
                    );
            }
        }

        /// <summary>
        /// Builds a UserData with an empty third string field and links a new in-game record of
        /// type PLAYER, holding the given side, placement units and card list.
        /// </summary>
        private UserData AllocateSingleBattleUserData(ulong userNo, string nick, int level
            , LadderTier userTier, int ladderPoint, LadderTier maxTier, List<Unit> placementUnits, List<Card> cardList, TeamDirection direction)
        {
            UserData userData = new UserData(userNo, nick, string.Empty, level, (int)userTier, ladderPoint, (int)maxTier);

            InGameUserData inGameUserData = new InGameUserData(
                direction,
                UserType.PLAYER,
                placementUnits,
                cardList);

            userData.SetInGameUserDataLink(ref inGameUserData);
            return userData;
        }

        /// <summary>
        /// Summons the selected card locally. It returns false without changes when mana is short.
        /// Otherwise it queues the spawn and deducts the cost.
        /// </summary>
        public override bool RequestSummon(LineType lineType, int tileNo, IxviLio.ResponseDelegate summonCallback = null)
        {
            // The cost check uses the card table's summon cost against the player's current mana.
            // Exactly enough mana passes.
            int summonCost = TableCard.GetSummonCost(_selectedCardData.tableNo);
            if (GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.mana < summonCost)
            {
                return false;
            }

            // The spawn is scheduled one second (TicksPerSecond) after the current play time.
            long spawnTimeTicks = _battleTimer.playTimeTicks + TimeSpan.TicksPerSecond;//임의로

            //summon unit list를 만들어 보내야함!
            List<SummonUnit> summonUnits = new List<SummonUnit>();
            // One SummonUnit is made per linked unit of the card. Each takes its own sequence
            // number and its own entry of the return-mana and link-stat lists, so those lists must
            // be at least as long as unitLinkList.
            for (int i = 0; i < _selectedCardData.cardTableData.unitLinkList.Count; ++i)
            {
                ulong curUnitSeqOnlySingle = _localUnitSeqOnlySingle++;

                summonUnits.Add(
                    new SummonUnit(
                        curUnitSeqOnlySingle,
                        _selectedCardData.cardTableData.unitLinkList[i],
                        _selectedCardData.level,
                        _selectedCardData.cardTableData.unitSummonType,
                        _selectedCardData.cardTableData.summonCoolTime,
                        _selectedCardData.cardTableData.returnManaList[i],
                        _selectedCardData.cardTableData.unitLinkStatList[i])
                        );
            }

            string effectSoundName = string.Empty;
            float spwanDelayTime = 0f;
            // Spells use the effect sound and effect delay. Every other summon type falls to the
            // default and uses the unit sound and delay.
            switch (_selectedCardData.cardTableData.unitSummonType)
            {
                case UnitSummonType.Unit:
                case UnitSummonType.Guardian:
                default:
                    {
                        effectSoundName = _selectedCardData.cardTableData.startUnitSound;
                        spwanDelayTime = _selectedCardData.cardTableData.startUnitDelayTime;
                    }
                    break;

                case UnitSummonType.Spell:
                    {
                        effectSoundName = _selectedCardData.cardTableData.startEffectSound;
                        spwanDelayTime = _selectedCardData.cardTableData.startEffectDelayTime;
                    }
                    break;
            }

            // The spawn is pushed under the player's user number with the selected card's data and
            // the target line and tile, to be processed later by UpdateUnitSpawnData.
            PushUnitSpawnData(
                GSingleton<StorageBattle>.instance.myUserNo,
                _selectedCardData.cardNo,
                _selectedCardData.tableNo,
                spawnTimeTicks,
                summonUnits,
                _selectedCardData.level,
                lineType,
                0,
                effectSoundName,
                spwanDelayTime,
                tileNo);

            // Mana is deducted only after the spawn is queued.
            float tempMana = GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.mana - summonCost;
            GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.SetManaValue(tempMana);

            return true;
        }

        // do .. 
        public override void UpdateBattle()
        {
            // Runs only in SINGLE play mode while the state is PLAYING, so nothing advances after
            // a result is set.
            if (GSingleton<StorageBattle>.instance.playMode != PlayMode.SINGLE) { return; }
            if (_playState != PlayState.PLAYING) { return; }

            long deltaTicks = 0;
            // The timer returns the current play time and gives the elapsed ticks, which are added
            // to the backlog of unprocessed time.
            long curTimeTicks = _battleTimer.UpdateTimer(out deltaTicks);

            _addedDeltaTimeTicks += deltaTicks;

            /// 시간 계산 6.
            if (_battleTimer.leftTimeTicks <= 0)
            {
                // When time runs out, the side with more destroyed enemy placement lines wins.
                // Equal counts fall back to comparing stars, and equal stars stay a Draw.
                _playState = PlayState.GAME_RESULT;
                Debug.LogWarning("-------------------------------Time Out---");
                GameResult gameResult = GameResult.Draw;
                // Example: 2 enemy placements destroyed against 1 ally gives Win. With 1 each, 3
                // ally stars against 2 enemy stars also gives Win.
                int enemyPlacementDestroyedCount = GetPlacementDestroyedCount(GSingleton<StorageBattle>.instance.enemiesTeamDirection);
                int alliesPlacementDestroyedCount = GetPlacementDestroyedCount(GSingleton<StorageBattle>.instance.alliesTeamDirection);

                if (enemyPlacementDestroyedCount > alliesPlacementDestroyedCount) // 적군이 파괴된 라인이 많으면 승리
                    gameResult = GameResult.Win;
                else if (enemyPlacementDestroyedCount < alliesPlacementDestroyedCount)                // 적군이 파괴된 라인이 적으면 패배
                    gameResult = GameResult.Lose;

                if (gameResult == GameResult.Draw)                   // 파괴된 라인이 동일하면 타일 비교
                {
                    int alliesStarCount = GetStarCount(GSingleton<StorageBattle>.instance.alliesTeamDirection);
                    int enemiesStarCount = GetStarCount(GSingleton<StorageBattle>.instance.enemiesTeamDirection);

                    if (alliesStarCount > enemiesStarCount)
                        gameResult = GameResult.Win;
                    else if (alliesStarCount < enemiesStarCount)
                        gameResult = GameResult.Lose;
                }

                // The loser's field units are removed, with true for the player's side and false
                // for the enemy's. A Draw removes none.
                switch (gameResult)
                {
                    case GameResult.Win:
                        {
                            DestroyLoseFieldUnits(false);
                        }
                        break;
                    case GameResult.Lose:
                        {
                            DestroyLoseFieldUnits(true);
                        }
                        break;
                    default:
                        break;
                }

                // 게임 시간 종료.
                _playState = PlayState.GAME_RESULT;

                // BattleEnd clears all summon objects and reports the result, so it runs after the
                // loser's units are destroyed.
                BattleEnd(gameResult);

                GSingleton<StorageBattle>.instance.isEndDirection = true;
            }
            else
            {
                // Time is processed in fixed steps of _frameAsyncTicks. Steps run only while the
                // backlog is larger than one step, and the rest carries over to the next frame.
                if (_addedDeltaTimeTicks > _frameAsyncTicks)
                {
                    long currentTimeWithOutAsyncTicks = 0;
                    // Example: a backlog of 250 with steps of 100 runs two steps at curTime - 150
                    // and curTime - 50, leaving 50. A backlog of exactly 100 waits for the next
                    // frame.
                    while (_addedDeltaTimeTicks > _frameAsyncTicks)
                    {
                        _addedDeltaTimeTicks -= _frameAsyncTicks;
                        currentTimeWithOutAsyncTicks = curTimeTicks - _addedDeltaTimeTicks;

                        UpdateBattleData(_frameAsyncTicks, currentTimeWithOutAsyncTicks);
                        UpdateTileChangeCallbackList(currentTimeWithOutAsyncTicks);
                    }
                    // Queued units are created once per frame, after all steps for that frame.
                    InstantiateUnits();
                }
            }
        }

        /// <summary>
        /// Every tile change is accepted in single play.
        /// </summary>
        protected override bool IsTileChangeAble(LineType line, int tileNo, TeamDirection teamDirection)
        {
            return true;
        }

        /// <summary>
        /// The tile-change start callback runs at once. The change itself is queued one second
        /// later and applied when UpdateTileChangeCallbackList reaches that time.
        /// </summary>
        protected override void RequestTileChange(ulong userNo, LineType line, int tileNo, TeamDirection teamDirection, long currentTimeTicks)
        {
            _startChangeTileCallback(line, tileNo, teamDirection);

            // 네트워크 딜레이만큼 체크하지 않음 
            ChangeTilePack changeTilepack = new ChangeTilePack(
                0,
                userNo,
                line,
                tileNo,
                currentTimeTicks + TimeSpan.TicksPerSecond);

            _tileChangeCallbackList.Add(changeTilepack);
        }

        /// <summary>
        /// One fixed step: base update, then the AI's spawn choice, spawn processing, one-time AI
        /// setup, and mana regeneration for the player.
        /// </summary>
        protected override void UpdateBattleData(long deltaTimeTicks, long curTimeTicks, bool onlyData = false)
        {
            base.UpdateBattleData(deltaTimeTicks, curTimeTicks, onlyData);
            
            // Burning time begins when the seconds left fall below the stage's burning time. It
            // changes the AI's behaviour and the mana rate.
            bool isUnderOneMinLeft = (_battleTimer.leftTimeSecond < GSingleton<StageManager>.instance.curStageData.inGameBattleBurningTime);

            // A spawn the AI picks this step is pushed before UpdateUnitSpawnData runs.
            if (_battleAIProcess != null)
            {
                var aiStarted = _battleAIProcess.UpdateAIData(deltaTimeTicks, curTimeTicks, isUnderOneMinLeft);
                if (aiStarted != null)
                {
                    PushUnitSpawnData(aiStarted.Value);
                }
            }

            UpdateUnitSpawnData(deltaTimeTicks, curTimeTicks);

            // The AI's battle info is set on the first step where isAISetting is still false.
            if (_battleAIProcess != null)
            {
                if (_battleAIProcess.isAISetting == false)
                {
                    _battleAIProcess.SetInGameBattleInfoData();
                }
            }

            //mana ...
            float retMana = GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.mana;

            //18.08.13.burning time 수정
            if (isUnderOneMinLeft)
            {
                // Mana grows by elapsed ticks times the per-tick rate, with a separate rate during
                // burning time.
                retMana += deltaTimeTicks * _increaseManaUnderOneMinRatePerTick;
            }
            else
            {
                retMana += deltaTimeTicks * _increaseManaRatePerTick;
            }


            // Player mana is capped at 10.
            if (retMana > 10f)
            {
                retMana = 10f;
            }

            GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.SetManaValue(retMana);
        }

        /// <summary>
        /// Handles a destroyed unit. A camp ends the battle, a guardian opens that side's camp and
        /// marks its line destroyed, and consumed units return mana to the player.
        /// </summary>
        protected override void DestroyUnit(InGameObjDataBase objData, long playTimeTicks)
		{
			// isMy comes from IsAlly. The camp result below instead compares the owner with the
			// player's own user number.
			bool isMy = GSingleton<StorageBattle>.instance.IsAlly(objData.userNo);

			switch (objData.summonType)
			{
                // Losing a camp marks every placement on that side destroyed, clears that side's
                // field units and ends the battle. It is a Lose when the camp belonged to the
                // player and a Win otherwise.
                case QUADABEX.UnitSummonType.Camp:
                    {
                        if (isMy)
                        {
                            SetAllPlacementDestroyed(GSingleton<StorageBattle>.instance.alliesTeamDirection);
                            DestroyLoseFieldUnits(true);
                        }
                        else
                        {
                            SetAllPlacementDestroyed(GSingleton<StorageBattle>.instance.enemiesTeamDirection);
                            DestroyLoseFieldUnits(false);
                        }
                        _playState = PlayState.GAME_RESULT;
                        GameResult gameResult = (objData.userNo == GSingleton<StorageBattle>.instance.GetMyUserData().userNo) ? GameResult.Lose : GameResult.Win;
                        BattleEnd(gameResult);
                    }
                    break;

                // Losing a guardian sets the camp-attack flag for the side that owned it and marks
                // the guardian's line as consumed and destroyed for its team.
                case QUADABEX.UnitSummonType.Guardian:
                    {
                        if (isMy)
                            _isAlliesCampAttackPossible = true;
                        else
                            _isEnemiesCampAttackPossible = true;

                        _consumeCheckList[objData.teamDirection][objData.curLine] = true;

                        SetPlacementDestroyed(objData.teamDirection, objData.curLine);
                    }
                    break;

                default:
                    break;
			}

            // Units flagged as consumed count as RETURN_MANA destroys.
            DestroyType tempDestroyType = (objData.isConsume ? DestroyType.RETURN_MANA : DestroyType.NORMAL_DESTROY);
            bool isReturnMana = (tempDestroyType == DestroyType.RETURN_MANA);

            // Only the player's consumed units give back mana, and this addition is not capped at
            // 10.
            if (isReturnMana && isMy)
            {
                float retMana = GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.mana;
                retMana += objData.returnMana;
                GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.SetManaValue(retMana);

                Debug.Log("[SingleBattleManager] DestroyUnit, RETURN_MANA. objData.returnMana= " + objData.returnMana);
            }

            // The AI process is told about every destroyed unit, whether mana was returned, and
            // whether burning time has started.
            if (_battleAIProcess != null)
            {
                bool isUnderOneMinLeft = (_battleTimer.leftTimeSecond < GSingleton<StageManager>.instance.curStageData.inGameBattleBurningTime);
                _battleAIProcess.DestroyUnit(objData, isReturnMana, isUnderOneMinLeft);
            }
        }

        // 게임 종료 
        private void BattleEnd(GameResult gameResultType)
        {
            // All field summon objects are removed before the result is reported.
            MonoSingleton<FieldSummonObjManager>.instance.DestroyAllSummonObj();

            // LadderAI results go to the server with the player's star count and the AI's ladder
            // points. The result callback runs when the server response arrives, with the returned
            // ladder change and rewards.
            if (GSingleton<StorageBattle>.instance.battleMode == BattleModeType.LadderAI)
            {
                UserData aiUserData = GSingleton<StorageBattle>.instance.GetEnemiesList()[0];

                GSingleton<GameInfoNetManager>.instance.RequestLadderAIBattleResult(GSingleton<StorageBattle>.instance.aiBattleToken, GetStarCount(GSingleton<StorageBattle>.instance.alliesTeamDirection), gameResultType, aiUserData.ladderPoint,
                    (int gainPackTableNo, int gainTilePoint, int gainGold, int ladderPointDelta) =>
                    {
                        _normalGameResultCallBack(gameResultType, battleTimer.playTimeSecond, ladderPointDelta, gainPackTableNo, gainTilePoint, gainGold, GSingleton<StorageBattle>.instance.battleMode);
                    });
            }
            else
            {
                // Once the tutorial reaches the Section15 start row, the result callback runs at
                // once with ladder change -1 and no rewards, and nothing is sent.
                int medalSectionStartTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section15);
                if (MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo >= medalSectionStartTableNo)
                {
                    _normalGameResultCallBack(gameResultType, battleTimer.playTimeSecond, -1, 0, 0, 0, GSingleton<StorageBattle>.instance.battleMode);
                    return;
                }

                //혈맹 튜토리얼은 결과 데이터를 저장하지 않는다. UI정보와 관련 서버 정보만 전달.
                int medalTutoPairStartTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section4);
                // When the tutorial value check for the Section4 start row passes, the result is
                // only reported to the UI with ladder change -1 and pack 103, and no result is
                // saved.
                if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(medalTutoPairStartTableNo, 0))
                {
                    _normalGameResultCallBack(gameResultType, battleTimer.playTimeSecond, -1, 103, 0, 0, GSingleton<StorageBattle>.instance.battleMode);
                    return;
                }

                // In every other case the tutorial result and star count are sent to the server,
                // and the callback gets ladder change 0 with the returned rewards.
                GSingleton<GameInfoNetManager>.instance.RequestTutorialBattleResult(gameResultType, GetStarCount(GSingleton<StorageBattle>.instance.alliesTeamDirection), (int gainPackTableNo, int gainTilePoint, int gainGold) =>
                {
                    _normalGameResultCallBack(gameResultType, battleTimer.playTimeSecond, 0, gainPackTableNo, gainTilePoint, gainGold, GSingleton<StorageBattle>.instance.battleMode);
                });
			}
		}

        //--------------------------------------------------
        // emoticon.
        //--------------------------------------------------
        public void ReceiveEmoticon(ulong userNo, int emoticonTableNo, int emoticonIndex)
        {
            // The emoticon is forwarded only when a receive callback has been registered.
            // Otherwise it is dropped.
            if (_receiveEmoticonCallback != null)
            {
                _receiveEmoticonCallback(userNo, emoticonTableNo, emoticonIndex);
            }
        }
    }
}
