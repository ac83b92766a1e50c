/*
 * Opens the help detail popup for the serialized help table number and order when clicked. The
 * button hides itself while tutorial progress is below a set threshold.
 */
namespace FENNODEX
{
	using UnityEngine;
	using QUADABEX;

	//ヘルプボタン
	public class HelpButton : MonoBehaviour
	{
		// ヘルプ番号
		[SerializeField]
		int _helpTableNo;

		// 詳細ヘルプ順位
		[SerializeField]
		int _detailHelpOrder;

		private void Awake()
		{
			// ボタンがクリックされたら実行する処理を登録する
			UIButton button = null;
			button = GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, ButtonClick);
		}

		void OnEnable()
		{
			var tutorialManager = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData);
			// The threshold is the start table number of the Section15 skip type; the comparison
			// is >=, so the button shows from that entry on.
			int tutorialTableNo = tutorialManager.GetTutorialStartTableNo(TutorialSkipType.Section15);
			// チュートリアル15章クリア前は非表示
			gameObject.SetActive(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo >= tutorialTableNo);
		}

		//==============================================================
		//ボタンイベント
		//==============================================================

		// ヘルプボタンクリック
		void ButtonClick()
		{
			// 有効なヘルプ番号ではないクリック時は無視する
			if (_helpTableNo < 0) return;

			// 指定なしに不正な順位が設定されている場合はデフォルト値を設定しておく
			if (_detailHelpOrder < 0)
			{
				// The reset is written back to the field, so later clicks also use order 0.
				_detailHelpOrder = 0;
			}

			// 他のポップアップがクリックされた後に現在ヘルプボタンをクリックされると
			// そのポップアップが閉じた状態でヘルプボタンのポップアップが開くようになるためそれの対策である。
			bool isOpen = true;
			if (PopupBase.current != null)
			{
				// isOpen becomes false while another popup is still open, and is passed to
				// SetPopup.
				isOpen = !PopupBase.current.isOpen;
			}

			HelpDetailPopup popup = PopupBase.GetPopup<HelpDetailPopup>(UIPopupNo.kHelpDetailPopup);
			// The popup is opened before SetPopup fills it with the help number, order and open
			// flag.
			popup.OpenPopup(true, false, false);
			popup.SetPopup(_helpTableNo, _detailHelpOrder, isOpen);//現在開いてるポップアップが閉じてない状態でヘルプボタンがクリックされた場合ポップアップが開かないように対策
		}
	}
}
