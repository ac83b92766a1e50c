/*
 * Lists help topics as buttons and opens HelpDetailPopup for the topic clicked. OnInitialize
 * collects the prebuilt buttons, and each OpenPopup binds them in order to the rows of the help
 * control sheet. OpenPopup may also start the tutorial step that opens a detail page by itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX {
	public class HelpPopup : PopupBase {
		private enum Parts {
			kHelpListParent = 1,
		}

		/// <summary> 解説要素のボタン </summary>
		private enum ButtonParts {
			name = 1,
			icon,
		}
		class HelpButton {
			public UIButton button;
			public UILabel name;
			public UISprite icon;

			public int tableNo;
		}

		private List<HelpButton> _helpButtonList = new List<HelpButton>();

		protected override void OnInitialize() {
			// Each child of the list parent (parts key 1, the same value as Parts.kHelpListParent)
			// is one topic button with name and icon children.
			Dictionary<int, GameObject> children = TREE.GetChildList<GameObject>( parts[1] );
			IDictionaryEnumerator enm = children.GetEnumerator();
			while( enm.MoveNext() ) {
				GameObject button = (GameObject)enm.Value;
				Dictionary<int,GameObject> childParts = TREE.GetChildList<GameObject>( button );
				HelpButton helpButton	= new HelpButton();
				helpButton.button		= button.GetComponent<UIButton>();
				helpButton.name			= childParts[(int)ButtonParts.name].GetComponent<UILabel>();
				helpButton.icon			= childParts[(int)ButtonParts.icon].GetComponent<UISprite>();
				_helpButtonList.Add( helpButton );
			}
		}

		/// <summary>
		/// Pairs the i-th sheet entry with the i-th button in enumeration order. Entries beyond the
		/// button count are ignored, and entries of link type INVALID hide their button.
		/// </summary>
		private void RefreshData() {
			Dictionary<int , TableHelpControlData> helpControlSheet = TableHelpControl.GetSheet();
			IDictionaryEnumerator itHelpControl = helpControlSheet.GetEnumerator();
			int i = -1;	//	配列番号.

			while( itHelpControl.MoveNext() ) {
				i++;
				if ( _helpButtonList.Count <= i ) {
					break;
				}

				TableHelpControlData data = (TableHelpControlData)itHelpControl.Value;
				if ( data.helpLinkType == TableHelpControl.LinkType.INVALID ) {
					//	解説要素非表示
					_helpButtonList[i].button.gameObject.SetActive( false );
				}
				else {
					//	解説要素登録
					_helpButtonList[i].icon.spriteName = data.listImage;
					_helpButtonList[i].name.text	= data.helpListName;
					_helpButtonList[i].tableNo		= data.no;
					// Old click handlers are cleared first, so reopening the popup does not stack
					// calls to OpenDetailPopup.
					_helpButtonList[i].button.onClick.Clear();
					// The click is bound by method name with the entry's number, so it calls
					// OpenDetailPopup(data.no).
					EventDelegate eventDelagate = UI.MakeEventDelegate( this , "OpenDetailPopup" , new object[] { data.no } );
					EventDelegate.Add( _helpButtonList[i].button.onClick , eventDelagate );
				}
			}	

		}

		private void OpenDetailPopup(int tableNo){
	         // Closes this list before opening the detail page; the detail page's back button
	         // reopens HelpPopup.
	         ClosePopup();
	         HelpDetailPopup popup = PopupBase.GetPopup<HelpDetailPopup>( UIPopupNo.kHelpDetailPopup );
	         popup.OpenPopup( true, false, false );
	         popup.SetPopup( tableNo , 0 , true );
		}


		// 呼ばれるときはList
		public override void OpenPopup( bool isIndependent, bool isFadeDirecting =true, bool isScaleDirecitng=true ) {
			base.OpenPopup( isIndependent, isFadeDirecting, isScaleDirecitng );
			RefreshData();

			//------------ お手伝いバトルチュートリアル ここから ------------
			int tableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>( TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData ).GetTutorialStartTableNo( TutorialSkipType.Section19 );
			int tableNo2 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>( TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData ).GetTutorialStartTableNo( TutorialSkipType.Section20 );
			if ( MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue( tableNo2 , tableNo ) ) {
				// チュートリアル開始.
				if ( MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo >= 2203 ) {
					return;
				}

				MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(
					MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo ,
					ProcessTutorialAddtionalAction );
			}
			//------------ お手伝いバトルチュートリアル ここまで ------------
		}

		//------------ お手伝いバトルチュートリアル ここから ------------
		/// <summary>チュートリアルのストーリー進行以外の付加処理.</summary>
		/// <remarks>推定必要ポインタ:5</remarks>
		/// <param name="tableNo">Table no.</param>
		/// <param name="blockerSettingAction">Blocker setting action.</param>
		/// <param name="processFinishAction">Process finish action.</param>
		private void ProcessTutorialAddtionalAction( int tableNo ,
												 System.Action<bool> blockerSettingAction ,
												 System.Action<bool> processFinishAction ) {

			bool isBlockerAttaching = true;
			switch ( tableNo ) {
				// ヘルプ一覧から解説を確認出来ます.
				case 2202: {
					// Step 2202 finishes without keeping the blocker and opens the detail popup on
					// help control page 1 at its first entry, with the back button shown.
					processFinishAction.Invoke( false );

					HelpDetailPopup popup = PopupBase.GetPopup<HelpDetailPopup>( UIPopupNo.kHelpDetailPopup );
					popup.OpenPopup( false , false , false );
					popup.SetPopup( 1 );
					return;
				}

			}

			// Any other step finishes with the blocker kept.
			processFinishAction.Invoke( isBlockerAttaching );
		}

		//------------ お手伝いバトルチュートリアル ここまで ------------

		public override void ClosePopup() {
			base.ClosePopup();
		}
	}
}
