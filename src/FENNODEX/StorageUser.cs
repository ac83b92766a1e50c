/*
 * Keeps the signed-in player's client-side state in dictionaries and lists on one shared instance:
 * currencies, cards, booster, ad, free and tile packs, special card data, items, quests, battle
 * results, emoticons and voided purchases. SetUserData is the full load. It calls DestroyAllData,
 * then decodes one server response section by section and registers the resulting UserData with
 * UserDataPoolManager, which the userData property later looks up by userNo. Smaller setters merge
 * incremental server results into the same containers, mostly replacing the entry with the same
 * key or adding a new one. The Has… queries compare stored unix times with the lobby server clock
 * to decide whether a pack or ad is available.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
	/// <summary>
	/// Derives from GSingleton&lt;StorageUser&gt;, and the class reaches its shared object through
	/// StorageUser.instance, for example in SetCardData, AddSpecialData and HasOpenTileBoosterPack.
	/// </summary>
	public class StorageUser : GSingleton<StorageUser>
	{
        /////////////////////////////////////////////
		/// Static LocalDatas

		#region Local

        private static InGameWealthRecordData _userInGameWealthRecordData = null;
        #endregion

        /////////////////////////////////////////////
        /// INGAME REAL Datas

        #region INGAME
        private ulong	_userNo = 0;

        private string	_key;
        private int		_exp  	= 0;
		private int		_tilePoint = 0;
        private int 	_season = 0;
        private string	_messageServerAddress;
        private string	_matchmakingServerAddress;
        private bool	_isUpdateCardData = false;
        private bool	_isBoosterPackBattleGet = false;
        private bool	_isBindedFacebook = false;
        private int     _nickNameChangeCount = 0;
        /// <summary>
        /// Keyed by currency type and holding absolute amounts; GetUserWealthQuantity treats a
        /// missing key as zero, so a currency the server never sent reads as 0 rather than failing.
        /// </summary>
        private Dictionary<QUADABEX.WealthType, ulong>		_userWealthDictionary                   = new Dictionary<WealthType, ulong>();
        /// <summary>
        /// Keyed by the server's per-card "no" value, not by table number; SetUserData fills it
        /// with Add, so two cards with the same number in one response throw.
        /// </summary>
        private Dictionary<ulong, CardData>				_allCardList                            = new Dictionary<ulong, CardData>();
        /// <summary>
        /// Keyed by each pack's slotNo, so a slot holds at most one pack and SetBoosterPackData
        /// replaces the pack already in that slot.
        /// </summary>
        private Dictionary<int, BoosterData>			_boosterPackDictionary                  = new Dictionary<int, BoosterData>();
		/// <summary>
		/// Ad-slot packs keyed by slotNo; whether a slot is open is tracked separately in
		/// _isOpenAdsSlots, so removing a pack here leaves the slot's open state untouched.
		/// </summary>
		private Dictionary<int, BoosterData>			_adsSlotBoosterPackDic                  = new Dictionary<int, BoosterData>();
		/// <summary>
		/// Slot number to open flag, written from the inverted "closed" field during SetUserData
		/// and by SetAdsSlotState; slots not present read as closed.
		/// </summary>
		private Dictionary<int, bool>					_isOpenAdsSlots							= new Dictionary<int, bool>();

        //Freebooster
        private Dictionary<ulong, FreeBoosterData>		_freePackDictionary = new Dictionary<ulong, FreeBoosterData>();
        /// <summary>
        /// Free huge packs keyed by boosterNo, filled during SetUserData through
        /// SetFreeHugeBoosterPack and read by HasOpenFreeHugeBoosterPack.
        /// </summary>
        private Dictionary<ulong, FreeBoosterData>		_freeHugePackDictionary = new Dictionary<ulong, FreeBoosterData>();
        /// <summary>
        /// Packs earned through tile points, keyed by boosterNo; HasOpenTileBoosterPack also checks
        /// tilePoint before reporting one as open.
        /// </summary>
        private Dictionary<ulong, FreeBoosterData>      _tilePackDictionary = new Dictionary<ulong, FreeBoosterData>();

        //Special card data
        private Dictionary<ulong, List<CardSpecialData>>	_specialDatasDictionary	= new Dictionary<ulong, List<CardSpecialData>>();
        /// <summary>
        /// Items kept unique by their no value through AddItemData, which replaces a matching entry
        /// in place instead of appending a second one.
        /// </summary>
        private List<ItemData>			_itemDataList											= new List<ItemData>();
        /// <summary>
        /// Keyed by quest table number; after SetUserData it holds an entry for every TableQuest
        /// row, because rows missing from the response get a zeroed default entry.
        /// </summary>
        private Dictionary<int, AchievementData>		_questDataDictionary                    = new Dictionary<int, AchievementData>();
        /// <summary>
        /// Searched linearly by tableNo; SetShopItemLimitDataList keeps one entry per tableNo and
        /// GetShopItemLimitData returns null for unknown numbers.
        /// </summary>
        private List<ShopItemLimitData>	_shopItemLimitDataList = new List<ShopItemLimitData>();
		/// <summary>
		/// When filled through SetBattleResultDataListDictionary, each mode's list holds at most
		/// one entry per result type.
		/// </summary>
		private Dictionary<BattleModeType,List<BattleResultData>>	_battleResultDataListDictionary = new Dictionary<BattleModeType, List<BattleResultData>>();	//배틀모드 승/패/무 기록
		private List<EmoticonData>		_ownedEmoticonList		= new List<EmoticonData>();

		/// <summary>
		/// Replaced wholesale by SetVoidedPurchases and shrunk one order at a time by
		/// RemoveVoidedPurchase.
		/// </summary>
		private Dictionary<string, int>	_voidedPurchases = new Dictionary<string, int>();	//결제 취소내역 (Key-orderID, Value-ShopItemPack.no)
        #endregion

        /////////////////////////////////////////////
        /// Common Logic

        #region Common
        public ulong			userNo { get{return _userNo;} set { _userNo = value; } }
		/// <summary>
		/// Not cached: every read asks the pool for the current userNo, so it can return null
		/// before SetUserData registers the user or after userNo is changed to a number the pool
		/// does not know.
		/// </summary>
		public UserData			userData { get { return UserDataPoolManager.instance.GetUserData(userNo);}}
		public Dictionary<int, BoosterData>			boosterPackDictionary { get { return _boosterPackDictionary; } }
		public Dictionary<int, BoosterData>			adsSlotBoosterPackDic { get { return _adsSlotBoosterPackDic; } }

		/// <summary>
		/// Upsert: an existing slot gets the new flag and an unknown slot is added, so repeated
		/// calls never throw on duplicates.
		/// </summary>
		public void SetAdsSlotState(int slotIdx, bool isOpen)
		{
			if(_isOpenAdsSlots.ContainsKey(slotIdx))
			{
				_isOpenAdsSlots[slotIdx] = isOpen;
			}
			else
			{
				_isOpenAdsSlots.Add(slotIdx, isOpen);
			}
		}

		/// <summary>
		/// A slot that was never set counts as closed, the same as one explicitly set to false.
		/// </summary>
		public bool IsOpenAdsSlotByIdx(int slotIdx)
		{
			if(_isOpenAdsSlots.ContainsKey(slotIdx))
			{
				return _isOpenAdsSlots[slotIdx];
			}

			return false;
		}

        /// <summary>
        /// The setter replaces the whole dictionary object, so any reference a caller took earlier
        /// keeps pointing at the old one; DestroyAllData clears whichever dictionary is current.
        /// </summary>
        public Dictionary<ulong, FreeBoosterData> freePackDictionary
        {
            get { return _freePackDictionary; }
            set { _freePackDictionary = value; }
        }

        public Dictionary<ulong, FreeBoosterData> freeHugePackDictionary
        {
            get { return _freeHugePackDictionary; }
            set { _freeHugePackDictionary = value; }
        }

        public Dictionary<ulong, FreeBoosterData> tileBoosterPackDictionary
        {
            get { return _tilePackDictionary; }
            set { _tilePackDictionary = value; }//Tiile로 박스를 얻었을 때
        }


        public string		key { get { return _key; } set { _key = value; } }
        public int			exp { get { return _exp; } }
		public int  		tilePoint { get { return _tilePoint; } set { _tilePoint = value; } }
        public int 			season { get { return _season; } set { _season = value; } }
        public string		MessageServerAddress { get { return _messageServerAddress; } }
        public string		MatchmakingServerAddress { get { return _matchmakingServerAddress; } }
        public bool			isUpdateCardData { get { return _isUpdateCardData; } set { _isUpdateCardData = value; } }
		public List<EmoticonData> ownedEmoticonList { get { return _ownedEmoticonList; } }
        public bool			isBoosterPackBattleGet { get { return false; } }
		public bool			isBindedFacebook { get { return _isBindedFacebook; } set { _isBindedFacebook = value; } }
        public int          nickNameChangeCount { get { return _nickNameChangeCount; } }

		public void SetNicknameChangeCount(int nicknameChangeCount_)
		{
			_nickNameChangeCount = nicknameChangeCount_;
		}

        /// <summary>
        /// Merges rather than replaces: each element's tableNo is cast to a currency type and its
        /// quantity overwrites that type's amount. Types absent from the array keep their old
        /// value, and a null array changes nothing. For example, {Gold:100, Candy:5} merged with
        /// one element whose tableNo casts to Gold and whose quantity is 250 becomes {Gold:250,
        /// Candy:5}.
        /// </summary>
        public void SetUserWealthDataDictionary(HTTPResponse[] responseArray)
        {
            if( responseArray == null )
                return;

            HTTPResponse wealth  = null;

            QUADABEX.WealthType wealthType  = WealthType.NONE;
            ulong         quantity    = 0;

            for (int i = 0; i < responseArray.Length; i++)
            {
                wealth = responseArray[i];
                wealthType = (QUADABEX.WealthType)wealth.DecodeInt( "tableNo" );
                quantity = wealth.DecodeUInt64( "quantity" );

                if( _userWealthDictionary.ContainsKey( wealthType ) )
                    _userWealthDictionary[wealthType] = quantity;
                else
                {
                    _userWealthDictionary.Add( wealthType, quantity );
                }
            }
        }
		
		/// <summary>
		/// Converts each response element and looks for an existing entry with the same tableNo. A
		/// match receives UpdateData and the converted object is discarded; otherwise the converted
		/// object is appended. The inner scan is linear, so cost grows with responses times stored
		/// entries.
		/// </summary>
		public void SetShopItemLimitDataList( HTTPResponse[] responseArray )
		{
			if( responseArray == null )
				return;

			HTTPResponse wealth  = null;
			
			ShopItemLimitData data = null;
			
			for (int i = 0; i < responseArray.Length; i++)
			{
				wealth = responseArray[i];
				
				data = ShopItemLimitData.ConvertToData( wealth );
				
				bool isContain = false;
				for( int j = 0 ; j < _shopItemLimitDataList.Count ; ++j )
					if( _shopItemLimitDataList[j].tableNo == data.tableNo )
					{
						_shopItemLimitDataList[j].UpdateData(data);
						isContain = true;
						break;
					}

				if( !isContain )
					_shopItemLimitDataList.Add( data );
			}
		}

		/// <summary>
		/// Empties every container and zeroes the counters, including the static in-game wealth
		/// record, so the next SetUserInGameWealthRecordData starts a new baseline. _userNo, _key,
		/// _isBindedFacebook and _nickNameChangeCount are left as they are; SetUserData sets
		/// _userNo again, and sets the last two only when the response carries them.
		/// </summary>
		public void DestroyAllData()
		{
            _userWealthDictionary.Clear();
            _allCardList.Clear();
            _boosterPackDictionary.Clear();
            _adsSlotBoosterPackDic.Clear();
            _isOpenAdsSlots.Clear();
            _freePackDictionary.Clear();
            _freeHugePackDictionary.Clear();
            _tilePackDictionary.Clear();
            _specialDatasDictionary.Clear();
            _itemDataList.Clear();
            _questDataDictionary.Clear();	
            _shopItemLimitDataList.Clear();
			_voidedPurchases.Clear();
            _exp = 0;
            _tilePoint = 0;
            _season = 0;
            _messageServerAddress = string.Empty;
            _matchmakingServerAddress = string.Empty;
            _isUpdateCardData = false;
			_battleResultDataListDictionary.Clear();
			_ownedEmoticonList.Clear();

            //in game data clear
            _isBoosterPackBattleGet = false;
            _userInGameWealthRecordData = null;
		}

		/// <summary>
		/// Full load of the player from one login-style response. The order is: cards, user
		/// objects, emoticons, pool registration, packs, currencies and server hosts, special
		/// cards, items, quests, then the optional sections. The special-card section depends on
		/// the card list already being filled.
		/// </summary>
		public void SetUserData(HTTPResponse res)
		{
            // Must run first because the card, booster and quest sections below use Add, which
            // throws on a key left over from a previous load.
            DestroyAllData();
			///* Card List --------------------------------------------------------------------------------------------------------
            HTTPResponse[] cardDataList = res.DecodeArr( "cards" );
			for( int i = 0 ; i < cardDataList.Length ; ++i )
			{
				ulong no = cardDataList[i].DecodeUInt64( "no" );
				int tableNo = cardDataList[i].DecodeInt( "tableNo" );
				int level = cardDataList[i].DecodeInt( "level" );
				int quantity = cardDataList[i].DecodeInt( "quantity" );
				int slotCount = cardDataList[i].DecodeInt( "slotCount" );

				CardData data = new CardData( no, tableNo, level, quantity, slotCount );

				// Add rather than upsert: a response listing the same card number twice throws
				// here.
				_allCardList.Add( no, data );
			}			
			//*/ End ----------------------------------------------------------------------------------------------------------------
			///* User -------------------------------------------------------------------------------------------------------------
			UserData user = UserData.ConvertToData( res );
			// Set before the user enters the pool; from here until the AddUserData call below, the
			// userData property looks up a number the pool may not hold yet.
			_userNo = user.userNo;

			PrivateUserData privateUserData = PrivateUserData.ConvertToData( res );

			// Private, league and kingdom data are all linked onto the user object before it is
			// added to the pool, so the pool receives a fully linked user.
			user.SetPrivateUserDataLink( ref privateUserData );

			Dictionary<string, HTTPResponse> httpResponse	= res.DecodeDic( "leagueInfo" );
			LeagueUserData leagueUserData	= LeagueUserData.ConvertToData( httpResponse );
			user.SetLeagueUserDataLink( ref leagueUserData );
            KingdomBaseData kingdomBaseData = KingdomBaseData.ConvertToData(res);
			user.SetKingdomBaseDataLink( ref kingdomBaseData );

			HTTPResponse[] emoticonResponses = res.DecodeArr( "emoticons" );
			HTTPResponse emoticonResponse	= null;
			
			_ownedEmoticonList.Clear();
			for ( int i = 0 ; i < emoticonResponses.Length ; ++i )
			{
				emoticonResponse = emoticonResponses[i];

				_ownedEmoticonList.Add( EmoticonData.ConvertToData( emoticonResponse ) );
			}
			QUADABEX.Debug.LogWarning("Owned Emoticon Count : " + _ownedEmoticonList.Count);			

			// After this call the userData property finds this user by _userNo, which GetDeckData,
			// SetUserLevelInfo and the kingdom methods rely on.
			UserDataPoolManager.instance.AddUserData( user );
			//*/ End ----------------------------------------------------------------------------------------------------------------
			///* Booster ----------------------------------------------------------------------------------------------------------
            emoticonResponses = res.DecodeArr( "packs" );
            for ( int i = 0 ; i < emoticonResponses.Length ; ++i )
			{
				emoticonResponse = emoticonResponses[i];

                BoosterData tempBoosterData = BoosterData.ConvertToData(emoticonResponse, false);

                // Add keyed by slotNo: two packs with the same slot number in one response throw.
                _boosterPackDictionary.Add(tempBoosterData.slotNo, tempBoosterData);
			}
			
            emoticonResponses = res.DecodeArr( "adsPacks" );
            for ( int i = 0 ; i < emoticonResponses.Length ; ++i )
            {
                emoticonResponse = emoticonResponses[i];

				// The server reports "closed", and it is stored inverted as the open flag on the
				// same slot number as the pack.
				bool closed = emoticonResponse.DecodeBool( "closed" );

                BoosterData tempBoosterData = BoosterData.ConvertToData(emoticonResponse, true);
												
				// Uses the upsert helper, so a repeated slot number in "adsPacks" keeps the last
				// pack instead of throwing.
				SetAdsSlotBoosterPack(tempBoosterData);
				
				SetAdsSlotState(tempBoosterData.slotNo, !closed);
				
            }
            
            emoticonResponses = res.DecodeArr("freeHugePacks");
            for (int i = 0; i < emoticonResponses.Length; ++i)
            {
                emoticonResponse = emoticonResponses[i];

                FreeBoosterData tempBoosterData = FreeBoosterData.ConvertToData(emoticonResponse);

                // Upserted by boosterNo, so duplicate booster numbers keep the last entry.
                SetFreeHugeBoosterPack(tempBoosterData);
            }

            emoticonResponses = res.DecodeArr("freePacks");
            for (int i = 0; i < emoticonResponses.Length; ++i)
            {
                emoticonResponse = emoticonResponses[i];

                FreeBoosterData tempBoosterData = FreeBoosterData.ConvertToData(emoticonResponse);

                SetFreeBoosterPack(tempBoosterData);
            }

            emoticonResponses = res.DecodeArr("tilePacks");
            for (int i = 0; i < emoticonResponses.Length; ++i)
            {
                emoticonResponse = emoticonResponses[i];

                FreeBoosterData tempBoosterData = FreeBoosterData.ConvertToData(emoticonResponse);

                SetTileBoosterPack(tempBoosterData);
            }
            //*/ End ----------------------------------------------------------------------------------------------------------------
			///* User Currency -----------------------------------------------------------------------------------------------------
            HTTPResponse[] wealthResponseCollection = res.DecodeArr( "wealth" );

            // DestroyAllData has already emptied the wealth dictionary, so after this merge only
            // currencies present in the response exist.
            SetUserWealthDataDictionary(wealthResponseCollection);
            
			// Read unconditionally, unlike the optional fields at the end of this method that are
			// guarded by IsEmpty.
			_exp = res.DecodeInt( "exp" );
            _season = res.DecodeInt( "season" );
			_tilePoint = res.DecodeInt( "tilePoint" );
            _messageServerAddress = res.DecodeStr( "messageServerHost" );
            _matchmakingServerAddress = res.DecodeStr( "matchmakingServerHost" );
			//------------------------------------------------------------------------------------------------------------------
			///* Special Card -----------------------------------------------------------------------------------------------------
            Dictionary<int, QUADABEX.TableCardSpecialRenewalData> specialTableDic = QUADABEX.TableCardSpecialRenewal.GetSheet();
			HTTPResponse[] specialCardResponses = res.DecodeArr( "costumes" );
			int cardSpecialTableNo = 0;
			int cardTableNo = 0;
			int slotIdx = -1;
			for( int i = 0 ; i < specialCardResponses.Length ; ++i )
			{				
				emoticonResponse = specialCardResponses[i];
				cardSpecialTableNo = emoticonResponse.DecodeInt( "tableNo" );
				cardTableNo = emoticonResponse.DecodeInt( "cardTableNo" );
				slotIdx = emoticonResponse.DecodeInt( "slotIdx" );

                if (!specialTableDic.ContainsKey(cardSpecialTableNo))
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[StorageUser] SetUserData, Special - No Table Data Key = ", cardSpecialTableNo);
                    continue;
                }

                int specialOriginCardTableNo = specialTableDic[cardSpecialTableNo].baseCardIndex;

                ulong targetCardNo = 0;
                CardData cardData = null;
                // Walks the whole card dictionary and stops at the first card whose origin
                // matches; enumeration order decides which card that is when several share an
                // origin.
                IDictionaryEnumerator tableDic = _allCardList.GetEnumerator();
                while (tableDic.MoveNext())
                {
                    targetCardNo = (ulong)tableDic.Key;
                    cardData = tableDic.Value as CardData;

                    if (cardData.originTableNo == specialOriginCardTableNo)
                    {
                        CardSpecialData cardSpecialData = new CardSpecialData(targetCardNo, cardTableNo, slotIdx);
                        
                        // Passing true skips AddSpecialData's new-special marker, so costumes
                        // loaded at login are not flagged as new.
                        AddSpecialData( cardSpecialData, true );

                        // Only a positive slot index is applied to the card itself. For example,
                        // slotIdx 2 calls SetSpecialData(cardTableNo, 2), while slotIdx 0 only
                        // adds the entry to the special data list.
                        if (slotIdx > 0)
                        {
                            _allCardList[targetCardNo].SetSpecialData(cardTableNo, slotIdx);
                        }

                        break;
                    }
                }
			}//*/
			//------------------------------------------------------------------------------------------------------------------
			///* Item -------------------------------------------------------------------------------------------------------------
            HTTPResponse[] itemResponses = res.DecodeArr( "items" );
            for( int i = 0 ; i < itemResponses.Length ; ++i )
            {
                emoticonResponse = itemResponses[i];

                ItemData data = ItemData.ConvertToData( emoticonResponse );
                // AddItemData also registers buff data with BuffDataManager for each item.
                AddItemData( data );
            }

            //------------------------------------------------------------------------------------------------------------------
			///* Quest/Achievement ------------------------------------------------------------------------------------------------
			HTTPResponse[] questResponses = res.DecodeArr( "quests" );
			HTTPResponse questResponse	= null;
			
			AchievementData achievementData = null;
			for( int i = 0 ; i < questResponses.Length ; ++i )
			{
				questResponse = questResponses[i];
                // The cardSpecialTableNo local is reused here to hold the quest table number.
                cardSpecialTableNo = questResponse.DecodeInt("tableNo");
                int detailTableNo = questResponse.DecodeInt("detailTableNo");
                int count = questResponse.DecodeInt("count");
                bool isComplete = questResponse.DecodeBool("isComplete");
                double nextRefreshTime = System.Convert.ToDouble(questResponse.DecodeStr("nextRefreshTime"));

                achievementData = new AchievementData(cardSpecialTableNo, detailTableNo, count, isComplete, nextRefreshTime);
                // Add keyed by quest table number: a duplicate quest in the response throws.
                _questDataDictionary.Add(achievementData.tableNo, achievementData);
			}

            // Backfills every quest table row the server did not send, with count 0, not complete,
            // detail set to the row's beginDetailNo and refresh time 0. GetQuestData therefore
            // returns non-null for any table quest after a load.
            Dictionary<int, TableQuestData>.Enumerator lAllQuestTable = TableQuest.GetSheet().GetEnumerator();
            while (lAllQuestTable.MoveNext())
            {
                if (!_questDataDictionary.ContainsKey(lAllQuestTable.Current.Key) ) 
                {
                    _questDataDictionary.Add(lAllQuestTable.Current.Key, 
                                             new AchievementData(lAllQuestTable.Current.Key, lAllQuestTable.Current.Value.beginDetailNo,0,false,0d));
                }
            }
			//*/

			//------------------------------------------------------------------------------------------------------------------
			// 배틀모드 승/패/무 기록
			if( res.IsEmpty( "battleResults" ) == false )
			{
				// Only decoded when the key is present; otherwise the battle result dictionary
				// stays empty from DestroyAllData.
				HTTPResponse[] battleResults = res.DecodeArr( "battleResults" );
				
				//배틀 타입, 승패무
				SetBattleResultDataListDictionary(battleResults);
			}
			//------------------------------------------------------------------------------------------------------------------
			//facebook Binded
			if( res.IsEmpty( "bindedToFacebook" ) == false )
			{
				// When the field is absent the previous flag survives, because DestroyAllData does
				// not reset it.
				_isBindedFacebook = res.DecodeBool("bindedToFacebook");
			}

			//Void Purchases
			if( res.IsEmpty("voidedPurchases") == false )
			{
				// When the key is absent, the voided purchase dictionary stays empty from
				// DestroyAllData.
				HTTPResponse[] voidedPurchasesResponses = res.DecodeArr("voidedPurchases");;
				SetVoidedPurchases(voidedPurchasesResponses);
			}


            if (res.IsEmpty("nickChangeCount") == false)
            {//닉네임 변경 횟수
                // When the field is absent the previous count survives, because DestroyAllData
                // does not reset it.
                _nickNameChangeCount = res.DecodeInt("nickChangeCount");
            }
        }

        // 유저 재화정보 셋팅 
        private void SetUserWealth(WealthType wealthType, ulong quantity)
        {
            // Upsert that overwrites with an absolute amount; delta handling happens in
            // SetProductDataList.
            if( _userWealthDictionary.ContainsKey(wealthType) )
                _userWealthDictionary[wealthType] = quantity;
            else
            {
                _userWealthDictionary.Add( wealthType, quantity );
            }

        }

        /// <summary>
        /// Sets gold to an absolute value rather than adding to it.
        /// </summary>
        public void SetGoldInfo(ulong quantity)
        {
            SetUserWealth( WealthType.Gold, quantity );
        }

        /// <summary>
        /// Applies purchase or reward results as deltas. Gold and Candy add deltaQuantity to the
        /// stored amount. Card grows an owned card's quantity or creates a new level-1 card.
        /// Special attaches special data to the owned card of the matching origin.
        /// </summary>
        public void SetProductDataList(List<ProductData> products)
        {
            ProductData product = null;
            QUADABEX.WealthType    type = QUADABEX.WealthType.NONE;
            int quantity = 0;

            for (int i = 0; i < products.Count; i++)
            {
                product = products[i];
                type = product.wealthType;
                quantity = product.deltaQuantity;

                // The default branch returns instead of breaking, so an unhandled type stops the
                // loop. For example, with products Gold, an unhandled type, then Candy, Gold is
                // applied and Candy is not.
                switch (type)
                {
                    case QUADABEX.WealthType.Gold:
                    case QUADABEX.WealthType.Candy:
                        ulong besideCoin = this.GetUserWealthQuantity(type);
                        // The int delta is cast to ulong. In C#'s default unchecked context a
                        // negative delta still subtracts through wraparound, so 100 plus
                        // (ulong)(-30) gives 70.
                        besideCoin += (ulong)quantity;
                        this.SetUserWealth(type, besideCoin);
                        
                        break;

                    case QUADABEX.WealthType.Card:
                        ulong targetCardNo = product.no;
                        CardData cardData = this.GetCardData(targetCardNo);
                        // No card with this number yet. A new one is created with level 1 and the
                        // delta as its quantity. Its slot count is 1 when its table number equals
                        // the origin resolved from the special card data, and 0 otherwise.
                        if (cardData == null)
                        {
                            int cardTableNo = (int)product.subValue;
                            int originCardTableNo = 
                                TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(
                                    TableCustomDataManager.TableCustomDataType.kCardSpecialData)
                                                      .GetOriginCardTableNoBySpecialCardTableNo(cardTableNo);

                            // NOTE : no, tableNo, level, quantity, slotCount
                            cardData = new CardData(targetCardNo, cardTableNo, 1, quantity, cardTableNo == originCardTableNo ? 1 : 0);
                            // Goes through SetCardData, so the new card is also appended to the
                            // per-user new-card list in PJPlayerPrefs.
                            this.SetCardData(cardData);
                        }
                        else
                        {
                            // Existing cards only receive the quantity delta; level and slot count
                            // are left as they are.
                            cardData.UpdateDeltaQtyCardData(quantity);
                        }

                        break;

                    case QUADABEX.WealthType.Special:
                        int specialCardTableNo = (int)product.subValue;
                        int originTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(
                                    TableCustomDataManager.TableCustomDataType.kCardSpecialData)
                                                      .GetOriginCardTableNoBySpecialCardTableNo(specialCardTableNo);
                                                      
                        // Finds the owned card sharing the special card's origin. If the user owns
                        // none, the special item is not recorded.
                        CardData targetData = this.GetCardDataByOriginTableNo( originTableNo );
                                               

                        if(targetData != null)
                        {
                            // NOTE : cardNo, cardTableNo, slotIdx
                            CardSpecialData cardSpecialdata = new CardSpecialData(targetData.cardNo, specialCardTableNo , 0);
                            // Called without the first-load flag, so AddSpecialData may write the
                            // new-special marker for this card.
                            this.AddSpecialData(cardSpecialdata);
                        }
                        
                        break;
                    default:
                        QUADABEX.Debug.LogErrorWithAdditionalData("[StorageUser] SetProductDataList, No process. Type= " , type);
                        return;
                }
            }
        }

        public ulong gold
        {
            get{ return GetUserWealthQuantity(WealthType.Gold); }
        }

		public ulong candy
		{
			get{ return GetUserWealthQuantity(WealthType.Candy); }
		}

        public ulong kingdomBattleTicket
        {
            get { return GetUserWealthQuantity(WealthType.KingdomBattleTicket); }
        }

        /// <summary>
        /// Missing currency types read as 0, which is what the gold, candy and kingdomBattleTicket
        /// properties return before any wealth is loaded.
        /// </summary>
        public ulong GetUserWealthQuantity(WealthType wealthType)
        {
            if( _userWealthDictionary.ContainsKey(wealthType) == false )
                return 0;
            return _userWealthDictionary[wealthType];
        }

        /// <summary>
        /// Linear search by tableNo; null means the server sent no limit entry for that shop item.
        /// </summary>
        public ShopItemLimitData GetShopItemLimitData( int tableNo )
        {
            for( int i = 0 ; i < _shopItemLimitDataList.Count ; ++i )
                if( _shopItemLimitDataList[i].tableNo == tableNo )
                    return _shopItemLimitDataList[i];

            return null;
        }

        public void SetUserExpInfo(int exp_)
        {
            _exp = exp_;
        }
        /// <summary>
        /// The level lives on the pooled UserData, not in this class, so the user must already be
        /// registered through SetUserData or SetPlayerData.
        /// </summary>
        public void SetUserLevelInfo(int lv)
        {
			userData.SetLevel(lv);
        }
		#endregion

		/////////////////////////////////////////////
		/// Void Purchase

        #region VoidPurchase
		/// <summary>
		/// resVoidedPurchasesArr로 _voidedPurchases 설정
		/// </summary>
		public void SetVoidedPurchases( HTTPResponse[] resVoidedPurchasesArr )
		{
			// Clears first, so the stored set always mirrors the last array passed in.
			_voidedPurchases.Clear();
			
			HTTPResponse tempRes = null;
			string tempOrderID = string.Empty;
			int tempShopItemPackTableNo = 0;
			
			//_voidedPurchases에 orderID, shopItemPackTableNo 저장 반복문
			for(int i = 0 ; i < resVoidedPurchasesArr.Length; i++)
			{
				tempRes = resVoidedPurchasesArr[i];
				
				tempOrderID = tempRes.DecodeStr("orderID");
				tempShopItemPackTableNo = tempRes.DecodeInt("tableNo");
				
				// Add keyed by orderID: the same order listed twice in one array throws.
				_voidedPurchases.Add(tempOrderID, tempShopItemPackTableNo);
			}
		}

		public int GetVoidedPurchasesCount()
		{
			return _voidedPurchases.Count;
		}

		/// <summary>
		/// orderID에 매핑되는 ShopItemPack.no 얻기
		/// </summary>
		public int GetVoidedPurchaseShopItemPackTableNo(string orderID)
		{
			// An unknown orderID is logged and returns -1, which callers must treat as "no pack".
			if(!_voidedPurchases.ContainsKey(orderID))
			{
				QUADABEX.Debug.LogErrorWithAdditionalData("[StorageUser] GetVoidedPurchaseShopItemPackTableNo : has not orderID = ", orderID);
				return -1;
			}
			
			return _voidedPurchases[orderID];
		}

		/// <summary>
		/// A Dictionary enumerator becomes invalid once the dictionary changes, so calling
		/// RemoveVoidedPurchase or SetVoidedPurchases while iterating makes the next MoveNext throw
		/// InvalidOperationException.
		/// </summary>
		public Dictionary<string, int>.Enumerator GetVoidedPurchasesEnumerator()
		{
			return _voidedPurchases.GetEnumerator();
		}

		public void RemoveVoidedPurchase(string orderID)
		{
			// Removing an orderID that is not present is a no-op.
			_voidedPurchases.Remove(orderID);
		}
        #endregion

		/////////////////////////////////////////////
		/// Card Data Manage(User CardData)

        #region CardDataManage
		public IDictionaryEnumerator GetAllCardListEnumerator()
		{
			// Non-generic enumerator: Key is the boxed ulong card number and Value is the
			// CardData. Adding a card through SetCardData during iteration invalidates it.
			return _allCardList.GetEnumerator();
		}

        /// <summary>
        /// Upsert by card number. An existing card receives UpdateCardData. A new card is stored
        /// and its number is appended to a PJPlayerPrefs list whose key combines NEW_CARD_LIST with
        /// the user number, so new-card marks are kept per user.
        /// </summary>
        public void SetCardData(CardData data)
        {
            ulong targetCardNo = data.cardNo;
            CardData cardData = GetCardData( targetCardNo );
			if( cardData != null )
				cardData.UpdateCardData( data );
			else 
			{
				_allCardList.Add(targetCardNo, data);
				
				QUADABEX.PJPlayerPrefs.AddList(PJConst.NEW_CARD_LIST + StorageUser.instance.userNo.ToString(), targetCardNo);
			}
        }
        
        public CardData GetCardData(ulong cardNo)
        {
            // Returns null for unowned card numbers, which SetProductDataList uses to decide
            // between creating and updating a card.
            if( _allCardList.ContainsKey(cardNo) == false )
                return null;

            return _allCardList[cardNo];
        }

        /// <summary>
        /// Scans every card without stopping, so when several cards share an origin table number,
        /// the last one in enumeration order is returned; null when none match.
        /// </summary>
        public CardData GetCardDataByOriginTableNo(int originTableNo)
        {
            CardData result = null;
            IDictionaryEnumerator tableDic = _allCardList.GetEnumerator();
            CardData cardData = null;

            while (tableDic.MoveNext())
            {
                cardData = tableDic.Value as CardData;

                if (cardData.originTableNo == originTableNo)
                {
                    result = cardData;
                }   
            }

            return result;
        }

		/// <summary>
		/// Returns true as soon as one card below max level holds at least the quantity its next
		/// level needs. For example, quantity 12 with a requirement of 10 qualifies. A requirement
		/// of 0 from GetNextLevelCardExp never qualifies.
		/// </summary>
		public bool HasUpgradePossibleCard() {
			
			CardData cardData = null;
			int lv = 0;
			IDictionaryEnumerator enumerator = _allCardList.GetEnumerator();
			while(enumerator.MoveNext()) {
				cardData = enumerator.Value as CardData;
				
				if(cardData.level >= cardData.maxLevel)
					continue;
			
				lv = FENNODEXUtil.GetNextLevelCardExp(cardData);
				if(lv != 0 && cardData.quantity >= lv)
					 return true;
			}
			
			return false;
		}
        #endregion

		/////////////////////////////////////////////
		/// Deck Manage

        #region DeckManage
        public OutGameDeckData GetDeckData( int deckIndex )
        {
			// Reads the pooled user once into a local. Missing private data or an unknown deck
			// index returns null, but the user itself must already be in the pool.
			UserData userData = this.userData;
            if( userData.privateUserData == null )
                return null;

            Dictionary<int, OutGameDeckData> deckDataDictionary = userData.privateUserData.deckDataDictionary;

            if( deckDataDictionary.ContainsKey(deckIndex) == false )
                return null;
            
            return deckDataDictionary[deckIndex];
        }
        #endregion

		/////////////////////////////////////////////
		/// Booster Manage
        #region BoosterManage

        public void SetBoosterPackData(BoosterData data)
        {
            // Upsert by slot number; a pack in an occupied slot replaces the previous one.
            if (_boosterPackDictionary.ContainsKey(data.slotNo))
                _boosterPackDictionary[data.slotNo] = data;
            else
            {
                _boosterPackDictionary.Add(data.slotNo, data);
            }
        }

        public BoosterData GetBoosterPackData(int slotNo)
        {
            if (_boosterPackDictionary.ContainsKey(slotNo) == false)
                return null;

            return _boosterPackDictionary[slotNo];
        }

        /// <summary>
        /// Counts every stored slot entry regardless of lock or open state.
        /// </summary>
        public int GetBoosterPackCount()
        {
            return _boosterPackDictionary.Count;
        }
        #endregion

		/////////////////////////////////////////////
		/// AdsSlotBooster	
		#region  AdsSlotBooster

		public BoosterData GeAdsSlotBoosterPackData(int slotNo)
		{
			// Null for a slot with no stored ad pack.
			if (_adsSlotBoosterPackDic.ContainsKey(slotNo) == false)
			{
				return null;
			}

			return _adsSlotBoosterPackDic[slotNo];
		}

		/// <summary>
		/// Counts only entries whose tableNo is above 0. For example, slots holding tableNo 5 and
		/// tableNo 0 give 1, while the dictionary's Count is 2.
		/// </summary>
		public int GetAdsSlotBoosterPackCount()
		{
			int iOpenSlotCnt = 0;
			IDictionaryEnumerator dic = _adsSlotBoosterPackDic.GetEnumerator();
			BoosterData tempBoosterData = null;
			
			while (dic.MoveNext())
			{
				tempBoosterData = dic.Value as BoosterData;

				if(tempBoosterData.tableNo > 0)
				{
					iOpenSlotCnt++;
				}
			}

			return iOpenSlotCnt;
		}

		public void SetAdsSlotBoosterPack(BoosterData data)
		{
			if (_adsSlotBoosterPackDic.ContainsKey(data.slotNo))
			{
				_adsSlotBoosterPackDic[data.slotNo] = data;
			}
			else
			{
				_adsSlotBoosterPackDic.Add(data.slotNo, data);
			}
		}

		/// <summary>
		/// Removes only the pack; the slot's flag in _isOpenAdsSlots is kept, so
		/// GetOpenAdPackSlotCount is unaffected.
		/// </summary>
		public void RemoveAdsSlotBoosterPack(int index)
		{
			_adsSlotBoosterPackDic.Remove(index);
		}

		/// <summary>
		/// Counts true flags in _isOpenAdsSlots, independent of whether that slot currently stores
		/// a pack.
		/// </summary>
		public int GetOpenAdPackSlotCount()
		{
			int	count = 0;
			
			IDictionaryEnumerator	enumerator = _isOpenAdsSlots.GetEnumerator();
			while(enumerator.MoveNext())
			{
				if((bool)enumerator.Value)
				{
					count++;
				}
			}
			
			return count;
		}

		#endregion

        #region FreeBoosterManage
        public void SetFreeBoosterPack(FreeBoosterData data)
        {
            // Upsert by boosterNo, so the same booster arriving again replaces the earlier entry.
            if (_freePackDictionary.ContainsKey(data.boosterNo))
                _freePackDictionary[data.boosterNo] = data;
            else
            {
                _freePackDictionary.Add(data.boosterNo, data);
            }
        }

        public void SetFreeHugeBoosterPack(FreeBoosterData data)
        {
            if (_freeHugePackDictionary.ContainsKey(data.boosterNo))
                _freeHugePackDictionary[data.boosterNo] = data;
            else
            {
                _freeHugePackDictionary.Add(data.boosterNo, data);
            }
        }

        public void SetTileBoosterPack(FreeBoosterData data)
        {
            // Upsert by boosterNo, the same rule as the free and free huge pack setters.
            if(_tilePackDictionary.ContainsKey(data.boosterNo))
            {
                _tilePackDictionary[data.boosterNo] = data;
            }
            else
            {
                _tilePackDictionary.Add(data.boosterNo, data);
            }
        }

        #endregion


        public void RemoveBoosterPack(int index)
        {
            // Removing a slot number that is not present is a no-op.
            _boosterPackDictionary.Remove(index);
        }

        /// <summary>
        /// True when any unlocked pack's openTime, a unix time, has passed on the lobby server
        /// clock. Locked packs are ignored even if their time has passed.
        /// </summary>
        public bool HasOpenBoosterPack()
        {
            IDictionaryEnumerator dic = _boosterPackDictionary.GetEnumerator();
            BoosterData boosterData = null;
            DateTime openTime = new DateTime();

            while(dic.MoveNext())
            {
                boosterData = dic.Value as BoosterData;

                if (boosterData.isUnlocked)
                {
                    openTime = Util.ConvertUnixTimeToDateTime(boosterData.openTime);

                    if (ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, openTime))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool HasUnlockedBoosterPack()
        {
            // An empty pack dictionary counts as true, while a non-empty one needs at least one
            // unlocked pack.
            if (_boosterPackDictionary.Count <= 0)
            {
                return true;
            }

            IDictionaryEnumerator dic = _boosterPackDictionary.GetEnumerator();
            BoosterData boosterData = null;

            while (dic.MoveNext())
            {
                boosterData = dic.Value as BoosterData;

                if (boosterData.isUnlocked)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Picks the pack with the earliest activateTime and tests only that one against the lobby
        /// clock, since if the earliest has not passed, none has. For example, times 1700 and 1500
        /// select 1500. The strict comparison keeps the first pack seen on a tie, and an empty
        /// dictionary returns false.
        /// </summary>
        public bool HasOpenFreeBoosterPack()
        {
            FreeBoosterData prevFreeBoosterData = null;
            IDictionaryEnumerator dic = _freePackDictionary.GetEnumerator();

            FreeBoosterData freePackData = null;
            double prevCooltime;
            double currentCooltime = System.Double.MaxValue;//무료 쿨타임

            while (dic.MoveNext())
            {
                freePackData = dic.Value as FreeBoosterData;
                prevCooltime = System.Convert.ToDouble(freePackData.activateTime);

                if (currentCooltime > prevCooltime)
                {
                    currentCooltime = prevCooltime;
                    prevFreeBoosterData = freePackData;
                }
            }

            if (prevFreeBoosterData == null)
            {
                return false;
            }

            DateTime activateTime = Util.ConvertUnixTimeToDateTime(prevFreeBoosterData.activateTime);

            return ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, activateTime);
        }

        /// <summary>
        /// Same earliest-activateTime selection and lobby clock test as HasOpenFreeBoosterPack,
        /// applied to the free huge packs.
        /// </summary>
        public bool HasOpenFreeHugeBoosterPack()
        {
            FreeBoosterData prevFreeBoosterData = null;
            IDictionaryEnumerator dic = _freeHugePackDictionary.GetEnumerator();
            
            FreeBoosterData freePackData = null;
            double prevCooltime;
            double currentCooltime = System.Double.MaxValue;//무료 쿨타임

            while (dic.MoveNext())
            {
                freePackData = dic.Value as FreeBoosterData;
                prevCooltime = System.Convert.ToDouble(freePackData.activateTime);

                if (currentCooltime > prevCooltime)
                {
                    currentCooltime = prevCooltime;
                    prevFreeBoosterData = freePackData;
                }
            }

            if (prevFreeBoosterData == null)
            {
                return false;
            }

            DateTime activateTime = Util.ConvertUnixTimeToDateTime(prevFreeBoosterData.activateTime);

            return ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, activateTime);
        }

        /// <summary>
        /// Same earliest-activateTime selection as the free pack checks, but an elapsed time is not
        /// enough on its own.
        /// </summary>
        public bool HasOpenTileBoosterPack()
        {
            FreeBoosterData prevFreeBoosterData = null;
            IDictionaryEnumerator dic = _tilePackDictionary.GetEnumerator();

            FreeBoosterData freePackData = null;
            double prevCooltime;
            double currentCooltime = System.Double.MaxValue;//타일 쿨타임 

            while (dic.MoveNext())
            {
                freePackData = dic.Value as FreeBoosterData;
                prevCooltime = System.Convert.ToDouble(freePackData.activateTime);

                if (currentCooltime > prevCooltime)
                {
                    currentCooltime = prevCooltime;
                    prevFreeBoosterData = freePackData;
                }
            }

            if (prevFreeBoosterData == null)
            {
                return false;
            }

            DateTime activateTime = Util.ConvertUnixTimeToDateTime(prevFreeBoosterData.activateTime);
            bool isOpen = ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, activateTime);
            if (isOpen)
            {
                int tp = StorageUser.instance.tilePoint;
                // The tile point requirement comes from the ladder tier table for the user's
                // current tier. For example, tilePoint 80 against a requirement of 100 returns
                // false even after the time has passed.
                int needTp = QUADABEX.TableLadderTier.GetNeedTilePointForReward((int)StorageUser.instance.userData.tier);
                if (tp >= needTp)//tilePoint가 free팩 활성화 시간에 도달할 경우 오른쪽 팬넬에 free팩 표시
                    return true;
            }

            return false;
        }


		/// <summary>
		/// Same unlocked-and-time-passed test as HasOpenBoosterPack over the ad-slot packs; the
		/// open flags in _isOpenAdsSlots are not consulted.
		/// </summary>
		public bool HasOpenAdsBoosterPack()
		{
			IDictionaryEnumerator dic = _adsSlotBoosterPackDic.GetEnumerator();
			BoosterData boosterData = null;
			DateTime openTime = new DateTime();
			
			while(dic.MoveNext())
			{
				boosterData = dic.Value as BoosterData;
				
				if (boosterData.isUnlocked)
				{
					openTime = Util.ConvertUnixTimeToDateTime(boosterData.openTime);
					
					if (ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, openTime))
					{
						return true;
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// 광고 보여줄 수 있는지 확인
		/// </summary>
		public bool HasAbleToShowAd()
		{
			// 튜토리얼 진행중
			if(TutorialProcessInfo.instance.currentTutorialTableNo <= TableInitTable.GetAdvertisementTutorialWinCount(1))
				return false;
			
			// Only ad slot 1 is considered. An ad can be offered only while that slot is still
			// closed, AdManager allows the ad for ADS_SLOT_OPEN_TABLE_NO, and the open time it
			// returns has passed on the lobby clock.
			bool bSlotOpen = StorageUser.instance.IsOpenAdsSlotByIdx(1);
			if(bSlotOpen == false)
			{
				DateTime openTime;
				bool bCanOpenPack = AdManager.AbleToShowAd(PJConst.ADS_SLOT_OPEN_TABLE_NO, out openTime);
				bool bCanOpenTime = ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, openTime);
				
				if(bCanOpenPack && bCanOpenTime)
				{
					return true;
				}
			}
			
			return false;
		}
        #region kingdom
        /// <summary>
        /// Stamps the withdraw time with the current lobby server time as a unix-time string when
        /// private data exists. It then removes the kingdom from the pool using
        /// userData.GetUserKingdomNo(), before the three kingdom links are cleared, and finally
        /// clears the kingdom chat channel.
        /// </summary>
        public void ClearKingdomData() {
            if (userData.privateUserData != null)
            {
                System.DateTime serverTime = ServerTimeManager.instance.GetServerTime(ServerType.kLobby);
                string serverTimeStr = Util.ConvertDateTimeToUnixTime(serverTime).ToString();

                userData.privateUserData.SetKingdomWithdrawTime(serverTimeStr);
            }

            KingdomDataPoolManager.instance.RemoveKingdomData(userData.GetUserKingdomNo());
            userData.ClearKingdomBaseDataLink();
            userData.ClearKingdomUserDataLink();
            userData.ClearKingdomPrivateUserDataLink();

            StorageChatMessage.instance.ClearChannelData((int)QUADABEX.ChatChannelType.Kingdom);
        }
        /// <summary>
        /// Joins only when kingdom base data exists with a positive kingdomNo; the message and
        /// matchmaking server managers both join the same kingdom channel.
        /// </summary>
        public void JoinKingdomChannel()
        {
            KingdomBaseData kingdomData = StorageUser.instance.userData.kingdomBaseData;
            if (kingdomData == null)
                return;

            if (kingdomData.kingdomNo <= 0)
                return;

            QUADABEX.NetSingleton<MessageServerManager_Clone>.instance.JoinKingdomChannel(kingdomData.kingdomNo);
            QUADABEX.NetSingleton<MatchmakingServerManager_Clone>.instance.JoinKingdomChannel(kingdomData.kingdomNo);
        }

        /// <summary>
        /// Unlike ClearKingdomData, this does not check privateUserData, so it needs a user loaded
        /// with private data.
        /// </summary>
        public void SetKingdomWithdrawTime(string kingdomWithdrawTime)
        {
            userData.privateUserData.SetKingdomWithdrawTime(kingdomWithdrawTime);
        }
        #endregion
        /// <summary>
        /// Partial refresh that does not clear other state. It registers the decoded user when the
        /// pool has none for the current userNo, or merges it into the existing one with
        /// UpdateData. userNo itself is not changed here.
        /// </summary>
        public void SetPlayerData( HTTPResponse res )
        {
            UserData userData = this.userData;
            UserData eventUserData = UserData.ConvertToData( res );

            if (userData == null)
            {
                UserDataPoolManager.instance.AddUserData(eventUserData);
            }
         
            else
            {
                userData.UpdateData(eventUserData);
            }

            // These three fields are read unconditionally, whereas SetUserData reads
            // nickChangeCount only when present.
            _exp		= res.DecodeInt( "exp" );
			_tilePoint  = res.DecodeInt( "tilePoint" );
            _nickNameChangeCount = res.DecodeInt("nickChangeCount");
        }

		/////////////////////////////////////////////

        #region SpecialData

        ///////////////////////////////////////////
        /// SpecialData

        public void AddSpecialData(CardSpecialData data, bool isFirstUserData = false)
        {
            // Keyed by the card number in unitNo, and the list accepts duplicates, so adding the
            // same costume twice yields two entries. The entry is stored before any checks, so the
            // early returns below only skip the new-special marker.
            ulong cardNo = data.unitNo;

            if (_specialDatasDictionary.ContainsKey(cardNo) == false)
                _specialDatasDictionary.Add(cardNo, new List<CardSpecialData>());

            _specialDatasDictionary[cardNo].Add(data);

            // The marker is written only after a login load, for an owned card, when the special
            // table number differs from the card's origin, the origin row exists and table115Link
            // is not -1.
            if (!isFirstUserData)
            {
                CardData cardData = GetCardData(cardNo);

                //자신이 가진 카드만 스페셜 카드를 등록받는다.

                if (cardData == null)

                    return;

                //오리지널 카드와 즐염판 카드의 카드 테이블 번호가 다른 경우에만 등록

                if (cardData.originTableNo == data.cardTableNo)

                    return;

                TableCardData originTableData = TableCard.GetData(cardData.originTableNo);
                if (originTableData == null)
                {
                    return;
                }

                if (cardData.cardTableData.table115Link == -1)
                {
                    return;
                }
                //새로운 카드라는 메세지를 보낸다.

                QUADABEX.PJPlayerPrefs.AddList(QUADABEX.PJConst.NEW_SPECIAL_LIST + StorageUser.instance.userNo.ToString(), cardNo);
            }
          
        }

        public List<CardSpecialData> GetSpecialDataList(ulong unitNo)
        {
            // Null, not an empty list, for a card with no special data.
            if (_specialDatasDictionary.ContainsKey(unitNo) == false)
                return null;

            return _specialDatasDictionary[unitNo];
        }

        /// <summary>
        /// Returns the first entry for that card whose cardTableNo matches, or null.
        /// </summary>
        public CardSpecialData GetSpecialData( ulong unitNo, int cardTableNo )
        {
            List<CardSpecialData> list = GetSpecialDataList(unitNo);

            if (list == null)
                return null;

            CardSpecialData data = null;

            for (int i = 0; i < list.Count; i++)
            {
                data = list[i];
                if (data.cardTableNo == cardTableNo)
                {
                    return data;
                }
            }

            return null;
        }

        #endregion

        #region ItemData
        /////////////////////////////////////////////
        /// ItemData
        public void AddItemData(ItemData data)
        {
            // Buff registration happens before the duplicate check, so replacing an existing item
            // still passes it to BuffDataManager again.
            BuffDataManager.instance.AddBuffDataFromItemData(data);

            ItemData tempItemData = null;

            for (int i = 0; i < _itemDataList.Count; i++)
            {
                tempItemData = _itemDataList[i];

                // A matching no replaces the entry at the same index, so list order is kept.
                if (tempItemData.no == data.no)
                {
                    _itemDataList[i] = data;
                    return;
                }
            }

            _itemDataList.Add(data);
        }

        public IEnumerator GetItemDataListEnumerator()
        {
            // Non-generic enumerator over the item list; AddItemData appending during iteration
            // invalidates it.
            return _itemDataList.GetEnumerator();
        }

        #endregion

        #region QuestData

        /////////////////////////////////////////////
        /// AchievementData
        public AchievementData GetQuestData(int tableNo)
        {
            if (_questDataDictionary.ContainsKey(tableNo))
            {
                return _questDataDictionary[tableNo];
            }
            return null;
        }


        /// <summary>
        /// The key is the tableNo parameter, not data.tableNo. An existing entry receives
        /// UpdateData, while a new one stores the passed object itself.
        /// </summary>
        public void SetQuestData(int tableNo, AchievementData data)
        {
            if (_questDataDictionary.ContainsKey(tableNo))
            {
                _questDataDictionary[tableNo].UpdateData(data);
            }
            else
            {
                _questDataDictionary.Add(tableNo, data);
            }
        }
        /// <summary>
        /// 퀘스트 타이틀 옆의 !마크 출력에 사용하는 메소드
        /// </summary>
        /// <param name="questType"></param>
        /// <returns></returns>
        public bool HasGetReceiveAbleAchievementByQuestType(QuestType questType)
        {
            // True when any incomplete quest of the given type has reached its detail row's
            // questCount. For example, count 3 against questCount 3 returns true. Quests without a
            // detail row are skipped silently.
            List<AchievementData> achievementDataList = GetAchievementDataListByQuestType(questType);

            AchievementData tempAchievementData = null;
            TableQuestDetailData tempQuestDetailTableData = null;

            int questCount = 0;

            for(int i = 0 ; i < achievementDataList.Count ; i++)
            {
                tempAchievementData = achievementDataList[i];

                if(tempAchievementData.isComplete)
				{
					continue;
				}

				tempQuestDetailTableData = TableQuestDetail.GetData(tempAchievementData.detailTableNo);

				if(tempQuestDetailTableData == null)
				{
					continue;
				}

                questCount = tempQuestDetailTableData.questCount;

                if (tempAchievementData.count >= questCount)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 보상 미수령 퀘스트 체크용도로 쓰인다
        /// </summary>
        /// <param name="tableNo"></param>
        /// <returns> 보상 받을 수 있으면 true /받았으면 false</returns>
        public bool IsReceivableAchievement(int tableNo)
        {
            // Scans all quests for matching table numbers rather than indexing by key. Completed
            // quests are skipped, and missing detail rows are logged and skipped.
            IDictionaryEnumerator dic = _questDataDictionary.GetEnumerator();
            AchievementData achievementData = null;
            TableQuestDetailData tempQuestDetailTableData = null;

            while (dic.MoveNext())
            {
                achievementData = dic.Value as AchievementData;

                if (achievementData.tableNo != tableNo)
                {
                    continue;
                }

                if (achievementData.isComplete)
				{
					continue;
				}

                tempQuestDetailTableData = TableQuestDetail.GetData(achievementData.detailTableNo);

                if (tempQuestDetailTableData == null)
				{
					QUADABEX.Debug.LogErrorWithAdditionalData("[StorageUser] IsReceivableAchievement, tempQuestDetailTableData is null. tableNo= " , achievementData.detailTableNo);
					continue;
				}
                    

                if (achievementData.count >= tempQuestDetailTableData.questCount )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a fresh list on every call; quests with no TableQuest row are logged and left
        /// out.
        /// </summary>
        public List<AchievementData> GetAchievementDataListByQuestType(QuestType questType)
        {
            List<AchievementData> result = new List<AchievementData>();

            IDictionaryEnumerator dic = _questDataDictionary.GetEnumerator();
            
            AchievementData achievementData = null;
            TableQuestData tempQuestTableData = null;
            
            while(dic.MoveNext())
            {      
                achievementData = dic.Value as AchievementData;
				
				tempQuestTableData = TableQuest.GetData(achievementData.tableNo);
				
				if(tempQuestTableData == null)
				{
					QUADABEX.Debug.LogErrorWithAdditionalData("[StorageUser] GetAchievementDataListByQuestType, tempQuestTableData is null. tableNo= " , achievementData.tableNo);
					continue;
				}
				
				if(tempQuestTableData.questType != questType)
                {
                    continue;
                }
                
                result.Add(achievementData);
            }

            return result;
        }

        #endregion//   --------------------------------------------------

		/////////////////////////////////////////////
		/// 배틀모드 승/패/무 기록
		#region AchieveData	
		public void SetBattleResultDataListDictionary( HTTPResponse[] responseArray )
		{
			// Merges per battle mode. An entry with the same result type replaces the stored one
			// instead of adding to its count, and a new result type is appended. A null array
			// changes nothing.
			if( responseArray == null )
				return;
			
			HTTPResponse result  = null;
			BattleResultData  data    = null;
			
			QUADABEX.BattleModeType battleType = BattleModeType.NONE;
			
			for (int i = 0; i < responseArray.Length; i++)
			{
				result = responseArray[i];
				data = BattleResultData.ConvertToData( result );
				
				battleType = data.battleModeType;
				
				//최초일 경우 배틀 타입 셋
				if(!_battleResultDataListDictionary.ContainsKey(battleType))
				{
					_battleResultDataListDictionary.Add( battleType, new List<BattleResultData>());
				}
				
				
				//승패무데이터 갱신
				bool isContain = false;
				for(int resultIdx = 0 ; resultIdx < _battleResultDataListDictionary[battleType].Count ; ++resultIdx )
				{
					if(_battleResultDataListDictionary[battleType][resultIdx].resultType == data.resultType )
					{
						_battleResultDataListDictionary[battleType][resultIdx] = data;
						isContain = true;
						break;
					}
				}
				
				if( !isContain)
				{
					_battleResultDataListDictionary[battleType].Add(data);
				}
			}
		}
		
		//특정 배틀모드,승패무에 따른 카운트 리턴
		public int GetBattleResultCount( QUADABEX.BattleModeType battleModeType, params QUADABEX.GameResult[] resultType)
		{
			// An unknown mode returns 0. Entries with result NONE never count.
			if(!_battleResultDataListDictionary.ContainsKey(battleModeType))
				return 0;
			
			int count = 0;
			
			// With no result types, every non-NONE entry is summed. For example, counts 10, 4 and
			// 1 for three result types give 15; passing only the first and third type gives 11.
			// Each entry counts once, even if its type appears twice in the arguments, because of
			// the break below.
			bool isTotal = (resultType.Length == 0);
			QUADABEX.GameResult gameResult = QUADABEX.GameResult.NONE;
			int deltaValue = 0;
			
			for(int i = 0 ; i < _battleResultDataListDictionary[battleModeType].Count ; i++)
			{
				gameResult = _battleResultDataListDictionary[battleModeType][i].resultType;
				deltaValue = _battleResultDataListDictionary[battleModeType][i].count;
				
				if(gameResult == QUADABEX.GameResult.NONE)
				{
					continue;
				}
				
				//전체 승패무이면.
				if(isTotal)
				{
					count += deltaValue;
				}
				else
				{
					for(int resultIdx = 0 ; resultIdx < resultType.Length ; ++resultIdx)
					{
						if(gameResult == resultType[resultIdx])
						{
							count += deltaValue;
							break;
						}	
					}
				}
			}
			return count;
		}

		#endregion

		/////////////////////////////////////////////
		/// Emoticon
		#region Emoticon

		public void UpdateEmoticon(EmoticonData emoticonData)
		{
			// A null argument is logged and ignored.
			if (emoticonData == null)
			{
				QUADABEX.Debug.LogError("[StorageUser] UpdateEmoticon, emoticonData is null");
				return;
			}
			
			EmoticonData curEmoticon = null;
			for (int i = 0 ; i < _ownedEmoticonList.Count ; ++i)
			{
				curEmoticon = _ownedEmoticonList[i];
				
				// A matching tableNo updates the owned emoticon in place; otherwise the passed
				// object is appended.
				if (curEmoticon.tableNo == emoticonData.tableNo)
				{
					curEmoticon.UpdateData(emoticonData);
					return;
				}
			}
			
			_ownedEmoticonList.Add(emoticonData);
		}
		
		/// <summary>
		/// Returns the first emoticon flagged as used, or 0 when none is.
		/// </summary>
		public int GetUsingEmoticonTableNo()
		{
			EmoticonData curEmoticon = null;
			for (int i = 0 ; i < _ownedEmoticonList.Count ; ++i)
			{
				curEmoticon = _ownedEmoticonList[i];
				
				if (curEmoticon.isUsed)
				{
					return curEmoticon.tableNo;
				}
			}
			
			return 0;
		}
		
		public bool HasEmoticon(int tableNo)
		{
			for (int i = 0 ; i < _ownedEmoticonList.Count ; ++i)
			{
				if (_ownedEmoticonList[i].tableNo == tableNo)
				{
					return true;
				}
			}
			return false;
		}

		#endregion

        /////////////////////////////////////////////
        /// INGAME DATA

        #region InGame

        /// <summary>
        /// 인게임 유저 획득 코인, 타일량 데이터를 셋팅
        /// </summary>
        public bool SetUserInGameWealthRecordData()
        {//(유저의 현재 gold값, 유저의 현재 tile값)(접속했을 때 유저의 값들이 들어감)
            // The first call after DestroyAllData stores the current gold and tilePoint as the
            // baseline and returns false. Later calls pass the current values to UpdateData and
            // return its result. The field is static, so the baseline belongs to the class and
            // persists until DestroyAllData nulls it.
            if (_userInGameWealthRecordData == null)
            {
                _userInGameWealthRecordData = new InGameWealthRecordData(gold, tilePoint);
                return false;
            }
            else
            {
                return _userInGameWealthRecordData.UpdateData(gold, tilePoint);
            }

        }

        public void CheckDeltaInGameWealthRecordData(out ulong goldGainDeltaValue, out int tileGainDeltaValue)
        {
            // Without a baseline both gains are reported as 0 instead of failing.
            if (_userInGameWealthRecordData == null)
            {
                goldGainDeltaValue = 0;
                tileGainDeltaValue = 0;
            }
            else
            {
                goldGainDeltaValue = _userInGameWealthRecordData.GetGoldGainDeltaValue();
                tileGainDeltaValue = _userInGameWealthRecordData.GetTileGainDeltaValue();
            }
        }
        #endregion//------------



    }

}
