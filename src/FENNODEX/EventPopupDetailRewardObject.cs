/*
 * Shows one reward slot: icon, count, received state, an optional item name and an optional
 * description image. Initialize caches the child widgets by key once; SetData looks up the shop
 * item and hides the whole slot when that item is missing; SetUI then draws from the stored
 * fields. A click on the icon button passes this object to the action set through SetPrefabAction.
 */
using System;
using System.Collections.Generic;

namespace FENNODEX
{
	public class EventPopupDetailRewardObject : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Values match the literal keys used in Initialize; keys 0 and 7 are optional and the rest
		/// must exist.
		/// </summary>
		private enum Parts
		{
			Background,
			IconTexture,
			CountLabel,
			ReceivedObject,
			IconOppacityObj,
			TooltipButton,
			ItemTitle,
			ItemTitleBG,
			DescriptionImage = 10,
		}

		/// <summary>
		/// Background sprite names; the second is used only while the slot is in progress and not
		/// yet received.
		/// </summary>
		private readonly string DEFAULT_BG = "event_reward_bg_1";

		private readonly string PROGRESS_BG = "event_reward_bg_2";

		private string _mainIconFullPath = string.Empty;

		private string _descriptionImageTextureFullPath = string.Empty;

		private Dictionary<int, UnityEngine.GameObject> _parts;

		private UISprite _background;

		private UITexture _iconTexture;

		private UnityEngine.GameObject _iconOppacity;

		private UIButton _packInfoTooltipOpenBtn;

		private UILabel _countLabel;

		private UnityEngine.GameObject _receivedObject;

		private UITexture _descriptionImage;

		private QUADABEX.TableShopItemData _shopItemTableData;

		private int _rewardCount;

		private bool _isProgress;

		private bool _isReceived;

		private System.Action<EventPopupDetailRewardObject> _iconButtonAction;

		private bool _isInitialize;

		private UILabel _itemTitle;

		private UISprite _itemTitleBG;

		protected Dictionary<int, UnityEngine.GameObject> parts
		{
			get
			{
				return _parts;
			}
		}

		public QUADABEX.TableShopItemData shopItemTableData
		{
			get
			{
				return _shopItemTableData;
			}
		}

		public void Initialize()
		{
			if (!_isInitialize)
			{
				_parts = TREE.GetChildList<UnityEngine.GameObject>(base.gameObject);
				// The background (0) and the name background (7) may be missing; the other keys
				// throw KeyNotFoundException if absent.
				if (_parts.ContainsKey(0))
				{
					_background = _parts[0].GetComponent<UISprite>();
				}
				_iconTexture = _parts[1].GetComponent<UITexture>();
				_packInfoTooltipOpenBtn = _parts[5].GetComponent<UIButton>();
				EventDelegate.Add(_packInfoTooltipOpenBtn.onClick, IconButtonAction);
				_iconOppacity = _parts[4];
				_countLabel = _parts[2].GetComponent<UILabel>();
				_receivedObject = _parts[3];
				_descriptionImage = _parts[10].GetComponent<UITexture>();
				_itemTitle = _parts[6].GetComponent<UILabel>();
				if (_parts.ContainsKey(7))
				{
					_itemTitleBG = _parts[7].GetComponent<UISprite>();
				}
				// The item name starts hidden and appears only through SetItemNameOutLineColor or
				// ActivateItemName(true).
				_itemTitle.gameObject.SetActive(false);
				if (_itemTitleBG != null)
				{
					_itemTitleBG.gameObject.SetActive(false);
				}
				_isInitialize = true;
			}
		}

		/// <summary>
		/// table801No is the shop item number; all arguments are stored before the lookup, so SetUI
		/// reads them from the fields.
		/// </summary>
		public void SetData(string iconFullPath, int table801No, int rewardCount, bool isProgress, bool isReceived, string descriptionImageFullPath)
		{
			_mainIconFullPath = iconFullPath;
			_shopItemTableData = QUADABEX.TableShopItem.GetData(table801No);
			_rewardCount = rewardCount;
			_isProgress = isProgress;
			_isReceived = isReceived;
			_descriptionImageTextureFullPath = descriptionImageFullPath;
			// The slot is active only when the shop item exists; otherwise SetUI is skipped.
			base.gameObject.SetActive(_shopItemTableData != null);
			if (!(_shopItemTableData == null))
			{
				_itemTitle.text = _shopItemTableData.name;
				SetUI();
			}
		}

		/// <summary>
		/// Shows the name and its background, then colors the outline and the background
		/// separately.
		/// </summary>
		public void SetItemNameOutLineColor(UnityEngine.Color outlineColor, UnityEngine.Color bgColor)
		{
			ActivateItemName(true);
			_itemTitle.effectColor = outlineColor;
			if (_itemTitleBG != null)
			{
				_itemTitleBG.color = bgColor;
			}
		}

		public void ActivateItemName(bool isActive)
		{
			_itemTitle.gameObject.SetActive(isActive);
			if (_itemTitleBG != null)
			{
				_itemTitleBG.gameObject.SetActive(isActive);
			}
		}

		private void SetUI()
		{
			string text = string.Empty;
			if (_background != null)
			{
				// For example, isProgress true with isReceived false gives PROGRESS_BG; being
				// received or not in progress gives DEFAULT_BG.
				_background.spriteName = ((!_isProgress || _isReceived) ? DEFAULT_BG : PROGRESS_BG);
			}
			_iconTexture.gameObject.SetActive(true);
			_iconTexture.mainTexture = QUADABEX.ResourceLoader.LoadResource<UnityEngine.Texture>(_mainIconFullPath, true);
			// Received slots leave the count text empty.
			if (!_isReceived)
			{
				if (FENNODEXUtil.IsPack(_shopItemTableData.wealthType))
				{
					// Packs, cards and Special items get an "x" prefix; for example, a card with
					// count 3 shows "x" followed by the formatted 3, while other types show only
					// the formatted value.
					text = "x" + Util.GetPriceStringFromValue(_rewardCount);
				}
				else
				{
					switch (_shopItemTableData.wealthType)
					{
					case QUADABEX.WealthType.Card:
					case QUADABEX.WealthType.Special:
						text = "x" + Util.GetPriceStringFromValue(_rewardCount);
						break;
					default:
						text = Util.GetPriceStringFromValue(_rewardCount);
						break;
					}
				}
			}
			_iconOppacity.SetActive(_isReceived);
			_countLabel.text = text;
			_receivedObject.SetActive(_isReceived);
			// An empty path or "-1" means no description image, and the image is hidden.
			if (string.IsNullOrEmpty(_descriptionImageTextureFullPath) || _descriptionImageTextureFullPath == "-1")
			{
				_descriptionImage.gameObject.SetActive(false);
				return;
			}
			_descriptionImage.gameObject.SetActive(true);
			QUADABEX.Debug.LogWarning("_descriptionImageTextureFullPath : " + _descriptionImageTextureFullPath);
			UnityEngine.Texture mainTexture = QUADABEX.ResourceLoader.LoadResource<UnityEngine.Texture>(_descriptionImageTextureFullPath, true);
			_descriptionImage.mainTexture = mainTexture;
		}

		public void SetPrefabAction(System.Action<EventPopupDetailRewardObject> iconButtonAction)
		{
			_iconButtonAction = iconButtonAction;
		}

		/// <summary>
		/// Does nothing until SetPrefabAction has supplied an action.
		/// </summary>
		private void IconButtonAction()
		{
			if (_iconButtonAction != null)
			{
				_iconButtonAction(this);
			}
		}
	}
}
