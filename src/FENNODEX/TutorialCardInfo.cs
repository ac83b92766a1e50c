/*
 * Shows a tutorial panel with the player's deck cards in a row and, for the chosen card, its name
 * and one of three tabs: attack targets, flying type and skill, or stats and story. Awake runs
 * Initialize, which walks the prefab's child tree by the integer keys in the enums below, caches
 * the widgets and wires the click handlers. It then runs SetData, which reads the deck from
 * StorageBattle and checks it against the card slots. Each click changes _currentSelectedCardIndex
 * or _currentContentsType and calls SetUI, which moves the markers and redraws only the active tab
 * from table data.
 */
namespace FENNODEX
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using UnityEngine;
	using QUADABEX;

	public class TutorialCardInfo : MonoBehaviour 
	{
		/// <summary>
		/// The values of each enum in this class are used as keys into the dictionaries that
		/// TREE.GetChildList returns for one level of the child tree, so they must match the keys
		/// of those children.
		/// </summary>
		private enum Parts
		{
			kCardList = 1,
			kUnitInfo = 2,
			kSkipButton = 3,
		}
		
		private enum CardListParts
		{
			kGrid = 1,
			kSelected = 2,
		}
		
		private enum UnitInfoParts
		{
			kUnitNameLabel = 1,
			kButtons = 10,
			kContents = 100,
		}
		
		private enum ButtonParts
		{
			kAttackTypeButton = 1,
			kFeatureButton = 2,
			kStatButton = 3,
			/// <summary>
			/// The highlight marker that sits among the buttons; it is moved by SetButtonsUI, not
			/// clicked.
			/// </summary>
			kSelected = 10,
		}
		
		/// <summary>
		/// These values also key the contents children: SetContentsUI shows the child whose key
		/// equals (int)_currentContentsType, so they must stay 1, 2 and 3.
		/// </summary>
		private enum ContentsType
		{
			kAttackType = 1,
			kFeature = 2,
			kStat = 3,
		}

		private enum AttackTypeContentsParts
		{
			kImage = 1,
			kLabel = 2,
		}
		
		private enum FeatureContentsParts
		{
			kFlyingTypeImage = 1,
			kFlyingTypeLabel = 2,

			kFeatureTitleLabel = 11,
			kFeatureLabel = 12,
			
			kSkillInfoParent = 21,
		}
		
		private enum SkillInfoParts
		{
			kIconTexture = 1,
			kNameLabel = 2,
			kDescriptionLabel = 3,
		}
		
		private enum StatContentsParts
		{
			kStatInfo = 1,
			kMinionStatInfoParent = 2,
			kStoryTitleLabel = 11,
			kStoryLabel = 12,
		}
		/// <summary>
		/// Attack-type and flying-type art is loaded from this folder by the card's thumbnail name
		/// plus one of the keys below.
		/// </summary>
		private const string TUTORIAL_TEXTURE_PATH_PREFIX = "texturetutorial/";
		private const string ATTACK_TYPE_TEXTURE_KEY = "_attacktype_";
		private const string FLYING_TYPE_TEXTURE_KEY = "_flyingtype";
		
		/// <summary>
		/// One texture per card slot, in the order the grid's children are enumerated; SetData
		/// requires the deck size to equal this count.
		/// </summary>
		private List<UITexture> _cardImageList = null;
		private GameObject _cardSelectedObject = null;
		
		private UILabel _unitNameLabel = null;
		private Dictionary<int, GameObject> _buttonsDictionary = null;
		private GameObject _buttonSelectedObject = null;
		private Dictionary<int, GameObject> _contentsDictionary = null;
		private List<UITexture> _attackTypeTexutreList = null;
		private List<UILabel> _attackTypeLabelList = null;
		private UITexture _flyingTypeTexture = null;
		private UILabel _flyingTypeLabel = null;
		private UILabel _featureLabel = null;
		private GameObject _skillInfoParent = null;
		private UITexture _skillIconTexture = null;
		private UILabel _skillNameLabel = null;
		private UILabel _skillDescriptionLabel = null;
		/// <summary>
		/// Stat rows keyed from 0 upward; SetStatUI shows as many as the card's control data lists
		/// and hides the rest.
		/// </summary>
		private Dictionary<int, CardInfoSingleStatItem> _unitStatInfoDictionary = null;
		private MinionStatInfo _unitMinionStatInfo = null;
		private UILabel _unitStoryLabel = null;
		private UIButton _skipButton = null;
		
		/// <summary>
		/// Refers to the deck list held by StorageBattle rather than a copy; entry i is drawn into
		/// _cardImageList[i].
		/// </summary>
		private List<CardData> _userCardDataList = null;
		
		/// <summary>
		/// Index into _userCardDataList and _cardImageList; CardClick sets it to the key of the
		/// clicked grid child.
		/// </summary>
		private int _currentSelectedCardIndex = 0;
		private ContentsType _currentContentsType = ContentsType.kAttackType;
		private bool _isInitialize = false;
		
		/// <summary>
		/// The card at the current index, or null when the deck is empty.
		/// </summary>
		private CardData _currentCardData
		{
			get
			{
				if ( _userCardDataList.Count <= 0 )
				{
					return null;
				}
				
				return _userCardDataList[_currentSelectedCardIndex];
			}
		}
		
		private void Awake()
		{
			// Order matters: SetData reads _cardImageList and the widgets that Initialize fills.
			Initialize();
			SetData();
		}
		
		private void Initialize()
		{
			// Repeated calls do nothing, so the click handlers are not added twice.
			if ( _isInitialize == true )
			{
				return;
			}
			
			Dictionary<int, GameObject> rootPartsDictionary = TREE.GetChildList<GameObject>( gameObject );
			Dictionary<int, GameObject> subChildDictionary = null;
			IDictionaryEnumerator subChildDictionaryEnumerator = null;
			GameObject tempGameObject = null;
			UIButton tempButton = null;
			
			// Each grid child is a card slot: its button gets a CardClick delegate carrying the
			// child's key as the index, and its texture is kept for the thumbnail.
			Dictionary<int, GameObject> cardListPartsDictionary = TREE.GetChildList<GameObject>( rootPartsDictionary[(int)Parts.kCardList] );
			tempGameObject = cardListPartsDictionary[(int)CardListParts.kGrid];
			subChildDictionary = TREE.GetChildList<GameObject>( tempGameObject );
			_cardImageList = new List<UITexture>();
			subChildDictionaryEnumerator = (IDictionaryEnumerator)subChildDictionary.GetEnumerator();
			while ( subChildDictionaryEnumerator.MoveNext() == true )
			{
				tempGameObject = subChildDictionaryEnumerator.Value as GameObject;
				tempButton = tempGameObject.GetComponent<UIButton>();
				
				EventDelegate eventDel = UI.MakeEventDelegate( this, "CardClick", (int)subChildDictionaryEnumerator.Key );
				EventDelegate.Add( tempButton.onClick, eventDel );
				
				_cardImageList.Add( tempGameObject.GetComponent<UITexture>() );
			}
			_cardSelectedObject = cardListPartsDictionary[(int)CardListParts.kSelected];
			
			
			Dictionary<int, GameObject> unitInfoPartsDictionary = TREE.GetChildList<GameObject>( rootPartsDictionary[(int)Parts.kUnitInfo] );
			_unitNameLabel = unitInfoPartsDictionary[(int)UnitInfoParts.kUnitNameLabel].GetComponent<UILabel>();
			
			tempGameObject = unitInfoPartsDictionary[(int)UnitInfoParts.kButtons];
			_buttonsDictionary = TREE.GetChildList<GameObject>( tempGameObject );
			tempButton = _buttonsDictionary[(int)ButtonParts.kAttackTypeButton].GetComponent<UIButton>();
			EventDelegate.Add( tempButton.onClick, AttackTypeButtonClick );
			
			tempButton = _buttonsDictionary[(int)ButtonParts.kFeatureButton].GetComponent<UIButton>();
			EventDelegate.Add( tempButton.onClick, FeatureButtonClick );
			
			tempButton = _buttonsDictionary[(int)ButtonParts.kStatButton].GetComponent<UIButton>();
			EventDelegate.Add( tempButton.onClick, StatButtonClick );
			_buttonSelectedObject = _buttonsDictionary[(int)ButtonParts.kSelected];
			
			// The contents children are kept by key so SetContentsUI can toggle them; each tab is
			// then opened in turn to cache its widgets.
			_contentsDictionary = TREE.GetChildList<GameObject>( unitInfoPartsDictionary[(int)UnitInfoParts.kContents] );
			
			Dictionary<int, GameObject> attackTypePartsDictionary = TREE.GetChildList<GameObject>( _contentsDictionary[(int)ContentsType.kAttackType] );
			
			// The attack-type image and label groups each hold several children; the order they
			// are added here is the order SetAttackTypeUI fills them in.
			tempGameObject = attackTypePartsDictionary[(int)AttackTypeContentsParts.kImage];
			_attackTypeTexutreList = new List<UITexture>();
			subChildDictionary = TREE.GetChildList<GameObject>( tempGameObject );
			subChildDictionaryEnumerator = (IDictionaryEnumerator)subChildDictionary.GetEnumerator();
			while ( subChildDictionaryEnumerator.MoveNext() == true )
			{
				tempGameObject = subChildDictionaryEnumerator.Value as GameObject;
				_attackTypeTexutreList.Add( tempGameObject.GetComponent<UITexture>() );
			}
			
			tempGameObject = attackTypePartsDictionary[(int)AttackTypeContentsParts.kLabel];
			_attackTypeLabelList = new List<UILabel>();
			subChildDictionary = TREE.GetChildList<GameObject>( tempGameObject );
			subChildDictionaryEnumerator = (IDictionaryEnumerator)subChildDictionary.GetEnumerator();
			while ( subChildDictionaryEnumerator.MoveNext() == true )
			{
				tempGameObject = subChildDictionaryEnumerator.Value as GameObject;
				_attackTypeLabelList.Add( tempGameObject.GetComponent<UILabel>() );
			}
			
			
			Dictionary<int, GameObject> featurePartsDictionary = TREE.GetChildList<GameObject>( _contentsDictionary[(int)ContentsType.kFeature] );
			_flyingTypeTexture = featurePartsDictionary[(int)FeatureContentsParts.kFlyingTypeImage].GetComponent<UITexture>();
			_flyingTypeLabel = featurePartsDictionary[(int)FeatureContentsParts.kFlyingTypeLabel].GetComponent<UILabel>();
			_featureLabel = featurePartsDictionary[(int)FeatureContentsParts.kFeatureLabel].GetComponent<UILabel>();
			
			_skillInfoParent = featurePartsDictionary[(int)FeatureContentsParts.kSkillInfoParent];
			subChildDictionary = TREE.GetChildList<GameObject>( _skillInfoParent );
			_skillIconTexture = subChildDictionary[(int)SkillInfoParts.kIconTexture].GetComponent<UITexture>();
			_skillNameLabel = subChildDictionary[(int)SkillInfoParts.kNameLabel].GetComponent<UILabel>();
			_skillDescriptionLabel = subChildDictionary[(int)SkillInfoParts.kDescriptionLabel].GetComponent<UILabel>();
			
			
			Dictionary<int, GameObject> statPartsDictionary = TREE.GetChildList<GameObject>( _contentsDictionary[(int)ContentsType.kStat] );
			_unitStatInfoDictionary = TREE.GetChildList<CardInfoSingleStatItem>( statPartsDictionary[(int)StatContentsParts.kStatInfo] );
			// The minion stat panel is set up here, and every stat row's info button is pointed at
			// its DisplayInfo, so all rows share one detail panel.
			_unitMinionStatInfo = statPartsDictionary[(int)StatContentsParts.kMinionStatInfoParent].GetComponentInChildren<MinionStatInfo>();
			_unitMinionStatInfo.Initialize();
			subChildDictionaryEnumerator = (IDictionaryEnumerator)_unitStatInfoDictionary.GetEnumerator();
			CardInfoSingleStatItem cardInfoSingleStatItem = null;
			while ( subChildDictionaryEnumerator.MoveNext() == true )
			{
				cardInfoSingleStatItem = subChildDictionaryEnumerator.Value as CardInfoSingleStatItem;
				
				cardInfoSingleStatItem.SetInfoButtonClickAction( _unitMinionStatInfo.DisplayInfo );
			}
			
			_unitStoryLabel = statPartsDictionary[(int)StatContentsParts.kStoryLabel].GetComponent<UILabel>();
			
			// The skip button forwards to a SpeechViewer found in the scene; when none is present
			// the button is hidden.
			_skipButton = rootPartsDictionary[(int)Parts.kSkipButton].GetComponent<UIButton>();
			SpeechViewer speechViewer = UnityEngine.Object.FindObjectOfType<SpeechViewer>();
			if ( speechViewer != null )
			{
				EventDelegate.Add( _skipButton.onClick, speechViewer.OnSkipClick );
				
			}
			else
			{
				_skipButton.gameObject.SetActive( false );
			}
			
			_isInitialize = true;
		}
		
		private void SetData()
		{
			// Each guard logs and hides the whole panel: no allied users, no deck list, or a deck
			// whose size differs from the slot count, e.g. 8 cards for 7 slots.
			if ( GSingleton<StorageBattle>.instance.GetAlliesUserList().Count <= 0 )
			{
			QUADABEX.Debug.LogError("[TutorialCardInfo] SetData, StorageBattle.instance.GetAlliesUserList().Count <= 0."	);
				gameObject.SetActive( false );
				return;
			}
			
			_userCardDataList = GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.inGameDeckData.cardListInDeck;
			if ( _userCardDataList == null )
			{
				QUADABEX.Debug.LogError("[TutorialCardInfo] SetData, _userCardDataList is null."	);
				gameObject.SetActive( false );
				return;
			}
			
			if ( _cardImageList.Count != _userCardDataList.Count )
			{
				QUADABEX.Debug.LogError("[TutorialcardInfo] SetData, _userCardDataList count not equal to _cardSpriteList count."	);
				gameObject.SetActive( false );
				return;
			}
			
			// Each load starts on the first card and the attack-type tab.
			_currentSelectedCardIndex = 0;
			_currentContentsType = ContentsType.kAttackType;
			
			SetCardListUI();
			SetUI();
		}
		
		/// <summary>
		/// Thumbnails are loaded once here, from the card table's route plus name; later redraws
		/// leave them as they are.
		/// </summary>
		private void SetCardListUI()
		{
			CardData tempUserCardData = null;
			for ( int count = 0; count < _cardImageList.Count; ++count )
			{
				tempUserCardData = _userCardDataList[count];
				
				_cardImageList[count].mainTexture = ResourceLoader.LoadResource<Texture>( tempUserCardData.cardTableData.thumbnailResourceRoute + tempUserCardData.cardTableData.thumbnailResourceName, true );
			}
		}
		
		private void SetUI()
		{
			// The selection marker is moved to the world position of the chosen slot rather than
			// reparented.
			_cardSelectedObject.transform.position = _cardImageList[_currentSelectedCardIndex].transform.position;
			
			_unitNameLabel.text = _currentCardData.cardTableData.name;
			
			SetButtonsUI();
			
			SetContentsUI();
		}
		
		private void SetButtonsUI()
		{
			Vector3 targetPosition = Vector3.zero;
			// Moves the tab highlight onto the button of the current tab; a value outside the
			// three cases would leave it at the world origin.
			switch ( _currentContentsType )
			{
			case ContentsType.kAttackType:
				targetPosition = _buttonsDictionary[(int)ButtonParts.kAttackTypeButton].transform.position;
				break;
			
			case ContentsType.kFeature:
				targetPosition = _buttonsDictionary[(int)ButtonParts.kFeatureButton].transform.position;
				break;
			
			case ContentsType.kStat:
				targetPosition = _buttonsDictionary[(int)ButtonParts.kStatButton].transform.position;
				break;
			}
			
			_buttonSelectedObject.transform.position = targetPosition;
			
		}
		
		private void SetContentsUI()
		{
			IDictionaryEnumerator contentsDictionaryEnumerator = (IDictionaryEnumerator)_contentsDictionary.GetEnumerator();
			int tempKey = 0;
			GameObject tempGameObject = null;
			// Only the child whose key equals the current tab stays active; e.g. on kFeature (2)
			// child 2 is shown and children 1 and 3 are hidden.
			while ( contentsDictionaryEnumerator.MoveNext() == true )
			{
				tempKey = (int)contentsDictionaryEnumerator.Key;
				tempGameObject = contentsDictionaryEnumerator.Value as GameObject;
				
				tempGameObject.SetActive( (int)_currentContentsType == tempKey );
			}
			
			
			CardData currentCardData = _currentCardData;
			// The card table's unitInfo leads to the info-control row, whose baseDataUnit leads to
			// the unit row that every tab reads.
			TableCardInfoControlData tableCardInfoControlData = TableCardInfoControl.GetData( currentCardData.cardTableData.unitInfo );
			TableUnitData tableUnitData = TableUnit.GetData( tableCardInfoControlData.baseDataUnit );
			
			switch ( _currentContentsType )
			{
			case ContentsType.kAttackType:
				SetAttackTypeUI( currentCardData, tableUnitData );
				break;
			
			case ContentsType.kFeature:
				SetFeatureUI( currentCardData, tableUnitData );
				break;
			
			case ContentsType.kStat:
				SetStatUI( currentCardData, tableCardInfoControlData, tableUnitData );
				break;
			}
			
		}
		
		private void SetAttackTypeUI( CardData cardData, TableUnitData unitTableData )
		{
			string texturePath = string.Empty;
			// One image per slot, its path built from the prefix, the thumbnail name, the
			// attack-type key and the slot index, so slots 0 and 1 load different art for the same
			// card.
			for ( int count = 0; count < _attackTypeTexutreList.Count; ++count )
			{
				texturePath = Util.StringFormat( TUTORIAL_TEXTURE_PATH_PREFIX, cardData.cardTableData.thumbnailResourceName, ATTACK_TYPE_TEXTURE_KEY, count.ToString() );
				_attackTypeTexutreList[count].mainTexture = ResourceLoader.LoadResource<Texture>( texturePath, true );
			}
			
			
			List<string> typeValueList= new List<string>();
			string lineText = string.Empty;
			
			bool isAttackBuilding = false;
			bool isAttackUnit = false;
			UnitSummonType tempUnitSummonType = UnitSummonType.NONE;
			// All means both kinds of target and ends the scan; Building and Unit each set their
			// own flag and the scan goes on; other values are ignored.
			for ( int count = 0; count < unitTableData.attackPossibleSummonTypeList.Count; ++count )
			{
				tempUnitSummonType = unitTableData.attackPossibleSummonTypeList[count];
				if ( tempUnitSummonType == UnitSummonType.All )
				{
					isAttackBuilding = true;
					isAttackUnit = true;
					break;
				}
				else if ( tempUnitSummonType == UnitSummonType.Building )
				{
					isAttackBuilding = true;
					continue;
				}
				else if ( tempUnitSummonType == UnitSummonType.Unit )
				{
					isAttackUnit = true;
					continue;
				}
			}
			
			// Unit targets are split by the flying filter: Ground or All allows ground units,
			// Flying or All allows flying ones, and both also need isAttackUnit. E.g. Unit with
			// Ground gives yes for ground and no for flying.
			bool isCanAttackUnitOrBuilding = ( ( unitTableData.attackPossibleFlyingType == FlyingType.Ground ||  unitTableData.attackPossibleFlyingType == FlyingType.All ) && isAttackUnit ) ? true : false;
			bool isCanAttackFlyingUnit = ( ( unitTableData.attackPossibleFlyingType == FlyingType.Flying ||  unitTableData.attackPossibleFlyingType == FlyingType.All ) && isAttackUnit ) ? true : false;
			
			// Lines are added in a fixed order, ground units, flying units, buildings, and the
			// labels are filled by position, so at most three labels can be set.
			lineText = ( isCanAttackUnitOrBuilding == true) ? TableUIString.GetUIString( (int)UIStringKey.CARD_INFO_ATTACK_POSSIBLE_UNIT ) : TableUIString.GetUIString( (int)UIStringKey.CARD_INFO_ATTACK_IMPOSSIBLE_UNIT );
			typeValueList.Add( lineText );
			
			lineText = ( isCanAttackFlyingUnit == true ) ? TableUIString.GetUIString( (int)UIStringKey.CARD_INFO_ATTACK_POSSIBLE_FLYING_UNIT ) : TableUIString.GetUIString( (int)UIStringKey.CARD_INFO_ATTACK_IMPOSSIBLE_FLYING_UNIT );
			typeValueList.Add( lineText );
			
			lineText = ( isAttackBuilding == true ) ? TableUIString.GetUIString( (int)UIStringKey.CARD_INFO_ATTACK_POSSIBLE_BUILDING ) : TableUIString.GetUIString( (int)UIStringKey.CARD_INFO_ATTACK_IMPOSSIBLE_BUILDING );
			typeValueList.Add( lineText );

			for ( int count = 0; count < _attackTypeLabelList.Count; ++count )
			{
				_attackTypeLabelList[count].text = typeValueList[count];
			}
		}
		
		private void SetFeatureUI( CardData cardData, TableUnitData unitTableData )
		{
			string texturePath = TUTORIAL_TEXTURE_PATH_PREFIX + cardData.cardTableData.thumbnailResourceName + FLYING_TYPE_TEXTURE_KEY;
			_flyingTypeTexture.mainTexture = ResourceLoader.LoadResource<Texture>( texturePath, true );
			
			string flyingTypeText = string.Empty;
			// Only Ground and Flying have a text; any other flying type leaves the label empty.
			switch ( unitTableData.flyingType )
			{
			case FlyingType.Ground:
				flyingTypeText = TableUIString.GetUIString( (int)UIStringKey.CARD_INFO_ATTACK_TYPE_CAN_GROUND );
				break;
			
			case FlyingType.Flying:
				flyingTypeText = TableUIString.GetUIString( (int)UIStringKey.CARD_INFO_ATTACK_TYPE_CAN_FLYING );
				break;
			}
			
			_flyingTypeLabel.text = flyingTypeText;
			
			_featureLabel.text = cardData.cardTableData.unitFeature;
			
			// The skill block is shown only when the card names a skill icon; otherwise it is
			// hidden and its earlier text stays in the labels.
			if ( FENNODEXUtil.HasStringValue( cardData.cardTableData.skillIconlResourceName ) == true )
			{
				_skillInfoParent.SetActive( true );
				
				_skillIconTexture.mainTexture = ResourceLoader.LoadResource<Texture>( cardData.cardTableData.skillIconRoute + cardData.cardTableData.skillIconlResourceName, true );
				_skillNameLabel.text = cardData.cardTableData.skillName;
				_skillDescriptionLabel.text = cardData.cardTableData.skillDescription;
			}
			else
			{
				_skillInfoParent.SetActive( false );
			}
		}
		
		private void SetStatUI( CardData cardData, TableCardInfoControlData cardInfoControlTableData, TableUnitData unitTableData )
		{
			// Stats are per level: level 1 reads statTableLinkList[0], level 3 reads [2].
			int userCardStatLinkTableDataIndex = cardData.level - 1;
			TableUnitStatControlData unitStatControlTableData = TableUnitStatControl.GetData( cardInfoControlTableData.baseStat );
			TableUnitStatData unitStatTableData = TableUnitStat.GetData( unitStatControlTableData.statTableLinkList[userCardStatLinkTableDataIndex] );
			
			// Rows 0 to n-1 are shown and filled, where n is the number of unitInfoList entries,
			// and the rest are hidden; e.g. 4 entries and 6 rows show rows 0 to 3 and hide 4 and
			// 5.
			for ( int count = 0; count < cardInfoControlTableData.unitInfoList.Count; ++count )
			{
				_unitStatInfoDictionary[count].gameObject.SetActive( true );
				_unitStatInfoDictionary[count].SetData( userCardStatLinkTableDataIndex, cardData.cardTableData, unitTableData, unitStatTableData, null, cardInfoControlTableData, count, false );
			}
			
			for ( int count = cardInfoControlTableData.unitInfoList.Count; count < _unitStatInfoDictionary.Count; ++count )
			{
				_unitStatInfoDictionary[count].gameObject.SetActive( false );
			}
			
			_unitStoryLabel.text = cardData.cardTableData.simpleDescription;
		}
		
		/// <summary>
		/// Always returns to the attack-type tab and redraws, even when the same card is clicked
		/// again.
		/// </summary>
		private void CardClick( int index )
		{
			_currentSelectedCardIndex = index;
			_currentContentsType = ContentsType.kAttackType;
			SetUI();
		}
		
		/// <summary>
		/// Clicking the open tab does nothing; switching sets the tab and calls SetUI, which also
		/// redraws the name and both markers. The feature and stat handlers below follow the same
		/// pattern.
		/// </summary>
		private void AttackTypeButtonClick()
		{
			if ( _currentContentsType == ContentsType.kAttackType )
			{
				return;
			}
			
			_currentContentsType = ContentsType.kAttackType;
			SetUI();
		}
		
		private void FeatureButtonClick()
		{
			if ( _currentContentsType == ContentsType.kFeature )
			{
				return;
			}
			
			_currentContentsType = ContentsType.kFeature;
			SetUI();
		}
		
		private void StatButtonClick()
		{
			if ( _currentContentsType == ContentsType.kStat )
			{
				return;
			}
			
			_currentContentsType = ContentsType.kStat;
			SetUI();
		}
		
	} 
	
} // end namespace
