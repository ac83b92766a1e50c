/*
 * Pop-up panel that shows a unit's stats near a click point. Initialize caches the name label, the
 * stat grid and the stat items in ascending key order, wires a blocker button that hides the
 * panel, and deactivates the panel. DisplayInfo looks up the stat table rows for the current level
 * and, when an upgrade is allowed, the next one. It fills one stat item per info entry, hides the
 * rest, sizes and moves the panel so it stays on screen, and then plays the opening animation.
 * Closing fades and shrinks the panel and deactivates it when the scale tween ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FENNODEX {
  public class MinionStatInfo : MonoBehaviour {
    enum Parts {
      kNameLabel                           = 1,
      kStatsParent                         = 2,
      kBlocker                             = 10,
    }

    /// <summary>
    /// Item i shows entry i of the info control's unitInfoList.
    /// </summary>
    List<CardInfoSingleStatItem>   _cardInfoSingleStatItemList     = new List<CardInfoSingleStatItem>();

    UILabel     _nameLabel                                         = null;
    UIGrid      _cardInfoSingleStatGrid                            = null;
    bool        _isInitalize                                       = false;

    UIRoot      _uiRoot                                            = null;

    /// <summary>
    /// Finds the UIRoot in the scene on the first call and keeps it; if none is found it logs and
    /// returns null.
    /// </summary>
    UIRoot GetUIRoot() {
      if(_uiRoot == null) {
        UIRoot uiRoot                                                     = GameObject.FindObjectOfType<UIRoot>();
        if(uiRoot == null) {
          QUADABEX.Debug.LogError("[ToastMessage] GetUIRootTransform, Can't find 'UIRoot'");
          return null;
        }
        _uiRoot = uiRoot;
      }
      return _uiRoot;
    }

    //===================================================================================================================
    #region Public
    public void Initialize() {
      if(_isInitalize) return;

      var parts                                                           = TREE.GetChildList<GameObject>(gameObject);
      _nameLabel                                                          = parts[(int)Parts.kNameLabel].GetComponent<UILabel>();
      _cardInfoSingleStatGrid                                             = parts[(int)Parts.kStatsParent].GetComponent<UIGrid>();

      // The SortedDictionary orders the children by their int keys, so children with keys 3, 1 and
      // 2 are stored as 1, 2 and 3.
      var sortedItemCardInfoSingleStatList                                = new SortedDictionary<int, GameObject>(TREE.GetChildList<GameObject>(_cardInfoSingleStatGrid.gameObject));
      var enumerator                                                      = sortedItemCardInfoSingleStatList.GetEnumerator();

      GameObject                      cardInfoSingleStatGameObject        = null;
      CardInfoSingleStatItem          cardInfoSingleStat                  = null;
      while(enumerator.MoveNext()) {
        cardInfoSingleStatGameObject                                      = enumerator.Current.Value as GameObject;
        cardInfoSingleStat                                                = cardInfoSingleStatGameObject.GetComponent<CardInfoSingleStatItem>();
        _cardInfoSingleStatItemList.Add(cardInfoSingleStat);
      }

      // The blocker button closes the panel.
      var blocker                                                         = parts[(int)Parts.kBlocker].GetComponent<UIButton>();
      EventDelegate.Add(blocker.onClick, BlockerButtonClick);

      // The panel starts hidden until DisplayInfo shows it.
      gameObject.SetActive(false);
      _isInitalize                                                        = true;
    }

    /// <summary>
    /// 스탯 정보의 Height 사이즈 반환
    /// </summary>
    /// <param name="grid"> 체크할 그리드 component </param>
    /// <param name="dataCount"> 필드에 활성화 되어있는 스탯 정보의 개수 </param>
    /// <returns></returns>
    float GetStatInfoHeight(UIGrid grid, int dataCount) {
      // Row count is rounded up: 5 stats with maxPerLine 2 give (5-1)/2+1 = 3 rows, so the height
      // is 3 × cellHeight × scale.y. A maxPerLine of 0 would make the integer division throw.
      if(dataCount == 0) return 0;
      int shortTimesCount = (dataCount - 1) / grid.maxPerLine;
      shortTimesCount++;
      return shortTimesCount * grid.cellHeight * grid.transform.localScale.y;
    }

    public void DisplayInfo(int unitLevel, int unitNextLevel, 
      QUADABEX.TableUnitData unitTableData, int unitInfoTableNo, bool isPossibleUpgrade, Vector3 clickWorldPosition) {

      if(unitTableData == null) {
        QUADABEX.Debug.LogError("[MinionStatInfo] DisplayInfo, unitTableData is null");
        return;
      }
      _nameLabel.text                                                      = unitTableData.unitName;

      QUADABEX.TableCardInfoControlData unitInfoControlTableData                 = QUADABEX.TableCardInfoControl.GetData(unitInfoTableNo);
      if(unitInfoControlTableData == null) {
        QUADABEX.Debug.LogError("[MinionStatInfo] DisplayInfo, unitInfoControlTableData is null");
        return;
      }

      //step이 배열 참조를 위해 level 하나 낮은 걸로
      int step                                                             = unitLevel - 1;
      // Levels start at 1 and indexes at 0, so level 3 reads index 2.
      int nextStep                                                         = unitNextLevel - 1;

      // An allowed upgrade stays true only when the next index is higher, so level 5 with next
      // level 5 gives false.
      if(isPossibleUpgrade) {
        isPossibleUpgrade                                                  = step < nextStep;
      }

      var unitStatControlTableData                                         = QUADABEX.TableUnitStatControl.GetData(unitInfoControlTableData.baseStat);
      // statTableLinkList is indexed by step, so unitLevel must be between 1 and the list length.
      var unitStatTableData                                                = QUADABEX.TableUnitStat.GetData(unitStatControlTableData.statTableLinkList[step]);
      QUADABEX.TableUnitStatData unitNextStatTableData                           = null;
      if(unitStatTableData == null) {
        QUADABEX.Debug.LogError("[MinionStatInfo] DisplayInfo, unitStatTableData is null");
        return;
      }

      // When no upgrade is possible, unitNextStatTableData stays null and the items receive null.
      if(isPossibleUpgrade) {
        unitNextStatTableData                                              = QUADABEX.TableUnitStat.GetData(unitStatControlTableData.statTableLinkList[nextStep]);
      }

      CardInfoSingleStatItem item                                          = null;
      // There must be at least as many stat items as unitInfoList entries.
      for(int i = 0; i < unitInfoControlTableData.unitInfoList.Count; ++i) {
        _cardInfoSingleStatItemList[i].gameObject.SetActive(true);
        item                                                               = _cardInfoSingleStatItemList[i];
        item.SetData(step, null, unitTableData, unitStatTableData, unitNextStatTableData, unitInfoControlTableData, i);
      }

      // Leftover items from an earlier, longer unit are hidden.
      for(int i = unitInfoControlTableData.unitInfoList.Count; i < _cardInfoSingleStatItemList.Count; ++i) {
        _cardInfoSingleStatItemList[i].gameObject.SetActive(false);
      }

      _cardInfoSingleStatGrid.Reposition();


      // Counts the visible items, which sets the height used for layout.
      int activeStatCount = 0;
      for(int i = 0; i < _cardInfoSingleStatItemList.Count; ++i) {
        if(_cardInfoSingleStatItemList[i].gameObject.activeSelf) {
          ++activeStatCount;
        }
      }

      //스탯 정보의 가로 사이즈(나이 / 등급)
      float statInfoWith                                                   = _cardInfoSingleStatGrid.cellWidth * _cardInfoSingleStatGrid.maxPerLine * _cardInfoSingleStatGrid.transform.localScale.x;
      //스탯 정보의 세로 사이즈(스탯)
      float statInfoHeight                                                 = GetStatInfoHeight(_cardInfoSingleStatGrid, activeStatCount);

      //체력바와 유닛 명 간의 아래 간격 보정
      Vector3 position                                                   = _nameLabel.transform.localPosition;
      // Putting the name label at the stats' height places it just above the stat rows.
      position.y                                                           = statInfoHeight;
      _nameLabel.transform.localPosition                                   = position;

      // viewportpoint 조작 시, anchor 가 달라져, 상대 크기를 이동시키는 문제가 있어, 우선은 world poosition 을 직접 조작하는 것으로 대응
      transform.position                                                   = clickWorldPosition;

      //가로세로의 display 비율 반환
      int maxWidth                                                         = Mathf.Max(Screen.width, GetUIRoot().manualWidth);
      // The width takes the larger of the screen width and the root's manual width, while the
      // height comes from the root's active height.
      int maxHeight                                                        = GetUIRoot().activeHeight;
      QUADABEX.Debug.Log("[MinionStatInfo] DisplayInfo, Screen max size. " + maxWidth + "," + maxHeight);


      // Adding half the width and height moves the origin from the centre to the bottom-left
      // corner before the overflow checks.
      Vector3 point = transform.localPosition;
      point.x += maxWidth * 0.5f;
      point.y += maxHeight * 0.5f;

      // For example, maxWidth 1280, x 1200 and width 200 give maxX 1420, so x is moved left by 140
      // to 1060.
      float maxX                                                           = point.x + statInfoWith + 20;//오른쪽 여백, 스탯 정보 width + 20
      if(maxX > maxWidth) point.x -= maxX - maxWidth;

      float maxY                                                           = point.y + statInfoHeight + 70;//위쪽 여백, 스탯 정보 height + 70  (50 : lableHight, 20 :margin)
      // The 70 is the margin above the stats; if maxY goes past the height, y is moved down by the
      // overflow.
      if(maxY > maxHeight) point.y -= maxY - maxHeight;

      // Dividing by the size gives viewport coordinates, clamped to the range 0 to 1.
      point.x = Mathf.Clamp01((point.x) / maxWidth);
      point.y = Mathf.Clamp01((point.y) / maxHeight);

      // The viewport point is turned back into a world position with the current NGUI camera.
      transform.position = UICamera.currentCamera.ViewportToWorldPoint(point);


      SetActiveWithDirection(true);
    }

    /// <summary>
    /// Opening fades from 0 to 1 and scales from 0.5 to 1 over 0.25 s. Closing fades to 0 over 0.3
    /// s and scales to 0.3 over 0.75 s, and then iTween calls "SetActive" with false by name, so
    /// renaming SetActive would stop the panel from being deactivated.
    /// </summary>
    void SetActiveWithDirection(bool isActive) {
      if(isActive) {
        SetActive(true);
        // from is set after Begin so that the fade always starts at fully transparent.
        TweenAlpha t = TweenAlpha.Begin(gameObject, 0.25f, 1, 0);
        t.from = 0;

        // The scale is reset so that every opening starts from half size.
        transform.localScale = Vector3.one * 0.5f;

        iTween.ScaleTo(gameObject,
          iTween.Hash("scale", Vector3.one,
            "islocal", true,
            "time", .25f,
            "easetype", iTween.EaseType.easeOutBack));
      }
      else {
        TweenAlpha t = TweenAlpha.Begin(gameObject, 0.3f, 0, 0);
        t.from = 1;

        iTween.ScaleTo(gameObject,
          iTween.Hash(
            "scale", Vector3.one * 0.3f,
            "islocal", true,
            "time", .75f,
            "easetype", iTween.EaseType.easeOutBack,
            "oncomplete", "SetActive",
            "oncompleteparams", false));
      }
    }

    void SetActive(bool isActive) {
      gameObject.SetActive( isActive );
    }

    /// <summary>
    /// A click on the blocker starts the closing animation; the panel is deactivated only when the
    /// tween completes.
    /// </summary>
    void BlockerButtonClick() {
      SetActiveWithDirection(false);
    }
    #endregion
  }
}
