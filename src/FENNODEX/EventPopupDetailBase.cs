/*
 * Shows the detail view of one event quest and handles receiving its reward. Initialize runs once:
 * it caches the child widgets by integer key, creates the booster pack tooltip, initializes the
 * reward slots in key order and initializes the quest target views. SetData resolves a chain of
 * tables, from the event row through the quest row and the user's progress to the current detail
 * row, then calls SetUI. SetUI fills the labels and shows only the quest target view that matches
 * the quest's target type, wiring its receive and refresh callbacks back to this class. A receive
 * click may first ask for confirmation, then sends the request; the reply plays a presentation
 * chosen by wealth type and calls RefreshUI, which replays SetData with the stored event data.
 * Subclasses override SetUI and set _currentEventQuestDetailOrder, which picks the reward slot
 * that the animations start from.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	public abstract class EventPopupDetailBase : MonoBehaviour
	{
		/// <summary>
		/// Values match the child keys that Initialize reads, but Initialize indexes _parts with
		/// literal numbers, so changing a value here does not move any lookup.
		/// </summary>
		private enum Parts
		{
			kBackgroundTexture,
			kTitleLabel,
			kDurationLabel,
			kDescriptionLabel,
			kRewardList = 10,
			kPackDetailTooltipParent = 21,
			kQuestTargetTypeParent = 1000,
		}

		/// <summary>
		/// Child GameObjects of this object keyed by integer, as returned by TREE.GetChildList.
		/// </summary>
		private Dictionary<int, GameObject> _parts;

		private UITexture _backgroundTexture;

		private UILabel _titleLabel;

		private UILabel _durationLabel;

		private UILabel _descriptionLabel;

		private GameObject _rewardListParent;

		private Transform _boosterPackDetailInfoTooltipParent;

		private GameObject _questTargetTypeParent;

		/// <summary>
		/// Keys are compared with the int value of QuestTargetType in GetEventPopupQuestTargetBase,
		/// so each child key must equal the target type it serves.
		/// </summary>
		private Dictionary<int, EventPopupQuestTargetBase> _eventPopupQuestTargetBaseDictionary;

		private EventPopupQuestTargetBase _currentEventQuestTarget;

		/// <summary>
		/// Filled in ascending child-key order by Initialize; subclasses address slots by list
		/// index.
		/// </summary>
		private List<EventPopupDetailRewardObject> _eventPopupDetailRewardObjectList = new List<EventPopupDetailRewardObject>();

		private BoosterPackDetailInfoTooltip _boosterPackDetailInfoTooltip;

		private EventData _eventQuestData;

		private QUADABEX.TableEventQuestData _eventQuestTableData;

		private QUADABEX.TableQuestData _questTableData;

		private AchievementData _currentProgressQuestData;

		private ProductDirectingComponent _productDirectingComponent;

		/// <summary>
		/// List index of the reward slot for the detail currently in progress; it stays 0 unless a
		/// subclass sets it. Reward animations and the gold update start from that slot's position.
		/// </summary>
		protected int _currentEventQuestDetailOrder;

		/// <summary>
		/// Set at the end of Initialize; SetData checks it and initializes lazily.
		/// </summary>
		private bool _isInitialize;

		protected Dictionary<int, GameObject> parts
		{
			get
			{
				return _parts;
			}
		}

		protected List<EventPopupDetailRewardObject> eventPopupDetailRewardObjectList
		{
			get
			{
				return _eventPopupDetailRewardObjectList;
			}
		}

		protected EventPopupQuestTargetBase currentEventQuestTarget
		{
			get
			{
				return _currentEventQuestTarget;
			}
		}

		protected EventData eventQuestData
		{
			get
			{
				return _eventQuestData;
			}
		}

		protected QUADABEX.TableEventQuestData eventQuestTableData
		{
			get
			{
				return _eventQuestTableData;
			}
		}

		protected QUADABEX.TableQuestData questTableData
		{
			get
			{
				return _questTableData;
			}
		}

		protected AchievementData currentProgressQuestData
		{
			get
			{
				return _currentProgressQuestData;
			}
		}

		/// <summary>
		/// Requires children under keys 0, 1, 2, 3, 10, 21 and 1000, because the Dictionary indexer
		/// throws KeyNotFoundException for a missing key. Later calls do nothing once the flag is
		/// set.
		/// </summary>
		public virtual void Initialize()
		{
			if (!_isInitialize)
			{
				_parts = TREE.GetChildList<GameObject>(base.gameObject);
				_backgroundTexture = _parts[0].GetComponent<UITexture>();
				_titleLabel = _parts[1].GetComponent<UILabel>();
				_durationLabel = _parts[2].GetComponent<UILabel>();
				_descriptionLabel = _parts[3].GetComponent<UILabel>();
				_rewardListParent = _parts[10];
				_boosterPackDetailInfoTooltipParent = _parts[21].transform;
				// The tooltip parent starts hidden and carries a button whose click (registered
				// below) hides it again, so tapping it closes the tooltip.
				_boosterPackDetailInfoTooltipParent.gameObject.SetActive(false);
				_boosterPackDetailInfoTooltip = QUADABEX.ResourceLoader.CreatePrefab("UIPrefab/BoosterPackDetailInfoTooltip", _boosterPackDetailInfoTooltipParent, false).GetComponent<BoosterPackDetailInfoTooltip>();
				// Shifts the tooltip 100 units left inside its parent.
				_boosterPackDetailInfoTooltip.transform.localPosition = new Vector3(-100f, 0f, 0f);
				EventDelegate.Add(_boosterPackDetailInfoTooltipParent.GetComponent<UIButton>().onClick, ClosePackDetailTooltip);
				_questTargetTypeParent = _parts[1000];
				if (_rewardListParent != null)
				{
					Dictionary<int, EventPopupDetailRewardObject> childList = TREE.GetChildList<EventPopupDetailRewardObject>(_rewardListParent);
					// SortedDictionary reorders the slots by ascending key whatever order TREE
					// returns; for example, keys 3, 1, 2 become list indexes 0, 1, 2 for keys 1,
					// 2, 3.
					SortedDictionary<int, EventPopupDetailRewardObject> sortedDictionary = new SortedDictionary<int, EventPopupDetailRewardObject>(childList);
					IDictionaryEnumerator dictionaryEnumerator = sortedDictionary.GetEnumerator();
					EventPopupDetailRewardObject eventPopupDetailRewardObject = null;
					while (dictionaryEnumerator.MoveNext())
					{
						eventPopupDetailRewardObject = dictionaryEnumerator.Value as EventPopupDetailRewardObject;
						eventPopupDetailRewardObject.Initialize();
						_eventPopupDetailRewardObjectList.Add(eventPopupDetailRewardObject);
					}
				}
				if (_questTargetTypeParent != null)
				{
					// Kept unsorted as a dictionary because later access is by target-type key,
					// not by order.
					_eventPopupQuestTargetBaseDictionary = TREE.GetChildList<EventPopupQuestTargetBase>(_questTargetTypeParent);
					IDictionaryEnumerator dictionaryEnumerator2 = _eventPopupQuestTargetBaseDictionary.GetEnumerator();
					EventPopupQuestTargetBase eventPopupQuestTargetBase = null;
					while (dictionaryEnumerator2.MoveNext())
					{
						eventPopupQuestTargetBase = dictionaryEnumerator2.Value as EventPopupQuestTargetBase;
						eventPopupQuestTargetBase.Initialize();
					}
				}
				// Added once and reused for every reward animation played by RequestRewardReceive.
				_productDirectingComponent = base.gameObject.AddComponent<ProductDirectingComponent>();
				_isInitialize = true;
			}
		}

		/// <summary>
		/// Handed to the quest target view as its refresh action, and also run after a reward
		/// reply, so tables and progress are read again. It does nothing before the first SetData.
		/// </summary>
		private void RefreshUI()
		{
			if (_eventQuestData == null)
			{
				return;
			}
			SetData(_eventQuestData);
		}

		/// <summary>
		/// A null argument is logged and changes nothing. Otherwise the lookups run event row, then
		/// questTableLink, then quest row, then the user's progress by quest number, then
		/// detailTableNo, then the detail row. Only the detail row is null-checked; when it is
		/// missing, SetUI is skipped and the previous display stays.
		/// </summary>
		public virtual void SetData(EventData eventQuestData)
		{
			if (eventQuestData == null)
			{
				QUADABEX.Debug.LogError("[EventPopupDetailBase] SetData, eventQuestData is null");
				return;
			}
			if (!_isInitialize)
			{
				Initialize();
			}
			// Stored first so that RefreshUI can replay the same event later.
			_eventQuestData = eventQuestData;
			_eventQuestTableData = QUADABEX.TableEventQuest.GetData(eventQuestData.increase);
			_questTableData = QUADABEX.TableQuest.GetData(_eventQuestTableData.questTableLink);
			_currentProgressQuestData = GSingleton<StorageUser>.instance.GetQuestData(_questTableData.no);
			int detailTableNo = _currentProgressQuestData.detailTableNo;
			QUADABEX.TableQuestDetailData data = QUADABEX.TableQuestDetail.GetData(detailTableNo);
			if (data == null)
			{
				QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupDetailBase] SetData, displayQuestDetailTableData is null. tableNo= ", detailTableNo);
			}
			else
			{
				SetUI(data);
			}
		}

		/// <summary>
		/// Each widget is null-checked, so a layout whose child lacks the expected component simply
		/// skips that part.
		/// </summary>
		protected virtual void SetUI(QUADABEX.TableQuestDetailData displayQuestDetailTableData)
		{
			if (_backgroundTexture != null)
			{
				// Plain concatenation with no separator added, so eventImageRoute has to end where
				// eventBackGround begins.
				string text = displayQuestDetailTableData.eventImageRoute + displayQuestDetailTableData.eventBackGround;
				Texture texture = QUADABEX.ResourceLoader.LoadResource<Texture>(text, true);
				if (texture != null)
				{
					_backgroundTexture.mainTexture = texture;
					_backgroundTexture.gameObject.SetActive(true);
				}
				else
				{
					// Hidden when loading fails, so no texture from an earlier event remains
					// visible.
					_backgroundTexture.gameObject.SetActive(false);
				}
			}
			if (_titleLabel != null)
			{
				_titleLabel.text = displayQuestDetailTableData.questTitle;
			}
			if (_durationLabel != null)
			{
				// Both times are Unix times, converted to DateTime before formatting the term.
				_durationLabel.text = FENNODEXUtil.GetDateTermString(Util.ConvertUnixTimeToDateTime(_eventQuestData.startTime), Util.ConvertUnixTimeToDateTime(_eventQuestData.endTime));
			}
			if (_descriptionLabel != null)
			{
				string eventDescription = _eventQuestTableData.eventDescription;
				// The label stays hidden when the event quest row has no description.
				bool flag = FENNODEXUtil.HasStringValue(eventDescription);
				_descriptionLabel.gameObject.SetActive(flag);
				if (flag)
				{
					_descriptionLabel.text = eventDescription;
				}
			}
			if (_eventPopupQuestTargetBaseDictionary != null)
			{
				// Every view is hidden first, so at most the one matching the quest's target type
				// is shown.
				SetActiveAllEventPopupQuestTargetBase(false);
				_currentEventQuestTarget = GetEventPopupQuestTargetBase(_questTableData.questTargetType);
				if (_currentEventQuestTarget != null)
				{
					_currentEventQuestTarget.gameObject.SetActive(true);
					_currentEventQuestTarget.SetData(displayQuestDetailTableData, _currentProgressQuestData);
					// A receive click in the view leads to GetRewardClick, and a refresh request
					// leads to RefreshUI.
					_currentEventQuestTarget.SetReceiveClickAction(GetRewardClick);
					_currentEventQuestTarget.SetRefreshUIAction(RefreshUI);
				}
				else
				{
					QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupDetailBase] SetUI, _currentEventQuestTarget is null. targetType= ", _questTableData.questTargetType);
				}
			}
			// Any open pack tooltip is closed on each UI update.
			ClosePackDetailTooltip();
		}

		/// <summary>
		/// Packs open the tooltip beside the clicked icon and cards open a card info popup; other
		/// wealth types do nothing.
		/// </summary>
		protected void RewardIconClickAction(EventPopupDetailRewardObject eventPopupDetailRewardObject)
		{
			if (FENNODEXUtil.IsPack(eventPopupDetailRewardObject.shopItemTableData.wealthType))
			{
				// Uses the user's own tier unless the shop item has a non-zero fixed tier.
				QUADABEX.LadderTier tier = GSingleton<StorageUser>.instance.userData.tier;
				if (eventPopupDetailRewardObject.shopItemTableData.itemFixedTier != 0)
				{
					tier = eventPopupDetailRewardObject.shopItemTableData.itemFixedTier;
				}
				_boosterPackDetailInfoTooltip.SetData(eventPopupDetailRewardObject.shopItemTableData.no, tier);
				_boosterPackDetailInfoTooltipParent.gameObject.SetActive(true);
				// UIButton.current is the button being clicked. When its screen x is past half the
				// width, the tooltip moves left by a third of the width; for example, with width
				// 1200 and the button at x 900 (more than 600), the tooltip sits at screen x 500.
				Vector3 vector = UICamera.mainCamera.WorldToScreenPoint(UIButton.current.transform.position);
				Vector3 position = UIButton.current.transform.position;
				if (vector.x > (float)(Screen.width / 2))
				{
					position = UICamera.mainCamera.ScreenToWorldPoint(vector + Vector3.left * ((float)Screen.width / 3f));
				}
				_boosterPackDetailInfoTooltipParent.transform.position = position;
			}
			else
			{
				switch (eventPopupDetailRewardObject.shopItemTableData.wealthType)
				{
				case QUADABEX.WealthType.Card:
				{
					UserCardInfoPopup popup = QUADABEX.PopupBase.GetPopup<UserCardInfoPopup>(QUADABEX.UIPopupNo.kUserCardInfoPopupWithoutButton);
					popup.OpenPopup(true, false, true);
					// A display-only CardData built from the shop item's wealthValue, with fixed
					// values for the other arguments.
					CardData data = new CardData(0uL, eventPopupDetailRewardObject.shopItemTableData.wealthValue, 1, 1, 0);
					popup.SetData(data, DeckInfoItem.CardInfoItemType.kInfo);
					break;
				}
				}
			}
		}

		private void ClosePackDetailTooltip()
		{
			_boosterPackDetailInfoTooltipParent.gameObject.SetActive(false);
		}

		/// <summary>
		/// Returns silently when there is no progress, the detail is already complete, or the count
		/// is below the required count for the current detail. Only the first item code of that
		/// detail is checked.
		/// </summary>
		private void GetRewardClick()
		{
			if (_currentProgressQuestData == null)
			{
				return;
			}
			if (_currentProgressQuestData.isComplete)
			{
				return;
			}
			if (_currentProgressQuestData.count < QUADABEX.TableQuestDetail.GetQuestCount(_currentProgressQuestData.detailTableNo))
			{
				return;
			}
			bool flag = false;
			bool flag2 = false;
			int txtTableNo = 0;
			QUADABEX.TableQuestDetailData data = QUADABEX.TableQuestDetail.GetData(_currentProgressQuestData.detailTableNo);
			QUADABEX.TableShopItemData shopItemData = QUADABEX.TableShopItem.GetData(data.itemCodeList[0]);
			// Looked up for every reward, but used only for card rewards; when it is null, no
			// maximum check is made.
			CardData cardDataByOriginTableNo = GSingleton<StorageUser>.instance.GetCardDataByOriginTableNo(shopItemData.wealthValue);
			if (shopItemData.wealthType == QUADABEX.WealthType.Gold)
			{
				// True when gold is already over its limit with nothing added.
				flag = FENNODEXUtil.IsCurrentWealthOverLimit(QUADABEX.WealthType.Gold, GSingleton<StorageUser>.instance.GetUserWealthQuantity(QUADABEX.WealthType.Gold), 0uL);
			}
			if (shopItemData.wealthType == QUADABEX.WealthType.Card && cardDataByOriginTableNo != null)
			{
				// True when no more copies of the card fit before the maximum.
				flag2 = FENNODEXUtil.GetRemainingCardCountToMaximum(cardDataByOriginTableNo) <= 0;
			}
			// The flags choose which UI string entry forms the confirmation text; 0 means no
			// confirmation is needed.
			if (flag && flag2)
			{
				txtTableNo = 996;
			}
			else if (flag)
			{
				txtTableNo = 787;
			}
			else if (flag2)
			{
				txtTableNo = 995;
			}
			// With a warning, the request goes out only from the Yes callback; without one, it is
			// sent at once.
			if (txtTableNo > 0)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.YesNo, QUADABEX.TableUIString.GetUIString(570), QUADABEX.TableUIString.GetUIString(txtTableNo), string.Empty, delegate
				{
					RequestRewardReceive(shopItemData);
				}, string.Empty, null);
			}
			else
			{
				RequestRewardReceive(shopItemData);
			}
		}

		/// <summary>
		/// Sends the progress tableNo. The reply is presented according to the wealth type of the
		/// item passed in, not of the returned products; every branch then plays the success sound
		/// and refreshes.
		/// </summary>
		private void RequestRewardReceive(QUADABEX.TableShopItemData shopItemTableData)
		{
			GSingleton<GameInfoNetManager>.instance.RequestQuestReward(_currentProgressQuestData.tableNo, delegate(List<int> shopItemNoList, List<ProductData> productDataList, List<ProductData> productDataListFromPack)
			{
				switch (shopItemTableData.wealthType)
				{
				case QUADABEX.WealthType.Card:
					// The card result is built from the returned products, not from the shop row.
					GetRewardCardTypeAction(productDataList);
					break;
				case QUADABEX.WealthType.Emoticon:
				{
					ShopGetEmoticonPopup popup = QUADABEX.PopupBase.GetPopup<ShopGetEmoticonPopup>(QUADABEX.UIPopupNo.kShopGetEmoticonPopup);
					popup.OpenSeparatePopup();
					popup.SetData(shopItemTableData.wealthValue);
					// Updates the new-emoticon mark in the fixed UI.
					QUADABEX.MonoSingleton<FixedUI>.instance.UpdateNewEmoticonMarkActive();
					break;
				}
				default:
				{
					ProductDirectingComponent.PackDirectingAdditionalData directingAdditionalData = new ProductDirectingComponent.PackDirectingAdditionalData(shopItemTableData.imageName, shopItemTableData.soundName, false, true, shopItemNoList, null);
					// Starts at the slot at _currentEventQuestDetailOrder, which must be a valid
					// index into the reward list; FixedUI data is updated only when the animation
					// completes.
					_productDirectingComponent.StartDirecting(0, productDataList, productDataListFromPack, _eventPopupDetailRewardObjectList[_currentEventQuestDetailOrder].transform.position, delegate
					{
						QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUIData();
					}, directingAdditionalData);
					break;
				}
				}
				QUADABEX.ResourceLoader.PlayEffectSound("Sound/Se/", "success_sound", false, 0f, 0, 1f);
				// Runs right away, not after the animation, so the view shows the new progress
				// while the animation plays.
				RefreshUI();
			});
		}

		/// <summary>
		/// When several products share a wealth type, the last one wins. A card with a positive
		/// delta opens the special popup; positive gold shows a toast and an animated gold update
		/// from the current slot.
		/// </summary>
		private void GetRewardCardTypeAction(List<ProductData> products)
		{
			ProductData productData = null;
			int wealthValue = 0;
			int deltaQuantity = 0;
			int gold = 0;
			for (int i = 0; i < products.Count; i++)
			{
				productData = products[i];
				switch (productData.wealthType)
				{
				case QUADABEX.WealthType.Card:
					// subValue, cast to int, serves as the card number for the popup and for the
					// name lookup below.
					wealthValue = (int)productData.subValue;
					deltaQuantity = productData.deltaQuantity;
					break;
				case QUADABEX.WealthType.Gold:
					gold = productData.deltaQuantity;
					break;
				}
			}
			if (deltaQuantity > 0)
			{
				ShopGetSpecialPopup popup = QUADABEX.PopupBase.GetPopup<ShopGetSpecialPopup>(QUADABEX.UIPopupNo.kShopGetSpecialPopup);
				popup.OpenPopup(true, false, false);
				popup.SetData(wealthValue, QUADABEX.TableUIString.GetUIString(983));
			}
			if (gold > 0)
			{
				// Formats the UI string entry with the card name and the number 1.
				QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(string.Format(QUADABEX.TableUIString.GetUIString(997), QUADABEX.TableCard.GetName(wealthValue), 1), 0.75f, 0f);
				QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kGold, _eventPopupDetailRewardObjectList[_currentEventQuestDetailOrder].transform.position);
			}
		}

		/// <summary>
		/// Logs and returns when Initialize did not build the dictionary.
		/// </summary>
		private void SetActiveAllEventPopupQuestTargetBase(bool isActive)
		{
			if (_eventPopupQuestTargetBaseDictionary == null)
			{
				QUADABEX.Debug.LogError("[EventPopupDetailBase] SetActiveAllEventPopupQuestTargetBase, _eventPopupQuestTargetBaseDictionary is null");
				return;
			}
			IDictionaryEnumerator dictionaryEnumerator = _eventPopupQuestTargetBaseDictionary.GetEnumerator();
			EventPopupQuestTargetBase eventPopupQuestTargetBase = null;
			while (dictionaryEnumerator.MoveNext())
			{
				eventPopupQuestTargetBase = dictionaryEnumerator.Value as EventPopupQuestTargetBase;
				eventPopupQuestTargetBase.gameObject.SetActive(isActive);
			}
		}

		/// <summary>
		/// Returns null for a missing dictionary or key; SetUI logs that case.
		/// </summary>
		private EventPopupQuestTargetBase GetEventPopupQuestTargetBase(QUADABEX.QuestTargetType questTargetType)
		{
			int key = (int)questTargetType;
			if (_eventPopupQuestTargetBaseDictionary == null)
			{
				return null;
			}
			if (!_eventPopupQuestTargetBaseDictionary.ContainsKey(key))
			{
				return null;
			}
			return _eventPopupQuestTargetBaseDictionary[key];
		}
	}
}
