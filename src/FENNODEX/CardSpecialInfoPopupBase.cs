/*
 * Shows one card's special data in a popup: an info panel, a row of category buttons, one add-on
 * panel per special type, and a unit model that plays its attack and then goes back to idle.
 * OnInitialize must run before SetData. SetData looks up the special data and picks the first
 * category. SetCategoryData then selects the add-on keyed by that category's special type, and
 * SetUI draws the view. Add-ons call back into SetUI, SetSpecialInfo, ApplySpecial, ExtendSlot and
 * the info-button action, and subclasses supply the list, ownership, apply and slot logic through
 * the abstract members. Unit models are cached by unit table number while the popup is open.
 */
using QUADABEX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace FENNODEX
{
	public abstract class CardSpecialInfoPopupBase : PopupBase
	{
		/// <summary>
		/// Values are indexes into the inherited parts array, so they follow the prefab's layout
		/// and have gaps.
		/// </summary>
		private enum Parts
		{
			kSpecialInfoParent = 1,
			kSpecialCategoryParent = 2,
			kSpecialTypeParent = 10
		}

		/// <summary>
		/// Keys into the child dictionary that TREE.GetChildList returns for the special-info
		/// parent.
		/// </summary>
		private enum SpecialInfoParts
		{
			kBackground = 0,
			kInGameUnitParent = 1,
			kSpecialName = 2,
			kIPTypeIcon = 3,
		}

		/// <summary>
		/// Joined with the lower-cased IPType name to form the background sprite; an IPType named
		/// Foo gives "special_background_foo".
		/// </summary>
		private const string SPECIAL_BACKGROUND_PREFIX = "special_background_";

		private GameObject _specialInfoParent;
		private UIGrid _specialCategoryParentGrid;
		private GameObject _specialTypeParent;
		private UIButton _specialBackgroundButton;
		private GameObject _specialInGameUnitParent;
		private UILabel _specialName;
		private UISprite _specialIPTypeIconSprite;

		/// <summary>
		/// Keys come from TREE.GetChildList on the special-type parent, and SetCategoryData looks
		/// them up by (int)specialType, so each add-on's key must equal a special type value.
		/// </summary>
		private Dictionary<int, CardSpecialInfoPopupAddonBase> _cardSpecialInfoPopupAddonDictionary;
		private CardSpecialInfoPopupAddonBase _currentCardSpecialInfoPopupAddonBase;

		private TableCustomDataManager.CardSpecialData _cardSpecialCustomTableData;

		private TableCustomDataManager.CardSpecialData.SpecialData _cardSpecialData;
		protected TableCustomDataManager.CardSpecialData.SpecialData cardSpecialData
		{
			get
			{
				return _cardSpecialData;
			}
		}
		private TableCustomDataManager.CardSpecialData.DetailSpecialData _detailSpecialData;
		protected TableCustomDataManager.CardSpecialData.DetailSpecialData detailSpecialData
		{
			get
			{
				return _detailSpecialData;
			}
		}
		private CardData _cardData;
		protected CardData cardData
		{
			get
			{
				return _cardData;
			}
		}
		private TableCardData _currentCardTableData;
		private FennodexUnitController _currentUnitController;
		protected FennodexUnitController currentUnitController
		{
			get
			{
				return _currentUnitController;
			}
		}
		/// <summary>
		/// Spawned unit models keyed by unit table number; SetUI only hides and shows them, and
		/// ClosePopup destroys them.
		/// </summary>
		private Dictionary<int, FennodexUnitController> _specialInGameUnitDictionary = new Dictionary<int, FennodexUnitController>();

		/// <summary>
		/// Pool of category buttons found under the grid; its size caps how many categories can get
		/// a button.
		/// </summary>
		private List<CardSpecialInfoPopupCategoryButton> _cardSpecialInfoPopupCategoryButtonList = new List<CardSpecialInfoPopupCategoryButton>();

		/// <summary>
		/// Key of the selected category in the special data's detail dictionary; a negative value
		/// from GetFirstCategoryIndex means the card has no category.
		/// </summary>
		private int _currentSpecialCategoryIndex;

		protected override void OnInitialize()
		{
			Dictionary<int, GameObject> tempChildList = null;

			this._specialInfoParent = this.parts[(int)Parts.kSpecialInfoParent];
			tempChildList = TREE.GetChildList<GameObject>(this._specialInfoParent);
			this._specialBackgroundButton = tempChildList[(int)SpecialInfoParts.kBackground].GetComponent<UIButton>();
			EventDelegate.Add(this._specialBackgroundButton.onClick, new EventDelegate.Callback(this.SpecialInfoBackgroundClick));
			this._specialInGameUnitParent = tempChildList[(int)SpecialInfoParts.kInGameUnitParent];
			this._specialName = tempChildList[(int)SpecialInfoParts.kSpecialName].GetComponent<UILabel>();
			this._specialIPTypeIconSprite = tempChildList[(int)SpecialInfoParts.kIPTypeIcon].GetComponent<UISprite>();

			this._specialCategoryParentGrid = this.parts[(int)Parts.kSpecialCategoryParent].GetComponent<UIGrid>();

			Transform tempTrans = null;
			CardSpecialInfoPopupCategoryButton tempCardSpecialinfoPopupCategoryButton = null;
			// Grid children without a category button component are skipped, so they never enter
			// the pool.
			for (int i = 0; i < this._specialCategoryParentGrid.transform.childCount; ++i)
			{
				tempTrans = this._specialCategoryParentGrid.transform.GetChild(i);
				tempCardSpecialinfoPopupCategoryButton = tempTrans.GetComponent<CardSpecialInfoPopupCategoryButton>();
				if (tempCardSpecialinfoPopupCategoryButton == null)
					continue;
				this._cardSpecialInfoPopupCategoryButtonList.Add(tempCardSpecialinfoPopupCategoryButton);
			}

			this._specialTypeParent = this.parts[(int)Parts.kSpecialTypeParent];
			this._cardSpecialInfoPopupAddonDictionary = TREE.GetChildList<CardSpecialInfoPopupAddonBase>(this._specialTypeParent);

			// Each add-on is initialised once and given the popup's callbacks, then hidden; SetUI
			// later activates only the add-on for the current category.
			IDictionaryEnumerator iter = (IDictionaryEnumerator)this._cardSpecialInfoPopupAddonDictionary.GetEnumerator();
			CardSpecialInfoPopupAddonBase tempCardSpecialPopupAddon = null;
			while (iter.MoveNext())
			{
				tempCardSpecialPopupAddon = iter.Value as CardSpecialInfoPopupAddonBase;
				tempCardSpecialPopupAddon.Initailize();
				tempCardSpecialPopupAddon.SetChangeCharacterAction(SetUI);
				tempCardSpecialPopupAddon.SetSpecialInfoDelegate(SetSpecialInfo);
				tempCardSpecialPopupAddon.SetApplySpecialAction(ApplySpecial);
				tempCardSpecialPopupAddon.SetExtendSlotAction(ExtendSlot);
				tempCardSpecialPopupAddon.SetInfoButtonClickAction(SpecialListItemInfoButtonAction);
				tempCardSpecialPopupAddon.gameObject.SetActive(false);
			}

			// SetData reads this table, so it must already be loaded when SetData is first called.
			this._cardSpecialCustomTableData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(TableCustomDataManager.TableCustomDataType.kCardSpecialData);
		}

		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

			// The event camera stays on while the popup is open; ClosePopup turns it off.
			EventCamera.instance.SetActive(true);
		}

		public override void ClosePopup()
		{
			EventCamera.instance.SetActive(false);

			// Destroys every cached unit model and empties the cache, so the next opening spawns
			// fresh ones.
			IDictionaryEnumerator iter = (IDictionaryEnumerator)this._specialInGameUnitDictionary.GetEnumerator();
			FennodexUnitController tempUnitController = null;
			while (iter.MoveNext())
			{
				tempUnitController = iter.Value as FennodexUnitController;
				GameObject.Destroy(tempUnitController.gameObject);
			}
			this._specialInGameUnitDictionary.Clear();

			// Drops any pending idle switch so it cannot fire after closing; clearing the current
			// card below keeps the next SetUI from matching the old card and only replaying its
			// attack.
			base.CancelInvoke("SetCurrentUnitToIdle");

			_currentUnitController = null;
			_currentCardTableData = null;

			base.ClosePopup();
		}

		/// <summary>
		/// Given as the close callback of the info popup opened from a list item, to turn back on
		/// the camera that SpecialListItemInfoButtonAction turned off.
		/// </summary>
		protected void RenderCameraOn()
		{
			EventCamera.instance.SetActive(true);
		}

		/// <summary>
		/// Returns the largest attackSpeed among the card's linked units, which
		/// SetCurrentUnitToAttack uses as the delay in seconds before returning to idle. For
		/// example, units with 0.8 and 1.2 give 1.2. It returns 0 when no card is shown or the link
		/// list is empty.
		/// </summary>
		public float GetAttackAnimationTime()
		{
			if (this._currentCardTableData == null)
			{
				return 0f;
			}

			float maxAttackTime = 0f;
			float attackTime = 0f;
			int cnt = this._currentCardTableData.unitLinkList.Count;
			TableUnitData tempUnittableData = null;
			for (int i = 0; i < cnt; ++i)
			{
				tempUnittableData = QUADABEX.TableUnit.GetData(this._currentCardTableData.unitLinkList[i]);
				attackTime = tempUnittableData.attackSpeed;
				if (maxAttackTime < attackTime)
				{
					maxAttackTime = attackTime;
				}
			}

			return maxAttackTime;
		}

		private void SetCurrentUnitToAttack()
		{
			if (this._currentUnitController == null)
			{
				return;
			}

			this._currentUnitController.OnAnimation(UnitState.Attack);

			// Cancelling first makes a repeated click restart the timer, so an idle switch left
			// over from an earlier attack cannot cut a later attack short.
			base.CancelInvoke("SetCurrentUnitToIdle");
			base.Invoke("SetCurrentUnitToIdle", this.GetAttackAnimationTime());
		}

		private void SetCurrentUnitToIdle()
		{
			if (this._currentUnitController == null)
			{
				return;
			}

			this._currentUnitController.OnAnimation(UnitState.Idle);
		}

		/// <summary>
		/// Maps originTableNo through GetTable115Link to the special table's key. It returns
		/// without drawing when the card has no special data, the first category index is negative,
		/// or no add-on matches the category; in those cases the view keeps whatever it showed
		/// before.
		/// </summary>
		public void SetData(CardData cardData)
		{
			this._cardData = cardData;

			int exchangeTableCardNo = QUADABEX.TableCard.GetTable115Link(cardData.originTableNo);
			this._cardSpecialData = this._cardSpecialCustomTableData.GetSpecialData(exchangeTableCardNo);
			if (this._cardSpecialData == null)
			{
				return;
			}

			this._currentSpecialCategoryIndex = this._cardSpecialData.GetFirstCategoryIndex();
			if (this._currentSpecialCategoryIndex < 0)
			{
				return;
			}

			if (!this.SetCategoryData())
			{
				return;
			}

			// 0 tells SetUI to use the card's own tableNo.
			int unitTableNo = 0;
			this.SetUI(unitTableNo);
		}

		/// <summary>
		/// Fills the detail data, add-on panel and list of the current category. False when no
		/// add-on stands for the category's special type.
		/// </summary>
		private bool SetCategoryData()
		{
			// The detail's specialType picks the add-on. The subclass fills its list first, then
			// the setting ability is passed on, and only then does the add-on get its data.
			this._detailSpecialData = this._cardSpecialData.GetDetailSpecialData(this._currentSpecialCategoryIndex);
			if (!this._cardSpecialInfoPopupAddonDictionary.ContainsKey((int)this._detailSpecialData.specialType))
			{
				QUADABEX.Debug.LogErrorWithAdditionalData("[CardSpecialInfoPopupBase] SetCategoryData, _specialTypeAddonDictionary not contain key. key= ", this._detailSpecialData.specialType);
				return false;
			}
			this._currentCardSpecialInfoPopupAddonBase = this._cardSpecialInfoPopupAddonDictionary[(int)this._detailSpecialData.specialType];
			this.SetSpecialDataList();
			bool isUsingListItem = this.GetSpecialSettingAble();
			this._currentCardSpecialInfoPopupAddonBase.SetSpecialSettingAble(isUsingListItem);

			this._currentCardSpecialInfoPopupAddonBase.SetData(this._cardSpecialData, this._detailSpecialData, this._cardData);
			return true;
		}

		/// <summary>
		/// Hides or shows every cached unit model, not only the current one.
		/// </summary>
		private void SetActiveAllInGameUnit(bool isActive)
		{
			IDictionaryEnumerator iter = (IDictionaryEnumerator)this._specialInGameUnitDictionary.GetEnumerator();
			FennodexUnitController tempUnitController = null;
			while (iter.MoveNext())
			{
				tempUnitController = iter.Value as FennodexUnitController;
				tempUnitController.gameObject.SetActive(isActive);
			}
		}

		private void SetActiveAllCardSpecialPopupAddon(bool isActive)
		{
			IDictionaryEnumerator iter = (IDictionaryEnumerator)this._cardSpecialInfoPopupAddonDictionary.GetEnumerator();
			CardSpecialInfoPopupAddonBase tempCardSpecialPopupAddon = null;
			while (iter.MoveNext())
			{
				tempCardSpecialPopupAddon = iter.Value as CardSpecialInfoPopupAddonBase;
				tempCardSpecialPopupAddon.gameObject.SetActive(isActive);
			}
		}

		/// <summary>
		/// On the first request for a unit number, spawns the prefab at "ingameunit/" plus its
		/// resource name under the unit parent, caches it, and moves all its renderers to the
		/// InGameUnit layer. Later requests reuse the cached model.
		/// </summary>
		private FennodexUnitController GetUnitController(TableUnitData unitTableData, bool isOwn)
		{
			QUADABEX.DirectingController tempDirectingController = null;
			FennodexUnitController tempUnitController = null;
			if (!this._specialInGameUnitDictionary.ContainsKey(unitTableData.no))
			{
				string resourcePath = "ingameunit/" + unitTableData.resourceName;
				GameObject newUnitObject = ResourceLoader.CreatePrefab(resourcePath, this._specialInGameUnitParent.transform, true);
				tempUnitController = newUnitObject.GetComponent<FennodexUnitController>();
				this._specialInGameUnitDictionary.Add(unitTableData.no, tempUnitController);
				tempDirectingController = newUnitObject.GetComponent<QUADABEX.DirectingController>();
				tempDirectingController.SetLayerAllRenderer(LayerMask.NameToLayer("InGameUnit"));
			}

			tempUnitController = this._specialInGameUnitDictionary[unitTableData.no];
			// A cached model was not just created, so its directing controller is fetched here.
			if (tempDirectingController == null)
			{
				tempDirectingController = tempUnitController.GetComponent<QUADABEX.DirectingController>();
			}
			// The add color is set on every call: black for an owned special and (-0.5, -0.5,
			// -0.5) otherwise, so the same cached model can be tinted both ways.
			tempDirectingController.SetAddColor(isOwn ? Color.black : new Color(-0.5f, -0.5f, -0.5f));
			return tempUnitController;
		}

		/// <summary>
		/// A tableNo of 0 means the card's own table number; add-ons pass other numbers through the
		/// change-character action. If that card is already shown, SetUI only replays the attack.
		/// Otherwise it reloads the table data, asks the subclass whether the special is owned,
		/// rebuilds the model, name, icon and category buttons, and shows the current add-on.
		/// </summary>
		protected virtual void SetUI(int tableNo = 0)
		{
			int cardTableNo = tableNo;
			if (cardTableNo == 0)
			{
				cardTableNo = this._cardData.tableNo;
			}
			if (this._currentCardTableData != null && this._currentCardTableData.no == cardTableNo)
			{
				SetCurrentUnitToAttack();
				return;
			}

			this._currentCardTableData = TableCard.GetData(cardTableNo);
			// Hides all units and leaves the rest of the view unchanged; the current card stays
			// null, so the next call loads it again.
			if (this._currentCardTableData == null)
			{
				QUADABEX.Debug.LogErrorWithAdditionalData("[CardSpecialInfoPopupBase] SetUI, _currentCardTableData is null. unitTableNo= ", cardTableNo);
				this.SetActiveAllInGameUnit(false);
				return;
			}

			bool isOwnedSpecial = false;
			int specialSlotIndex = -1;
			this.SetSpecialInfo(cardTableNo, out isOwnedSpecial, out specialSlotIndex);

			this._specialBackgroundButton.normalSprite = this.GetIPTypeBackgroundSpriteName(this._currentCardTableData.iPType);

			this.SetActiveAllInGameUnit(false);
			// Only the first linked unit is previewed, scaled by its resourceSizeControl.
			TableUnitData tempUnitData = TableUnit.GetData(this._currentCardTableData.unitLinkList[0]);
			this._currentUnitController = this.GetUnitController(tempUnitData, isOwnedSpecial);
			this._currentUnitController.transform.localScale = Vector3.one * tempUnitData.resourceSizeControl;
			this._currentUnitController.gameObject.SetActive(true);
			ResourceLoader.PlayEffectSound("Sound/Unit/", this._currentCardTableData.startUnitSound, false);

			this.SetCurrentUnitToAttack();

			this._specialName.text = this._currentCardTableData.name;
			this._specialIPTypeIconSprite.spriteName = FENNODEXUtil.GetIPTypeLogoSpriteName(this._currentCardTableData.iPType);

			// All buttons are hidden, then one pooled button is taken for each detail entry.
			// Unused buttons stay hidden, and entries beyond the pool size get no button because
			// the getter returns null.
			this.SetActiveAllCardSpecialInfoPopupCategoryButton(false);
			IDictionaryEnumerator iter = this._cardSpecialData.GetDetailSpecialDataDictionaryEnumerator();
			int index = 0;
			TableCustomDataManager.CardSpecialData.DetailSpecialData tempDetailSpecialData = null;
			CardSpecialInfoPopupCategoryButton tempCardSpecialInfoPopupCategoryButton = null;
			while (iter.MoveNext())
			{
				index = (int)iter.Key;
				tempDetailSpecialData = iter.Value as TableCustomDataManager.CardSpecialData.DetailSpecialData;

				tempCardSpecialInfoPopupCategoryButton = this.GetCardSpecialInfoPopupCategoryButton();
				if (tempCardSpecialInfoPopupCategoryButton == null)
				{ }
				else
				{
					tempCardSpecialInfoPopupCategoryButton.SetData(index, tempDetailSpecialData.specialTypeName, this.SelectSpecialCategory);
					tempCardSpecialInfoPopupCategoryButton.SetSelected(index == this._currentSpecialCategoryIndex);
				}
			}
			// Lays the grid out again after the set of active buttons has changed.
			this._specialCategoryParentGrid.Reposition();

			// Hides every add-on so that only the current category's panel stays visible.
			this.SetActiveAllCardSpecialPopupAddon(false);
			this._currentCardSpecialInfoPopupAddonBase.gameObject.SetActive(true);
		}

		private string GetIPTypeBackgroundSpriteName(IPType ipType)
		{
			return SPECIAL_BACKGROUND_PREFIX + ipType.ToString().ToLower();
		}

		private void SetActiveAllCardSpecialInfoPopupCategoryButton(bool isActive)
		{
			CardSpecialInfoPopupCategoryButton tempCardSpecialinfoPopupCategoryButton = null;
			for (int i = 0; i < this._cardSpecialInfoPopupCategoryButtonList.Count; ++i)
			{
				tempCardSpecialinfoPopupCategoryButton = this._cardSpecialInfoPopupCategoryButtonList[i];
				tempCardSpecialinfoPopupCategoryButton.gameObject.SetActive(isActive);
			}
		}

		/// <summary>
		/// Returns the first pooled button that is not active in the hierarchy and activates it;
		/// this relies on all buttons having just been hidden.
		/// </summary>
		private CardSpecialInfoPopupCategoryButton GetCardSpecialInfoPopupCategoryButton()
		{
			CardSpecialInfoPopupCategoryButton tempCardSpecialinfoPopupCategoryButton = null;
			for (int i = 0; i < this._cardSpecialInfoPopupCategoryButtonList.Count; ++i)
			{
				tempCardSpecialinfoPopupCategoryButton = this._cardSpecialInfoPopupCategoryButtonList[i];
				if (!tempCardSpecialinfoPopupCategoryButton.gameObject.activeInHierarchy)
				{
					tempCardSpecialinfoPopupCategoryButton.gameObject.SetActive(true);
					return tempCardSpecialinfoPopupCategoryButton;
				}
			}

			QUADABEX.Debug.LogError("[CardSpecialInfoPopupBase] GetCardSpecialInfoPopupCategoryButton, Not enough CardSpecialinfoPopupCategoryButton");
			return null;
		}

		private void SpecialInfoBackgroundClick()
		{
			this.SetCurrentUnitToAttack();
		}

		private void SelectSpecialCategory(int categoryIndex)
		{
			// Clicking the category that is already selected does nothing.
			if (this._currentSpecialCategoryIndex == categoryIndex)
			{
				return;
			}
			this._currentSpecialCategoryIndex = categoryIndex;

			if (!this.SetCategoryData())
			{
				return;
			}

			// Cleared so SetUI rebuilds the view for the new category instead of replaying the
			// attack of the card it already shows.
			this._currentCardTableData = null;
			int notuseTableCardNo = 0;
			this.SetUI(notuseTableCardNo);
		}

		/// <summary>
		/// Opens the subclass's info popup for a list item and turns the event camera off while it
		/// is open; RenderCameraOn turns it back on when that popup closes.
		/// </summary>
		private void SpecialListItemInfoButtonAction(CardData cardData)
		{
			PopupBase tempPopup = this.OpenSpecialCardInfoPopup(cardData);
			if (tempPopup == null)
			{
				QUADABEX.Debug.LogError("[CardSpecialInfoPopup] SpecialListItemInfoButtonAction, popup is null.");
				return;
			}

			tempPopup.SetCloseAfterFunc(this.RenderCameraOn);
			EventCamera.instance.SetActive(false);
		}

		/// <summary>
		/// SetUI tints the unit from SetSpecialInfo's isOwnedSpecial, and SetCategoryData passes
		/// GetSpecialSettingAble's result to the add-on.
		/// </summary>
		protected abstract void SetSpecialDataList();
		protected abstract void SetSpecialInfo(int cardTableNo, out bool isOwnedSpecial, out int specialSlotIndex);
		protected abstract void ApplySpecial(int specialCardTableNo, int specialSlotIndex);
		protected abstract void ExtendSlot();
		protected abstract PopupBase OpenSpecialCardInfoPopup(CardData cardData);
		protected abstract bool GetSpecialSettingAble();

		/// <summary>
		/// Null until SetCategoryData has chosen an add-on.
		/// </summary>
		protected SpecialListItemBase GetCurrentSelectedSpecialListItemBase()
		{
			if (this._currentCardSpecialInfoPopupAddonBase == null)
			{
				return null;
			}
			return this._currentCardSpecialInfoPopupAddonBase.currentSelectedListItem;
		}
	}
}
