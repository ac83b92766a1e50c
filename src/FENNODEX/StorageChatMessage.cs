/*
 * Stores chat messages per channel in a singleton, keeping each channel's messages ordered by
 * sequence and tracking separately, for each chat server type, a room index, the sequences added
 * and the logged-on users. Channel entries are created on first access, so every public call works
 * on any channel number. AddChatData replaces a message whose sequence already exists and
 * otherwise adds it. It then links the message back through a removal callback so that setting the
 * message's remove flag deletes it here. Each channel has a message cap summed from
 * per-server-type limits; going over it trims the oldest messages, except request-battle, donation
 * and notice ones. Clearing a server type drops its room data, and the channel's messages are
 * dropped once no room data remains.
 */
using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// 채팅 메세지 저장
    /// </summary>
	public class StorageChatMessage : GSingleton<StorageChatMessage>	
	{
		/// <summary>
		/// kMessage shares the value 1 with kStart, kMatchmaking is 2 and kCount is 3, so looping
		/// from kStart to below kCount visits the two real server types.
		/// </summary>
		public enum ChatServerType
		{
			kStart		= 1,

			kMessage	= kStart,
			kMatchmaking,
			kCount,

		}

		// 비공개 데이터 ////////////////////////////////////////////////////////////
		private class ChannelRoomData
		{
            /// <summary>
            /// -1 marks a room that has no index yet; Clear restores it.
            /// </summary>
            private long _roomIndex = -1;
			private List<ulong> _chatSequenceList = new List<ulong>();
			private List<ulong> _logonUserNoList = new List<ulong>();


			public long roomIndex { get { return _roomIndex; }	}
			public void SetRoomIndex(long roomIndex_) { _roomIndex = roomIndex_; }


			public void AddChatSequenceList(ulong sequence)
			{
                _chatSequenceList.Add(sequence);
			}
			public void RemoveChatSequence(ulong sequence)
			{
				_chatSequenceList.Remove(sequence);
			}

			/// <summary>
			/// Keeps the caller's list object itself, so later Add and Remove calls also change
			/// that list.
			/// </summary>
			public void SetLogonUserNoList(List<ulong> logonUserNoList)
			{
				_logonUserNoList = logonUserNoList;
			}
			public void AddLogonUserNo(ulong userNo)
			{
				_logonUserNoList.Add(userNo);
			}
			/// <summary>
			/// The Contains check keeps a missing user from being an error; only the first
			/// occurrence is removed.
			/// </summary>
			public void RemoveLogonUserNo(ulong userNo)
			{
				if (_logonUserNoList.Contains(userNo) == true)
				{
					_logonUserNoList.Remove(userNo);
				}
			}
			public bool HasLogonUserNo(ulong userNo)
			{
				return _logonUserNoList.Contains(userNo);
			}
			
			public void Clear()
			{
				_roomIndex = -1;
				_chatSequenceList.Clear();
				_logonUserNoList.Clear();
			}
		}

		private class ChannelData
		{
			// field
            private ulong _chatLastSequence = 0;

			/// <summary>
			/// A server type gets an entry only through SetChannelRoomIndex. Until then, adding
			/// messages or logon users for that type is silently ignored.
			/// </summary>
			private Dictionary<ChatServerType, ChannelRoomData> _channelRoomDataDictionary = new Dictionary<ChatServerType, ChannelRoomData>();

			/// <summary>
			/// Per-server-type limits; a negative value means no limit for that type.
			/// </summary>
			private Dictionary<ChatServerType, int> _maxChattingCountDictionary = new Dictionary<ChatServerType, int>();
			/// <summary>
			/// -1 means no cap, so AddChatData never trims.
			/// </summary>
			private int _maxChattingCount = -1;
			/// <summary>
			/// All server types of a channel share this one list, which is kept in ascending
			/// sequence order.
			/// </summary>
			private LinkedList<ChatMessageData> _chatMessageDataList = new LinkedList<ChatMessageData>();


			// property
			public ulong chatLastSequence { get	{ return _chatLastSequence;	} }
			public LinkedList<ChatMessageData> chatMessageDataList { get { return _chatMessageDataList; }	}


			private ChannelRoomData GetChannelRoomData(ChatServerType chatServerType)
			{
				if(_channelRoomDataDictionary.ContainsKey(chatServerType) == false)
				{
					return null;
				}
				return _channelRoomDataDictionary[chatServerType];
			}

			/// <summary>
			/// Creates the room entry on demand, which is the step that enables adding messages and
			/// users for that server type.
			/// </summary>
			public void SetChannelRoomIndex(ChatServerType chatServerType, long roomIndex)
			{
				ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
				if(channelRoomData == null)
				{
					channelRoomData = new ChannelRoomData();
					_channelRoomDataDictionary.Add(chatServerType, channelRoomData);
				}
				channelRoomData.SetRoomIndex(roomIndex);
			}

			/// <summary>
			/// Returns -1 both for an unknown server type and for a room whose index was never set.
			/// </summary>
			public long GetChannelRoomIndex(ChatServerType chatServerType)
			{
				ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
				if(channelRoomData == null)
				{
					return -1;
				}
				return channelRoomData.roomIndex;
			}
			 
			/// <summary>
			/// Stores the limit for one server type and then recomputes the channel cap as the sum
			/// of all non-negative limits.
			/// </summary>
			public void SetMaxChattingCountByChatServerType(ChatServerType chatServerType, int count)
			{
				// 그룹별 카운트 셋
				if (_maxChattingCountDictionary.ContainsKey(chatServerType))
				{
					_maxChattingCountDictionary[chatServerType] = count;
				}
				else
				{
					_maxChattingCountDictionary.Add(chatServerType, count);
				}

				//최종카운트 셋
                System.Collections.IDictionaryEnumerator iter = (System.Collections.IDictionaryEnumerator)_maxChattingCountDictionary.GetEnumerator();
				// Starting at -1 separates the case where every limit is negative from a real
				// total. Example: kMessage 50 and kMatchmaking -1 give 50.
				int totalCount = -1;
				int maxChattingCount = 0;
				while(iter.MoveNext() == true)
				{
					maxChattingCount = (int)iter.Value;
					if(maxChattingCount < 0)
					{
						continue;
					}
					if(totalCount < 0)
					{
						totalCount = 0;
					}
					totalCount += maxChattingCount;
				}
				// A total of 0, or no non-negative limits, leaves the previous cap unchanged.
				if(totalCount > 0)
				{
					_maxChattingCount = totalCount;
				}
			}
			public int GetMaxChattingCountByChatServerType(ChatServerType chatServerType)
			{
				if(_maxChattingCountDictionary.ContainsKey(chatServerType) == false)
				{
					return -1;
				}
				return _maxChattingCountDictionary[chatServerType];
			}

			/// <summary>
			/// Ignored when the server type has no room entry.
			/// </summary>
			public void SetLogonUserNoList(ChatServerType chatServerType, List<ulong> logonUserNoList)
			{
				ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
				if (channelRoomData == null)
				{
					return;
				}
				channelRoomData.SetLogonUserNoList(logonUserNoList);
			}
			public void AddLogonUserNo(ChatServerType chatServerType, ulong userNo)
			{
				ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
				if(channelRoomData == null)
				{
					return;
				}
				channelRoomData.AddLogonUserNo(userNo);
			}
			public void RemoveLogonUserNo(ChatServerType chatServerType, ulong userNo)
			{
				ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
				if(channelRoomData == null)
				{
					return;
				}
				channelRoomData.RemoveLogonUserNo(userNo);
			}
			public bool HasLogonUserNo(ChatServerType chatServerType, ulong userNo)
			{
				ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
				if(channelRoomData == null)
				{
					return false;
				}
				return channelRoomData.HasLogonUserNo(userNo);
			}


			/// <summary>
			/// Walks from the oldest message and inserts before the first one with a larger
			/// sequence, keeping the list ascending.
			/// </summary>
			private void InsertChatData(ChatMessageData chatData)
			{
				ulong sequence = chatData.sequence;
				LinkedListNode<ChatMessageData> iter = GetChatMessageDataLinkedListFirst();
				ChatMessageData value = null;
				while(iter != null)
				{
					value = iter.Value;
					if(sequence < value.sequence)
					{
						_chatMessageDataList.AddBefore(iter, chatData);
						break;
					}
					iter = iter.Next;
				}
			}
			public void AddChatData(ChatServerType chatServerType, ChatMessageData chatData)
			{
				ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
				if(channelRoomData == null)
				{
					return;
				}
				// Older sequences go through the sorted insert; anything at or above the last
				// sequence is appended and becomes the new last sequence.
				if(chatData.sequence < _chatLastSequence)
				{
					InsertChatData(chatData);
				}
				else
				{
					_chatMessageDataList.AddLast(chatData);
					_chatLastSequence = chatData.sequence;
				}
				// Every added sequence is recorded in the room's own sequence list, whichever
				// branch placed it.
				channelRoomData.AddChatSequenceList(chatData.sequence);

				// While the cap is still -1, no cap is set and nothing is trimmed.
				if(_maxChattingCount >= 0 && _chatMessageDataList.Count > _maxChattingCount)
				{
					// These three chat types are kept when trimming. If only they remain, the list
					// can stay over the cap.
					ReduceChatMessageDataByChatType(chatServerType, ChatType.kRequestBattle, ChatType.kDonation, ChatType.kNotice);
				}
			}

			private void ReduceChatMessageDataByChatType(ChatServerType chatServerType, params ChatType[] shouldNotBeRemoveChatType)
			{
				// Number of messages over the cap. Example: 105 messages with a cap of 100 gives 5
				// removals, starting from the oldest removable ones.
				int count = _chatMessageDataList.Count - _maxChattingCount;
				LinkedListNode<ChatMessageData> iter = GetChatMessageDataLinkedListFirst();
				ChatMessageData chatData = null;
				ChatType chatType = ChatType.kChat;
				bool shouldBeRemove = true;
				while(iter != null && count > 0)
				{
					chatData = iter.Value;

					shouldBeRemove = true;
					for(int i = 0; i < shouldNotBeRemoveChatType.Length; ++i)
					{
						chatType = shouldNotBeRemoveChatType[i];
						if(chatData.chatType == chatType)
						{
							shouldBeRemove = false;
							break;
						}
					}
					if(shouldBeRemove == true)
					{
                        // Advances before removing, because the removal detaches the current node
                        // from the list.
                        iter = iter.Next;
						RemoveChatData(chatServerType, chatData.sequence);
                        --count;
                    }
                    else
                    {
                        iter = iter.Next;
                    }
                }
            }

			/// <summary>
			/// Removes the sequence from the room's list when the room exists, then removes the
			/// first message with that sequence from the shared list. Returns whether a message was
			/// found.
			/// </summary>
			public bool RemoveChatData(ChatServerType chatServerType, ulong sequence)
			{
				ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
				if(channelRoomData != null)
				{
                    channelRoomData.RemoveChatSequence(sequence);
				}

                LinkedListNode<ChatMessageData> iter = GetChatMessageDataLinkedListFirst();
                ChatMessageData value = null;
                while (iter != null)
                {
                    value = iter.Value;
                    if (value.sequence == sequence)
                    {
						_chatMessageDataList.Remove(iter);

						return true;
                    }
                    iter = iter.Next;
                }
                return false;
            }

            public ChatMessageData GetChatMessageData(ulong sequence)
            {
                LinkedListNode<ChatMessageData> linkedListNode = GetChatMessageDataLinkedListFirst();
                ChatMessageData chatMessageData = null;
                while (linkedListNode != null)
                {
                    chatMessageData = linkedListNode.Value;
                    if (chatMessageData.sequence == sequence)
                    {
                        return chatMessageData;
                    }
                    linkedListNode = linkedListNode.Next;
                }
                return null;
            }
            /// <summary>
            /// Clears the target list first, then copies in every message with a greater sequence,
            /// in list order.
            /// </summary>
            public void GetChatMessageDataListByAfterSequence(ref LinkedList<ChatMessageData> chatMessageDataLinkedList, ulong sequence)
            {
                chatMessageDataLinkedList.Clear();
                LinkedListNode<ChatMessageData> linkedListNode = GetChatMessageDataLinkedListFirst();
                ChatMessageData chatMessageData = null;
                while (linkedListNode != null)
                {
                    chatMessageData = linkedListNode.Value;
                    if (chatMessageData.sequence > sequence)
                    {
                        chatMessageDataLinkedList.AddLast(chatMessageData);
                    }
					linkedListNode = linkedListNode.Next;
                }
            }
			/// <summary>
			/// Puts the new object in place of the first message with the same sequence, so its
			/// position in the order stays the same.
			/// </summary>
			public void ReplaceData(ChatMessageData chatMessageData)
			{
				LinkedListNode<ChatMessageData> linkedListNode = GetChatMessageDataLinkedListFirst();
				ChatMessageData tempMessageData = null;
				while (linkedListNode != null)
				{
					tempMessageData = linkedListNode.Value;
					if (tempMessageData.sequence == chatMessageData.sequence)
					{
						// The new node is added after the old one before the old one is removed,
						// so the neighbouring order is kept.
						_chatMessageDataList.AddAfter(linkedListNode, chatMessageData);
						_chatMessageDataList.Remove(linkedListNode);

						break; // while문 종료
					}
					linkedListNode = linkedListNode.Next;
				}
			}
			private LinkedListNode<ChatMessageData> GetChatMessageDataLinkedListFirst()
			{
				return _chatMessageDataList.First;
			}

			/// <summary>
			/// With no arguments, clears every server type; otherwise clears only the types given.
			/// Types with no room entry are skipped.
			/// </summary>
			public void ClearChannelRoomData(params ChatServerType[] chatServerTypes)
			{
				ChannelRoomData channelRoomData = null;
				
				// 전체
				if(chatServerTypes.Length == 0)
				{
					// Goes through kMessage and kMatchmaking, stopping before kCount.
					ChatServerType chatServerType = ChatServerType.kStart;
					for(;chatServerType < ChatServerType.kCount; ++chatServerType)
					{
						channelRoomData = GetChannelRoomData(chatServerType);
						if(channelRoomData == null)
						{
							continue;
						}
						channelRoomData.Clear();
						_channelRoomDataDictionary.Remove(chatServerType);
					}
				}
				// 전달인자로서 지정한 채팅서버타입에 대해서만
				else
				{
					ChatServerType chatServerType = ChatServerType.kStart;
					for(int i = 0; i < chatServerTypes.Length; ++i)
					{
						chatServerType = chatServerTypes[i];
						channelRoomData = GetChannelRoomData(chatServerType);
						if(channelRoomData == null)
						{
							continue;
						}
						channelRoomData.Clear();
						_channelRoomDataDictionary.Remove(chatServerType);
					}
				}

				// Messages and the last sequence are reset only when this leaves no room entry for
				// any server type.
				ClearData();
			}
			private void ClearData()
			{
				if(_channelRoomDataDictionary.Count > 0)
				{
					return;
				}
				_chatLastSequence = 0;
				_chatMessageDataList.Clear();
			}
		}
		///////////////////////////////////////////////////////////////////////////////
		private Dictionary<int /*Channel*/, ChannelData> _channelDataDictionary = new Dictionary<int, ChannelData>();


		// 공개 함수 ////////////////////////////////////////////////////////////////
		private ChannelData GetChannelData(int channel)
		{
			// Unknown channels are created empty here, so even the getters add a channel entry as
			// a side effect.
			if(_channelDataDictionary.ContainsKey(channel) == false)
			{
				_channelDataDictionary.Add(channel, new ChannelData());
			}
			return _channelDataDictionary[channel];
		}


		


		#region 채팅 관련 //////////////////////////////////////////////
        /// <summary>
        /// Returns the live list, not a copy, so changes made by the storage show up in the
        /// caller's reference.
        /// </summary>
        public LinkedList<ChatMessageData> GetChatMessageDataList(int channel)
        {
			ChannelData channelData = GetChannelData(channel);
            return channelData.chatMessageDataList;
        }


		public void SetChannelRoomIndex(int channel, ChatServerType chatServerType, long roomIndex)
		{
			ChannelData channelData = GetChannelData(channel);
			channelData.SetChannelRoomIndex(chatServerType, roomIndex);
		}
		public long GetChannelRoomIndex(int channel, ChatServerType chatServerType)
		{
			ChannelData channelData = GetChannelData(channel);
			return channelData.GetChannelRoomIndex(chatServerType);
		}

		public void SetMaxChattingCount(int channel, ChatServerType chatServerType, int maxChattingCount)
		{
			ChannelData channelData = GetChannelData(channel);
			channelData.SetMaxChattingCountByChatServerType(chatServerType, maxChattingCount);
		}

        /// <summary>
        /// A new or cleared channel returns 0.
        /// </summary>
        public ulong GetChatLastSequence(int channel)
        {
			ChannelData channelData = GetChannelData(channel);
			return channelData.chatLastSequence;
        }


		/// <summary>
		/// A message whose sequence is already stored replaces the old object through ReplaceData
		/// and is not added to the room's sequence list again.
		/// </summary>
		public void AddChatData(int channel, ChatServerType chatServerType, ChatMessageData data)
		{
			ChannelData channelData = GetChannelData(channel);
			if (channelData.GetChatMessageData(data.sequence) != null)
			{
				channelData.ReplaceData(data);
			}
			else
			{
				channelData.AddChatData(chatServerType, data);
			}
			// Target data and the callback are set on every call, whichever path ran, even when a
			// missing room entry meant the message was not stored.
			data.SetChatTargetData(channel, chatServerType);

			// Links the message back to this storage, so calling SetRemoveData on it removes it
			// from its channel.
			data.SetRemovedAction(ChatMessageDataRemoveAction);
		}
		/// <summary>
		/// Passes the values the message reports on to RemoveChatMessageData unchanged.
		/// </summary>
		private void ChatMessageDataRemoveAction(int channel, ChatServerType chatServerType, ulong sequence)
		{
			RemoveChatMessageData(channel, chatServerType, sequence);
		}
		public bool RemoveChatMessageData(int channel, ChatServerType chatServerType,  ulong sequence)
		{
			ChannelData channelData = GetChannelData(channel);
			return channelData.RemoveChatData(chatServerType, sequence);
		}
		public ChatMessageData GetChatMessageData(int channel, ulong sequence)
		{
			ChannelData channelData = GetChannelData(channel);
			return channelData.GetChatMessageData(sequence);
		}
		#endregion


		#region 채팅서버 로그인한 유저 넘버 ///////////////////////////////
		/// <summary>
		/// Does nothing unless SetChannelRoomIndex has already created the room entry for that
		/// server type.
		/// </summary>
		public void SetLogonUserNoList(int channel, ChatServerType chatServerType, List<ulong> userNoList)
		{
			ChannelData channelData = GetChannelData(channel);
			channelData.SetLogonUserNoList(chatServerType, userNoList);
		}
		public void AddLogonUserNo(int channel, ChatServerType chatServerType, ulong userNo)
		{
			ChannelData channelData = GetChannelData(channel);
			channelData.AddLogonUserNo(chatServerType, userNo);
		}
		public void RemoveLogonUserNo(int channel, ChatServerType chatServerType, ulong userNo)
		{
			ChannelData channelData = GetChannelData(channel);
			channelData.RemoveLogonUserNo(chatServerType, userNo);
		}
		public bool HasLogonUserNo(int channel, ChatServerType chatServerType, ulong userNo)
		{
			ChannelData channelData = GetChannelData(channel);
			return channelData.HasLogonUserNo(chatServerType, userNo);
		}
		///////////////////////////////////////////////////////////////////
		public void ClearChannelData(int channel)
		{
			// Clears every server type of the channel, which also clears its messages.
			ChannelData channelData = GetChannelData(channel);
			channelData.ClearChannelRoomData();
		}
		/// <summary>
		/// An empty argument list behaves like ClearChannelData and clears all server types.
		/// </summary>
		public void ClearChannelDataByChatTarget(int channel, params ChatServerType[] chatServerTypes)
		{
			ChannelData channelData = GetChannelData(channel);
			channelData.ClearChannelRoomData(chatServerTypes);
		}
		#endregion
		///////////////////////////////////////////////////////////////////////////////
	}
}	//namespace FENNODEX
