/*
 * Builds its slot and free-pack wrappers once from the child tree, then, while the page is open,
 * redraws every slot and button each second from StorageUser's data measured against the lobby
 * server clock. Taps read the same stored data again. A slot tap picks unlock, free open, paid
 * open or a candy toast. A free-pack tap opens the earliest pack only when StorageUser reports it
 * ready. Every server request is given SetUI as its reply callback, directly or through the
 * directing component, so the page redraws after each change. Both Awake and OpenPage call
 * Initialize, so the parts exist whichever runs first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The lobby page of the user's booster packs: the pack slots (children of the slot part,
    /// keyed by slot number) and the free, huge free and tile packs. A locked pack is unlocked to
    /// start its timer; a pack whose timer runs opens at once for candy (GetPackImmediatelyOpenCost
    /// of the minutes left); a pack whose time has come opens for nothing. What a pack gives is
    /// played by a ProductDirectingComponent. The ad slot shows while an ad may be offered for
    /// the ad pack; a watched ad asks for it. The timers are redrawn every second while the page
    /// is open.
    /// </summary>
    public class BoosterPackPage : MonoBehaviour
    {
        /// <summary>
        /// Folder of the failure sound, passed with a clip name to ResourceLoader and to the toast
        /// helper.
        /// </summary>
        private const string SOUND_PATH = "Sound/Se/";

        /// <summary>
        /// Keys of the page's children as TREE.GetChildList numbers them; Initialize indexes each
        /// key directly, so a missing child throws there.
        /// </summary>
        private enum Parts
        {
            /// <summary>
            /// Each child of this part becomes one slot, and its key becomes the slot number sent
            /// to StorageUser and to the server.
            /// </summary>
            kSlotParent = 1,
            kFreePack = 10,
            kFreeHugePack = 11,
            kTilePack = 12,
            kAdPack = 13,

            kCloseButton = 98,
            kCloseBackground = 99,
        }

        /// <summary>
        /// One regular pack slot: the pack (image and timer text), the lock, the ready mark, the
        /// candy cost of opening it now, and the mark of an empty slot.
        /// </summary>
        private class BoosterPackSlot
        {
            /// <summary>
            /// Keys of one slot's children; the constructor indexes all five, so each must exist.
            /// </summary>
            private enum SlotParts
            {
                kPackItem = 1,
                kLockObject = 2,
                kReadyObject = 3,
                kImmediatelyOpenCostLabel = 4,
                kEmptyObject = 5,
            }

            private GameObject _rootObject;
            private MinimalizePackItem _packItem;
            private GameObject _lockObject;
            private GameObject _readyObject;
            private UILabel _immediatelyOpenCostLabel;
            private GameObject _emptyObject;

            /// <summary>
            /// The child key from the slot part, used both to read the slot's BoosterData and in
            /// unlock and open requests.
            /// </summary>
            private int _slotNo;
            public int slotNo { get { return _slotNo; } }
            public Vector3 position { get { return _rootObject.transform.position; } }

            public BoosterPackSlot(int slotNo, GameObject rootObject, Action<BoosterPackSlot> clickAction)
            {
                _slotNo = slotNo;
                _rootObject = rootObject;

                Dictionary<int, GameObject> slotParts = TREE.GetChildList<GameObject>(_rootObject);
                _packItem = slotParts[(int)SlotParts.kPackItem].GetComponent<MinimalizePackItem>();
                _lockObject = slotParts[(int)SlotParts.kLockObject];
                _readyObject = slotParts[(int)SlotParts.kReadyObject];
                _immediatelyOpenCostLabel = slotParts[(int)SlotParts.kImmediatelyOpenCostLabel].GetComponent<UILabel>();
                _emptyObject = slotParts[(int)SlotParts.kEmptyObject];

                // The lambda captures this wrapper, so SlotClick receives the tapped slot and can
                // read its number and position.
                EventDelegate.Add(_rootObject.GetComponent<UIButton>().onClick, () => clickAction(this));
            }

            public void SetUI(BoosterData boosterData, TimeSpan remainingTime)
            {
                // An absent record or a table number of zero or less counts as empty; SlotClick
                // ignores taps by the same test.
                bool isEmpty = (boosterData == null || boosterData.tableNo <= 0);
                _emptyObject.SetActive(isEmpty);
                _lockObject.SetActive(!isEmpty && !boosterData.isUnlocked);

                // Running means unlocked with time left. For example, an open time 90 seconds
                // ahead gives 1.5 minutes, so the cost label shows and the ready mark hides; at
                // zero or below the ready mark shows instead. A locked pack shows neither mark,
                // whatever its time.
                bool isRunning = !isEmpty && boosterData.isUnlocked && remainingTime.TotalMilliseconds > 0;
                _readyObject.SetActive(!isEmpty && boosterData.isUnlocked && !isRunning);
                _immediatelyOpenCostLabel.gameObject.SetActive(isRunning);
                if (isRunning)
                {
                    // Recomputed on every redraw from the minutes left, so the cost follows the
                    // timer; SlotClick computes its own cost at tap time rather than reading this
                    // label.
                    _immediatelyOpenCostLabel.text = Util.GetPriceStringFromValue(FENNODEXUtil.GetPackImmediatelyOpenCost(remainingTime.TotalMinutes));
                }

                // An empty slot passes table number 0, and the timer text stays blank unless the
                // pack is running.
                _packItem.SetData(isEmpty ? 0 : boosterData.tableNo, GSingleton<StorageUser>.instance.userData.tier,
                                  isRunning ? FENNODEXUtil.GetDisplayTimeString(remainingTime) : string.Empty);
            }
        }

        /// <summary>
        /// A free, huge free or tile pack: its timer text and the ready mark.
        /// </summary>
        private class FreePackButton
        {
            /// <summary>
            /// Keys of the children under one free, huge free or tile pack button.
            /// </summary>
            private enum FreePackParts
            {
                kTimerLabel = 1,
                kReadyObject = 2,
            }

            private GameObject _rootObject;
            private UILabel _timerLabel;
            private GameObject _readyObject;

            public Vector3 position { get { return _rootObject.transform.position; } }

            public FreePackButton(GameObject rootObject, Action<FreePackButton> clickAction)
            {
                _rootObject = rootObject;

                Dictionary<int, GameObject> freePackParts = TREE.GetChildList<GameObject>(_rootObject);
                _timerLabel = freePackParts[(int)FreePackParts.kTimerLabel].GetComponent<UILabel>();
                _readyObject = freePackParts[(int)FreePackParts.kReadyObject];

                EventDelegate.Add(_rootObject.GetComponent<UIButton>().onClick, () => clickAction(this));
            }

            public void SetUI(FreeBoosterData freeBoosterData, bool isReady, TimeSpan remainingTime)
            {
                // The whole button hides when StorageUser holds no pack of this kind; the ready
                // flag comes from StorageUser and is not worked out from remainingTime here.
                _rootObject.SetActive(freeBoosterData != null);
                _readyObject.SetActive(isReady);
                // The label is cleared once the pack is ready, so only the ready mark shows.
                _timerLabel.text = isReady ? string.Empty : FENNODEXUtil.GetDisplayTimeString(remainingTime);
            }
        }

        /// <summary>
        /// Keyed by the slot part's child keys, so redraws and taps use the same slot numbers.
        /// </summary>
        private Dictionary<int, BoosterPackSlot> _slotDictionary = new Dictionary<int, BoosterPackSlot>();
        private FreePackButton _freePackButton;
        private FreePackButton _freeHugePackButton;
        private FreePackButton _tilePackButton;
        private GameObject _adPackObject;
        /// <summary>
        /// Added to this object in Initialize, so one instance serves every open on this page.
        /// </summary>
        private ProductDirectingComponent _productDirectingComponent;

        /// <summary>
        /// Cleared both by OpenPage and by ClosePage, so a callback covers one open and close only.
        /// </summary>
        private Action _closeAfterFunc;

        private bool _isOpen;
        public bool isOpen { get { return _isOpen; } }
        /// <summary>
        /// Lets Awake and OpenPage both call Initialize without adding the slot wrappers, click
        /// delegates or the directing component a second time.
        /// </summary>
        private bool _isInitialize;

        /// <summary>
        /// The page starts hidden; OpenPage shows it.
        /// </summary>
        private void Awake()
        {
            Initialize();
            // OpenPage activates the object and so can trigger Awake with _isOpen already true;
            // the page then stays visible.
            if (_isOpen == false)
            {
                gameObject.SetActive(false);
            }
        }

        private void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }

            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);

            // Builds one slot wrapper for each child of the slot part, keyed by that child's
            // number.
            foreach (KeyValuePair<int, GameObject> slot in TREE.GetChildList<GameObject>(parts[(int)Parts.kSlotParent]))
            {
                _slotDictionary.Add(slot.Key, new BoosterPackSlot(slot.Key, slot.Value, SlotClick));
            }

            // All three buttons share FreePackClick, which tells them apart by reference.
            _freePackButton = new FreePackButton(parts[(int)Parts.kFreePack], FreePackClick);
            _freeHugePackButton = new FreePackButton(parts[(int)Parts.kFreeHugePack], FreePackClick);
            _tilePackButton = new FreePackButton(parts[(int)Parts.kTilePack], FreePackClick);
            _adPackObject = parts[(int)Parts.kAdPack];
            EventDelegate.Add(_adPackObject.GetComponent<UIButton>().onClick, AdPackClick);

            EventDelegate.Add(parts[(int)Parts.kCloseButton].GetComponent<UIButton>().onClick, ClosePage);
            EventDelegate.Add(parts[(int)Parts.kCloseBackground].GetComponent<UIButton>().onClick, ClosePage);

            _productDirectingComponent = gameObject.AddComponent<ProductDirectingComponent>();

            _isInitialize = true;
        }

        /// <summary>
        /// Runs once, after the page next closes; set it after OpenPage.
        /// </summary>
        public void SetCloseAfterFunc(Action closeAfterFunc)
        {
            _closeAfterFunc = closeAfterFunc;
        }

        /// <summary>
        /// While the tutorial is between the starts of sections 5 and 6 (the first pack), opening
        /// the page goes on with the tutorial.
        /// </summary>
        public void OpenPage()
        {
            // Called here as well so opening works on an object that was never active and so never
            // ran Awake.
            Initialize();
            if (_isOpen)
            {
                return;
            }

            _isOpen = true;
            // Drops any callback left from before, which is why SetCloseAfterFunc must come after
            // this call.
            _closeAfterFunc = null;
            gameObject.SetActive(true);

            // Stopping first keeps a single timer running. The name form is used because
            // StopCoroutine with a string only stops coroutines that were started by that name.
            StopCoroutine("RefreshTimer");
            // The coroutine runs up to its first yield at once, so the page is drawn before the
            // first second passes.
            StartCoroutine("RefreshTimer");

            TableCustomDataManager.TutorialSectionTableNoData tutorialSectionTableNoData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData);
            int basePoint = tutorialSectionTableNoData.GetTutorialStartTableNo(TutorialSkipType.Section5);
            int startPoint = tutorialSectionTableNoData.GetTutorialStartTableNo(TutorialSkipType.Section6);
            if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(startPoint, basePoint))
            {
                // Resumes at the tutorial's current row rather than at a section start.
                MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo);
            }
        }

        public void ClosePage()
        {
            if (_isOpen == false)
            {
                return;
            }

            _isOpen = false;
            // Stops the redraws before the object is hidden.
            StopCoroutine("RefreshTimer");
            gameObject.SetActive(false);

            // The callback is taken and cleared before it runs, so a callback that reopens the
            // page and sets a new one does not lose it.
            Action closeAfterFunc = _closeAfterFunc;
            _closeAfterFunc = null;
            if (closeAfterFunc != null)
            {
                closeAfterFunc();
            }
        }

        /// <summary>
        /// Redraws, then waits a second, until ClosePage stops it or the object is deactivated.
        /// </summary>
        private IEnumerator RefreshTimer()
        {
            while (true)
            {
                SetUI();
                yield return YieldUtil.GetWaitForSeconds(1f);
            }
        }

        private void SetUI()
        {
            foreach (KeyValuePair<int, BoosterPackSlot> slot in _slotDictionary)
            {
                // Rereads StorageUser on every pass, so data changed by server replies shows on
                // the next redraw; the page keeps no copy of its own.
                BoosterData boosterData = GSingleton<StorageUser>.instance.GetBoosterPackData(slot.Key);
                // A missing record yields a null time string, which GetRemainingTime turns into
                // zero.
                slot.Value.SetUI(boosterData, GetRemainingTime(boosterData == null ? null : boosterData.openTime));
            }

            // Each free kind shows its pack with the lowest activate time, and StorageUser's own
            // check decides whether that kind is ready.
            FreeBoosterData freeBoosterData = GetEarliestFreeBoosterData(GSingleton<StorageUser>.instance.freePackDictionary);
            _freePackButton.SetUI(freeBoosterData, GSingleton<StorageUser>.instance.HasOpenFreeBoosterPack(), GetRemainingTime(freeBoosterData == null ? null : freeBoosterData.activateTime));

            freeBoosterData = GetEarliestFreeBoosterData(GSingleton<StorageUser>.instance.freeHugePackDictionary);
            _freeHugePackButton.SetUI(freeBoosterData, GSingleton<StorageUser>.instance.HasOpenFreeHugeBoosterPack(), GetRemainingTime(freeBoosterData == null ? null : freeBoosterData.activateTime));

            freeBoosterData = GetEarliestFreeBoosterData(GSingleton<StorageUser>.instance.tileBoosterPackDictionary);
            _tilePackButton.SetUI(freeBoosterData, GSingleton<StorageUser>.instance.HasOpenTileBoosterPack(), GetRemainingTime(freeBoosterData == null ? null : freeBoosterData.activateTime));

            // Rechecked every second, so the ad slot shows or hides along with the timers.
            _adPackObject.SetActive(GSingleton<StorageUser>.instance.HasAbleToShowAd());
        }

        /// <summary>
        /// The time left until a unix time by the lobby server's clock; zero for no time.
        /// </summary>
        private TimeSpan GetRemainingTime(string unixTime)
        {
            // A null or empty time means no timer, so the result counts as already due.
            if (string.IsNullOrEmpty(unixTime))
            {
                return TimeSpan.Zero;
            }

            // Positive while the time lies ahead, negative once it has passed. For example, a time
            // 300 seconds after server now gives 5 minutes.
            return Util.ConvertUnixTimeToDateTime(unixTime) - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
        }

        /// <summary>
        /// The pack StorageUser's ready checks look at: the one with the earliest activate time.
        /// </summary>
        private FreeBoosterData GetEarliestFreeBoosterData(Dictionary<ulong, FreeBoosterData> freeBoosterDictionary)
        {
            // Stays null for an empty dictionary; the button then hides and its taps fail.
            FreeBoosterData earliestFreeBoosterData = null;
            foreach (FreeBoosterData freeBoosterData in freeBoosterDictionary.Values)
            {
                // Times are compared as numbers rather than as strings, so "900" counts as earlier
                // than "1000"; on a tie the first pack met is kept.
                if (earliestFreeBoosterData == null || Convert.ToDouble(freeBoosterData.activateTime) < Convert.ToDouble(earliestFreeBoosterData.activateTime))
                {
                    earliestFreeBoosterData = freeBoosterData;
                }
            }

            return earliestFreeBoosterData;
        }

        private void SlotClick(BoosterPackSlot slot)
        {
            BoosterData boosterData = GSingleton<StorageUser>.instance.GetBoosterPackData(slot.slotNo);
            // Uses the same empty test as the slot's SetUI.
            if (boosterData == null || boosterData.tableNo <= 0)
            {
                return;
            }

            if (boosterData.isUnlocked == false)
            {
                // Only unlocks: no pack opens on this tap, and SetUI redraws once the server
                // replies.
                GSingleton<GameInfoNetManager>.instance.RequestBoosterPackUnlock(slot.slotNo, SetUI);
                return;
            }

            // Measured again at tap time, so the choice follows the clock now rather than the last
            // redraw.
            TimeSpan remainingTime = GetRemainingTime(boosterData.openTime);
            // A pack with zero or less time left is due and opens with isImmediately false.
            if (remainingTime.TotalMilliseconds <= 0)
            {
                RequestBoosterPackOpen(slot.slotNo, false, boosterData.tableNo, slot.position);
                return;
            }

            // For example, with 30 minutes left the candy needed is
            // GetPackImmediatelyOpenCost(30.0), as the label shows.
            int openCost = FENNODEXUtil.GetPackImmediatelyOpenCost(remainingTime.TotalMinutes);
            // Checked here against the stored candy; when short, a toast shows a UI string with
            // the candy's wealth name filled in, and no request is sent.
            if (GSingleton<StorageUser>.instance.candy < (ulong)openCost)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(702), FENNODEXUtil.GetWealthName(WealthType.Candy)), SOUND_PATH, "failure_sound");
                return;
            }

            RequestBoosterPackOpen(slot.slotNo, true, boosterData.tableNo, slot.position);
        }

        private void FreePackClick(FreePackButton freePackButton)
        {
            FreeBoosterData freeBoosterData = null;
            bool isReady = false;
            // Told apart by reference; any button that is neither the free nor the huge free one
            // is handled as the tile pack.
            if (freePackButton == _freePackButton)
            {
                freeBoosterData = GetEarliestFreeBoosterData(GSingleton<StorageUser>.instance.freePackDictionary);
                isReady = GSingleton<StorageUser>.instance.HasOpenFreeBoosterPack();
            }
            else if (freePackButton == _freeHugePackButton)
            {
                freeBoosterData = GetEarliestFreeBoosterData(GSingleton<StorageUser>.instance.freeHugePackDictionary);
                isReady = GSingleton<StorageUser>.instance.HasOpenFreeHugeBoosterPack();
            }
            else
            {
                freeBoosterData = GetEarliestFreeBoosterData(GSingleton<StorageUser>.instance.tileBoosterPackDictionary);
                isReady = GSingleton<StorageUser>.instance.HasOpenTileBoosterPack();
            }

            // The open depends on StorageUser's ready check, not on the remaining time.
            if (freeBoosterData == null || isReady == false)
            {
                ResourceLoader.PlayEffectSound(SOUND_PATH, "failure_sound");
                return;
            }

            // The button's world position is where the directing begins.
            RequestFreeBoosterPackOpen(freeBoosterData.boosterNo, freePackButton.position);
        }

        private void AdPackClick()
        {
            // ShowRewardedAd gets two callbacks: the first sends the ad slot request with SetUI as
            // its reply, the second only plays the failure sound.
            MonoSingleton<UnityAdsHelper>.instance.ShowRewardedAd(() => GSingleton<GameInfoNetManager>.instance.RequestAdsSlotOpen(PJConst.ADS_SLOT_OPEN_TABLE_NO, SetUI),
                                                                  () => ResourceLoader.PlayEffectSound(SOUND_PATH, "failure_sound"));
        }

        private void RequestBoosterPackOpen(int slotNo, bool isImmediately, int packShopItemTableNo, Vector3 directingStartPosition)
        {
            // The pack's shop item number is captured so the directing can show that pack's image
            // once the reply arrives.
            GSingleton<GameInfoNetManager>.instance.RequestBoosterPackOpen(slotNo, isImmediately, (List<ProductData> productDataList, List<ProductData> productDataListFromPack) =>
            {
                PackOpenDirecting(packShopItemTableNo, productDataList, productDataListFromPack, directingStartPosition);
            });
        }

        private void RequestFreeBoosterPackOpen(ulong boosterNo, Vector3 directingStartPosition)
        {
            GSingleton<GameInfoNetManager>.instance.RequestFreeBoosterPackOpen(boosterNo, (List<ProductData> productDataList, List<ProductData> productDataListFromPack) =>
            {
                // Free packs pass 0 as the shop item number, so the directing gets pack data only
                // if TableShopItem has a row for it.
                PackOpenDirecting(0, productDataList, productDataListFromPack, directingStartPosition);
            });
        }

        /// <summary>
        /// Plays what came out of a pack (the pack's image and sound when the pack's shop item is
        /// known), then redraws the page.
        /// </summary>
        private void PackOpenDirecting(int packShopItemTableNo, List<ProductData> productDataList, List<ProductData> productDataListFromPack, Vector3 directingStartPosition)
        {
            ProductDirectingComponent.PackDirectingAdditionalData packDirectingAdditionalData = null;
            TableShopItemData shopItemTableData = TableShopItem.GetData(packShopItemTableNo);
            // Without a shop row, the directing runs with null pack data.
            if (shopItemTableData != null)
            {
                packDirectingAdditionalData = new ProductDirectingComponent.PackDirectingAdditionalData(shopItemTableData.imageRoute + shopItemTableData.imageName, shopItemTableData.soundName,
                                                                                                        false, true, new List<int>() { packShopItemTableNo }, null);
            }

            // SetUI is the end callback, so the page redraws once the directing finishes.
            _productDirectingComponent.StartDirecting(0, productDataList, productDataListFromPack, directingStartPosition, SetUI, packDirectingAdditionalData);
        }
    }
}
