/*
 * Shows a help page made of a menu of entries and the explanation text of the selected entry.
 * SetPopup fills the menu from TableHelpControl and TableHelp, creating menu prefabs only when
 * more are needed than already exist and hiding the spares. It then selects an entry and springs
 * both panels back to their saved positions. SelectMenu swaps the text and the highlight.
 * OpenPopup may also hand control to the tutorial, which can close this popup and move to the main
 * view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX {
	public class HelpDetailPopup : PopupBase {
		private enum Parts {
			kName						=2,
			kHelpList					=3,
			kDetailsContentParent		=4,
			kBackKey					=5,
		}


		private readonly string HELP_DETAIL_MENU_PREFAB = "SimpleInfo/HelpDetailButton";

		/// <summary>
		/// One menu row: its button, its highlight object, its label, and the TableHelp number
		/// whose text it shows (-1 until SetPopup assigns one).
		/// </summary>
		private class HelpDetailItem {
			public UIButton button;
			public GameObject selectObject;
			public UILabel name;
			public int tableNo = -1;
		}

		private enum DetailItemChildParts {
			kSelectObj=1,
			kMenuName,
		}

		private UILabel _pageName;

		private UIGrid _helpListParentGrid;
		private UILabel _detailText;

		private List<HelpDetailItem> _helpDetailItemList =						new List<HelpDetailItem>();

		private UIButton	_backButton;

		private SpringPanel _helpListSpringPanel;
		private SpringPanel _detailSpringPanel;

		/// <summary>
		/// Captured in OnInitialize and used as spring targets, so each SetPopup or SelectMenu
		/// scrolls the panels back to where they started.
		/// </summary>
		private Vector3		_helpListOriginPosition = Vector3.zero;
		private Vector3		_detailOriginPosition = Vector3.zero;

		/// <summary>
		/// How many rows the current page uses; rows at or beyond this index are hidden and left
		/// out of highlighting.
		/// </summary>
		private int _currentMenuCount=0;	//	現在表示しているメニューの数.


		protected override void OnInitialize() {
			_pageName		= GetPart<UILabel>( Parts.kName );

			GameObject helpListParent	= GetPart<GameObject>(Parts.kHelpList);	//	解説のメニューリストの親オブジェクト
			_helpListParentGrid		= helpListParent.GetComponentInChildren<UIGrid>();

			GameObject detailsParent	= GetPart<GameObject>( Parts.kDetailsContentParent );		//	解説の詳細の親のオブジェクト
			_detailText				= detailsParent.GetComponentInChildren<UILabel>();

			_backButton				= GetPart<UIButton>(	Parts.kBackKey );
			EventDelegate.Add( _backButton.onClick, OpenHelpPopup );

			_helpListOriginPosition = helpListParent.transform.localPosition;
			_detailOriginPosition	= detailsParent.transform.localPosition;

			_helpListSpringPanel = helpListParent.GetComponent<SpringPanel>();
			// Adds a SpringPanel when the object has none, so the resets in SetPopup and
			// SelectMenu always have a component to drive.
			if( _helpListSpringPanel == null ) {
				_helpListSpringPanel = helpListParent.AddComponent<SpringPanel>();
			}

			_detailSpringPanel = detailsParent.GetComponent<SpringPanel>();
			if( _detailSpringPanel == null ) {
				_detailSpringPanel = detailsParent.AddComponent<SpringPanel>();
			}
		}

		// 呼ばれるときはList
		public override void OpenPopup( bool isIndependent, bool isFadeDirecting =true, bool isScaleDirecitng=true ) {
			base.OpenPopup( isIndependent, isFadeDirecting, isScaleDirecitng );

			//------------ お手伝いバトルチュートリアル ここから ------------
			int tableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>( TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData ).GetTutorialStartTableNo( TutorialSkipType.Section19 );
			int tableNo2 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>( TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData ).GetTutorialStartTableNo( TutorialSkipType.Section20 );
			// When IsInclusiveValue accepts the two section start numbers, the tutorial continues
			// from its current step, but only from step 2203 onward; earlier steps return without
			// starting it.
			if ( MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue( tableNo2 , tableNo  ) ) {
				// チュートリアル開始.
				if ( MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo < 2203 ) {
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
				// お手伝いボトル解説：お手伝いバトルを押してください.
				case 2204: {
					// Step 2204 finishes without keeping the input blocker, closes this popup and
					// shows the main view's tutorial; any other step finishes with the blocker
					// kept.
					processFinishAction.Invoke( false );
					ClosePopup();

					ContentsMainView mainView = ContentsUIBase.GetView<ContentsMainView>( UIViewNo.kContentsMainView );
					mainView.ShowTutorialMainView( 0 );
					return;
				}

			}

			processFinishAction.Invoke( isBlockerAttaching );

		}
		//------------ お手伝いバトルチュートリアル ここまで ------------

		/// <summary> ヘルプの中身を作成 </summary>
		/// <param name="helpControlTableNo">ページの種類</param>
		/// <param name="order">先に開く個別解説ページ</param>
		/// <param name="isBackbuttonActive">戻るボタン表示フラグ</param>
		public void SetPopup( int helpControlTableNo , int order = 0 , bool isBackbuttonActive = true) {


			// Example: a page whose list value is 3 and whose detail begin number is 10 uses
			// TableHelp rows 10, 11 and 12 as its menu entries.
			_currentMenuCount = TableHelpControl.GetListValue( helpControlTableNo );			//	生成するメニューの個数
			int dataBegin = TableHelpControl.GetDetailDataBeginNo( helpControlTableNo );		// header見出し部.

			_pageName.text = TableHelpControl.GetHelpListName( helpControlTableNo );


			Debug.LogWarning( "--------------------------------------menuCount : " + _currentMenuCount );

			// Creates only the rows still missing, so the list grows to the largest page seen so
			// far and is reused afterward.
			for ( int i = _helpDetailItemList.Count ; i < _currentMenuCount ; i++ ) {
				HelpDetailItem item = new HelpDetailItem();
				GameObject helpDetailObject = ResourceLoader.CreatePrefab( HELP_DETAIL_MENU_PREFAB , _helpListParentGrid.transform , false );
				Debug.LogWarning( "helpDetailObject : " + helpDetailObject );
				item.button = helpDetailObject.GetComponent<UIButton>();
				Dictionary<int, GameObject> childParts = TREE.GetChildList<GameObject>( helpDetailObject );
				item.selectObject = childParts[(int)DetailItemChildParts.kSelectObj];
				item.name = childParts[(int)DetailItemChildParts.kMenuName].GetComponent<UILabel>();
				_helpDetailItemList.Add( item );
			}


			for ( int i = 0 ; i < _currentMenuCount ; i++ ) {
				int tableNo = dataBegin + i;
				// An entry whose list order is not positive is hidden but keeps its index, so
				// later rows still map to dataBegin + i.
				if ( TableHelp.GetListOrder( tableNo ) > 0 ) {
					_helpDetailItemList[i].tableNo		= tableNo;
					_helpDetailItemList[i].name.text	= TableHelp.GetListName( tableNo );

					// The click is bound by method name with the row index, so clicking the row
					// calls SelectMenu(i).
					EventDelegate eventDelegate = UI.MakeEventDelegate( this , "SelectMenu" , new object[] { i } );
					EventDelegate.Add( _helpDetailItemList[i].button.onClick , eventDelegate );
					_helpDetailItemList[i].button.gameObject.SetActive( true );
				}
				else {
					_helpDetailItemList[i].button.gameObject.SetActive( false );
				}
			}

			for ( int i = _currentMenuCount ; i < _helpDetailItemList.Count ; i++ ) {
				_helpDetailItemList[i].button.gameObject.SetActive( false );
			}


			// Row 0 is shown first; the requested order is then selected if it is 0 or more, and
			// the default order of 0 simply selects row 0 again.
			if ( _helpDetailItemList.Count > 0 ) {
				SelectMenu( 0 );
			}
	
			_helpListParentGrid.Reposition();

			//	指定された解説項目を展開する
			if( order > -1 ) {
				SelectMenu( order );
			}

			_backButton.gameObject.SetActive(isBackbuttonActive);

			//	SpringPanel		初期化
			_helpListSpringPanel.target		= _helpListOriginPosition;
			// A strength of 20 animates the panels back; SelectMenu's 30000 resets the detail text
			// almost at once.
			_helpListSpringPanel.strength	= 20;
			_helpListSpringPanel.enabled		= true;

			_detailSpringPanel.target		= _detailOriginPosition;
			_detailSpringPanel.strength	= 20;
			_detailSpringPanel.enabled		= true;
		}



		/// <summary> メニュー選択 </summary>
		/// <param name="order"> テーブルに存在するno </param>
		private void SelectMenu( int order ) {

			// order indexes _helpDetailItemList, so it must be below the list's count.
			_detailText.text = TableHelp.GetExplanationString( _helpDetailItemList[order].tableNo );

			//	SpringPanel　を初期値へもどす
			_detailSpringPanel.target		= _detailOriginPosition;
			_detailSpringPanel.strength	= 30000;
			_detailSpringPanel.enabled		= true;

			//	選択されたメニューだけを色を変える
			for ( int i = 0 ; i < _currentMenuCount ; i++ ) {
				if ( order == i ) {
					_helpDetailItemList[i].selectObject.SetActive( true );
					_helpDetailItemList[i].name.effectColor = new Color32( 226, 133, 0, 255);
				} else {
					_helpDetailItemList[i].selectObject.SetActive( false );
					_helpDetailItemList[i].name.effectColor = new Color32(8, 62, 137, 255);
				}
			}
		}

		/// <summary>ヘルプ解説ポップアップを立ち上げる</summary>
		private void OpenHelpPopup () {
			HelpPopup popup = PopupBase.GetPopup<HelpPopup>( UIPopupNo.kHelpPopup );
			popup.OpenPopup( false, false, false );

		}

		public override void ClosePopup() {
			base.ClosePopup();
		}
	}
}
