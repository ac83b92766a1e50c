/*
 * Displays the result of a finished card donation: one card view, the total donated quantity, and
 * two text columns with each donor's quantity and nickname. OnInitialize caches the labels and
 * makes sure the history panel has a SpringPanel. It also creates the card prefab once under the
 * card parent, so SetData has to run after initialization. SetData sums the quantities and builds
 * both columns row by row in the same enumeration order, so each quantity lines up with its
 * nickname. It then springs the history panel back to where it started.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using QUADABEX;
using MessageProtocol;

namespace FENNODEX
{
	/// <summary>
	/// 연맹 카드 기부 완료 시 정보를 담는 팝업.
	/// 카드 기부한 회원과 수량, 기부한 카드를 볼 수 있다.
	/// </summary>
	public class DonatedCardPopup : PopupBase
	{
		/// <summary>
		/// Values are the part numbers passed to GetPart: kTitleLabel 1 makes the next two 2 and 3,
		/// while kCardParent jumps to 10.
		/// </summary>
		private enum Parts
		{
			kTitleLabel = 1,
			kDonatedCountLabel,
			kDonateHistoryScrollPanel,
			kCardParent = 10,
		}

		private enum DonateHistoryParts
		{
			kCountLabel = 1,
			kNickLabel,
		}

		#region Constant
		private const string SUMMON_CARD_PREFAB = "UIUnitCard/SummonCard";
		#endregion

		private UILabel _titleLabel;
		private UILabel _donatedCountLabel;
		private UIPanel _donateHistoryPanel; // DonateHistoryScrollPanel
		private SpringPanel _donateHistorySpringPanel;
		private UILabel _cardCountHistoryLabel;
		private UILabel _donatorNickHistoryLabel; // 기부 이력 닉네임

		/// <summary>
		/// Captured in OnInitialize before any scrolling can happen, so SetData can return the list
		/// to its starting offset.
		/// </summary>
		private Vector3 _donateHistoryPanelOriginPosition = Vector3.zero;	// 기부 이력 패널 위치 값

		private Transform _cardParent;
		private InGameCard _inGameCard;

		protected override void OnInitialize()
		{
			_titleLabel = this.GetPart<UILabel>(Parts.kTitleLabel);
			_donatedCountLabel = this.GetPart<UILabel>(Parts.kDonatedCountLabel);
			_donateHistoryPanel = this.GetPart<UIPanel>(Parts.kDonateHistoryScrollPanel);
			_donateHistorySpringPanel = _donateHistoryPanel.GetComponent<SpringPanel>();
			_donateHistoryPanelOriginPosition = _donateHistoryPanel.transform.localPosition;
			if(_donateHistorySpringPanel == null)
			{
				_donateHistorySpringPanel = _donateHistoryPanel.gameObject.AddComponent<SpringPanel>();
			}

			Dictionary<int, GameObject> donateHistoryPartsDic = null;
			donateHistoryPartsDic = TREE.GetChildList<GameObject>(_donateHistoryPanel.gameObject);
			// Keys are child numbers from TREE.GetChildList, so children numbered 1 and 2 must
			// exist under the history panel or the dictionary lookup throws.
			_cardCountHistoryLabel = donateHistoryPartsDic[(int)DonateHistoryParts.kCountLabel].GetComponent<UILabel>();
			_donatorNickHistoryLabel = donateHistoryPartsDic[(int)DonateHistoryParts.kNickLabel].GetComponent<UILabel>();

			_cardParent = this.GetPart<Transform>(Parts.kCardParent);
			_inGameCard = ResourceLoader.CreatePrefab(SUMMON_CARD_PREFAB, _cardParent, false).GetComponent<InGameCard>();
		}

		public void SetData(CardData cardData, Dictionary<ulong, DonationProgress> donationProgressDataDictionary)
		{
			// 기부 히스토리
			System.Collections.IDictionaryEnumerator cursor = donationProgressDataDictionary.GetEnumerator();
			int donatedTotalCardCount = 0;	// 총 기부 카드 수
			StringBuilder cardCountHistoryText = new StringBuilder();	// 카드 수 히스토리 스트링
			StringBuilder donatorNickHistoryText = new StringBuilder();	// 기부자 닉네임 히스토리 스트링
			DonationProgress donationProgressData = null;
			while (cursor.MoveNext())
			{
				donationProgressData = cursor.Value as DonationProgress;

				// Each entry appends one row to both columns, each ending in a newline. For
				// example, quantities 3 and 2 give a total of 5 and a count column of "x 3\nx
				// 2\n". An empty dictionary leaves both columns empty and shows "x 0".
				donatedTotalCardCount += donationProgressData.Quantity;

				cardCountHistoryText.Append("x " + donationProgressData.Quantity);
				cardCountHistoryText.Append("\n");

				donatorNickHistoryText.Append(donationProgressData.Nick);
				donatorNickHistoryText.Append("\n");
			}

			_donatedCountLabel.text = "x " + donatedTotalCardCount;
			_cardCountHistoryLabel.text = cardCountHistoryText.ToString();
			_donatorNickHistoryLabel.text = donatorNickHistoryText.ToString();
			_inGameCard.SetData(cardData, null);

			// SpringPanel
			_donateHistorySpringPanel.target = _donateHistoryPanelOriginPosition;
			// The very large strength makes the reset nearly instant, so a reused popup shows its
			// history from the start position rather than where it was last scrolled.
			_donateHistorySpringPanel.strength = 100000;
			_donateHistorySpringPanel.enabled = true;
		}
	}
}
