/*
 * A simple-info panel for an ended season. OnInitialize binds seven label and sprite parts for the
 * season and kingdom. OnSetSimpleInfo stores the incoming data as EndedSeasonSimpleData.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX {
	/// <summary>
	/// This data type declares no members of its own beyond DataStructBase.
	/// </summary>
	public class EndedSeasonSimpleData : QUADABEX.DataStructBase {
	}
	
	public class EndedSeasonSimpleInfo : SimpleInfoBase {
		private enum Parts {
			kSeason = 1,
			kSeasonTerm = 2,
			kKingdomMark = 3,
			kKingdomName = 4,
			kKingdomLocation = 5,
			kKingdomLeaderName = 6,
			kKingdomSeasonScore = 7
		}
		
		private UILabel _seasonLabel = null;
		private UILabel _seasonTermLabel = null;
		private UISprite _kingdomMarkSprite = null;
		private UILabel _kingdomNameLabel = null;
		private UILabel _kingdomLocationLabel = null;
		private UILabel _kingdomLeaderNameLabel = null;
		private UILabel _kingdomSeasonScoreLabel = null;
		
		public EndedSeasonSimpleData _endedSeasonSimpleData = null;
		
		/// <summary>
		/// Hides the base class's static current. It returns null when the current panel is not an
		/// EndedSeasonSimpleInfo.
		/// </summary>
		public static new EndedSeasonSimpleInfo current { 
			get { 
				return _current as EndedSeasonSimpleInfo; 
			} 
		}
		
		protected override void OnInitialize() {
			_seasonLabel = GetPart<UILabel>(Parts.kSeason);
			_seasonTermLabel = GetPart<UILabel>(Parts.kSeasonTerm);
			_kingdomMarkSprite = GetPart<UISprite>(Parts.kKingdomMark);
			_kingdomNameLabel = GetPart<UILabel>( Parts.kKingdomName);
			_kingdomLocationLabel = GetPart<UILabel>(Parts.kKingdomLocation);
			_kingdomLeaderNameLabel = GetPart<UILabel>(Parts.kKingdomLeaderName);
			_kingdomSeasonScoreLabel = GetPart<UILabel>(Parts.kKingdomSeasonScore);
		}
		
		protected override void OnSetSimpleInfo(QUADABEX.DataStructBase data) {
			// The as cast yields null when the data is any other DataStructBase type.
			_endedSeasonSimpleData = data as EndedSeasonSimpleData;
		}
		
		public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func) {
			base.SetSimpleInfoFuncUnit(func);
		}
	}
}
