/*
 * Builds and drives the lobby scene. On initialization it caches its child parts and the camera's
 * starting values, and turns the card lobby formation sheet into position lists keyed by sheet
 * key. SetLobbyPrefab swaps the tier background panel by layering the new one over older ones that
 * are destroyed later, then shows that tier's cached or newly loaded guide character. SetLobbyUnit
 * picks a card, either the one given or a random one from the current deck, and places its units
 * from a controller cache onto the formation whose key equals the unit count. StartLobbyAnimation
 * and StopLobbyAnimation need a prior SetLobbyPrefab call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class LobbyMain : QUADABEX.MonoSingleton<LobbyMain>
    {
        /// <summary>
        /// Values are keys into the dictionary that TREE.GetChildList returns for this object in
        /// OnInitialize, so they must match the child layout; kLobbyBlurCamera follows kLobbyCamera
        /// as 11.
        /// </summary>
        private enum Parts
        {
            kLoadingImageChangeComponent,
            kLobbyRoot,
            kLobbyCharacterParent,
            kLobbyCamera = 10,
            kLobbyBlurCamera,
            kGuideParent = 20
        }
    
        /// <summary>
        /// Fallback card table number used by SetLobbyUnit when it must pick a card and the current
        /// deck holds no Unit-type summon card.
        /// </summary>
        private const int DEFAULT_LOBBY_CARD_TABLE_NO = 9;
    
        /// <summary>
        /// Unit positions per formation sheet key. SetLobbyUnit looks up the entry whose key equals
        /// the number of units linked to the card, so that entry must exist and hold at least that
        /// many positions.
        /// </summary>
        private Dictionary<int, List<Vector3>> _formation= new Dictionary<int, List<Vector3>>();

        private LoadingImageChangerComponent _loadingImageChangerComponent;

        private GameObject _lobbyRootGameObject;
        private Transform _lobbyCharacterParent;
        private GameObject _guideParent;
        private Camera _lobbyCamera;
        private Camera _lobbyBlurCamera;
        private UIPanel _nextLobbyPanel;
    
        /// <summary>
        /// Overwritten from the camera in OnInitialize and used as targets by the ToOrigin camera
        /// methods; the 360 default only holds until then.
        /// </summary>
        private Vector3 _lobbyCameraOriginPosition = Vector3.zero;
        private float _lobbyCameraOriginOrthographicSize = 360f;
    
        private LadderTier _curTier;
        public Transform lobbyCharacterParent{ get { return _lobbyCharacterParent; } }

        private List<FennodexUnitController> _currentActiveUnitControllerList = new List<FennodexUnitController>();    // 현재 로비에 나타날 유닛 컨트롤러 리스트
        /// <summary>
        /// Keys are built in GetUnitController; this class only adds and deactivates entries, it
        /// never removes them.
        /// </summary>
        private Dictionary<string, FennodexUnitController> _inGameUnitControllerDictionary = new Dictionary<string, FennodexUnitController>();   // 캐쉬 해둔 유닛 리스트

        private TableCardData _lobbyCurrentCardTableData;
        public TableCardData lobbyCurrentCardTableData { get { return _lobbyCurrentCardTableData; } }

        /// <summary>
        /// Filled together with the sound name list in SetLobbyPrefab the first time a tier is
        /// shown.
        /// </summary>
        private Dictionary<LadderTier, GameObject> _tierGuideUnitList = new Dictionary<LadderTier, GameObject>();   // 캐쉬 해둔 캐릭터 리스트
        private Dictionary<LadderTier, string> _tierGuideUnitSoundNameList = new Dictionary<LadderTier, string>();  // 티어 가이드의 소리 경로 리스트
        public LadderTier curTier { get { return _curTier; } }
        private readonly string LOBBY_PREFAB_PATH = "LobbyPrefab/";
    
        /// <summary>
        /// Assigned from each new lobby panel in SetLobbyPrefab and null until the first call.
        /// </summary>
        private AnimationController _lobbyMapAnimationController;
    
        protected override void OnInitialize()
        {
            base.OnInitialize();
            
            // partsDic is indexed by Parts values; a missing child makes the indexer throw
            // KeyNotFoundException here.
            Dictionary<int, GameObject> partsDic = TREE.GetChildList<GameObject>(gameObject);
            _loadingImageChangerComponent = partsDic[(int) Parts.kLoadingImageChangeComponent].GetComponent<LoadingImageChangerComponent>();
            _loadingImageChangerComponent.Initialize();
            
            _lobbyRootGameObject = partsDic[(int) Parts.kLobbyRoot];
            _lobbyCharacterParent = partsDic[(int) Parts.kLobbyCharacterParent].transform;
            _guideParent = partsDic[(int) Parts.kGuideParent];
            _lobbyCamera = partsDic[(int) Parts.kLobbyCamera].GetComponent<Camera>();
            _lobbyBlurCamera = partsDic[(int) Parts.kLobbyBlurCamera].GetComponent<Camera>();

            // Read after the camera is found so the ToOrigin methods can tween back to the values
            // the camera had at initialization.
            _lobbyCameraOriginPosition = _lobbyCamera.transform.localPosition;
            _lobbyCameraOriginOrthographicSize = _lobbyCamera.orthographicSize;
            
            // Each sheet row becomes one formation; its X and Z lists are read in parallel by
            // index, so the Z list needs at least as many entries as the X list.
            IDictionaryEnumerator enu = TableCardLobbyFormation.GetSheet().GetEnumerator();
            TableCardLobbyFormationData tableData = null;
            while (enu.MoveNext())
            {
                int key = (int)enu.Key;
                tableData = enu.Value as TableCardLobbyFormationData;
                List<Vector3> lobbyFormation = new List<Vector3>();

                for (int i = 0; i < tableData.unitFormationXList.Count; i++)
                {
                    float x = tableData.unitFormationXList[i];
                    float z = tableData.unitFormationZList[i];

                    // The table Z value is written into both y and z; only x comes from the X
                    // list.
                    Vector3 pos = new Vector3(x, z, z);
                        
                    lobbyFormation.Add(pos);
                }

                _formation.Add(key, lobbyFormation);
            }
        }
        
        public void StartLobbyAnimation()
        {
            _lobbyMapAnimationController.StartAnimation();
        }
        
        public void StopLobbyAnimation()
        {
            _lobbyMapAnimationController.StopAnimation();
        }
        
        private List<UIPanel> _openLobbyList = new List<UIPanel>();

        /// <summary>
        /// Depth layering: panels queued earlier drop to 0, the panel being replaced goes to 1 and
        /// joins the queue, and the new panel sits on top at 4 until DestroyPrevObject lowers it to
        /// 2.
        /// </summary>
        public void SetLobbyPrefab(LadderTier tier)
        {
            Debug.LogWarning("Setting Lobby");
            _curTier = tier;

            for (int i = 0; i < _openLobbyList.Count; i++)
            {
                _openLobbyList[i].depth = 0;
            }
            
            // Holds the panel being replaced; it is null on the first call, so nothing is queued
            // then.
            UIPanel prevLobbyPanel = _nextLobbyPanel;
            string prefabName = LOBBY_PREFAB_PATH + TableLadderTier.GetLobbyResourcePrefab((int)tier);
            Debug.LogWarning("prefabName : " + prefabName);
            _nextLobbyPanel = ResourceLoader.CreatePrefab(prefabName, _lobbyRootGameObject.transform).GetComponent<UIPanel>();
            
            // The new panel must carry an AnimationController. Its animation starts at once and
            // becomes the one that Start/StopLobbyAnimation control.
            _lobbyMapAnimationController = _nextLobbyPanel.GetComponent<AnimationController>();
            _lobbyMapAnimationController.StartAnimation();

            if (prevLobbyPanel != null)
            {
                prevLobbyPanel.depth = 1;
                _openLobbyList.Add(prevLobbyPanel);
            }
            _nextLobbyPanel.depth = 4;

            // The delayed destroy is scheduled only while lobby units are shown; otherwise the
            // replaced panel stays in the queue. Invoke finds the method by name, so renaming
            // DestroyPrevObject breaks this call.
            if (_currentActiveUnitControllerList.Count > 0)
            {
                Invoke("DestroyPrevObject", 1.2f);
            }


            // Every cached guide is hidden first so that only the current tier's guide stays
            // active.
            IDictionaryEnumerator enu = _tierGuideUnitList.GetEnumerator();
            GameObject go = null;
            while (enu.MoveNext())
            {
                go = enu.Value as GameObject;
                go.SetActive(false);
            }

            if (_tierGuideUnitList.ContainsKey(_curTier))
            {
                _tierGuideUnitList[_curTier].SetActive(true);
            }
            else
            {
                // First visit to a tier: the guide prefab is loaded under the guide parent and
                // cached along with its sound name, so OnGuideCharacterSound works for this tier
                // from now on.
                string unitPrefabPath = "ingameunit/" + TableLadderTier.GetLobbyGuideCharacter((int) _curTier);
                GameObject anotherUnit = ResourceLoader.CreatePrefab(unitPrefabPath, _guideParent.transform, true);
                _tierGuideUnitList.Add(_curTier, anotherUnit);
                _tierGuideUnitSoundNameList.Add(_curTier, TableLadderTier.GetGuideCharacterSound((int) _curTier));
                Debug.LogWarning(anotherUnit + " Guide Setting : " + unitPrefabPath);
            }
        }

        /// <summary>
        /// Invoked by name 1.2 seconds after SetLobbyPrefab. It removes the oldest queued panel, so
        /// after several quick tier changes each call removes one panel in arrival order. It then
        /// lowers the current panel from depth 4 to 2.
        /// </summary>
        public void DestroyPrevObject()
        {            
            if (_openLobbyList.Count > 0)
            {
                Destroy(_openLobbyList[0].gameObject);
                _openLobbyList.RemoveAt(0);
                Debug.LogWarning("DestroyObject");
            }
            _nextLobbyPanel.depth = 2;
        }
    
        /// <summary>
        /// The guide parent is shown only once the tutorial has reached the start of section 15. If
        /// that section starts at table number N, a value of N or higher shows it and anything
        /// lower hides it.
        /// </summary>
        public void SetTutorialUI(int tutorialTableNo)
        {
            int requireTutorialNo =
                TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(
                    TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(
                    TutorialSkipType.Section15);
            
            _guideParent.gameObject.SetActive(tutorialTableNo >= requireTutorialNo);
        }
        
        public void SetLobbyActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    
        /// <summary>
        /// Tweens the camera's local position, so position is given in the space of the camera's
        /// parent.
        /// </summary>
        public void SetLobbyCameraPosition(Vector3 position, float time = 1f)
        {
            iTween.MoveTo(_lobbyCamera.gameObject, iTween.Hash(
                "position", position,
                "islocal", true,
                "time", time,
                "easetype",
                iTween.EaseType.easeOutSine
                ));
            Debug.LogWarning("\t\t\tSetLobbyCameraPosition : " + position.y);
        }
    
        public void SetLobbyCameraPositionToOrigin(float time = 1f)
        {
            SetLobbyCameraPosition(_lobbyCameraOriginPosition, time);
        }

        /// <summary>
        /// iTween.ValueTo only produces values, starting from the camera's current size rather than
        /// the origin. The size changes through OniTweenValueToUpdateCallback, which iTween calls
        /// by name, so renaming that method stops the zoom.
        /// </summary>
        public void SetLobbyCameraOrthographicSize(float size, float time = 1f)
        {
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", _lobbyCamera.orthographicSize,
                "to", size,
                "time", time,
                "onupdate", "OniTweenValueToUpdateCallback",
                "easetype",
                iTween.EaseType.easeOutSine
            ));
        }
        
        public void SetLobbyCameraOrthographicSizeToOrigin(float time = 1f)
        {
            SetLobbyCameraOrthographicSize(_lobbyCameraOriginOrthographicSize, time);
        }
        
        private void OniTweenValueToUpdateCallback(float newValue)
        {
            _lobbyCamera.orthographicSize = newValue;
        }
    
        public void SetActiveBlurCamera(bool isActive)
        {
            _lobbyBlurCamera.gameObject.SetActive(isActive);
        }
        
        /// <summary>
        /// None and Idle are ignored: the map animation, the units and the sound keep their current
        /// state. Move starts the map animation, any other state stops it, and every active unit
        /// receives the state. Attack also plays the current card's start sound.
        /// </summary>
        public void SetLobbyUnitState(UnitState unitState)
        {
            if(unitState == UnitState.None || unitState == UnitState.Idle)
                return;
            
            if (unitState == UnitState.Move)
            {
                StartLobbyAnimation();
            }
            else
            {
                StopLobbyAnimation();
            }
            
            for (int i = 0; i < _currentActiveUnitControllerList.Count; i++)
            {
                _currentActiveUnitControllerList[i].OnAnimation(unitState);
            }

            if (_lobbyCurrentCardTableData != null)
            {
                if (unitState == UnitState.Attack)
                {
                    ResourceLoader.PlayEffectSound("Sound/Unit/",
                        _lobbyCurrentCardTableData.startUnitSound);
                }
            }
        }

        /// <summary>
        /// Returns the largest attackSpeed among the units linked to the current card; for example,
        /// 0.8 and 1.2 give 1.2. No card or an empty link list gives 0.
        /// </summary>
        public float GetAttackAnimationTime()
        {
            if (_lobbyCurrentCardTableData == null)
                return 0f;
        
            float output = 0f;
            float animationTime = 0f;
            int count = _lobbyCurrentCardTableData.unitLinkList.Count;
            TableUnitData unitData = null;
            for (int i = 0; i < count; i++)
            {
                unitData = TableUnit.GetData(_lobbyCurrentCardTableData.unitLinkList[i]);
                animationTime = unitData.attackSpeed;
                if (output < animationTime)
                {
                    output = animationTime;
                }
            }

            return output;
        }
        
        /// <summary>
        /// The result reaches the callback only after the coroutine finishes, not during this call.
        /// </summary>
        public void GetAnimationTime(Action<float> action)
        {
            StopCoroutine("GetActiveUnitCurrentAnimationTime");
            StartCoroutine(GetActiveUnitCurrentAnimationTime(action));
        }

        IEnumerator GetActiveUnitCurrentAnimationTime(Action<float> action)
        {
            //Animation 옵션이 Activate -> Deactivate 일 경우 IsPlaying 이 false 가 되기 때문에 한 프레임 기다리고 Animation IsPlaying 여부 판단
            yield return new WaitForEndOfFrame();

            // 0.5 is the floor: units reporting 0.3 and 0.9 give 0.9, while 0.3 and 0.4, or no
            // units at all, give 0.5.
            float output = 0.5f;
            float tempTime = 0f;
            for (int i = 0; i < _currentActiveUnitControllerList.Count; i++)
            {
                tempTime = _currentActiveUnitControllerList[i].GetCurrentAnimationPlayTime();
                if (output < tempTime)
                {
                    output = tempTime;
                }
            }
            
            action(output);
        }

        /// <summary>
        /// Resolved card numbers of the previous and current SetLobbyUnit calls; the previous one
        /// decides whether the camera shakes.
        /// </summary>
        private int _prelobbyCardTableNo;
        private int _curlobbyCardTableNo;
    
        /// <summary>
        /// cardTableNo 0 means choose a card: a random Unit-type card from the current deck, or
        /// DEFAULT_LOBBY_CARD_TABLE_NO when there is none. Any other value is used as given.
        /// </summary>
        public void SetLobbyUnit(int cardTableNo = 0)
        {
            _prelobbyCardTableNo = _curlobbyCardTableNo;
            _curlobbyCardTableNo = cardTableNo;
            
            if (_curlobbyCardTableNo == 0)
            {
                _curlobbyCardTableNo = DEFAULT_LOBBY_CARD_TABLE_NO;
                
                OutGameDeckData deckData = StorageUser.instance.userData.privateUserData.currentDeckData;
                List<CardData> cardDataList = new List<CardData>(deckData.cardUnitNoList.Count);
                
                System.UInt64 tempUserCardDataNo = 0;
                for (int i = 0; i < deckData.cardUnitNoList.Count; i++)
                {
                    tempUserCardDataNo = deckData.cardUnitNoList[i];
                    cardDataList.Add(StorageUser.instance.GetCardData(tempUserCardDataNo));
                }

                List<int> summonCardUnitNoList = new List<int>();
                TableCardData tableCardData = null;
                for (int i = 0; i < cardDataList.Count; i++)
                {
                    tableCardData = cardDataList[i].cardTableData;
                    if (tableCardData.unitSummonType == UnitSummonType.Unit)
                    {
                        summonCardUnitNoList.Add(tableCardData.no);
                    }
                }

                if (summonCardUnitNoList.Count > 0)
                {
                    int temp = summonCardUnitNoList.Count * 10;
                    // Range with int bounds excludes the maximum, so with 3 candidates it yields
                    // 0..29, and the modulo maps ten of those values onto each index 0, 1 and 2.
                    int randomIndex = UnityEngine.Random.Range(0, temp) % summonCardUnitNoList.Count;
                    _curlobbyCardTableNo = summonCardUnitNoList[randomIndex];
                }
            }
            
            // The card data is replaced before the type check, so a non-Unit card changes
            // lobbyCurrentCardTableData and the attack sound while the previous units stay on
            // screen.
            _lobbyCurrentCardTableData = TableCard.GetData(_curlobbyCardTableNo);

            if (_lobbyCurrentCardTableData.unitSummonType != UnitSummonType.Unit)
                return;

            CancelInvoke("SetCurrentUnitsToMove");
            
            // Every cached controller is deactivated before the new set is placed, so units of the
            // previous card do not stay visible next to the new ones.
            ClearInGameUnit();
            
            int length = _lobbyCurrentCardTableData.unitLinkList.Count;

            for (int i = 0; i < length; i++)
            {
                TableUnitData tableData = TableUnit.GetData(_lobbyCurrentCardTableData.unitLinkList[i]);
                
                FennodexUnitController unitController = GetUnitController(tableData, i);
                
                // The formation is chosen by unit count and the slot by index: a card with 3 units
                // uses _formation[3][0..2].
                unitController.transform.localPosition = _formation[length][i];
                unitController.transform.localScale = Vector3.one * tableData.resourceSizeControl;
                
                unitController.gameObject.SetActive(true);
                
                unitController.OnAnimation(UnitState.Move);
                
                _currentActiveUnitControllerList.Add(unitController);
            }

            // Compares against the argument as passed, not the resolved number. Calling twice with
            // the same explicit number skips the shake, while a call with 0 shakes whenever the
            // previous resolved number is not 0.
            if (_prelobbyCardTableNo != cardTableNo)
            {
                Invoke("ShakeCam", 0.1f);
            }
        }
    
        /// <summary>
        /// Units stay in the cache for reuse; only the active list is emptied.
        /// </summary>
        private void ClearInGameUnit()
        {
            SetActiveAllInGameUnit(false);

            _currentActiveUnitControllerList.Clear();
        }

        /// <summary>
        /// A short vertical shake of 5 units over 0.2 seconds, invoked by name from SetLobbyUnit.
        /// </summary>
        private void ShakeCam()
        {
            iTween.ShakePosition(_lobbyCamera.gameObject, Vector3.up * 5, 0.2f);
        }
    
        private void SetActiveAllInGameUnit(bool isActive)
        {
            IDictionaryEnumerator enu = _inGameUnitControllerDictionary.GetEnumerator();
            FennodexUnitController unitController = null;
            while (enu.MoveNext())
            {
                unitController = enu.Value as FennodexUnitController;
                unitController.gameObject.SetActive(isActive);
            }
        }
    
        /// <summary>
        /// The cache key is the unit number followed by the slot index; unit 12 in slot 0 gives
        /// "120", so the same unit in two slots gets two instances. A new instance is moved to
        /// LobbyLayer and must carry DirectingController and FennodexUnitController components.
        /// </summary>
        private FennodexUnitController GetUnitController(TableUnitData unitTableData, int index = 0)
        {
            string stringKey = unitTableData.no.ToString() + index.ToString();
            if (!_inGameUnitControllerDictionary.ContainsKey(stringKey))
            {
                string unitPrefabPath = "ingameunit/" + unitTableData.resourceName;
                GameObject anotherUnit = ResourceLoader.CreatePrefab(unitPrefabPath, _lobbyCharacterParent, true);
                anotherUnit.GetComponent<DirectingController>().SetLayerAllRenderer(LayerMask.NameToLayer("LobbyLayer"));
                anotherUnit.GetComponent<DirectingController>().SetSortingPositionMultipleValue(10000f);
                _inGameUnitControllerDictionary.Add(stringKey, anotherUnit.GetComponent<FennodexUnitController>());
            }

            return _inGameUnitControllerDictionary[stringKey];
        }

        /// <summary>
        /// Plays only for tiers whose guide was created by SetLobbyPrefab; other tiers stay silent.
        /// </summary>
        public void OnGuideCharacterSound(LadderTier tier)
        {
            if (_tierGuideUnitSoundNameList.ContainsKey(tier))
            {
                ResourceLoader.PlayEffectSound("Sound/Unit/",
                    _tierGuideUnitSoundNameList[tier]);
            }
        }
    }
}
