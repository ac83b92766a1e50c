/*
 * Shows a chat message list in an NGUI scroll view, keeping one pooled item object per message in
 * a vertical stack that follows a shared linked list of ChatMessageData. The owner calls
 * Initialize, hands over the list with SetChatMessageDataListRefrence, and turns the viewer on
 * with SetListViewerActivation. That starts a coroutine which, every frame, matches the shown
 * items against the list by message sequence. Items whose message is gone are deactivated and
 * return to a per-type pool, while new messages get a pooled item or a freshly loaded prefab. Each
 * pass also adds up item heights into a scroll limit and moves a SpringPanel so the view follows
 * rows that were added or removed; Refresh forces a full rebuild and a jump to the end.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// Needs a UIScrollView and UIPanel on the same GameObject, and Initialize must run before any
    /// other call that touches the scroll view.
    /// </summary>
    public class ChattingListViewer : MonoBehaviour
    {
        // 채팅 아이템들의 종류
        public enum ChatPrefabType
        {
            /// <summary>
            /// Each member name other than None is also the prefab name under CHAT_PREFAB_PATH, so
            /// renaming a member changes which prefab GetBaseChatItem loads.
            /// </summary>
            None = 0,
            NormalMineChatItem = 1,     // 내가 작성한 일반
            NormalChatItem = 2,         // 다른 유저가 작성한 일반
            RequestBattleChatItem = 3,  // 배틀 요청 채팅
            RequestDonationChatItem = 4,// 공물 요청 채팅
            JoinChatItem = 5,           // 가입 채팅
            LeftChatItem = 6,           // 탈퇴 채팅
            PromoteChatItem = 7,        // 승급 채팅
            DelegationChatItem = 8,     // 족장 이전 채팅
            KickingChatItem = 9,        // 추방 채팅
            DemoteChatItem = 10,       // 강등 채팅
            JoinAcceptChatItem = 11,
            JoinRejectChatItem = 12,
            ChangeNickChatItem = 13,
            KingdomReplayChatItem = 14
        }

        /// <summary>
        /// Same LinkedList instance the owner edits; the coroutine reads it every frame, so
        /// additions and removals show up on the next pass without another call.
        /// </summary>
        private LinkedList<ChatMessageData> _chatMessageDataListRefrence;                                                       // 채팅 메시지 리스트 레퍼런스
        private List<BaseChatItem> _currentShownItems = new List<BaseChatItem>();                                               // 현재 보여지고 있는 채팅 아이템 리스트
        /// <summary>
        /// Scratch list built during one pass and swapped into _currentShownItems at the end of
        /// that pass.
        /// </summary>
        private List<BaseChatItem> _nextShownItems = new List<BaseChatItem>();                                                  // 다음 보여질 채팅 아이템 리스트
        /// <summary>
        /// Items are never destroyed; an item that is inactive in the hierarchy counts as free for
        /// reuse.
        /// </summary>
        private Dictionary<ChatPrefabType, List<BaseChatItem>> _baseChatItemObjectPoolListDictionary = new Dictionary<ChatPrefabType, List<BaseChatItem>>();    // 채팅 아이템들 종류별로 관리하는 풀

        private const string CHAT_PREFAB_PATH = "ChattingItem/";                    // 채팅 아이템 프리팹 경로
        /// <summary>
        /// Added to every item's backboard height, so each row takes height plus 10 units.
        /// </summary>
        private const float NEXT_CHAT_GAP = 10.0f;                                  // 채팅 아이템 사이 갭

        private UIScrollView _scrollView;                  // 스크롤 뷰
        private UIPanel _scrollPanel;
        private SpringPanel _springPanel;

        private float _scrollStartYPosition;         // 스크롤 시작 포지션
        /// <summary>
        /// Scroll limit: reset each pass, then kept and new rows add their height plus gap and
        /// removed rows subtract theirs.
        /// </summary>
        private float _lastChatSpringYPosition;      // 마지막 채팅의 SpringPanel 적용 포지션
        /// <summary>
        /// Layout cursor that moves down by one row height for each placed item.
        /// </summary>
        private float _adjustYPosition;
        
        /// <summary>
        /// Captured once in Initialize; later resizes of the panel are not picked up.
        /// </summary>
        private Vector2 _scrollPanelSize = Vector2.zero;
        
        private bool _isResetPosition;
        private bool _isInitialize = false;
        private bool _isActive = false;

        // Properties
        public List<BaseChatItem> currentShownItems {get { return _currentShownItems; }}

        // 컴퍼넌트 초기화
        public void Initialize()
        {
            // Repeated calls do nothing once initialization has succeeded.
            if (_isInitialize)
            {
                return;
            }
            _scrollView = GetComponent<UIScrollView>();
            if (_scrollView == null)
            {
                Debug.LogError("[ChattingListViewer] Initialize, _scrollView is Null");
                return;
            }

            // Added when missing because SetScrollPosition and the coroutine drive the view
            // through this spring.
            _springPanel = _scrollView.GetComponent<SpringPanel>();
            if (_springPanel == null)
                _springPanel = _scrollView.gameObject.AddComponent<SpringPanel>();

            _scrollPanel = _scrollView.GetComponent<UIPanel>();

            _scrollPanelSize = _scrollPanel.GetViewSize ();
            // baseClipRegion holds centre and size, so this is centre y minus half the height,
            // e.g. centre 0 and height 800 gives -400.
            _scrollStartYPosition = _scrollPanel.baseClipRegion.y - _scrollPanel.baseClipRegion.w * 0.5f;

            _isInitialize = true;
        }

        public void SetListViewerActivation(bool isActive)
        {
            // StartCoroutine fails on an inactive GameObject, so activation is ignored while the
            // object is hidden, but deactivation always goes through.
            if (isActive && gameObject.activeInHierarchy == false)
                return;

            _isActive = isActive;

            if (_isActive) {
                _scrollView.currentMomentum = Vector3.zero;
                // Started by name so the StopCoroutine(string) call can halt it; clearing momentum
                // first stops a leftover drag fling.
                StartCoroutine ("UpdateChatItemList");
            } else {
                StopCoroutine ("UpdateChatItemList");
            }

            // Only items in _currentShownItems are switched; pooled items not on screen are left
            // as they are.
            SetCurrentShownChatItemUpdate(_isActive);
        }

        private void SetCurrentShownChatItemUpdate(bool isActive)
        {
            BaseChatItem baseChatItem = null;
            for (int i = 0; i < _currentShownItems.Count; ++i)
            {
                baseChatItem = _currentShownItems[i];
                baseChatItem.SetUpdateCoroutine(isActive);
            }
        }
        
        // 채팅 메시지 데이터 리스트 설정 // ChatMessage 업데이트 될 때마다 호출해줘야 함.
        public void SetChatMessageDataListRefrence(ref LinkedList<ChatMessageData> chatMessageDataList)
        {
            if (chatMessageDataList == null)
            {
                Debug.LogError("[ChattingListViewer] SetChatMessageDataListRefrence, chatMessageDataList is null");
                return;
            }
            _chatMessageDataListRefrence = chatMessageDataList;
        }

        public void Refresh()
        {
            // With the shown list emptied, the next pass treats every message as new and lays out
            // every row again.
            ClearShownAllChat ();

            _isResetPosition = true;
        }

        public bool IsScrollPlacedAtEnd(float adjustingValue = NEXT_CHAT_GAP)
        {
            // Before Initialize, _scrollPanel may not exist, so it answers false.
            if(_isInitialize == false)
                return false;
            
            // After SetScrollToEnd the sum equals -baseClipRegion.y, e.g. 0 for a centred clip
            // region, so at the end position any adjustingValue above that returns true. Without
            // one, a view within one chat gap of the end counts as at the end.
            return _lastChatSpringYPosition + _scrollPanel.clipOffset.y < adjustingValue;
        }

        public void SetScrollToEnd() {
            if(_springPanel == null)
                return;

            _scrollView.transform.localPosition = new Vector3 (_scrollView.transform.localPosition.x, _lastChatSpringYPosition, 0f);
            // Transform and clip offset move in opposite directions together, so content lands at
            // the end without a visible jump.
            _scrollPanel.clipOffset = new Vector2 (_scrollPanel.clipOffset.x, -_lastChatSpringYPosition - _scrollPanel.baseClipRegion.y);
            // An enabled spring would otherwise keep pulling the view back to its old target.
            if(_springPanel.enabled)
                _springPanel.target = _scrollView.transform.localPosition;
        }

        public void SetScrollPosition(float yPosition)
        {
            if(_springPanel == null)
                return;
            
            // Caps the target at the end position, e.g. a limit of 500 turns a request for 800
            // into 500; the spring animates the move.
            if(yPosition > _lastChatSpringYPosition)
                yPosition = _lastChatSpringYPosition;

            Vector3 scrollViewPos = _scrollView.transform.localPosition;
            scrollViewPos.y = yPosition;
            
            _springPanel.target = scrollViewPos;
            _springPanel.enabled = true;
        }

        public Vector2 GetScrollDisplayHeight()
        {
            if(_scrollPanel == null)
                return Vector2.zero;

            // Slightly more than half the view, so the returned band covers 110% of the visible
            // height around the clip centre, e.g. height 1000 and offset -200 give (350, -750).
            float displayHeight = _scrollPanelSize.y * 0.55f;

            Vector2 displayView = Vector2.zero;

            displayView.x = _scrollPanel.clipOffset.y + displayHeight;
            displayView.y = _scrollPanel.clipOffset.y - displayHeight;

            return displayView;
        }

        private IEnumerator UpdateChatItemList()
        {
            while (true)
            {
                // Waits without touching anything; with an empty list, items already shown stay on
                // screen because the diff never runs.
                if (_chatMessageDataListRefrence == null)
                {
                    yield return null;
                    continue;
                }

                if(_chatMessageDataListRefrence.Count == 0)
                {
                    yield return null;
                    continue;
                }

                // 초기화
                _lastChatSpringYPosition = 0f;
                // Every pass lays out every row again from the start position, so height changes
                // in existing items are picked up.
                _adjustYPosition = _scrollStartYPosition;
                float springPanelAddValue = 0f;

                BaseChatItem tempBaseChatItem = null;
                ChatMessageData tempChatMessageData = null;
                ChatPrefabType tempChatPrefabType = ChatPrefabType.None;
                List<ulong> removingChatItemSequenceList = new List<ulong> ();
                LinkedListNode<ChatMessageData> tempLinkNode = null;

                //  시퀀스 체크
                ulong previousChatItemSequence = 0;
                // Compares each item against the first nonzero sequence; an item with a lower
                // sequence triggers Refresh, which empties the shown list, so this pass goes on to
                // rebuild every row.
                for(int i = 0; i < _currentShownItems.Count; ++i)
                {
                    tempBaseChatItem = _currentShownItems[i];
                    
                    if(previousChatItemSequence == 0)
                        previousChatItemSequence = tempBaseChatItem.messageSequence;
                    else if (previousChatItemSequence > tempBaseChatItem.messageSequence)
                    {
                        Debug.LogWarning("[ChattingListViewer] UpdateChatItemList, Chatting sequence has problem. reset.");
                        Refresh();
                        break;
                    }
                }

                // 업데이트 때마다 이미 보여지고 있는 메시지와 새로 할당할 메시지 목록 비교 후 제거된 메시지 처리
                bool tempIsContainedChat = false;
                // Linear search of the message list for each shown item, so the cost grows with
                // shown items times messages.
                for (int i = 0; i < _currentShownItems.Count; ++i)
                {
                    tempIsContainedChat = false;
                    tempBaseChatItem = _currentShownItems[i];
                    tempLinkNode = _chatMessageDataListRefrence.First;
                    while (tempLinkNode != null)
                    {
                        tempChatMessageData = tempLinkNode.Value;
                        if (tempBaseChatItem.messageSequence == tempChatMessageData.sequence)
                        {
                            tempIsContainedChat = true;
                            break;
                        }
                        tempLinkNode = tempLinkNode.Next;
                    }
                    
                    // 삭제된 메시지
                    if(tempIsContainedChat == false)
                        removingChatItemSequenceList.Add(tempBaseChatItem.messageSequence);
                }

                // 보여지고 있는 메시지들 처리.
                for (int i = 0; i < _currentShownItems.Count; ++i)
                {
                    tempBaseChatItem = _currentShownItems[i];
                    float tempBackboardHeight = tempBaseChatItem.GetBackboardHeight() + NEXT_CHAT_GAP;
                    
                    // Places the row at the cursor before knowing whether it is removed, then
                    // steps the cursor down.
                    tempBaseChatItem.transform.localPosition = Vector3.up*_adjustYPosition;
                    _adjustYPosition -= tempBackboardHeight;
                    
                    bool isRemoveChatItem = removingChatItemSequenceList.Contains(tempBaseChatItem.messageSequence);
                    if (isRemoveChatItem)
                    {   // 채팅 메시지가 보여지는 아이템들 중에 없을 때
                        // A removed row gives its height back to the cursor, so the next row takes
                        // its slot, and its height is taken off the scroll limit and the view
                        // shift.
                        _lastChatSpringYPosition -= tempBackboardHeight;
                        springPanelAddValue -= tempBackboardHeight;
                        _adjustYPosition += tempBackboardHeight;
                        // Deactivating returns the item to its pool for GetBaseChatItem to reuse.
                        tempBaseChatItem.gameObject.SetActive(false);
                    }
                    else
                    {   // 채팅 메시지가 보여지는 아이템들에 있을 때
                        _lastChatSpringYPosition += tempBackboardHeight;
                        _nextShownItems.Add(tempBaseChatItem);
                    }
                }
                // Cleared here even though a new list is built each pass.
                removingChatItemSequenceList.Clear();

                // 할당해야할 메시지들 처리.
                tempLinkNode = _chatMessageDataListRefrence.First;
                while (tempLinkNode != null)
                {
                    tempChatMessageData = tempLinkNode.Value;
                    bool isFindExistChatMessage = false;

                    // 기존 보여지고 있는 애들 중에 있는지 Sequence 비교
                    for(int i=0; i<_nextShownItems.Count; ++i)
                    {
                        tempBaseChatItem = _nextShownItems[i];
                        // Sequence decides identity; SetData runs only when the stored data no
                        // longer Equals the list entry, and UpdateWidgets is not called for these
                        // kept items.
                        if(tempBaseChatItem.messageSequence == tempChatMessageData.sequence)
                        {
                            if (!tempBaseChatItem.messageData.Equals(tempChatMessageData))
                            {
                                tempBaseChatItem.SetData(tempChatMessageData);
                            }
                            // Advanced here because the continue below skips the advance at the
                            // end of the loop.
                            tempLinkNode = tempLinkNode.Next;
                            isFindExistChatMessage = true;
                            break;
                        }
                    }
                    if (isFindExistChatMessage == true)
                        continue;
                    
                    // Pooling된 아이템들 중 없으면 생성해서 나타나게 함.
                    tempChatPrefabType = GetChatPrefabType(tempChatMessageData);
                    // Chat types with no mapping give None and get no item, so those messages are
                    // not shown.
                    if (tempChatPrefabType != ChatPrefabType.None)
                    {
                        tempBaseChatItem = GetBaseChatItem(tempChatPrefabType);
                        tempBaseChatItem.SetData(tempChatMessageData);
                        tempBaseChatItem.UpdateWidgets();
                                                
                        // New rows always go below every kept row, so list order holds only when
                        // new messages come after the kept ones.
                        tempBaseChatItem.transform.localPosition = Vector3.up*_adjustYPosition;
                        float tempBackboardHeight = tempBaseChatItem.GetBackboardHeight() + NEXT_CHAT_GAP;
                        _lastChatSpringYPosition += tempBackboardHeight;
                        springPanelAddValue += tempBackboardHeight;
                        
                        _adjustYPosition -= tempBackboardHeight;
                        _nextShownItems.Add(tempBaseChatItem);
                    }
                    tempLinkNode = tempLinkNode.Next;
                }
                // Measured after this pass's layout, so it reflects rows just added or removed.
                bool isBoundsOverPanalHeight = _scrollView.bounds.min.y < -_scrollPanelSize.y;

                // 위치 보정
                {
                    // After Refresh, the first pass with data jumps straight to the end instead of
                    // animating.
                    if (_isResetPosition)
                    {
                        // 한 번만 호출 되도록
                        SetScrollToEnd();
                        _isResetPosition = false;
                    }
                    else if(springPanelAddValue > 0f || springPanelAddValue < 0f)
                    {
                        Vector3 targetPosition = _scrollView.transform.localPosition;
                        targetPosition.y += springPanelAddValue;

                        _springPanel.target = targetPosition;
                        _springPanel.strength = 15f;
                        _springPanel.enabled = true;
                    }
                }

                // Dragging is on only while the content's lower edge reaches past the negative
                // panel height; shorter content stays fixed.
                _scrollView.enabled = isBoundsOverPanalHeight;

                // Swapped at the end so the next pass diffs against exactly the rows laid out now.
                _currentShownItems.Clear();
                _currentShownItems.AddRange(_nextShownItems);

                _nextShownItems.Clear();

                yield return null;
            }
        }

        // 채팅 데이터를 통한 프리팹 타입 가져오기
        private ChatPrefabType GetChatPrefabType(ChatMessageData messageData)
        {
            ChatPrefabType chatPrefabType = ChatPrefabType.None;

            // A null message maps to None, which the coroutine skips.
            if (messageData == null)
            {
                Debug.LogError("[ChattingListViewer] GetChatPrefabType, chatResponse is Null");
                return chatPrefabType;
            }

            switch (messageData.chatType)
            {
                case ChatType.kChat:
                    // Normal chat splits by author: rows from the logged-in user use the mine
                    // prefab.
                    if (messageData.userNo == GSingleton<StorageUser>.instance.userNo)
                        chatPrefabType = ChatPrefabType.NormalMineChatItem;
                    else
                        chatPrefabType = ChatPrefabType.NormalChatItem;
                    break;
                case ChatType.kRequestBattle:
                    chatPrefabType = ChatPrefabType.RequestBattleChatItem;
                    break;
                case ChatType.kDonation:
                    chatPrefabType = ChatPrefabType.RequestDonationChatItem;
                    break;
                case ChatType.kJoin:
                    chatPrefabType = ChatPrefabType.JoinChatItem;
                    break;
                case ChatType.kPromote:
                    chatPrefabType = ChatPrefabType.PromoteChatItem;
                    break;
                case ChatType.kBanish:
                    chatPrefabType = ChatPrefabType.KickingChatItem;
                    break;
                case ChatType.kDelegation:
                    chatPrefabType = ChatPrefabType.DelegationChatItem;
                    break;
                case ChatType.kLeft:
                    chatPrefabType = ChatPrefabType.LeftChatItem;
                    break;
                case ChatType.kDemote:
                    chatPrefabType = ChatPrefabType.DemoteChatItem;
                    break;
                case ChatType.kJoinAccept:
                    chatPrefabType = ChatPrefabType.JoinAcceptChatItem;
                    break;
                case ChatType.kJoinReject:
                    chatPrefabType = ChatPrefabType.JoinRejectChatItem;
                    break;
                case ChatType.kChangeNick:
                    chatPrefabType = ChatPrefabType.ChangeNickChatItem;
                    break;
                case ChatType.kKingdomReplay:
                    chatPrefabType = ChatPrefabType.KingdomReplayChatItem;
                    break;
            }

            return chatPrefabType;
        }

        // 채팅 리스트 아이템 가져오기
        private BaseChatItem GetBaseChatItem(ChatPrefabType chatPrefabType)
        {
            BaseChatItem baseChatItem = null;
            // Each prefab type gets its own pool list the first time that type is requested.
            if (_baseChatItemObjectPoolListDictionary.ContainsKey(chatPrefabType) == false)
            {
                _baseChatItemObjectPoolListDictionary.Add(chatPrefabType, new List<BaseChatItem>());
            }

            System.Collections.IEnumerator enumerator = _baseChatItemObjectPoolListDictionary[chatPrefabType].GetEnumerator();
            BaseChatItem tempChatItem = null;
            while (enumerator.MoveNext())
            {
                tempChatItem = enumerator.Current as BaseChatItem;
                // The first inactive item in the list is reused; active ones are on screen.
                if (tempChatItem.gameObject.activeInHierarchy == false)
                {
                    baseChatItem = tempChatItem;
                    break;
                }
            }

            if (baseChatItem == null)
            {
                // Loads by enum name, e.g. "ChattingItem/JoinChatItem", parented under this
                // viewer.
                GameObject tempCreateObject = ResourceLoader.CreatePrefab(CHAT_PREFAB_PATH + chatPrefabType.ToString(), transform, false);
                baseChatItem = tempCreateObject.GetComponent<BaseChatItem>();
                // Initialize runs only for a newly created item; reused items skip it and rely on
                // SetData.
                baseChatItem.Initialize();

                _baseChatItemObjectPoolListDictionary[chatPrefabType].Add(baseChatItem);
            }

            baseChatItem.gameObject.SetActive(true);

            return baseChatItem;
        }

        // 보여지고 있는 채팅 리스트 모두 삭제
        public void ClearShownAllChat()
        {
            BaseChatItem baseChatItem = null;
            for (int i = 0; i < _currentShownItems.Count; ++i)
            {
                baseChatItem = _currentShownItems[i];
                // Hidden items stay in their pools and are reused on the next pass.
                baseChatItem.gameObject.SetActive(false);
            }
            _currentShownItems.Clear();

            Debug.Log ("[ChattingListView] ClearShownAllChat");
        }
    }
}
