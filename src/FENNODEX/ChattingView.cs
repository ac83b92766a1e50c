/*
 * Drives the in-game chat panel: a slide-out view, opened and closed by a toggle button, that
 * shows one list viewer per message target and the kingdom donation controls. Initialize wires
 * every child widget and builds a world part and a kingdom part keyed by MessageProtocol.Target,
 * then leaves the view locked and closed. OnEnable and OnDisable start and stop two polling
 * coroutines: one tracks new chat sequences, and the other handles donation readiness, the
 * donation arrows inside the list and incoming donation notices. RefreshChatView swaps the visible
 * list viewer and recomputes _nextDonationTime, which the wait timer, the coroutine and local push
 * scheduling all read. Whether the whole object is active depends on three flags, the tutorial
 * lock, the external disable request and the open state, which SetChattingLock,
 * SetChattingUIActive and ChattingUITweenFinished combine.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using QUADABEX;

using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	/// <summary>
	/// Initialize must run before anything else touches this view, because it fills _parts, the
	/// part dictionary and every widget field that the other methods dereference without null
	/// checks.
	/// </summary>
	public class ChattingView : MonoSingleton<ChattingView> 
	{

		/// <summary>
		/// Values are keys into the child map that TREE.GetChildList returns for the directing
		/// parent, so they must match the keys it assigns to those children; the gaps between
		/// values are keys this class does not read.
		/// </summary>
		private enum Parts
		{
			kBlackBackground = 0,
			kInputBox = 1,
			kWorldChatting = 3,
			kKingdomChatting = 4,
			kAlert = 5,
			kFixedChatButton = 10,
			kFixedChatPopup = 20,
			kScrollDownButtonPanel = 30,
		}

		/// <summary>
		/// Keys into the child map of the toggle button's sprite object.
		/// </summary>
		private enum ChatActivateButtonParts
		{
			kBackground = 1,
			kKingdomIndividualDonationReady = 10,
		}

		/// <summary>
		/// Key of the toggle button's child that carries the sprite and the attention tweens.
		/// </summary>
		private enum ActivateTweenParts
		{
			kActivateButtonTween = 1,
		}

		/// <summary>
		/// Keys into the child map of this view's own GameObject.
		/// </summary>
		private enum DirectingParentParts
		{
			kActivateToggle = 50,
			kDirectingParent = 100,
		}

		/// <summary>
		/// Keys into the child map of the scroll-down panel.
		/// </summary>
		private enum ScrollDownButtonParts
		{
			kScrollDownButton = 1,
			kNewMark = 2,
		}

		/// <summary>
		/// One chat tab. It owns the ChattingListViewer found under its root, the last message
		/// sequence this tab has seen, and a callback it uses to ask the owning view to switch
		/// channel. The viewer is initialized and hidden in the constructor, so a tab becomes
		/// visible only when RefreshChatView activates it.
		/// </summary>
		private class ChatUIPart
		{

			private enum Parts
			{
				kChatListViewer = 100,
			}


			private GameObject _rootObject;

			private Dictionary<int, GameObject> _parts;

			private ChattingListViewer _chattingListViewer;

			/// <summary>
			/// Stays zero until UpdateChangedChat first copies in the stored sequence; that
			/// coroutine treats zero as having no baseline yet and skips its new-message checks.
			/// </summary>
			private ulong		_chatLastSequence;

			/// <summary>
			/// Set by the owner after construction; subclasses test it for null before invoking it,
			/// so a click before it is set does nothing.
			/// </summary>
			private Action<MessageProtocol.Target>		_changeChannelAction;

			public ChatUIPart(GameObject rootObject_)
			{
				_rootObject = rootObject_;
				if( _rootObject == null )
				{
					Debug.LogError("[ChatUIPart] ChatUIPart, _rootObject is null");
					return;
				}

				// The subclass constructors index this same map, so their part keys must be
				// children of the same root.
				_parts = TREE.GetChildList<GameObject>(_rootObject);
				_chattingListViewer = _parts[(int)Parts.kChatListViewer].GetComponent<ChattingListViewer>();
				_chattingListViewer.Initialize();
				_chattingListViewer.SetListViewerActivation(false);
			}

			protected GameObject rootObject		{ get { return _rootObject; } }
			protected Dictionary<int, GameObject> parts { get { return _parts; } }

			public ChattingListViewer chattingListViewer		{ get { return _chattingListViewer; } }
			public ulong chatLastSequence						{ get { return _chatLastSequence; } }
			protected Action<MessageProtocol.Target> changeChannelAction			{ get { return _changeChannelAction; } }

			public void SetChangeChannelAction(Action<MessageProtocol.Target> changeChannelAction_)
			{
				_changeChannelAction = changeChannelAction_;
			}

			public void SetChatLastSequence(ulong lastSequence)
			{
				_chatLastSequence = lastSequence;
			}
		}

		
		/// <summary>
		/// Tab for the world channel; its only extra control is a button that asks the owner to
		/// switch to the kingdom channel.
		/// </summary>
		private class WorldChatUIPart : ChatUIPart
		{
			
			private enum WorldChatUIParts
			{
				kKingdomChat = 1,
			}

			
			private UIButton		_kingdomChattingOpenButton;


			public WorldChatUIPart(GameObject rootObject_)
				: base(rootObject_)
			{
				_kingdomChattingOpenButton = parts[(int)WorldChatUIParts.kKingdomChat].GetComponent<UIButton>();

				// NGUI's EventDelegate.Add appends the handler to the button's onClick list, so
				// constructing a second part on the same root would register the handler twice.
				EventDelegate.Add(_kingdomChattingOpenButton.onClick, KingdomChattingOpenButtonClick);
			}

			/// <summary>
			/// OpenChattingView drives this from the tutorial progress number each time the panel
			/// opens on the CHANNEL target.
			/// </summary>
			public void SetKingdomChattingOpenButtonActive(bool isActive)
			{
				_kingdomChattingOpenButton.gameObject.SetActive(isActive);
			}

			private void KingdomChattingOpenButtonClick()
			{
				if( changeChannelAction != null )
				{
					changeChannelAction(MessageProtocol.Target.KINGDOM);
				}
			}
		}


		/// <summary>
		/// Tab for the kingdom channel. Besides its list it holds join, kingdom, friendly-battle
		/// and donation buttons, a wait-timer label, and two arrows that count donation requests
		/// scrolled out of view above and below. Its clicks are forwarded to actions that
		/// ChattingView supplies, and the donation state lives in the two flags below.
		/// </summary>
		private class KingdomChatUIPart : ChatUIPart
		{

			private enum KingdomChatUIParts
			{
				kWorldChat = 1,
				kKingdomButton = 10,
				kFriendlyButton = 11,
				kDonationButton = 12,
				kDonationNotReadyButton = 13,
				kJoinKingdom = 21,

				kWaitRequestObject = 50,
				kWaitRequestTimer = 51,

				kUpDonationAbleIndicator = 60,
				kDownDonationAbleIndicator = 61,
			}

			
			private UIButton		_worldChattingOpenButton;

			private UIButton		_openKingdomButton;
			private UIButton		_friendshipBattleButton;
			private UIButton		_donationButton;
			private UIButton		_donationNotReadyButton;
			private UIButton		_joinKingdomButton;

			private UIButton		_waitRequestButton;
			private UILabel			_waitRequestTimer;
			
			private DonationIndicatorPart		_upDonationIndicator;
			private DonationIndicatorPart		_downDonationIndicator;
			
			private Action			_kingdomButtonClickAction;
			private Action			_kingdomFriendshipBattleButtonClickAction;
			private Action			_donationPopupOpenButton;
			
			/// <summary>
			/// True when the user may donate now according to time and membership; it is set by
			/// SetBaseChatUI and SetDonationButtonActive and gates UpdateRequestDonationAble.
			/// </summary>
			private bool			_isDonationActive;
			/// <summary>
			/// Caches the last result of the card check so that UpdateRequestDonationAble swaps
			/// buttons only when that result changes.
			/// </summary>
			private bool			_isRequestDonationAble = true;


			public KingdomChatUIPart(GameObject rootObject_)
				: base(rootObject_)
			{
				_worldChattingOpenButton = parts[(int)KingdomChatUIParts.kWorldChat].GetComponent<UIButton>();

				EventDelegate.Add(_worldChattingOpenButton.onClick, WorldChattingOpenButtonClick);
				
				_openKingdomButton = parts[(int)KingdomChatUIParts.kKingdomButton].GetComponent<UIButton>();
				EventDelegate.Add(_openKingdomButton.onClick, KingdomButtonClick);
				
				_friendshipBattleButton = parts[(int)KingdomChatUIParts.kFriendlyButton].GetComponent<UIButton>();
				EventDelegate.Add(_friendshipBattleButton.onClick, KingdomFriendshipBattleButtonClick);
				
				_donationButton = parts[(int)KingdomChatUIParts.kDonationButton].GetComponent<UIButton>();
				EventDelegate.Add(_donationButton.onClick, DonationPopupOpenButtonClick);

				_donationNotReadyButton = parts[(int)KingdomChatUIParts.kDonationNotReadyButton].GetComponent<UIButton>();
				EventDelegate.Add(_donationNotReadyButton.onClick, DonationNotReadyButtonClick);

				_joinKingdomButton = parts[(int)KingdomChatUIParts.kJoinKingdom].GetComponent<UIButton>();
				EventDelegate.Add(_joinKingdomButton.onClick, KingdomButtonClick);


				_waitRequestButton = parts[(int)KingdomChatUIParts.kWaitRequestObject].GetComponent<UIButton>();
				EventDelegate.Add(_waitRequestButton.onClick, WaitRequestButtonClick);

				_waitRequestTimer = parts[(int)KingdomChatUIParts.kWaitRequestTimer].GetComponent<UILabel>();


				// SetData with a count of zero hides the arrow, so both arrows start hidden until
				// CheckDonationData finds off-screen donation requests.
				_upDonationIndicator = new DonationIndicatorPart(parts[(int)KingdomChatUIParts.kUpDonationAbleIndicator], DonationIndicatorButtonClick);
				_upDonationIndicator.SetData(0, 0);

				_downDonationIndicator = new DonationIndicatorPart(parts[(int)KingdomChatUIParts.kDownDonationAbleIndicator], DonationIndicatorButtonClick);	
				_downDonationIndicator.SetData(0, 0);
			}
			
			public bool isRequestDonationAble	{ get { return _isRequestDonationAble; } }

			/// <summary>
			/// Resets the tab to its membership layout: without a kingdom only the join button is
			/// left, and with one the donation button is shown and the waiting widgets are hidden.
			/// RefreshChatView calls this before it decides the time-based donation state.
			/// </summary>
			public void SetBaseChatUI(bool hasKingdom)
			{
				_openKingdomButton.gameObject.SetActive(hasKingdom);
				_friendshipBattleButton.gameObject.SetActive(hasKingdom);
				_joinKingdomButton.gameObject.SetActive(!hasKingdom);
				
				_donationButton.gameObject.SetActive(hasKingdom);
				_donationNotReadyButton.gameObject.SetActive(false);

				_waitRequestButton.gameObject.SetActive(false);
				_waitRequestTimer.gameObject.SetActive(false);

				_isDonationActive = hasKingdom;
				// Reset to true so that the next UpdateRequestDonationAble call recomputes the
				// card check and swaps buttons if the result is false.
				_isRequestDonationAble = true;
			}

			public void SetWaitRequestTimerLabel(string text)
			{
				_waitRequestTimer.text = text;
			}

			/// <summary>
			/// Forwards the counts and scroll targets that CheckDonationData computes; a zero count
			/// hides that arrow.
			/// </summary>
			public void SetDonationIndicatorData(	
				int upDonationAbleCount, float upDonationScrollPosition, 
				int downDonationAbleCount, float downDonationScrollPosition )
			{
				_upDonationIndicator.SetData(upDonationAbleCount, upDonationScrollPosition);
				_downDonationIndicator.SetData(downDonationAbleCount, downDonationScrollPosition);
			}


			public void SetKingdomButtonClick(Action action)
			{
				_kingdomButtonClickAction = action;
			}

			public void SetKingdomFriendShipBattleButtonClickAction(Action action)
			{
				_kingdomFriendshipBattleButtonClickAction = action;
			}

			public void SetDonationOpenPopupButton(Action action)
			{
				_donationPopupOpenButton = action;
			}
			

			private void WorldChattingOpenButtonClick()
			{
				if( changeChannelAction != null )
				{
					changeChannelAction(MessageProtocol.Target.CHANNEL);
				}
			}
			
			private void KingdomButtonClick()
			{
				if( _kingdomButtonClickAction != null )
				{
					_kingdomButtonClickAction();
				}
			}
			
			private void KingdomFriendshipBattleButtonClick()
			{
				if( _kingdomFriendshipBattleButtonClickAction != null )
				{
					_kingdomFriendshipBattleButtonClickAction();
				}
			}
			
			private void DonationPopupOpenButtonClick()
			{
				if( _donationPopupOpenButton != null )
				{
					_donationPopupOpenButton();
				}
			}

			private void DonationNotReadyButtonClick()
			{
				string toastMessage = TableUIString.GetUIString(1002); // "시종에게 의뢰할만한 추천 카드가 없습니다."
				FENNODEXUtil.OnToastMessageAndEffectSound(toastMessage, "Sound/Se/", "failure_sound");
			}

			/// <summary>
			/// Chooses between the donate button (true) and the waiting button with its countdown
			/// label (false). It resets the cached card flag to true and, when donation is active,
			/// re-runs the card check at once. For example, if no card qualifies, the check returns
			/// false, which differs from the reset true, so the not-ready button replaces the
			/// donate button.
			/// </summary>
			public void SetDonationButtonActive(bool isActive)
            {
				_isDonationActive = isActive;
				_isRequestDonationAble = true;

				_donationButton.gameObject.SetActive(isActive);
				_donationNotReadyButton.gameObject.SetActive(false);

				_waitRequestButton.gameObject.SetActive(!isActive);
				_waitRequestTimer.gameObject.SetActive(!isActive);
				
				if( _isDonationActive != false )
				{
					UpdateRequestDonationAble();
				}
			}

			/// <summary>
			/// Does nothing while donation is inactive, so the waiting buttons that
			/// SetDonationButtonActive(false) showed are never replaced here. Otherwise it asks
			/// FENNODEXUtil for a Unique-rarity card the user can request. If the answer is
			/// unchanged nothing is touched; if it changed, exactly one of the donate and not-ready
			/// buttons is shown.
			/// </summary>
			public void UpdateRequestDonationAble()
			{
				if( _isDonationActive == false ) return;

				bool isRequestDonationAble = FENNODEXUtil.GetRequestDonationAbleCardList(CardRarity.Unique);
				if( _isRequestDonationAble == isRequestDonationAble ) return;


				_isRequestDonationAble = isRequestDonationAble;
				_donationButton.gameObject.SetActive(_isRequestDonationAble);
				_donationNotReadyButton.gameObject.SetActive(!_isRequestDonationAble);
			}
			
			/// <summary>
			/// Shown while the cooldown timer runs; it only plays a failure toast and sound.
			/// </summary>
			private void WaitRequestButtonClick()
			{
				string toastMessage = TableUIString.GetUIString(97);
				FENNODEXUtil.OnToastMessageAndEffectSound(toastMessage, "Sound/Se/", "failure_sound");
			}
			
			/// <summary>
			/// Both arrows route here, and the stored Y position is handed to the list viewer so it
			/// scrolls to that donation message.
			/// </summary>
			private void DonationIndicatorButtonClick(float scrollYPosition)
			{
				this.chattingListViewer.SetScrollPosition(scrollYPosition);
			}

			/// <summary>
			/// One arrow widget: a count label plus a button that reports the scroll position
			/// stored by the last SetData with a positive count.
			/// </summary>
			private class DonationIndicatorPart
			{
				private enum DonationIndicatorParts
				{
					kCountLabel = 1,
					kButton = 2,
				}

				private GameObject		_rootGameObject;
				private UILabel			_countLabel;
				private UIButton		_button;

				private float			_scrollYPosition;
				private Action<float>	_buttonClickAction;
				
				public DonationIndicatorPart(GameObject rootGameObject, Action<float> buttonAction)
				{
					_rootGameObject = rootGameObject;
					_buttonClickAction = buttonAction;
					
					Dictionary<int, GameObject> tempGameObjectDic = TREE.GetChildList<GameObject>(_rootGameObject);
					_countLabel = tempGameObjectDic[(int)DonationIndicatorParts.kCountLabel].GetComponent<UILabel>();
					_button = tempGameObjectDic[(int)DonationIndicatorParts.kButton].GetComponent<UIButton>();
					
					EventDelegate.Add(_button.onClick, ButtonClick);
				}
				
				/// <summary>
				/// When count is zero or negative the widget is hidden and the previous scroll
				/// position is kept; it is only used again once a positive count re-shows the
				/// widget.
				/// </summary>
				public void SetData(int count, float scrollYPosition_)
				{
					bool isActive = count > 0;
					_rootGameObject.SetActive(isActive);
					if( isActive == false ) return;
					
					_countLabel.text = count.ToString();
					_scrollYPosition = scrollYPosition_;
				}
				
				private void ButtonClick()
				{
					if( _buttonClickAction != null )
					{
						_buttonClickAction(_scrollYPosition);
					}
				}   
			}
		}

		private Dictionary<int, GameObject> _parts;
		
		/// <summary>
		/// Filled once in Initialize with CHANNEL and KINGDOM; GetChatUIPart returns null for any
		/// other target.
		/// </summary>
		private Dictionary<MessageProtocol.Target, ChatUIPart> _chatUIPartDictionary = new Dictionary<MessageProtocol.Target, ChatUIPart>();

		private UILabel _alertMessage;
		private UIButton		_activateToggleButton;

		private UISprite _activateToggleSprite;
		private UISprite _activateToggleBackground;

		private GameObject _activateToggleKingdomIndividualDonationReadyObject;
		private PlayTweenWhenEnable _activateToggleKingdomIndividualDonationReadyObjectTween;

		private TweenPosition	_activateToggleTweenPos;

		/// <summary>
		/// Every UITweener under the toggle's sprite; PlayChangedChatDirection plays them to signal
		/// unseen chat while the panel is closed.
		/// </summary>
		private UITweener[]		_activateToggleChangedDirection;
		/// <summary>
		/// True while that attention animation runs, so UpdateChangedChat does not restart it on
		/// every poll.
		/// </summary>
		private bool			_isPlayActivateChangedDirection;

		private TweenPosition	_chattingUITween;
		
		private UITweener[]		_chattingBlackBackgroundTweeners;

		private UIInput			_chatInput;

		private UIButton		_fixedChatButton;		
		private FixedChatPopup	_fixedChatPopup;
		
		private GameObject		_scrollDownButtonPanel;
		private GameObject		_alertNewChatObject;

		/// <summary>
		/// A single cached wait object is reused for every 0.5 second pause in CheckDonationData.
		/// </summary>
		private WaitForSeconds	_updateWaitSecond = YieldUtil.GetWaitForSeconds(0.5f);

		/// <summary>
		/// Added as a component in Initialize; it calls DonationTimerAction while counting and
		/// DonationTimeEndAction when the target time is reached.
		/// </summary>
		private FENNODEXTimer		_nextDonationWaitTimer;
		/// <summary>
		/// Null until RefreshChatView first computes it for a kingdom member with both kingdom data
		/// objects present; the coroutine and the push code skip donation work while it is null.
		/// </summary>
		private DateTime?		_nextDonationTime;

		/// <summary>
		/// True only until the first pass of CheckDonationData that finds the message channel
		/// joined; donation notices from that pass open a popup, and later ones go to top
		/// notifications.
		/// </summary>
		private bool			_isShowDonatedPopup = true;
		private bool			_isChattingOpen;
		/// <summary>
		/// Set by SetChattingUIActive(false); when the panel is open, hiding waits until the close
		/// tween finishes.
		/// </summary>
		private bool			_disableChattingUI;
		/// <summary>
		/// While true the GameObject stays inactive no matter what SetChattingUIActive requests.
		/// </summary>
		private bool			_isChattingLock;
		/// <summary>
		/// Set by the fixed chat popup; with cheats enabled in config it makes RefreshChatView show
		/// the text input.
		/// </summary>
		private bool			_isCheatEnterActive;

		private MessageProtocol.Target		_currentChatTarget = MessageProtocol.Target.KINGDOM;

		private const string					TAP_OPEN = "chat_tap_icon";
		private const string					TAP_CLOSE = "chat_tap_close_icon";

		public bool isChattingOpen
		{
			get { return _isChattingOpen; }
		}

		/// <summary>
		/// Looks up widgets by the key maps and registers the click, submit and tween handlers. It
		/// then builds both chat tabs with their callbacks, creates the donation timer, and finally
		/// refreshes, locks and closes the view. Calling it twice would add duplicate dictionary
		/// keys and throw, and would attach a second timer component.
		/// </summary>
		public void Initialize()
		{
			Dictionary<int, GameObject> tempGameObjectDictionary = TREE.GetChildList<GameObject>(this.gameObject);
			GameObject directingParent = tempGameObjectDictionary[(int)DirectingParentParts.kDirectingParent];


			_chattingUITween = directingParent.GetComponent<TweenPosition>();
			// Runs after both the open and the close tween; ChattingUITweenFinished uses it to
			// hide the object once a close finishes during a disable request.
			_chattingUITween.AddOnFinished(ChattingUITweenFinished);

			_activateToggleButton = tempGameObjectDictionary[(int)DirectingParentParts.kActivateToggle].GetComponent<UIButton>();
			EventDelegate.Add(_activateToggleButton.onClick, ActivateButtonClickAction);

			_activateToggleTweenPos = _activateToggleButton.GetComponent<TweenPosition>();

			Dictionary<int, GameObject> activateToggleGameObjectDictionary = TREE.GetChildList<GameObject>(_activateToggleButton.gameObject);
			GameObject activateToggleButtonParentGameObject = activateToggleGameObjectDictionary[(int)ActivateTweenParts.kActivateButtonTween];
			// GetComponentsInChildren also returns tweeners on this object itself, so the sprite's
			// own tweens are part of the attention animation.
			_activateToggleChangedDirection = activateToggleButtonParentGameObject.GetComponentsInChildren<UITweener>();

			_activateToggleSprite = activateToggleButtonParentGameObject.GetComponent<UISprite>();

			Dictionary<int, GameObject> activateToggleChildGameObjectDictionary = TREE.GetChildList<GameObject>(_activateToggleSprite.gameObject);
			_activateToggleBackground = activateToggleChildGameObjectDictionary[(int)ChatActivateButtonParts.kBackground].GetComponent<UISprite>();

			_activateToggleKingdomIndividualDonationReadyObject = activateToggleChildGameObjectDictionary[(int)ChatActivateButtonParts.kKingdomIndividualDonationReady];
			_activateToggleKingdomIndividualDonationReadyObject.SetActive(false);
			_activateToggleKingdomIndividualDonationReadyObjectTween = _activateToggleKingdomIndividualDonationReadyObject.GetComponent<PlayTweenWhenEnable>();

			// The tabs, input, alert and buttons are children of the directing parent, which is
			// the object the open and close tween moves.
			_parts = TREE.GetChildList<GameObject>(directingParent);


			WorldChatUIPart worldChatUIPart = new WorldChatUIPart(_parts[(int)Parts.kWorldChatting]);
			worldChatUIPart.SetChangeChannelAction(RefreshChatView);
			_chatUIPartDictionary.Add(MessageProtocol.Target.CHANNEL, worldChatUIPart);

			KingdomChatUIPart kingdomChatUIPart = new KingdomChatUIPart(_parts[(int)Parts.kKingdomChatting]);
			kingdomChatUIPart.SetChangeChannelAction(RefreshChatView);
			kingdomChatUIPart.SetKingdomButtonClick(this.KingdomButtonClick);
			kingdomChatUIPart.SetKingdomFriendShipBattleButtonClickAction(this.RequestKingdomFriendshipBattle);
			kingdomChatUIPart.SetDonationOpenPopupButton(this.OpenDonationPopup);
			_chatUIPartDictionary.Add(MessageProtocol.Target.KINGDOM, kingdomChatUIPart);
			
			_alertMessage = _parts[(int)Parts.kAlert].GetComponent<UILabel>();
			
			
			_chattingBlackBackgroundTweeners = _parts[(int)Parts.kBlackBackground].GetComponentsInChildren<UITweener>();
			
			// Tapping the dimmed backdrop closes the panel.
			EventDelegate.Add(_parts[(int)Parts.kBlackBackground].GetComponent<UIButton>().onClick, CloseChattingView);
			
			_chatInput = _parts[(int)Parts.kInputBox].GetComponent<UIInput>();
			_chatInput.gameObject.SetActive(false);
			// Submitting the input field runs ClickApplyChatButton.
			EventDelegate.Add(_chatInput.onSubmit, ClickApplyChatButton);

			
			_fixedChatButton = _parts[(int)Parts.kFixedChatButton].GetComponent<UIButton>();
			EventDelegate.Add(_fixedChatButton.onClick, OpenFixedChatPopup);
			
			_fixedChatPopup = _parts[(int)Parts.kFixedChatPopup].GetComponent<FixedChatPopup>();
			_fixedChatPopup.Initialize();
			_fixedChatPopup.SetCheatActiveAction(SetCheatEnterActive);
			_fixedChatPopup.SetSendChatAction(SendChat);

			_scrollDownButtonPanel = _parts[(int)Parts.kScrollDownButtonPanel];
			_scrollDownButtonPanel.SetActive(false);
			
			tempGameObjectDictionary = TREE.GetChildList<GameObject>(_scrollDownButtonPanel);
			
			UIButton scrollDownButton = tempGameObjectDictionary[(int)ScrollDownButtonParts.kScrollDownButton].GetComponent<UIButton>();
			EventDelegate.Add(scrollDownButton.onClick, ScrollDownButtonClick);
			
			_alertNewChatObject = tempGameObjectDictionary[(int)ScrollDownButtonParts.kNewMark];
			_alertNewChatObject.gameObject.SetActive(false);
			

			_nextDonationWaitTimer = this.gameObject.AddComponent<FENNODEXTimer>();
			_nextDonationWaitTimer.SetTimerAction(DonationTimerAction);
			// The end actions are passed as an array; only DonationTimeEndAction is registered.
			_nextDonationWaitTimer.SetTimeEndAction(new Action[]{DonationTimeEndAction});


			// start
			_currentChatTarget = MessageProtocol.Target.KINGDOM;
			_isChattingOpen = false;

			
			// Refreshes before locking so the kingdom tab's layout and donation time are computed
			// even though the object is about to be deactivated.
			RefreshChatView(_currentChatTarget);
			SetChattingLock(true); // Tutorial 완료전까지 잠금, 초기화 필수!
			// Plays the close tweens and sets the toggle icon, leaving _isChattingOpen false for
			// the first user toggle.
			CloseChattingView();

			// LocalPushManager calls AddDonationAblePush when the application pauses, so a pending
			// donation notice can be scheduled then.
			MonoSingleton<LocalPushManager>.instance.SetPushAddWhenApplicationPauseAction(this.AddDonationAblePush);
		}

		/// <summary>
		/// The string overloads are used so that OnDisable's StopCoroutine by name can stop them;
		/// in Unity, stopping by name only works for coroutines started by name.
		/// </summary>
		private void OnEnable()
		{
			StartCoroutine("CheckDonationData");
			StartCoroutine("UpdateChangedChat");
		}

		private void OnDisable()
		{
			StopCoroutine("CheckDonationData");
			StopCoroutine("UpdateChangedChat");
		}

		/// <summary>
		/// Public entry point that stores the requested target; when the panel is already open it
		/// only refreshes instead of replaying the open tweens.
		/// </summary>
		public void OpenChattingView(MessageProtocol.Target target)
		{
			_currentChatTarget = target;
			
			if( _isChattingOpen == false ) // 오픈 됐다면 채널만 변경
			{
				OpenChattingView();
			}
			else
			{
				RefreshChatView(target);
			}
		}
		
		
		/// <summary>
		/// Sets the open flag first because RefreshChatView and the polling coroutines read it. It
		/// then plays the slide, toggle and backdrop tweens forward, activates the current tab,
		/// hands its viewer the stored message list, clears the attention animation, switches the
		/// toggle icon and hides the donation-ready badge.
		/// </summary>
		private void OpenChattingView()
		{
			_isChattingOpen = true;
			
			_chattingUITween.PlayForward();
			_activateToggleTweenPos.PlayForward();
			
			foreach( UITweener tempTween in _chattingBlackBackgroundTweeners )
			{
				tempTween.PlayForward();
			}

			RefreshChatView(_currentChatTarget);


			int currentTableNo = MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;

			// Only the world tab has this button; it is shown once the tutorial table number
			// reaches 2600.
			if( _currentChatTarget == MessageProtocol.Target.CHANNEL )
			{
				WorldChatUIPart worldChatUIPart = GetChatUIPart(_currentChatTarget) as WorldChatUIPart;
				if( worldChatUIPart != null )
				{
					// 한 번 킹지 탭에 들어가면 활성화
					worldChatUIPart.SetKingdomChattingOpenButtonActive(currentTableNo >= 2600);
				}
			}


			// The viewer receives the storage's linked list by ref, so it reads messages from that
			// list as it is.
			SetChattingListViewerData();

			PlayChangedChatDirection(false);

			_activateToggleSprite.spriteName = TAP_CLOSE;

			SetKingdomIndividualDonationReadyObjectActive(false);
		}

		/// <summary>
		/// Mirrors OpenChattingView in reverse and hides the current tab's viewer. The GameObject
		/// stays active here; ChattingUITweenFinished decides on hiding once the tween ends.
		/// </summary>
		public void CloseChattingView()
		{
			PlayChangedChatDirection(false);

			_isChattingOpen = false;
			
			_chattingUITween.PlayReverse();
			_activateToggleTweenPos.PlayReverse();
			
			foreach( UITweener tempTween in _chattingBlackBackgroundTweeners )
			{
				tempTween.PlayReverse();
			}

			ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
			if( chatUIPart != null )
			{
				chatUIPart.chattingListViewer.SetListViewerActivation(false);
			}

			_activateToggleSprite.spriteName = TAP_OPEN;
		}

		/// <summary>
		/// Returns null for targets without a tab instead of throwing, and every caller checks for
		/// that.
		/// </summary>
		private ChatUIPart GetChatUIPart(MessageProtocol.Target channel)
		{
			if( _chatUIPartDictionary.ContainsKey(channel) == false ) return null;

			return _chatUIPartDictionary[channel];
		}

		/// <summary>
		/// Public refresh for outside callers; it keeps the current target.
		/// </summary>
		public void RefreshChatView()
		{
			RefreshChatView(_currentChatTarget);
		}

		/// <summary>
		/// Hides the old tab, makes the new one current, scrolls it to the end and shows it, then
		/// sets the alert text and the kingdom controls. Because the argument is replaced at the
		/// start, the kingdom tab is the one activated and _currentChatTarget becomes KINGDOM after
		/// every call.
		/// </summary>
		private void RefreshChatView(MessageProtocol.Target channel)
		{
			channel = MessageProtocol.Target.KINGDOM; // 합병 후 하나의 채팅방 사용!

			ChatUIPart nowChatUIPart = null;
			// The old tab is found through _currentChatTarget before it is overwritten, which is
			// why the assignment below comes afterwards.
			nowChatUIPart = GetChatUIPart(_currentChatTarget);
			if( nowChatUIPart != null )
			{
				nowChatUIPart.chattingListViewer.SetListViewerActivation(false);
			}


			_currentChatTarget = channel;
			nowChatUIPart = GetChatUIPart(_currentChatTarget);
			if( nowChatUIPart == null ) return;

			nowChatUIPart.chattingListViewer.SetScrollToEnd();
			nowChatUIPart.chattingListViewer.SetListViewerActivation(true);

			// The input field is only turned on here and never turned off by this method.
			if( GSingleton<PJConfigHandler>.instance.IsCheatOn() && _isCheatEnterActive )
			{
				_chatInput.gameObject.SetActive(true);
			}
			
			switch( channel )
			{
				case MessageProtocol.Target.CHANNEL :
					_alertMessage.text = TableUIString.GetUIString(713);
					break;
				case MessageProtocol.Target.KINGDOM :
				{
					_alertMessage.text = string.Empty;
					
					// 데이터 체크해서 3Depth 항목 설정
					ulong kingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
					// A kingdom number of zero means the user has no kingdom.
					bool hasKingdom = kingdomNo != 0;
					
					KingdomChatUIPart kingdomChatUIPart = nowChatUIPart as KingdomChatUIPart;
					kingdomChatUIPart.SetBaseChatUI(hasKingdom);
					
					// Members get the fixed chat button and a recomputed donation time;
					// non-members lose the fixed chat button and get a refreshed list.
					if( hasKingdom ) // Reset data
					{
						_fixedChatButton.gameObject.SetActive(true);
						
						// 킹덤 가입여부가 저장되지 않는 문제는 킹덤 가입 시, 킹지창을 다시 갈 수밖에 없으니 활성화 될 때 처리가 안되는 것으로 판단!
						// 가입한 킹덤 가입 여부 및 키덤 개별 기부가 가능한 상황인지 체크

						KingdomData userKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
						KingdomUserData kingdomUserData = GSingleton<StorageUser>.instance.userData.kingdomUserData;
						KingdomPrivateUserData	kingdomPrivateUserData = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData;

						// If kingdomUserData or kingdomPrivateUserData is null, _nextDonationTime keeps its previous value,
						// or null, and the donation timer is not restarted.
						if( kingdomUserData != null && kingdomPrivateUserData != null )
						{
							// 가까운 기부가 가능한 시간이 가입시간 + 신규 가입 후 텀, 혹은 의뢰 시간 + 등급에 따른 쿨타임 중 무엇인지 체크
							int requestDonationCoolTime = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomDonationData>(TableCustomDataManager.TableCustomDataType.kKingdomDonationData).GetNextDonationCoolTime(DonationType.Individual, GSingleton<StorageUser>.instance.userData.tier);
							// Next donation time is the later of two limits: last request time
							// plus the tier cooldown, and join time plus the new-member wait.
							// Example: a request at time T with a 3600 second cooldown gives
							// T+3600, and a join at J with an 86400 second wait gives J+86400; the
							// larger of the two is stored.
							int newerDonationCoolTime = TableKingdom.GetNewMemberIndividualDonationLimitTime(1);
							DateTime nextRequestDonationTime = Util.ConvertUnixTimeToDateTime(kingdomPrivateUserData.kingdomLastDonationRequestTime).AddSeconds(requestDonationCoolTime);
							DateTime nextAbleDonationTime = Util.ConvertUnixTimeToDateTime(kingdomUserData.kingdomJoinTime).AddSeconds(newerDonationCoolTime);
							_nextDonationTime = nextRequestDonationTime > nextAbleDonationTime ? nextRequestDonationTime : nextAbleDonationTime;

							// While time remains the tab shows the waiting button and the timer
							// counts down to the same moment; DonationTimeEndAction reverses this
							// when it fires.
							if( GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _nextDonationTime.Value) == false ) // 시간 남음
							{
								kingdomChatUIPart.SetDonationButtonActive(false);
								_nextDonationWaitTimer.StartTimer(_nextDonationTime.Value);
							}
							else
							{
								kingdomChatUIPart.SetDonationButtonActive(true);
							}
						}
					}
					else
					{
						_fixedChatButton.gameObject.SetActive(false);
						// Non-members do not reach the timer code, so any earlier
						// _nextDonationTime is kept.
						kingdomChatUIPart.chattingListViewer.Refresh();
					}

					break;
				}
			}
		}

		/// <summary>
		/// Records the caller's wish, but the lock wins, and hiding is deferred while the panel is
		/// open. Example: with the lock off and the panel open, false only sets the flag, and the
		/// object is hidden by ChattingUITweenFinished after the next close.
		/// </summary>
		public void SetChattingUIActive(bool isActive)
		{
			_disableChattingUI = !isActive;

			if( _isChattingLock ) return;
			
			if( _disableChattingUI == false )
			{
				this.gameObject.SetActive(true);
			}
			else if( _isChattingOpen == false )
			{
				this.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// The badge's tween is replayed each time it is shown; hiding only deactivates the object.
		/// </summary>
		private void SetKingdomIndividualDonationReadyObjectActive(bool isActive)
		{
			_activateToggleKingdomIndividualDonationReadyObject.SetActive(isActive);
			
			if( isActive )
			{
				_activateToggleKingdomIndividualDonationReadyObjectTween.PlayForward();
			}
		}
		
		/// <summary>
		/// Called on each open so the viewer is pointed at the storage list for the current target.
		/// </summary>
		private void SetChattingListViewerData()
		{
			ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
			if( chatUIPart == null ) return;
			
			LinkedList<ChatMessageData> dataList = GSingleton<StorageChatMessage>.instance.GetChatMessageDataList((int)_currentChatTarget);
			chatUIPart.chattingListViewer.SetChatMessageDataListRefrence(ref dataList);
		}

		/// <summary>
		/// Polls roughly once a second, every pass ending with two 0.5 second waits. While the
		/// message channel is not joined it retries every 0.5 seconds and does nothing else. Once
		/// joined it updates the donation-ready badge or button state, recomputes the off-screen
		/// donation arrows while the panel is open, and shows at most one incoming donation notice
		/// per pass.
		/// </summary>
		private IEnumerator CheckDonationData()
		{
			while( true )
			{
				// Retry Joined Channel
				if( NetSingleton<MessageServerManager_Clone>.instance.IsJoinedChannel((int)_currentChatTarget) == false )
				{
					// This path skips the reset of _isShowDonatedPopup, so the popup mode lasts
					// until the channel is joined.
					yield return _updateWaitSecond;
					continue;
				}


				// 도네이션

				KingdomChatUIPart kingdomChatUIPart = GetChatUIPart(_currentChatTarget) as KingdomChatUIPart;
				if( _nextDonationTime != null )
				{
					// While closed, the badge on the toggle shows when the time has passed and a
					// card can be requested, and hides when either condition fails; while open,
					// the tab's card check is refreshed instead.
					if( _isChattingOpen == false )
					{
						bool nowActivateObject = _activateToggleKingdomIndividualDonationReadyObject.activeInHierarchy;
						bool isKingdomBasicDonationReady = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _nextDonationTime.Value);
						bool isRequestDonationAble = true;
						if( kingdomChatUIPart != null )
						{
							isRequestDonationAble = kingdomChatUIPart.isRequestDonationAble;
						}

						if( nowActivateObject == false && isKingdomBasicDonationReady && isRequestDonationAble  )
						{
							SetKingdomIndividualDonationReadyObjectActive(true);
						}
						else if( nowActivateObject )
						{
							if( isKingdomBasicDonationReady == false || isRequestDonationAble == false )
							{
								SetKingdomIndividualDonationReadyObjectActive(false);
							}
						}
					}
					else
					{
						if( kingdomChatUIPart != null )
						{
							kingdomChatUIPart.UpdateRequestDonationAble();
						}
					}
				}


				if( _isChattingOpen ) // 채팅창이 열렸을 때만 도네이션 화살표 체크.
				{
					if( kingdomChatUIPart != null )
					{
						ChattingListViewer chattingListViewer = kingdomChatUIPart.chattingListViewer;
						// The x component is compared as the upper edge and the y component as the
						// lower edge of the visible area, in the same local space as the chat
						// items.
						Vector2 currentScrollDisplayHeight = chattingListViewer.GetScrollDisplayHeight();

						int upDonationAbleCount = 0;
						int downDonationAbleCount = 0;
						float upDonationScrollPosition = 0;
						float downDonationScrollPosition = 0;
						
						// Only items the viewer currently holds are scanned, so donation requests
						// outside that set are not counted.
						List<BaseChatItem> nowShownChatItemList = chattingListViewer.currentShownItems;

						BaseChatItem baseChatItem = null;
						RequestDonation requestDonationChatItem = null;
						Vector3 tempPosition = Vector3.zero;
						Vector3 tempConvertPosition = Vector3.zero; // ScrollView 최상단에서 해당 Y position
						for (int i = 0; i < nowShownChatItemList.Count; i++) 
						{
							baseChatItem = nowShownChatItemList[i];
							if( baseChatItem == null ) continue;

							if( baseChatItem.messageData.chatType != ChatType.kDonation ) continue; // donation 타입 아니면 패스

							requestDonationChatItem = baseChatItem as RequestDonation;
							if( requestDonationChatItem == null ) continue;
							if( requestDonationChatItem.isDonationButtonActive == false  ) continue;

							// The negated Y is stored as the scroll target handed to
							// SetScrollPosition.
							tempPosition = baseChatItem.transform.localPosition;
							tempConvertPosition = tempPosition * -1f;

							// For items above the view, the kept target is the largest negated Y,
							// which is the smallest Y among them. Example: with x at -300 and
							// items at -100 and -200, the targets are 100 and 200, and 200 is
							// kept.
							if( tempPosition.y > currentScrollDisplayHeight.x )
							{
								if( upDonationAbleCount == 0 ) // 최초 한 번
								{
									upDonationScrollPosition = tempConvertPosition.y;
								}
								else if( upDonationScrollPosition < tempConvertPosition.y )
								{
									upDonationScrollPosition = tempConvertPosition.y;
								}
								
								upDonationAbleCount++;
							}
							
							// For items below the view, the kept target is the smallest negated Y.
							// Example: with y at -900 and items at -1000 and -1200, the targets
							// are 1000 and 1200, and 1000 is kept.
							if( tempPosition.y < currentScrollDisplayHeight.y )
							{
								if( downDonationAbleCount == 0 ) // 최초 한 번
								{
									downDonationScrollPosition = tempConvertPosition.y;
								}
								else if( downDonationScrollPosition > tempConvertPosition.y )
								{
									downDonationScrollPosition = tempConvertPosition.y;
								}

								downDonationAbleCount++;
							}
						}

						
						kingdomChatUIPart.SetDonationIndicatorData(upDonationAbleCount, upDonationScrollPosition, downDonationAbleCount, downDonationScrollPosition);
					}
				}
				

				// Entries are keyed by card number, and each value maps to DonationProgress
				// entries that give the donor's nick and quantity. Cards the user does not hold
				// are skipped and stay in the server manager's data.
				if( NetSingleton<MessageServerManager_Clone>.instance.HasDisplayDonationData() )
				{
					IDictionaryEnumerator iter = NetSingleton<MessageServerManager_Clone>.instance.GetDisplayDonationDataDictionaryEnumerator();
					
					CardData tempCardData = null;
					Dictionary<ulong, MessageProtocol.DonationProgress> tempDictionary = null;
					while(iter.MoveNext()) // 수집할 카드 갯수 만큼 카드 넘버가 등록되어있음.
					{
						tempCardData = GSingleton<StorageUser>.instance.GetCardData((ulong)iter.Key);
						if(tempCardData == null) // + 킹덤에 Set카드가 없음.
						{
							continue;
						}
						
						tempDictionary = iter.Value as Dictionary<ulong, MessageProtocol.DonationProgress>;

						// Popup mode waits until the popup system exists and any current popup has
						// closed, so the donated-card popup is not stacked over another one.
						if( _isShowDonatedPopup )
						{
							while(PopupBase._popupView == null) yield return null;
							if( PopupBase.current != null )
							{
								while(PopupBase.current.isOpen) yield return null;
							}
							
							DonatedCardPopup donatedCardPopup = PopupBase.GetPopup<DonatedCardPopup>(UIPopupNo.kDonatedCardPopup);
							donatedCardPopup.OpenDefaultPopup();
							donatedCardPopup.SetData(tempCardData, tempDictionary);

							// The card is removed before yielding, so a later pass does not show
							// the same donation again.
							NetSingleton<MessageServerManager_Clone>.instance.RemoveCardNoFromDisplayDonationData(tempCardData.cardNo);
							
							if( donatedCardPopup.isOpen )
							{
								yield return null;
							}
							
							// The loop ends right after the removal, and the enumerator is not
							// advanced once its dictionary has changed.
							break;
						}
						else
						{
							// Notification mode posts one top notification per donor of this card,
							// then removes the card.
							IDictionaryEnumerator iterator = (IDictionaryEnumerator)tempDictionary.GetEnumerator();
							MessageProtocol.DonationProgress tempDonationProgress = null;
							while( iterator.MoveNext() )
							{	
								tempDonationProgress = iterator.Value as MessageProtocol.DonationProgress;

								string message = string.Format(TableUIString.GetUIString(998), tempDonationProgress.Nick, tempCardData.cardTableData.name, tempDonationProgress.Quantity);
								MonoSingleton<TopNotification>.instance.SetMessage(TableUIString.GetUIString(816), message);

							}


							NetSingleton<MessageServerManager_Clone>.instance.RemoveCardNoFromDisplayDonationData(tempCardData.cardNo);

							// 한 번에 하나씩만 보여주자.
							break;
						}

					}
				}


				// Runs after every pass that reaches this point, even one with no donation data.
				_isShowDonatedPopup = false;

				yield return _updateWaitSecond;
				yield return _updateWaitSecond;
			}
		}

		/// <summary>
		/// Called by the timer on each tick with the remaining time, formatted into the waiting
		/// label.
		/// </summary>
		private void DonationTimerAction(TimeSpan timeSpan)
		{
			KingdomChatUIPart kingdomChatUIPart = GetChatUIPart(_currentChatTarget) as KingdomChatUIPart;
			if( kingdomChatUIPart == null ) return;

			kingdomChatUIPart.SetWaitRequestTimerLabel(string.Format(TableUIString.GetUIString(406), FENNODEXUtil.GetDisplayTimeString(timeSpan)));
		}

		/// <summary>
		/// When the timer ends, donation is re-enabled and the card check runs again; the toggle
		/// badge is shown even if the panel is open.
		/// </summary>
		private void DonationTimeEndAction()
		{
			KingdomChatUIPart kingdomChatUIPart = GetChatUIPart(_currentChatTarget) as KingdomChatUIPart;
			if( kingdomChatUIPart == null ) return;

			kingdomChatUIPart.SetDonationButtonActive(true);

			SetKingdomIndividualDonationReadyObjectActive(true);
		}


		// 채팅 확인 용
		private IEnumerator UpdateChangedChat()
		{
			// Polls every 0.25 seconds and compares the stored last sequence with the one the
			// current tab recorded on the previous poll. Example: the tab holds 40 and storage
			// holds 42, so there is new chat; with the panel open and scrolled up the new-mark
			// appears, and with it closed the toggle animation starts once.
			while( true )
			{
				yield return YieldUtil.GetWaitForSeconds(0.25f);

				ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
				if( chatUIPart == null ) continue;
				

				ulong chatLastSequence = GSingleton<StorageChatMessage>.instance.GetChatLastSequence((int)_currentChatTarget);
				ulong chatUILastSequence = chatUIPart.chatLastSequence;

				chatUIPart.SetChatLastSequence(chatLastSequence); // 0일때는 갱신하도록 함

				if( chatUILastSequence == 0 ) continue; // 0일때는 채널에 입장하기 전으로 0을 갱신한 것 쓰여지지 않도록 함

				bool isAlertNewChatButtonActive = _alertNewChatObject.activeInHierarchy;
				bool isScrollPlacedAtEnd = chatUIPart.chattingListViewer.IsScrollPlacedAtEnd();
				
				// 보여지는 여부 체크
				_scrollDownButtonPanel.SetActive(_isChattingOpen && isScrollPlacedAtEnd == false);

				// 갱신 체크
				bool isUpdateChat = chatLastSequence > chatUILastSequence;
				// When there is no new chat, the new-mark is cleared only after the user has
				// scrolled back to the end.
				if( isUpdateChat )
				{
					if( _isChattingOpen )
					{
						if( isAlertNewChatButtonActive == false && isScrollPlacedAtEnd == false )
						{
							_alertNewChatObject.SetActive(true);
						}
					}
					else
					{
						if( _isPlayActivateChangedDirection == false )
						{
							PlayChangedChatDirection(true);
						}
					}
				}
				else
				{
					if( isAlertNewChatButtonActive && isScrollPlacedAtEnd )
					{
						_alertNewChatObject.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// The flag is set even when there are no tweeners. Stopping resets each tween to its start
		/// before disabling it, so the next play begins from the start, and the background colour
		/// marks the state.
		/// </summary>
		private void PlayChangedChatDirection(bool isPlay)
		{
			_isPlayActivateChangedDirection = isPlay;

			if( _activateToggleChangedDirection == null ) return;

			if( isPlay )
			{
				for (int i = 0; i < _activateToggleChangedDirection.Length; i++) 
				{
					_activateToggleChangedDirection[i].enabled = true;
					_activateToggleChangedDirection[i].PlayForward();
				}

				_activateToggleBackground.color = Color.green;
			}
			else
			{
				for (int i = 0; i < _activateToggleChangedDirection.Length; i++) 
				{
					_activateToggleChangedDirection[i].ResetToBeginning();
					_activateToggleChangedDirection[i].enabled = false;
				}

				_activateToggleBackground.color = Color.white;
			}
		}


		/// <summary>
		/// Callback of the donation select popup. It checks the tier's donation table entry,
		/// scrolls to the end so the new request is visible, and posts the register request with
		/// the card as the callback parameter.
		/// </summary>
		private void DonationRequest(CardData cardData)
		{
			Debug.LogWarning("[ChattingView] DonationRequest, Start Request Donation : " + GSingleton<StorageUser>.instance.userData.tier);

			int donationTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomDonationData>(TableCustomDataManager.TableCustomDataType.kKingdomDonationData).GetDonationTableNo(DonationType.Individual, GSingleton<StorageUser>.instance.userData.tier);
			// A missing table entry gives a toast and sends no request.
			if( TableDonation.GetSheet().ContainsKey(donationTableNo) == false )
			{
				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(409), 0.75f);
				return;
			}

			ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
			if( chatUIPart != null )
			{
				chatUIPart.chattingListViewer.SetScrollToEnd();
			}

			HTTPRequest tempRequest = new HTTPRequest("kingdom/individual_donation/register");
			tempRequest.EncodeStr("key", GSingleton<StorageUser>.instance.key);
			tempRequest.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
			
			tempRequest.EncodeUInt64("cardNo", cardData.cardNo);
			tempRequest.EncodeInt("donationNo", donationTableNo);
			tempRequest.EncodeStr("message", "Requesting Card!");
			NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(tempRequest, ResponseDonationRequest, new object[]{cardData}); 
		}	

		/// <summary>
		/// Stores the server's last request time, then refreshes so _nextDonationTime and the wait
		/// timer reflect the new cooldown. It replaces the ready push with a finish push due at
		/// that time. The analytics log comes after the early returns, so it is skipped when the
		/// time is missing or already past.
		/// </summary>
		private void ResponseDonationRequest(HTTPResponse res, object[] param)
		{			
			KingdomPrivateUserData kingdomPrivateUserData = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData;
			if( kingdomPrivateUserData == null ) 
			{
				Debug.LogError("[ChattingView] ResponseDonationRequest, kingdomPrivateUserData is null");
				return;
			}
			string lastDonationRequestTime = res.DecodeStr ("lastDonationRequestTime");
			kingdomPrivateUserData.SetKingdomLastIndividualDonationRequestTime(lastDonationRequestTime);
			RefreshChatView(MessageProtocol.Target.KINGDOM);
			
			MonoSingleton<LocalPushManager>.instance.RemovePushAlarmData((int)LocalPushManager.LocalPushCode.kKingdomIndividualDonationRequestAble); // 이전 데이터 제거.

			// LocalPush.
			// 알림을 위한 남은 시간 체크
			if( _nextDonationTime == null ) return;
			// Example: if the next donation time is 30 minutes after the current server time, the
			// finish push is scheduled 1,800,000 milliseconds ahead.
			TimeSpan timeSpan = _nextDonationTime.Value - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
			if( timeSpan.TotalMilliseconds < 0 ) return;

			FENNODEXUtil.AddLocalPushData((int)LocalPushManager.LocalPushCode.kKingdomIndividualDonationRequestFinish, (int)timeSpan.TotalMilliseconds);


			// Log
			if (param.Length <= 0)
			{
				Debug.LogError("[ChattingView] ResponseDonationRequest, param.Length <= 0");
				return;
			}

			CardData requestCardData = param[0] as CardData;
			if (requestCardData == null)
			{
				Debug.LogError("[ChattingView] ResponseDonationRequest, param[0] can't convert to CardData");
				return;
			}
			
			GSingleton<UnityAnalyticsManager>.instance.SendIndivisualCardDonationRequestLog(requestCardData.tableNo);
		}

		/// <summary>
		/// Closes the panel first. Non-members get the kingdom view, and members get the kingdom
		/// main view unless it is already current, in which case nothing more happens.
		/// </summary>
		private void KingdomButtonClick()
		{
			CloseChattingView();
			if( GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() == 0 )
			{
				ContentsUIBase.GetView(UIViewNo.kKingdomView).OpenView();
			}
			else
			{
				if( ContentsUIBase.currentView.viewNo != UIViewNo.kKingdomMainView )
				{
					// The back stack is cleared and seeded with the contents main view before
					// opening, so going back from the kingdom main view returns there.
					MonoSingleton<BackButton>.instance.CloseAllOpenView();
					MonoSingleton<BackButton>.instance.AddView(UIViewNo.kContentsMainView);
					ContentsUIBase.GetView<KingdomMainView>(UIViewNo.kKingdomMainView).OpenViewWithSetData();
				}
			}
		}

		/// <summary>
		/// Used by the friendly battle button; non-members are ignored, and the list is scrolled to
		/// the end before the match request goes out.
		/// </summary>
		private void RequestKingdomFriendshipBattle()
		{
			if( GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() <= 0 ) return;
			

			ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
			if( chatUIPart != null )
			{
				chatUIPart.chattingListViewer.SetScrollToEnd();
			}


			MonoSingleton<MatchmakingManager>.instance.RequestCustomizeKingdomMatchOpen(BattleModeType.KingdomFriendshipBattle, MatchmakingProtocol.Target.KINGDOM, "730");
		}
		
		private void ResponseFriendShipBattle(HTTPResponse res, object[] param)
		{			

		}
		
		
		
		/// <summary>
		/// The select popup calls DonationRequest with the chosen card.
		/// </summary>
		private void OpenDonationPopup()
		{
			DonationSelectPopup donationSelectPopup = PopupBase.GetPopup<DonationSelectPopup>(UIPopupNo.kDonationPopup);
			donationSelectPopup.SetDonationAction(DonationRequest);
			donationSelectPopup.OpenPopup();
		}

		public void OpenFixedChatPopup()
		{
			_fixedChatPopup.OpenFixedChatTabs();
		}

		private void ScrollDownButtonClick()
		{
			ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
			if( chatUIPart == null ) return;
			
			chatUIPart.chattingListViewer.SetScrollToEnd();
		}

		/// <summary>
		/// Toggles between open and closed from the current flag; the null check guards a click
		/// that arrives before Initialize.
		/// </summary>
		private void ActivateButtonClickAction()
		{
			if( _chattingUITween == null )
			{
				Debug.LogError("[ChattingView] ActivateButtonClickAction, _chattingUITween is Null");
				return;
			}

			if( _isChattingOpen == false )
			{
				OpenChattingView();
			}
			else
			{
				CloseChattingView();
			}
		}

		/// <summary>
		/// Completes a hide that SetChattingUIActive(false) deferred while the panel was open;
		/// after an open tween the flag check fails.
		/// </summary>
		private void ChattingUITweenFinished()
		{
			if( _isChattingOpen == false && _disableChattingUI )
			{
				this.gameObject.SetActive(false);
			}
		}

		// For Cheat
		private void ClickEnterChatButton()
		{
		}
		
		/// <summary>
		/// The field is cleared before validation, so empty and handled input alike leave it blank.
		/// Only text that is a recognised cheat code, with cheats on, is acted on.
		/// </summary>
		private void ClickApplyChatButton()
		{
			string tempString = _chatInput.value;
			_chatInput.value = string.Empty;
			
			if( string.IsNullOrEmpty(tempString) )
			{
				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(446), 0.75f);
				return;
			}

			
			if( GSingleton<PJConfigHandler>.instance.IsCheatOn() && GSingleton<CheatManager>.instance.IsCheatCode(tempString) ) 
			{
				GSingleton<CheatManager>.instance.UseCheatCode(tempString);
				return;
			}

		}

		/// <summary>
		/// Sends through the message server for the current target after scrolling to the end; the
		/// message itself arrives in the list through storage, which UpdateChangedChat watches.
		/// </summary>
		private void SendChat(string chatMessage)
		{
			ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
			if( chatUIPart != null )
			{
				chatUIPart.chattingListViewer.SetScrollToEnd();
			}

			NetSingleton<MessageServerManager_Clone>.instance.RequestChat(_currentChatTarget, chatMessage);
		}

		/// <summary>
		/// Locking deactivates the object, which also stops both coroutines through OnDisable.
		/// Unlocking shows it only if no disable request is pending.
		/// </summary>
		public void SetChattingLock(bool isLock) // 튜토리얼 깨질 수 있기에 강제 설정
		{
			_isChattingLock = isLock;
			if( _isChattingLock )
			{
				this.gameObject.SetActive(false);
			}
			else if( _disableChattingUI == false )
			{
				this.gameObject.SetActive(true);
			}
		}
		
		/// <summary>
		/// Refreshing is what actually reveals the input field, since RefreshChatView checks this
		/// flag.
		/// </summary>
		private void SetCheatEnterActive()
		{
			_isCheatEnterActive = true;
			RefreshChatView(_currentChatTarget);
			MonoSingleton<ToastMessage>.instance.SetMessage("[System] Activate cheat!", 0.75f);
		}

		/// <summary>
		/// Runs on application pause. A ready donation schedules the ready push with zero delay; a
		/// missing time, missing data or a time not yet reached removes it instead, so no outdated
		/// push stays queued.
		/// </summary>
		private void AddDonationAblePush()
		{
			KingdomPrivateUserData kingdomPrivateUserData = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData;
			if( kingdomPrivateUserData == null ) 
			{
				MonoSingleton<LocalPushManager>.instance.RemovePushAlarmData((int)LocalPushManager.LocalPushCode.kKingdomIndividualDonationRequestAble);
				return;
			}

			if( _nextDonationTime == null )
			{
				MonoSingleton<LocalPushManager>.instance.RemovePushAlarmData((int)LocalPushManager.LocalPushCode.kKingdomIndividualDonationRequestAble);
				return;
			}

			bool isKingdomDonationReady = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _nextDonationTime.Value);
			
			if( isKingdomDonationReady == false )
			{
				MonoSingleton<LocalPushManager>.instance.RemovePushAlarmData((int)LocalPushManager.LocalPushCode.kKingdomIndividualDonationRequestAble);
				return;
			}
			
			FENNODEXUtil.AddLocalPushData((int)LocalPushManager.LocalPushCode.kKingdomIndividualDonationRequestAble, 0); // 바로
		}
		
	}
}
