/*
 * A rank change indicator that maps up, stay and down to sprite names. Initialize binds the icon
 * and label children once, starts the object hidden and repositions its UIGrid.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX {
	public class DeltaRank : MonoBehaviour {
		private enum DeltaRankType {
			kUp = 1,
			kStay = 2,
			kDown = 3,
		}

		/// <summary>
		/// Sprite names for each direction of rank change, keyed by DeltaRankType.
		/// </summary>
		private readonly Dictionary<DeltaRankType, string> DELTA_RANK_ICON = new Dictionary<DeltaRankType, string>() {
			{ DeltaRankType.kUp, "ranking_icon_3" },
			{ DeltaRankType.kStay, "ranking_icon_1" },
			{ DeltaRankType.kDown, "ranking_icon_2" }
		};

		private enum Parts {
			kDeltaIcon = 1,
			kDeltaRankLabel = 2
		}

		private UIGrid _grid = null;
		private UISprite _deltaIcon = null;
		private UILabel _deltaRankLabel = null;

		private bool _isInitialize = false;

		public void Initialize() {
			if (_isInitialize == true) {
				return;
			}

			Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(this.gameObject);
			_grid = GetComponent<UIGrid>();

			_deltaIcon = childList[(int)Parts.kDeltaIcon].GetComponent<UISprite>();
			_deltaRankLabel = childList[(int)Parts.kDeltaRankLabel].GetComponent<UILabel>();

			_isInitialize = true;

			// The object starts hidden; the grid is repositioned after the children are bound.
			this.gameObject.SetActive(false);
			_grid.Reposition();
		}

		public void SetData() {
		}

		private void SetListUI() {
		}
	}
}
