/*
 * A debug panel that lets a tester summon units for two sides and change game speed. On Awake it
 * finds its children by index, binds buttons to handlers, and builds one TestSummonPack for the
 * left side (user 0) and one for the right side (user 1). Each pack reads a card table number and
 * level from its inputs and checks them against the card tables. It warms up pooled unit objects,
 * shows derived stats on labels and a card prefab, and on a summon button pushes spawn data to the
 * battle manager. All packs share one static unit counter, and each pack must be initialized
 * before it can refresh or summon.
 */
using System.Collections.Generic;
using JsonFx.Json;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class TestInGameUI : MonoBehaviour
    {
        /// <summary>
        /// Values are positions in the list returned by TREE.GetChildList for this object, running
        /// from TestRun = 1 to DestroyRightFieldUnitBtn = 11; index 0 is never read, and reordering
        /// the children in the hierarchy changes what each name binds to.
        /// </summary>
        private enum Parts
        {
            TestRun = 1,
            LeftSide,
            RightSide,
            DestroyGuardian,
            DestroyFieldUnit,
            GameSpeedHalfBtn,
            GameSpeedx1Btn,
            GameSpeedx2Btn,
            GameSpeedx4Btn,

            DestroyLeftFieldUnitBtn,
            DestroyRightFieldUnitBtn,
        }

        private UIButton _testRunButton;

        /// <summary>
        /// Both packs are built in Initialize; their user numbers (0 left, 1 right) are passed on
        /// to the battle manager when they summon.
        /// </summary>
        private TestSummonPack _leftUnitPack;
        private TestSummonPack _rightUnitPack;

        private UIButton _destroyGuardian;
        private UIButton _destroyFieldUnit;

        private UIButton _gameSpeedHalfBtn;
        private UIButton _gameSpeedx1Btn;
        private UIButton _gameSpeedx2Btn;
        private UIButton _gameSpeedx4Btn;

        private UIButton _destroyLeftFieldUnitBtn;
        private UIButton _destroyRightFieldUnitBtn;
        
        /// <summary>
        /// Binding happens in Awake, so every button is wired before the panel can receive a click.
        /// </summary>
        private void Awake()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            var objList = TREE.GetChildList<GameObject>(this.gameObject);
            _testRunButton = objList[(int)Parts.TestRun].GetComponent<UIButton>();
            EventDelegate.Add(_testRunButton.onClick, this.RunTestSummon);

            _destroyGuardian = objList[(int)Parts.DestroyGuardian].GetComponent<UIButton>();
            EventDelegate.Add(_destroyGuardian.onClick, this.DestroyGuardians);

            _destroyFieldUnit = objList[(int)Parts.DestroyFieldUnit].GetComponent<UIButton>();
            EventDelegate.Add(_destroyFieldUnit.onClick, this.DestroyFieldUnit);

            _gameSpeedHalfBtn = objList[(int)Parts.GameSpeedHalfBtn].GetComponent<UIButton>();
            EventDelegate.Add(_gameSpeedHalfBtn.onClick, this.GameSpeedHalf);

            _gameSpeedx1Btn = objList[(int)Parts.GameSpeedx1Btn].GetComponent<UIButton>();
            EventDelegate.Add(_gameSpeedx1Btn.onClick, this.GameSpeedx1);

            _gameSpeedx2Btn = objList[(int)Parts.GameSpeedx2Btn].GetComponent<UIButton>();
            EventDelegate.Add(_gameSpeedx2Btn.onClick, this.GameSpeedx2);

            _gameSpeedx4Btn = objList[(int)Parts.GameSpeedx4Btn].GetComponent<UIButton>();
            EventDelegate.Add(_gameSpeedx4Btn.onClick, this.GameSpeedx4);

            _destroyLeftFieldUnitBtn = objList[(int)Parts.DestroyLeftFieldUnitBtn].GetComponent<UIButton>();
            EventDelegate.Add(_destroyLeftFieldUnitBtn.onClick, this.DestroyLeftFieldUnit);

            _destroyRightFieldUnitBtn = objList[(int)Parts.DestroyRightFieldUnitBtn].GetComponent<UIButton>();
            EventDelegate.Add(_destroyRightFieldUnitBtn.onClick, this.DestroyRightFieldUnit);

            // Each pack's Initialize immediately calls SummitTable, so the table and level inputs
            // under LeftSide and RightSide must already hold valid integers when Awake runs.
            _leftUnitPack = new TestSummonPack();
            _rightUnitPack = new TestSummonPack();

            _leftUnitPack.Initialize(0, objList[(int)Parts.LeftSide]);
            _rightUnitPack.Initialize(1, objList[(int)Parts.RightSide]);
        }

        /// <summary>
        /// Summons on the middle lane for the left pack first, then the right. Each call refreshes
        /// its own pack's table data before pushing the spawn.
        /// </summary>
        private void RunTestSummon()
        {
            _leftUnitPack.MiddleSummon();
            _rightUnitPack.MiddleSummon();
        }

        public void DestroyGuardians()
        {
        }

        public void DestroyFieldUnit()
        {
        }

        public void DestroyLeftFieldUnit()
        {
        }

        public void DestroyRightFieldUnit()
        {
        }

        /// <summary>
        /// Time.timeScale is global, so these four buttons change the speed of all scaled time in
        /// the game, not just the battle: 0.5 halves it and 4 quadruples it.
        /// </summary>
        private void GameSpeedHalf()
        {
            Time.timeScale = 0.5f;
        }

        private void GameSpeedx1()
        {
            Time.timeScale = 1f;
        }

        private void GameSpeedx2()
        {
            Time.timeScale = 2f;
        }

        private void GameSpeedx4()
        {
            Time.timeScale = 4f;
        }

        /// <summary>
        /// A plain class, not a component, that owns one side's subtree of inputs, stat labels,
        /// summon buttons and a spawned card prefab.
        /// </summary>
        public class TestSummonPack
        {
            /// <summary>
            /// Shared by every pack. SummitTable pre-increments it, so the first card gets number
            /// 1, and RunSummon sends whatever value the latest refresh left.
            /// </summary>
            private static ulong _unitNo = 0;

            /// <summary>
            /// Indices into the pack's child list: Level is 2 and CardParent jumps to 4, so index 3
            /// is skipped. The stat labels follow from 5 to 10 and the lane buttons from 11 to 13.
            /// </summary>
            public enum Parts
            {
                TableNo = 1,
                Level,
                CardParent = 4,
                ATK,
                HP,
                SPD,
                ATKSPD,
                ATK_S,
                RANGE,

                TopSummonButton,
                MiddleSummonButton,
                BottomSummonButton,
            }

            private ulong _userNo;
            /// <summary>
            /// Stops Initialize from binding handlers twice and makes SummitTable refuse to run
            /// before its labels and card exist.
            /// </summary>
            private bool _isInitialize = false;

            private UILabel _tableNo;
            private UILabel _level;
            private UIButton _topSummonBtn;
            private UIButton _middleSummonBtn;
            private UIButton _bottomSummonBtn;

            private InGameCard _card;

            public UILabel _attack;
            public UILabel _hp;
            public UILabel _speed;
            public UILabel _attackSpeed;
            public UILabel _attackPerSecond;
            public UILabel _range;

            public TestSummonPack()
            {
            }

            public void Initialize(ulong userNo, GameObject parentObj)
            {
                if (_isInitialize) return;

                this._userNo = userNo;

                var objList = TREE.GetChildList<GameObject>(parentObj);
                _tableNo = objList[(int)Parts.TableNo].GetComponent<UILabel>();
                // Both the table number and the level inputs call SummitTable on submit. Each
                // UIInput sits on the same object as the label whose text is parsed.
                EventDelegate.Add(_tableNo.GetComponent<UIInput>().onSubmit, this.SummitTable);

                _level = objList[(int)Parts.Level].GetComponent<UILabel>();
                EventDelegate.Add(_level.GetComponent<UIInput>().onSubmit, this.SummitTable);

                _topSummonBtn = objList[(int)Parts.TopSummonButton].GetComponent<UIButton>();
                EventDelegate.Add(_topSummonBtn.onClick, this.TopSummon);

                _middleSummonBtn = objList[(int)Parts.MiddleSummonButton].GetComponent<UIButton>();
                EventDelegate.Add(_middleSummonBtn.onClick, this.MiddleSummon);

                _bottomSummonBtn = objList[(int)Parts.BottomSummonButton].GetComponent<UIButton>();
                EventDelegate.Add(_bottomSummonBtn.onClick, this.BottomSummon);
                
                _attack = objList[(int)Parts.ATK].GetComponent<UILabel>();
                _hp = objList[(int)Parts.HP].GetComponent<UILabel>();
                _speed = objList[(int)Parts.SPD].GetComponent<UILabel>();
                _attackSpeed = objList[(int)Parts.ATKSPD].GetComponent<UILabel>();
                _attackPerSecond = objList[(int)Parts.ATK_S].GetComponent<UILabel>();
                _range = objList[(int)Parts.RANGE].GetComponent<UILabel>();

                var parent = objList[(int)Parts.CardParent];
                // The summon card prefab is created under the CardParent child. Its InGameCard is
                // what SummitTable fills and SelectCard reads.
                _card = ResourceLoader.CreatePrefab("UIUnitCard/SummonCard", parent.transform).GetComponent<InGameCard>();
                
                // The flag must be set before the SummitTable call below, or that call would hit
                // the not-initialized guard and leave the display empty.
                _isInitialize = true;

                this.SummitTable();
            }

            private void SelectCard()
            {
                // Clicking the card makes this pack's card data the battle manager's current
                // selection.
                BattleController.instance.battleManager.selectedCardData = _card.cardData;
            }

            /// <summary>
            /// Checks the inputs, warms up the object pool, then fills the card and stat labels. It
            /// returns no result, so callers cannot tell whether it succeeded.
            /// </summary>
            private void SummitTable()
            {
                if (_isInitialize == false)
                {
                    UnityEngine.Debug.LogError("Not Initialize TestSummonPack");
                    return;
                }

                // int.Parse throws on text that is not an integer, and nothing here catches it, so
                // the handler stops at this point.
                int tableNo = int.Parse(_tableNo.text);
                int level = int.Parse(_level.text);

                // The table number is checked before the level. A failure shows a toast, logs an
                // error and leaves the previous card and labels as they were.
                if (!TableCard.GetSheet().ContainsKey(tableNo))
                {
                    ToastMessage.instance.SetMessage("Invalid Table No.", 0.5f);
                    UnityEngine.Debug.LogError("Invalid Table No");
                    return;
                }

                if (level <= 0)
                {
                    ToastMessage.instance.SetMessage("Invalid Level", 0.5f);
                    UnityEngine.Debug.LogError("Invalid Level");
                    return;
                }

                TableCardData tableCardData = TableCard.GetData(tableNo);
                TableUnitData tableUnitData;
                TableCardData tableCardData2 = null;
                TableUnitData tableUnitData2;

                List<GameObject> objectPoolList = new List<GameObject>();

                string path = string.Empty;
                // For each unit linked from the card, two pooled objects are taken, activated and
                // registered with StorageUnit. The minion card named by minionNo gets the same
                // treatment. Example: two units whose minion card links one unit each takes 2×2 +
                // 2×1×2 = 8 objects.
                for (int i = 0; i < tableCardData.unitLinkList.Count; i++)
                {
                    tableUnitData = TableUnit.GetData(tableCardData.unitLinkList[i]);

                    path = "ingameunit/" + tableUnitData.resourceName;
                    for (int j = 0; j < 2; j++)
                    {
                        var obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(
                            tableUnitData.resourceName, path);
                        // A null from the pool ends the whole refresh here, before the
                        // deactivation loop and label updates, so objects already taken stay
                        // active.
                        if (obj == null)
                            return;
                        
                        obj.SetActive(true);
                        objectPoolList.Add(obj);

                        GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardData.unitSummonType, tableUnitData.no, obj);
                    }

                    // The minion lookup can yield null, which skips the minion pass for this unit.
                    tableCardData2 = TableCard.GetData(tableUnitData.minionNo);
                    if (tableCardData2 != null)
                    {
                        for (int j = 0; j < tableCardData2.unitLinkList.Count; j++)
                        {
                            tableUnitData2 = TableUnit.GetData(tableCardData2.unitLinkList[j]);

                            path = "ingameunit/" + tableUnitData2.resourceName;
                            for (int k = 0; k < 2; k++)
                            {
                                var obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(
                                        tableUnitData2.resourceName, path);
                                if (obj == null)
                                    return;

                                obj.SetActive(true);
                                objectPoolList.Add(obj);
                                GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardData2.unitSummonType, tableUnitData2.no, obj);
                            }

                        }
                    }
                }

                // Every object taken during this refresh is deactivated only after all have been
                // registered.
                for (int i = 0; i < objectPoolList.Count; i++)
                {
                    objectPoolList[i].SetActive(false);
                }

                // Move speed, attack speed and range come from the base unit, while attack and HP
                // come from the stat row picked by level. The level is 1-based: level 1 reads
                // index 0. Only levels of 0 or below are rejected above.
                TableCardInfoControlData tableCardInfoControlData = TableCardInfoControl.GetData(tableCardData.unitInfo);
                TableUnitData tableUnitData3 = TableUnit.GetData(tableCardInfoControlData.baseDataUnit);
                TableUnitStatControlData tableUnitStatControlData = TableUnitStatControl.GetData(tableCardInfoControlData.baseStat);
                TableUnitStatData tableUnitStatData = TableUnitStat.GetData(tableUnitStatControlData.statTableLinkList[level - 1]);

                // Each refresh gives the card a new number from the shared counter.
                _card.SetDataForTableNo(++_unitNo, tableNo, level);
                _attack.text = tableUnitStatData.attack.ToString();
                _hp.text = tableUnitStatData.baseHp.ToString();
                _speed.text = tableUnitData3.moveSpeed.ToString("0.#");
                _attackSpeed.text = tableUnitData3.attackSpeed.ToString("0.#");
                // Example: attack 100 with attackSpeed 2 shows "50". The "0.#" format keeps at
                // most one decimal, so 1.5 shows "1.5".
                float atkSpeed = tableUnitStatData.attack / tableUnitData3.attackSpeed;
                _attackPerSecond.text = atkSpeed.ToString("0.#");
                _range.text = tableUnitData3.attackReach.ToString("0.#");

                // The box collider is re-enabled and old handlers are cleared, so repeated
                // refreshes leave exactly one SelectCard handler on the card.
                var card = _card.gameObject.GetComponent<UIButton>();
                card.GetComponent<BoxCollider>().enabled = true;
                card.onClick.Clear();
                EventDelegate.Add(card.onClick, this.SelectCard);
            }
            
            public void TopSummon()
            {
                this.RunSummon(LineType.Top);
            }

            public void MiddleSummon()
            {
                this.RunSummon(LineType.Middle);
            }

            public void BottomSummon()
            {
                this.RunSummon(LineType.Bottom);
            }

            /// <summary>
            /// Refreshes the card first, then parses and checks the inputs again, because
            /// SummitTable cannot report failure. On bad input this path returns without a message
            /// of its own.
            /// </summary>
            private void RunSummon(LineType summonLine)
            {
                SummitTable();

                int tableNo = int.Parse(_tableNo.text);
                int level = int.Parse(_level.text);

                if (!TableCard.GetSheet().ContainsKey(tableNo) || level <= 0)
                    return;

                long resultTick = QUADABEX.MonoSingleton<BattleController>.instance.battleManager.battleTimer.playTimeTicks + (long)10000000; //소환 시간

                var tableCardData = TableCard.GetData(tableNo);

                List<SummonUnit> summonUnitList = new List<SummonUnit>();
                for (int i = 0; i < tableCardData.unitLinkList.Count; i++)
                {
                    ulong unitSeq;
                    // The cast requires the battle manager to be a SingleBattleManager; any other
                    // type throws here. Each linked unit takes the next local sequence number, in
                    // post-increment order.
                    var battleManager = (SingleBattleManager)QUADABEX.MonoSingleton<BattleController>.instance.battleManager;
                    unitSeq = battleManager.localUnitSeqOnlySingle++;

                    summonUnitList.Add(new SummonUnit(unitSeq, tableCardData.unitLinkList[i], level, tableCardData.unitSummonType,
                        tableCardData.summonCoolTime, tableCardData.returnManaList[i], tableCardData.unitLinkStatList[i]));
                }

                string soundName = string.Empty;
                float unitDelayTime = 0;
                // Spell cards use the effect sound and delay; every other summon type uses the
                // unit sound and delay.
                switch (tableCardData.unitSummonType)
                {
                    default:
                        soundName = tableCardData.startUnitSound;
                        unitDelayTime = tableCardData.startUnitDelayTime;
                        break;
                    case QUADABEX.UnitSummonType.Spell:
                        soundName = tableCardData.startEffectSound;
                        unitDelayTime = tableCardData.startEffectDelayTime;
                        break;
                }

                // The spawn is tagged with this pack's user number and the shared unit number just
                // set by the refresh above. Its time is 10,000,000 ticks after the current play
                // time.
                QUADABEX.MonoSingleton<BattleController>.instance.battleManager.PushUnitSpawnData(_userNo, _unitNo, tableCardData.no, resultTick, 
                    summonUnitList, level, summonLine, 0, soundName, unitDelayTime);
            }
        };
    }
}
