/*
 * Sets up and drives the battle field view. BattleFieldInitialize, which subclasses call (the base
 * class never does), loads the stage map prefab under this transform. It then finds the map
 * camera, the two start animators and the per-line parent transforms by child key, and moves each
 * line parent to the stage's start x. SetUnitPreLoad fills the object pool ahead of time, and
 * DrawTile builds the per-line tile lists that the summon-effect and tile-change methods later
 * index into. Each frame, Update waits for BattleController's manager to report PLAYING and runs
 * the opening camera and map direction once. It then calls the subclass's UpdateBattleField, but
 * only after _isInitialize is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// Unity adds an ObjectPicker automatically to any GameObject this component is put on.
    /// Subclasses supply Initialize and UpdateBattleField.
    /// </summary>
    [RequireComponent(typeof(ObjectPicker))]
    public abstract class BattleFieldRootBase : MonoBehaviour
    {
        #region Enum
        /// <summary>
        /// Keys into the int-keyed child dictionary that TREE.GetChildList returns for the map
        /// prefab. The values are not consecutive (0, 1, 2, 11, 20, 99), so each one must match the
        /// key that lookup produces for that child, or the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        protected enum Parts
        {
            kBackground = 0,
            kTileParent = 1,
            kObjParent = 2,
            kBuildingTileParent = 11,
            kLand = 20,
            kMainCameraParent = 99,
        }
        #endregion

        #region private

        #region 멤버 변수
        /// <summary>
        /// GetProgressUI and GetInGameUI both find the UI root by this exact name with
        /// GameObject.Find, so only an active object with this name is found.
        /// </summary>
        private const string InGameUIRootName = "UI Root";

        /// <summary>
        /// Parent for the HP bars and attack marks that RenderSummonObj creates. Its panel starts
        /// at alpha 0 and is faded in by ActiveProgressUIPanel.
        /// </summary>
        protected Transform _progressUIRoot;
        private UIPanel _progressUIRootPanel;

        /// <summary>
        /// Keyed by (int)LineType. BattleFieldInitialize and DrawTile index this without a check,
        /// so every line used must have a parent here.
        /// </summary>
        protected Dictionary<int, Transform> _lineParentList;           // 라인별 오브젝트 부모 리스트
        /// <summary>
        /// May lack some lines. BattleFieldInitialize and DrawTile check ContainsKey before using
        /// it, and lines without an entry get no building tiles.
        /// </summary>
        protected Dictionary<int, Transform> _buildingLineParentList;   // 라인별 건물 오브젝트 부모 리스트

        /// <summary>
        /// Created lazily per line by DrawTile and reused on later calls. The list index is the
        /// tile number that RenderSummonEffectObj, StartChangeTile and SetChangedTile use.
        /// </summary>
        protected Dictionary<QUADABEX.LineType, List<InGameTile>> _tileListInLine = new Dictionary<QUADABEX.LineType, List<InGameTile>>();
        protected Dictionary<QUADABEX.LineType, List<InGameTile>> _buildingTileListInLine = new Dictionary<QUADABEX.LineType, List<InGameTile>>();

        private GameObject _fieldObject;
        /// <summary>
        /// Animator on the map camera. It is disabled while the opening tween runs and re-enabled
        /// by PlayMapDirection.
        /// </summary>
        private Animator _fieldStartAnimation;
        private Animator _landStartAnimation;
        
        protected Camera _uiCamera = null;

        /// <summary>
        /// Half the z distance from line parent 1 to line parent 2. For example, z 40 and z 0 give
        /// 20. Buildings and building summon effects are placed at minus this value in z.
        /// </summary>
        protected float _buildingPosOffset;

        /// <summary>
        /// Makes the opening direction in Update run only once. BattleFieldInitialize resets it to
        /// false.
        /// </summary>
        private bool _isStartDirecting = false;
        private Transform _mapCameraParentTrans;
        protected Camera _mapCamera;

        /// <summary>
        /// Starts as Vector3.one and is overwritten twice: by Camera.main's local pose in Awake,
        /// and by the map camera's local pose in BattleFieldInitialize. Update tweens the map
        /// camera back to this value.
        /// </summary>
        private Vector3 _originCamPos = Vector3.one;
        private Vector3 _originCamRot = Vector3.one;
        #endregion

        #region 초기화
        /// <summary>
        /// Update skips UpdateBattleField until this is true. Nothing in this class sets it, so
        /// subclasses must.
        /// </summary>
        protected bool _isInitialize;
        protected abstract void Initialize();
        protected abstract void UpdateBattleField();

        /// <summary>
        /// Initialize runs first, so a subclass can change the scene's cameras before Camera.main's
        /// pose is read. Camera.main must exist at this point.
        /// </summary>
        private void Awake () {
            Initialize();
            _originCamPos = Camera.main.transform.localPosition;
            _originCamRot = Camera.main.transform.localEulerAngles;
        }

        /// <summary>
        /// Needs the UI root to already have a progress child. If GetProgressUI returns null, the
        /// GetComponent call on the next lines throws. The UI camera is looked up by the "UI" layer
        /// only when none was assigned.
        /// </summary>
        protected virtual void BattleFieldInitialize() { // 카메라 인스턴스 파일이 없을 경우 대비
            if (_uiCamera == null) {
                _uiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
            }

            _progressUIRoot = GetProgressUI();
            _progressUIRootPanel = _progressUIRoot.GetComponent<UIPanel>();
            _progressUIRootPanel.alpha = 0;

            // The map prefab path is "InGameBG/" plus the current stage's map resource name. The
            // prefab's children must carry the Parts keys.
            string mapLoadPath = "InGameBG/" + GSingleton<StageManager>.instance.curStageData.mapResourceName;
            _fieldObject = ResourceLoader.CreatePrefab(mapLoadPath, transform);

            Dictionary<int, GameObject> childListInMap = TREE.GetChildList<GameObject>(_fieldObject.gameObject);
            GameObject mapLands = childListInMap[(int)Parts.kBackground];
            _mapCameraParentTrans = childListInMap[(int)Parts.kMainCameraParent].transform;
            // A CameraShaker is added to the camera parent on each call, and the map camera is
            // taken from that parent's children.
            _mapCameraParentTrans.gameObject.AddComponent<CameraShaker>();
            _mapCamera = _mapCameraParentTrans.GetComponentInChildren<Camera>();
            _fieldStartAnimation = _mapCamera.GetComponent<Animator>();
            _landStartAnimation = childListInMap[(int)Parts.kLand].GetComponent<Animator>();

            // Replaces the pose captured in Awake, so the opening tween in Update returns the map
            // camera to its placed pose.
            _originCamPos = _mapCamera.transform.localPosition;
            _originCamRot = _mapCamera.transform.localEulerAngles;
            _isStartDirecting = false;

            // Camera.main is read before the map camera is enabled, so the off/on toggle applies
            // to whichever camera was main at that moment.
            Camera mainCam = Camera.main;
            mainCam.enabled = false;
            _mapCamera.enabled = true;
            mainCam.enabled = true;
            
            _lineParentList = TREE.GetChildList<Transform>(childListInMap[(int)Parts.kTileParent].gameObject);
            _buildingLineParentList = TREE.GetChildList<Transform>(childListInMap[(int)Parts.kBuildingTileParent].gameObject);

            // 라인 시작지점 포지션 설정.
            for (LineType lineNo = LineType.Top; (int)lineNo < 4; ++lineNo) {
                // Runs for each LineType from Top upward while its numeric value is below 4. Unit
                // line parents are always moved to the stage's start x; building line parents are
                // moved only if they exist. Both keep their y and z.
                float x = GSingleton<StageManager>.instance.GetLineStartPosition(lineNo);

                Vector3 originPos = _lineParentList[(int)lineNo].localPosition;
                _lineParentList[(int)lineNo].localPosition = new Vector3(x, originPos.y, originPos.z);

                if (_buildingLineParentList.ContainsKey((int)lineNo))
                {
                    originPos = _buildingLineParentList[(int)lineNo].localPosition;
                    _buildingLineParentList[(int)lineNo].localPosition = new Vector3(x, originPos.y, originPos.z);
                }
            }

            // 건물 전방위 타격을 피하기 위해 라인 간격의 절반만큼 위치를 어긋나게 한다.
            _buildingPosOffset = (_lineParentList[1].localPosition.z - _lineParentList[2].localPosition.z) / 2f;
        }


        /// <summary>
        /// unity obj pool은 obj 초기 생성시 내부적으로 Csharp 함수인 GameObject.Activate()를 쓰고 있음.
        /// 즉, 게임오브젝트가 NGUI 단에 로드될때 실행되는 TweenMixer의 start 함수에 가비지가 생기는 문제점이 있음 ㅜ_ㅜ
        /// 
        /// 그래서 처음 부하가 생기지 않도록 미리 게임오브젝트 풀링을 한뒤 SetActive(false)를 해두고
        /// 필요한 시점에 SetActive(true) 처리를 해주는 작업이 필요함.
        /// </summary>
        protected void SetUnitPreLoad() {
            // For both sides, takes two pooled instances of each placement unit, each unit of each
            // deck card and of its transformation card, and the minions of all of these. Each
            // instance is activated, registered with StorageUnit and cached, and the whole cache
            // is deactivated at the end. For example, one placement unit whose minion card links
            // two units yields 2 + 2×2 = 6 objects. A null pooled object ends the method at once,
            // so the final deactivation loop does not run.
            List<GameObject> listObjCache = new List<GameObject>();

            // PreLoad할 Unit과 Minion
            List<CardData> cardList = null;
            string loadPath = string.Empty;

            TableCardData tableCardData = null;
            TableUnitData tableUnitData = null;

            TableCardData tableMinionCardData = null;
            TableUnitData tableMinionUnitData = null;

            List<Protocol.Unit> unitList = null;
            // Own placement units register with the summon type carried on the protocol unit, cast
            // to UnitSummonType.
            unitList = GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.placementUnitList;
            for (int i = 0; i < unitList.Count; i++) {
                tableUnitData = QUADABEX.TableUnit.GetData(unitList[i].TableNo);
                loadPath = "ingameunit/" + tableUnitData.resourceName;
                // 맥스입자 관련, 우리팀,적팀에 각각 하나씩 만들어보기
                for (int j = 0; j < 2; j++) {
                    GameObject obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableUnitData.resourceName, loadPath);
                    if(obj == null) { // 로그아웃 대비
                        return;
                    }
                    obj.SetActive(true);
                    listObjCache.Add(obj);
                    GSingleton<StorageUnit>.instance.AddUnitControllerData((UnitSummonType)unitList[i].SummonType, tableUnitData.no, obj);
                }

                // 유닛의 부속 유닛(미니언) 을 등록해준다
                tableMinionCardData = TableCard.GetData(tableUnitData.minionNo);
                // A minion card is optional. Each unit it links gets two instances registered
                // under the minion card's summon type.
                if (tableMinionCardData != null) {
                    for (int no = 0; no < tableMinionCardData.unitLinkList.Count; no++) {
                        tableMinionUnitData = TableUnit.GetData(tableMinionCardData.unitLinkList[no]);
                        loadPath = "ingameunit/" + tableMinionUnitData.resourceName;
                        for (int j = 0; j < 2; j++) {
                            GameObject obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableMinionUnitData.resourceName, loadPath);
                            if (obj == null) { // 로그아웃 대비
                                return;
                            }
                            obj.SetActive(true);
                            listObjCache.Add(obj);
                            GSingleton<StorageUnit>.instance.AddUnitControllerData(tableMinionCardData.unitSummonType, tableMinionUnitData.no, obj);
                        }
                    }
                }
            }

            // Only the first entry of the enemies list is preloaded. It must exist, or the indexer
            // throws.
            unitList = GSingleton<StorageBattle>.instance.GetEnemiesList()[0].inGameUserData.placementUnitList;
            for (int i = 0; i < unitList.Count; i++) {
                tableUnitData = QUADABEX.TableUnit.GetData(unitList[i].TableNo);
                // A positive enemyUnitLink swaps in another unit row. The resource name, the
                // registered number and the minion lookup then all come from the swapped row.
                int enemyUnitLink = tableUnitData.enemyUnitLink;
                if (enemyUnitLink > 0) {
                    tableUnitData = TableUnit.GetData(enemyUnitLink);
                }
                loadPath = "ingameunit/" + tableUnitData.resourceName;
                // 맥스입자 관련, 우리팀,적팀에 각각 하나씩 만들어보기
                for (int j = 0; j < 2; j++) {
                    GameObject obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableUnitData.resourceName, loadPath);
                    if (obj == null) { // 로그아웃 대비
                        return;
                    }
                    obj.SetActive(true);
                    listObjCache.Add(obj);
                    GSingleton<StorageUnit>.instance.AddUnitControllerData((UnitSummonType)unitList[i].SummonType, tableUnitData.no, obj);
                }               

                // 유닛의 부속 유닛(미니언) 을 등록해준다
                tableMinionCardData = TableCard.GetData(tableUnitData.minionNo);
                if (tableMinionCardData != null) {
                    for (int no = 0; no < tableMinionCardData.unitLinkList.Count; no++) {
                        tableMinionUnitData = TableUnit.GetData(tableMinionCardData.unitLinkList[no]);
                        loadPath = "ingameunit/" + tableMinionUnitData.resourceName;
                        for (int j = 0; j < 2; j++) {
                            GameObject obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableMinionUnitData.resourceName, loadPath);
                            if (obj == null) { // 로그아웃 대비
                                return;
                            }
                            obj.SetActive(true);
                            listObjCache.Add(obj);
                            GSingleton<StorageUnit>.instance.AddUnitControllerData(tableMinionCardData.unitSummonType, tableMinionUnitData.no, obj);
                        }
                    }
                }
            }

            // 우리팀 덱에 있는 카드들 을 등록해준다 
            cardList = GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.inGameDeckData.cardListInDeck;
            // Deck units register under the card's summon type, not a per-unit one.
            for (int i = 0; i < cardList.Count; i++) {
                tableCardData = QUADABEX.TableCard.GetData(cardList[i].tableNo);
                for (int j = 0; j < tableCardData.unitLinkList.Count; j++) {
                    tableUnitData = TableUnit.GetData(tableCardData.unitLinkList[j]);

                    loadPath = "ingameunit/" + tableUnitData.resourceName;
                    // 맥스입자 관련, 우리팀,적팀에 각각 하나씩 만들어보기
                    for (int k = 0; k < 2; k++) {
                        GameObject obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableUnitData.resourceName, loadPath);
                        if (obj == null) { // 로그아웃 대비
                            return;
                        }
                        obj.SetActive(true);
                        listObjCache.Add(obj);
                        GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardData.unitSummonType, tableUnitData.no, obj);
                    }

                    // 유닛의 부속 유닛(미니언) 을 등록해준다
                    tableMinionCardData = TableCard.GetData(tableUnitData.minionNo);
                    if (tableMinionCardData != null) {
                        for (int no = 0; no < tableMinionCardData.unitLinkList.Count; no++) {
                            tableMinionUnitData = TableUnit.GetData(tableMinionCardData.unitLinkList[no]);
                            loadPath = "ingameunit/" + tableMinionUnitData.resourceName;
                            for (int k = 0; k < 2; k++) {
                                GameObject obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableMinionUnitData.resourceName, loadPath);
                                if (obj == null) { // 로그아웃 대비
                                    return;
                                }
                                obj.SetActive(true);
                                listObjCache.Add(obj);
                                GSingleton<StorageUnit>.instance.AddUnitControllerData(tableMinionCardData.unitSummonType, tableMinionUnitData.no, obj);
                            }
                        }
                    }
                }

                // Cards without transformation data skip this part. Cards with it also preload
                // their sub-card's units and minions in the same way.
                if(cardList[i].transformationData == null) continue;

                tableCardData = QUADABEX.TableCard.GetData(cardList[i].transformationData.subTableNo);
                for (int j = 0; j < tableCardData.unitLinkList.Count; j++) {
                    tableUnitData = TableUnit.GetData(tableCardData.unitLinkList[j]);

                    loadPath = "ingameunit/" + tableUnitData.resourceName;
                    // 맥스입자 관련, 우리팀,적팀에 각각 하나씩 만들어보기
                    for (int k = 0; k < 2; k++) {
                        GameObject obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableUnitData.resourceName, loadPath);
                        if (obj == null) { // 로그아웃 대비
                            return;
                        }
                        obj.SetActive(true);
                        listObjCache.Add(obj);
                        GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardData.unitSummonType, tableUnitData.no, obj);
                    }

                    // 유닛의 부속 유닛(미니언) 을 등록해준다
                    tableMinionCardData = TableCard.GetData(tableUnitData.minionNo);
                    if (tableMinionCardData != null) {
                        for (int no = 0; no < tableMinionCardData.unitLinkList.Count; no++) {
                            tableMinionUnitData = TableUnit.GetData(tableMinionCardData.unitLinkList[no]);
                            loadPath = "ingameunit/" + tableMinionUnitData.resourceName;
                            for (int k = 0; k < 2; k++) {
                                GameObject obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableMinionUnitData.resourceName, loadPath);
                                if (obj == null) { // 로그아웃 대비
                                    return;
                                }
                                obj.SetActive(true);
                                listObjCache.Add(obj);
                                GSingleton<StorageUnit>.instance.AddUnitControllerData(tableMinionCardData.unitSummonType, tableMinionUnitData.no, obj);
                            }
                        }
                    }
                }
            }

            // 적팀 덱에 있는 카드들 을 등록해준다 
            cardList = GSingleton<StorageBattle>.instance.GetEnemiesList()[0].inGameUserData.inGameDeckData.cardListInDeck;
            // Same as the own deck, except that each main card unit is redirected through
            // enemyUnitLink first.
            for (int i = 0; i < cardList.Count; i++) {
                tableCardData = QUADABEX.TableCard.GetData(cardList[i].tableNo);
                for (int j = 0; j < tableCardData.unitLinkList.Count; j++) {
                    tableUnitData = TableUnit.GetData(tableCardData.unitLinkList[j]);

                    // 몬스터들은 유닛 결속 번호를 따로 들고있다
                    int enemyUnitLink = tableUnitData.enemyUnitLink;
                    if (enemyUnitLink > 0) {
                        tableUnitData = TableUnit.GetData(enemyUnitLink);
                    }

                    loadPath = "ingameunit/" + tableUnitData.resourceName;
                    // 맥스입자 관련, 우리팀,적팀에 각각 하나씩 만들어보기
                    for (int k = 0; k < 2; k++) {
                        GameObject obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableUnitData.resourceName, loadPath);
                        if (obj == null) { // 로그아웃 대비
                            return;
                        }
                        obj.SetActive(true);
                        listObjCache.Add(obj);
                        GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardData.unitSummonType, tableUnitData.no, obj);
                    }

                    // 유닛의 부속 유닛(미니언) 을 등록해준다
                    tableMinionCardData = TableCard.GetData(tableUnitData.minionNo);
                    if (tableMinionCardData != null) {
                        for (int no = 0; no < tableMinionCardData.unitLinkList.Count; no++) {
                            tableMinionUnitData = TableUnit.GetData(tableMinionCardData.unitLinkList[no]);
                            loadPath = "ingameunit/" + tableMinionUnitData.resourceName;
                            for (int k = 0; k < 2; k++) {
                                GameObject obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableMinionUnitData.resourceName, loadPath);
                                if (obj == null) { // 로그아웃 대비
                                    return;
                                }
                                obj.SetActive(true);
                                listObjCache.Add(obj);
                                GSingleton<StorageUnit>.instance.AddUnitControllerData(tableMinionCardData.unitSummonType, tableMinionUnitData.no, obj);
                            }
                        }
                    }
                }

                if(cardList[i].transformationData == null) continue;

                // Units of the transformation sub-card are taken as listed, without the
                // enemyUnitLink swap applied to the main card's units.
                tableCardData = QUADABEX.TableCard.GetData(cardList[i].transformationData.subTableNo);
                for (int j = 0; j < tableCardData.unitLinkList.Count; j++) {
                    tableUnitData = TableUnit.GetData(tableCardData.unitLinkList[j]);

                    loadPath = "ingameunit/" + tableUnitData.resourceName;
                    // 맥스입자 관련, 우리팀,적팀에 각각 하나씩 만들어보기
                    for (int k = 0; k < 2; k++) {
                        GameObject obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableUnitData.resourceName, loadPath);
                        if (obj == null) { // 로그아웃 대비
                            return;
                        }
                        obj.SetActive(true);
                        listObjCache.Add(obj);
                        GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardData.unitSummonType, tableUnitData.no, obj);
                    }

                    // 유닛의 부속 유닛(미니언) 을 등록해준다
                    tableMinionCardData = TableCard.GetData(tableUnitData.minionNo);
                    if (tableMinionCardData != null) {
                        for (int no = 0; no < tableMinionCardData.unitLinkList.Count; no++) {
                            tableMinionUnitData = TableUnit.GetData(tableMinionCardData.unitLinkList[no]);
                            loadPath = "ingameunit/" + tableMinionUnitData.resourceName;
                            for (int k = 0; k < 2; k++) {
                                GameObject obj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableMinionUnitData.resourceName, loadPath);
                                if (obj == null) { // 로그아웃 대비
                                    return;
                                }
                                obj.SetActive(true);
                                listObjCache.Add(obj);
                                GSingleton<StorageUnit>.instance.AddUnitControllerData(tableMinionCardData.unitSummonType, tableMinionUnitData.no, obj);
                            }
                        }
                    }
                }
            }

            // Everything activated above is deactivated together, so the pooled objects wait
            // inactive until a summon activates them.
            for (int i = 0; i < listObjCache.Count; i++) {
                listObjCache[i].SetActive(false);
            }

            Debug.Log("BattleFieldRootBase --- Unit Pre-load.");
        }



        /// <summary>
        /// Keys into the UI root's child dictionary, in the same way Parts keys into the map's.
        /// </summary>
        protected enum UIParts
        {
            InGameUIRoot = 1,
            ProgressRoot = 2,
        }

        /// <summary>
        /// Returns null when the UI root has no children. If children exist but none has the
        /// ProgressRoot key, the indexer throws.
        /// </summary>
        protected Transform GetProgressUI () {
            GameObject uiRoot = GameObject.Find(InGameUIRootName);

            Dictionary<int, GameObject> childListInUIRoot = TREE.GetChildList<GameObject>(uiRoot);            
            if (childListInUIRoot.Count <= 0) {
                return null;
            }

            return childListInUIRoot[(int)UIParts.ProgressRoot].transform;
        }

        /// <summary>
        /// Returns null when the UI root has no children or no InGameUIRoot child. The final lookup
        /// by (int)no throws when that view is missing.
        /// </summary>
        protected InGameUIBase GetInGameUI (UIInGameViewNo no) {
            GameObject uiRoot = GameObject.Find(InGameUIRootName);

            Dictionary<int, GameObject> childListInUIRoot = TREE.GetChildList<GameObject>(uiRoot);            
            if (childListInUIRoot.Count <= 0) {
                return null;
            }

            if (childListInUIRoot.ContainsKey((int)UIParts.InGameUIRoot) == false) {
                return null;
            }

            Dictionary<int, InGameUIBase> childListInInGameUIRoot = TREE.GetChildList<InGameUIBase>(childListInUIRoot[(int)UIParts.InGameUIRoot]);
            return childListInInGameUIRoot[(int)no];
        }
        #endregion
        #endregion

        #region public
        /// <summary>
        /// Does nothing until BattleController has a manager whose playState is PLAYING. The
        /// opening direction can therefore start only after SetBattleManager has run and play has
        /// begun.
        /// </summary>
        void Update()
        {
            if (MonoSingleton<BattleController>.instance.battleManager == null) return;

            if (MonoSingleton<BattleController>.instance.battleManager.playState != PlayState.PLAYING) {
                return;
            }

            // This branch runs once. It starts the optional camera direction on Camera.main and
            // tweens the map camera back to its stored pose over 1.0 s with the field animator
            // off. It then schedules PlayMapDirection and starts the progress UI fade.
            if (!_isStartDirecting) {
                if(Camera.main.GetComponent<LookAtTargetWithDirenting>() != null){
                    // 처음에 카메라 다이렉팅 시작
                    Camera.main.GetComponent<LookAtTargetWithDirenting>().StartCameraDirecting();
                }
                // 시작 다이렉팅 끝난 후, 초기 카메라 위치로 위치시킨다.
                iTween.MoveTo(_mapCamera.gameObject, iTween.Hash("position", _originCamPos, "islocal", true, "time", 1.0f));
                iTween.RotateTo(_mapCamera.gameObject, iTween.Hash("rotation", _originCamRot, "islocal", true, "time", 1.0f));
                _fieldStartAnimation.enabled = false;

                // Fires 1.1 s later, just after the 1.0 s tween ends. Invoke finds the method by
                // its string name, so renaming PlayMapDirection stops this call without a compile
                // error.
                Invoke("PlayMapDirection", 1.1f);

                _isStartDirecting = true;

                // Started by name as well, so the coroutine's name must stay
                // ActiveProgressUIPanel.
                StartCoroutine("ActiveProgressUIPanel");
            }

            // The opening direction above does not depend on this flag; only the subclass's
            // per-frame update does.
            if (!_isInitialize) {
                return;
            }

            UpdateBattleField();
        }

        /// <summary>
        /// Waits 3 s, then sets the panel alpha to the accumulated frame time each frame until it
        /// reaches 1. The last value written is the first sum at or above 1; for example, 0.98 +
        /// 0.033 writes 1.013.
        /// </summary>
        IEnumerator ActiveProgressUIPanel () {
            yield return YieldUtil.GetWaitForSeconds(3.0f);
            float timer = 0.0f;
            while (timer < 1.0f) {
                timer += Time.deltaTime;
                _progressUIRootPanel.alpha = timer;

                yield return null;
            }

        }


        /// <summary>
        /// Turns the field animator back on and plays the "Play" state on both the field and land
        /// animators.
        /// </summary>
        protected virtual void PlayMapDirection() {
            _fieldStartAnimation.enabled = true;
            _fieldStartAnimation.Play("Play");
            _landStartAnimation.Play("Play");
        }


        /// <summary>
        /// Plays the field start animation 2.5 times faster. Nothing in this class sets the speed
        /// back.
        /// </summary>
        protected void MapStartDirectionSkip () {
            _fieldStartAnimation.speed = 2.5f;
        }


        /// <summary>
        /// Only units spawned by Summon that are not spells get the effect. lineNo's tile list must
        /// already have been built by DrawTile.
        /// </summary>
        protected void RenderSummonEffectObj(bool isAlly, UnitSpawnType spawnType, UnitSummonType summonType, QUADABEX.LineType lineNo, int tileNo)
        {
            if (spawnType != UnitSpawnType.Summon)
                return;

            if (summonType == UnitSummonType.Spell)
                return;

            if (isAlly == false)
            {
                // Enemy tile numbers are mirrored onto the ally-indexed list. With 10 tiles, enemy
                // tile 2 becomes 10 - 2 - 1 = 7.
                tileNo = GSingleton<StageManager>.instance.GetTileCount(lineNo) - tileNo - 1;
            }

            GameObject summonFxObj = GSingleton<ObjectPoolingManager>.instance.GetIngameEffectObject("FX_Common_Card_Summon", "Directing/FX_Common_Card_Summon");
            if (summonFxObj != null)
            {
                summonFxObj.transform.parent = _tileListInLine[lineNo][tileNo].transform;
                summonFxObj.transform.localPosition = Vector3.zero;
                if (summonType == UnitSummonType.Building)
                {
                    float halfTileSize = GSingleton<StageManager>.instance.tileSize * 0.5f;
                    // Buildings get the effect moved half a tile toward their own side (negative x
                    // for allies) and to minus _buildingPosOffset in z, matching where
                    // RenderSummonObj places them.
                    summonFxObj.transform.localPosition = new Vector3(isAlly ? -halfTileSize : halfTileSize, 0, -_buildingPosOffset);
                }

                summonFxObj.SetActive(true);
            }
        }

        /// <summary>
        /// Takes a pooled object for the resource, parents it to the unit's current line and copies
        /// that line's layer onto it and its children. It then sets its z and initializes either
        /// its spell controller or its object controller. A null pooled object returns without
        /// doing anything.
        /// </summary>
        protected void RenderSummonObj(InGameSummonDataBase unitData, string unitResourceName, Vector3 vcOffsetPos, bool isRandPosZ) {
            string loadPath = "ingameunit/" + unitResourceName;
            GameObject unit = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(unitResourceName, loadPath);
            if (unit == null) { // 로그아웃 대비
                return;
            }

            unit.SetActive(true);
            unit.transform.parent = _lineParentList[(int)unitData.curLine];
            unit.transform.localPosition = Vector3.zero;
            unit.transform.localScale = Vector3.one;

            NGUITools.SetChildLayer(unit.transform, _lineParentList[(int)unitData.curLine].gameObject.layer);
            unit.layer = _lineParentList[(int)unitData.curLine].gameObject.layer;

            // Only the z offset is used. With isRandPosZ, units spread by objSeqNo: for
            // non-negative values, Flying goes from -18 to -7, Ground from -6 to 18, and others
            // from -18 to 18. For example, a Ground unit with objSeqNo 30 gets -6 + 5 = -1.
            // Buildings sit at minus _buildingPosOffset. Everything else uses vcOffsetPos.z, and
            // its x and y are ignored.
            float posZ = 0.0f;
            if (unitData.summonType == UnitSummonType.Unit && isRandPosZ) {
                switch (unitData.tableUnitData.flyingType) {
                    case FlyingType.Flying:
                        posZ = -18.0f + (float)(unitData.objSeqNo % 12);
                        break;
                    case FlyingType.Ground:
                        posZ = -6.0f + (float)(unitData.objSeqNo % 25);
                        break;
                    default:
                        posZ = -18.0f + (float)(unitData.objSeqNo % 37);
                        break;
                }
                unit.transform.localPosition = Vector3.forward * posZ;
            }
            else if (unitData.summonType == UnitSummonType.Building) {
                unit.transform.localPosition = Vector3.forward * -_buildingPosOffset;
            }
            else {
                unit.transform.localPosition = Vector3.forward * vcOffsetPos.z;
            }

            // Spell objects must have a FennodexRangeSpellController. They face Right for the ally
            // side and Left otherwise, and get no HP bar.
            if(unitData.summonType == UnitSummonType.Spell){
                var controller = unit.GetComponent<FennodexRangeSpellController>();
                controller.Init(unitData);
                controller.SetDirection((unitData.isAlly == true) ? UnitDirection.Right : UnitDirection.Left);
            }
            else{
                var controller = unit.GetComponent<FennodexObjControllerBase>();
                controller.Init(unitData);
                controller.SetUIRoot(_progressUIRoot);

                // ProgressBar
                var summonedType = controller.objData.summonType;
                bool isExistShield = true;

                // The HP bar is created only when the controller has none yet, so a pooled object
                // reused later keeps its bar. The prefab depends on the summon type, with
                // HPProgress for all types other than Guardian and Camp.
                if(controller.progressBar == null){
                    string loadProgressPath;
                    GameObject hpProgress = null;
                    switch(summonedType){
                        case UnitSummonType.Guardian:   loadProgressPath = "InGameUI/HPProgressGuardian";   break;
                        case UnitSummonType.Camp:       loadProgressPath = "InGameUI/HPProgressCamp";       break;
                        default:                        loadProgressPath = "InGameUI/HPProgress";           break;
                    }

                    hpProgress = ResourceLoader.CreatePrefab(loadProgressPath, _progressUIRoot);
                    hpProgress.GetComponent<UIFollowTarget>().target = controller.GetHpProgressUiTrans();
                    InGameUIProgressBase hpController = hpProgress.GetComponent<InGameUIProgressBase>();
                    controller.SetProgressBar(hpController);
                }   

                // Camp bars are initialized without a shield.
                if(summonedType == UnitSummonType.Camp)
                    isExistShield = false;

                 // The attack-possible mark is also created once per controller, then hidden on
                 // every summon.
                 if(controller.attackPossibleMark == null){
                     GameObject attackMarkObj = ResourceLoader.CreatePrefab("InGameUI/AttackPossibleMark", _progressUIRoot);
                     attackMarkObj.GetComponent<UIFollowTarget>().target = controller.GetAttackPossibleMarkTrans();
                     controller.SetAttackPossibleMark(attackMarkObj);
                }
                 controller.SetActiveAttackPossibleMark(false);

                // Resets the bar on every summon from the controller's current HP and shield and
                // from the stat table maxima.
                controller.progressBar.InitializeProgressBar(unitData.summonType, unitData.teamDirection,
                                                             controller.objData.curShieldHP, unitData.tableUnitStatData.shieldHP,
                                                             controller.objData.curHP, unitData.tableUnitStatData.baseHp,
                                                             unitData.tableUnitStatData.unitLv, isExistShield);

                controller.SetDirection(unitData.curDirection);

                controller.UpdateController();
            }
        }


        /// <summary>
        /// 라인의 유닛 타일과 건물 타일을 생성하거나 재배치한다.
        /// </summary>
        protected void DrawTile(QUADABEX.LineType line, List<Protocol.TeamDirection> scoreTileList, List<Protocol.TeamDirection> fixedTileList) {
            // The number of tiles drawn comes from scoreTileList.Count, and fixedTileList must be
            // at least that long. Existing tiles are reused by index, missing ones are created,
            // and tiles beyond the count are left as they are. Prefabs alternate between _0 and _1
            // by tile parity. Tile i sits at x = tileSize × i, so a tile size of 10 puts tile 3 at
            // 30.
            QUADABEX.TableStageData stageData = GSingleton<StageManager>.instance.curStageData;
            int tileCount = stageData.tileCountList[(int)(line-1)];

            InGameTile inGameTile = null;

            // Only unit-line tiles get this collider size: tileSize by 0.7 × tileSize by 200.
            Vector3 tileSize = new Vector3(GSingleton<StageManager>.instance.tileSize, GSingleton<StageManager>.instance.tileSize * 0.7f, 200.0f);
            string[] tileFileNameList = new string[2] { Util.StringFormat("InGameTile/", stageData.mapLineResourceName, "_upper_0"), Util.StringFormat("InGameTile/", stageData.mapLineResourceName, "_upper_1") };

            List<InGameTile> tileList = null; 
            if(!_tileListInLine.ContainsKey(line)) {
                tileList = new List<InGameTile>();
                _tileListInLine.Add(line, tileList);
            }
            else tileList = _tileListInLine[line];

            for (int i = 0; i < scoreTileList.Count; i++) {
                if (i >= tileList.Count) {
                    inGameTile = ResourceLoader.CreatePrefab(tileFileNameList[i % 2], _lineParentList[(int)line]).GetComponent<InGameTile>();
                    tileList.Add(inGameTile);
                }
                else {
                    inGameTile = tileList[i];
                }

                inGameTile.SetTileInfo(InGameTile.TileType.UnitLine, line, i);
                inGameTile.GetComponent<BoxCollider>().size = tileSize;

                Vector3 originPos = inGameTile.transform.localPosition;
                float initX = GSingleton<StageManager>.instance.tileSize * i;
                inGameTile.transform.localPosition = new Vector3(initX, originPos.y, originPos.z);

                bool isFixed = false;
                // A tile counts as fixed when fixedTileList holds any team other than None for it.
                if (fixedTileList[i] != Protocol.TeamDirection.None) {
                    isFixed = true;
                }

                inGameTile.SetTileChangedResult(scoreTileList[i], isFixed);
            }

            // Building-line tiles use the "_lower" prefab pair instead of "_upper".
            tileFileNameList[0] = Util.StringFormat("InGameTile/", stageData.mapLineResourceName, "_lower_0");
            tileFileNameList[1] = Util.StringFormat("InGameTile/", stageData.mapLineResourceName, "_lower_1");


            // Building tiles are laid out only for lines that have a building parent. They follow
            // the same count and x spacing but get no result or collider size.
            if(_buildingLineParentList.ContainsKey((int)line))
            {
                if(!_buildingTileListInLine.ContainsKey(line)) {
                    tileList = new List<InGameTile>();
                    _buildingTileListInLine.Add(line, tileList);
                }
                else tileList = _buildingTileListInLine[line];

                    for (int i = 0; i < scoreTileList.Count; i++)
                    {
                        if (i >= tileList.Count)
                        {
                            inGameTile = ResourceLoader.CreatePrefab(tileFileNameList[i % 2], _buildingLineParentList[(int)line]).GetComponent<InGameTile>();
                            tileList.Add(inGameTile);
                        }
                        else
                        {
                            inGameTile = tileList[i];
                        }

                        inGameTile.SetTileInfo(InGameTile.TileType.BuildingLine, line, i);

                        Vector3 originPos = inGameTile.transform.localPosition;
                        float initX = GSingleton<StageManager>.instance.tileSize * i;
                        inGameTile.transform.localPosition = new Vector3(initX, originPos.y, originPos.z);
                    }
            }
        }

        /// <summary>
        /// The line must have been drawn by DrawTile, and tileNo must index into its list.
        /// </summary>
        protected void StartChangeTile(QUADABEX.LineType line, int tileNo, Protocol.TeamDirection direction) {
            List<InGameTile> tileList = _tileListInLine[line];
            tileList[tileNo].StartChangeTileDireting();
        }

        /// <summary>
        /// Shows the new owner with isFixed passed as false, unlike DrawTile, which derives it from
        /// fixedTileList.
        /// </summary>
        protected void SetChangedTile(QUADABEX.LineType line, int tileNo, Protocol.TeamDirection direction) {
            List<InGameTile> tileList = _tileListInLine[line];
            tileList[tileNo].SetTileChangedResult(direction, false);
        }

        #endregion

    }


}
