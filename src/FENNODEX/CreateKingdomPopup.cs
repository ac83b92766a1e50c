using QUADABEX;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	/// <summary>
	/// Dialog for founding a kingdom, opened by the kingdom create view. Its parts are read from the
	/// popup root's children; it shows the gold a kingdom costs, and its create button sends the
	/// name typed in to the game server.
	/// </summary>
	public class CreateKingdomPopup : PopupBase
	{
		/// <summary>
		/// Part indices start at 0 and count up in declaration order, so the child numbering must
		/// follow that order.
		/// </summary>
		private enum Parts
		{
			Background = 0,
			KingdomNameInput,
			CreateButton,
			CreateCoinLabel,
		}

		private UISprite _background;
		private UIInput _kingdomNameInput;
		private UIButton _createButton;
		private UILabel _createCoinLabel;

		public CreateKingdomPopup()
		{ }

		protected override void OnInitialize()
		{
			Dictionary<int, GameObject> childDic = TREE.GetChildList<GameObject>(this.gameObject);
			this._kingdomNameInput = childDic[(int)Parts.KingdomNameInput].GetComponent<UIInput>();
			this._createButton = childDic[(int)Parts.CreateButton].GetComponent<UIButton>();
			this._createCoinLabel = childDic[(int)Parts.CreateCoinLabel].GetComponent<UILabel>();
			EventDelegate.Add(this._createButton.onClick, OnCreate);
		}


		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

			this._createCoinLabel.text = TableKingdom.GetData(1).requiredGold.ToString();
		}

		/// <summary>
		/// The name is held to the kingdom table's length limits, as the kingdom ranking's search
		/// holds a kingdom name.
		/// </summary>
		private void OnCreate()
		{
			string kingdomName = this._kingdomNameInput.value;
			TableKingdomData kingdomTableData = TableKingdom.GetData(1);
			if (kingdomTableData.kingdomNameLimitMin > kingdomName.Length || kingdomTableData.kingdomNameLimitMax < kingdomName.Length)
			{
				FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(429), kingdomTableData.kingdomNameLimitMin, kingdomTableData.kingdomNameLimitMax), "Sound/Se/", "failure_sound");
				return;
			}

			GSingleton<GameInfoNetManager>.instance.RequestKingdomCreate(kingdomName, ClosePopup);
		}
	}
}
