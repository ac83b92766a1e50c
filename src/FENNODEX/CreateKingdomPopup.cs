using QUADABEX;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	/// <summary>
	/// Dialog for founding a kingdom. Its parts are read from the popup root's children, and its
	/// create button sends the name typed in to the game server.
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
		}

		private void OnCreate()
		{
			GSingleton<GameInfoNetManager>.instance.RequestKingdomCreate(this._kingdomNameInput.value, ClosePopup);
		}
	}
}
