/*
 * Shows a hall-of-fame screen that becomes visible only after a summary request to the server has
 * answered. OnInitialize caches labels, a camera, transforms and the kingdom mark from the part
 * table by Parts id, and wires the kingdom button and the back button. OpenView sends the request,
 * and the response callback is what calls base.OpenView, so opening waits on the reply. Back
 * navigation closes the views held by the back-button singleton and then opens the ranking hub.
 */
using QUADABEX;
using System.Collections.Generic;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	public class HallOfFameView : ContentsUIBase
	{
		/// <summary>
		/// Each value is the key that GetPart and the parts indexer use to find a child, so
		/// changing one must match the keys the parts collection holds.
		/// </summary>
		private enum Parts : int
		{
			kLeagueHallOfFameButton = 1,
			kKingdomHallOfFameButton = 2,

			kNormalRate = 11,
			kNormalLP = 12,

			kGatherCard = 21,

			kLeagueGold = 31,
			kLeagueSilver = 32,
			kLeagueBronze = 33,

			kKingdomGold = 41,
			kKingdomSilver = 42,
			kKingdomBronze = 43,

			kUnitCamera = 50,
			kNormalUnitParent = 51,
			kWinGameUnitParent = 52,
			kLeagueUnitParent = 53,

			kKingdomMark = 54,

			kBackButton = 99
		}

		private enum RankingType : int
		{
			kNormal = 1,
			kLeague,
			kWinGame,
			kKingdom,

			kCount
		}


		private UIButton _leagueHallOfFameButton;
		private UIButton _kingdomHallOfFameButton;
		private UILabel _normalRate;
		private UILabel _normalLP;

		private UILabel _gatherCard;

		private UILabel _leagueGold;
		private UILabel _leagueSilver;
		private UILabel _leagueBronze;

		private UILabel _kingdomGold;
		private UILabel _kingdomSilver;
		private UILabel _kingdomBronze;

		private Camera _unitCamera;
		private Transform _normalUnitParent;
		private Transform _winGameUnitParent;
		private Transform _leagueUnitParent;

		private KingdomMarkItem _kingdomMarkItem;

		private Dictionary<string, HTTPResponse> _leagueDic;
		private Dictionary<string, HTTPResponse> _kingdomDic;

		protected override void OnInitialize()
		{
			#region Button
			this._leagueHallOfFameButton = this.GetPart<UIButton>(Parts.kLeagueHallOfFameButton);
			this._kingdomHallOfFameButton = this.GetPart<UIButton>(Parts.kKingdomHallOfFameButton);
			EventDelegate.Add(this._kingdomHallOfFameButton.onClick, OpenKingdomHallOfFame);
			#endregion Button

			this._normalRate = this.GetPart<UILabel>(Parts.kNormalRate);
			this._normalLP = this.GetPart<UILabel>(Parts.kNormalLP);

			this._gatherCard = this.GetPart<UILabel>(Parts.kGatherCard);

			this._leagueGold = this.GetPart<UILabel>(Parts.kLeagueGold);
			this._leagueSilver = this.GetPart<UILabel>(Parts.kLeagueSilver);
			this._leagueBronze = this.GetPart<UILabel>(Parts.kLeagueBronze);

			this._kingdomGold = this.GetPart<UILabel>(Parts.kKingdomGold);
			this._kingdomSilver = this.GetPart<UILabel>(Parts.kKingdomSilver);
			this._kingdomBronze = this.GetPart<UILabel>(Parts.kKingdomBronze);

			this._unitCamera = this.GetPart<Camera>(Parts.kUnitCamera);
			this._normalUnitParent = this.GetPart<Transform>(Parts.kNormalUnitParent);
			this._winGameUnitParent = this.GetPart<Transform>(Parts.kWinGameUnitParent);
			this._leagueUnitParent = this.GetPart<Transform>(Parts.kLeagueUnitParent);
			this._kingdomMarkItem = this.GetPart<KingdomMarkItem>(Parts.kKingdomMark);

			// The button is searched for in the children of part 99 rather than taken through
			// GetPart, so the UIButton may sit below that part's own object.
			UIButton button = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
			EventDelegate.Add(button.onClick, BackButtonClick);
			// The same handler is also registered as the view's back-button close action, so both
			// routes run the same navigation.
			SetBackButtonCloseViewAction(BackButtonClick);
		}
		/// <summary>
		/// base.OpenView is deliberately not called here; ResponseHallOfFameInfo calls it, so a
		/// request that never answers leaves the view closed.
		/// </summary>
		public override void OpenView()
		{
			RequestHallOfFameInfo();
		}

		public override void CloseView()
		{
			base.CloseView();
		}

		private void RequestHallOfFameInfo()
		{
			// userNo and key from StorageUser identify the caller to the summary endpoint.
			HTTPRequest request = new HTTPRequest("rank/top/summary");
			request.EncodeUInt64("userNo", StorageUser.instance.userNo);
			request.EncodeStr("key", StorageUser.instance.key);

			NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(request, ResponseHallOfFameInfo);
		}

		private void ResponseHallOfFameInfo(HTTPResponse res, params object[] param)
		{
			Debug.LogWarning("Open ResponseHallOfFameInfo : ");
			base.OpenView();
		}

		private void BackButtonClick()
		{
			// Closing first and then opening the hub keeps the hub from opening on top of this
			// view.
			MonoSingleton<BackButton>.instance.CloseAllOpenView();
			GetView(UIViewNo.kRankingHub).OpenView();
		}

		private void OpenLeagueHallOfFame()
		{

		}

		private void OpenKingdomHallOfFame()
		{
			KingdomHallOfFameListPopup popup = PopupBase.GetPopup<KingdomHallOfFameListPopup>(UIPopupNo.kKingdomHallOfFamePopup);
			popup.OpenPopupWithSetData();
		}
	}
}
