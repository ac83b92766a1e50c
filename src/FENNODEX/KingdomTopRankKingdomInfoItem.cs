/*
 * Shows one kingdom's row in a top-ranking list. SetData first runs Initialize, which wires the
 * row's button to ItemClick and caches the labels, the rank sprite and the mark item from child
 * objects looked up by the Parts numbers. It then either hides the row when the data is null or
 * fills every label from the KingdomRankingData. A click passes that kingdom's number to the
 * callback from SetItemClickAction, so the callback always sees the data from the latest SetData.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace FENNODEX {
  public class KingdomTopRankKingdomInfoItem : MonoBehaviour {
    //카운트 마커의 경우 하드 코딩
    static readonly Dictionary<int, string> TOP_RANK_COUNT_MARK_IMAGE_NAME = new Dictionary<int, string>() {
      {1, "gold_medal_icon"},
      {2, "silver_icon"},
      {3, "copper_icon"}
    };

    /// <summary>
    /// These values are the keys used to index the child dictionary in Initialize; a value with no
    /// matching child makes that lookup fail.
    /// </summary>
    enum Parts {
      kRankLabel                             = 1,
      kRankMarkSprite                        = 2,
      kKingdomMarkParent                     = 3,
      kKingdomLevelLabel                     = 4,
      kKingdomNameLabel                      = 5,
      kKingNameLabel                         = 6,
      kKingdomLocationLabel                  = 7,
      kKingdomMemberCountLabel               = 8,
      kScoreLabel                            = 9,
    }



    UILabel    _rankLabel                                                       = null;
    UISprite   _rankMarkSprite                                                  = null;
    KingdomMarkItem _kingdomMarkItem                                            = null;
    UILabel    _kingdomLevelLabel                                               = null;
    UILabel    _kingdomNameLabel                                                = null;
    UILabel    _kingNameLabel                                                   = null;
    UILabel    _kingdomLocationLabel                                            = null;
    UILabel    _kingdomMemberCountLabel                                         = null;
    UILabel    _scoreLabel                                                      = null;

    /// <summary>
    /// Guards Initialize so the button wiring and lookups run only once per object.
    /// </summary>
    bool                      _isInitialize                                     = false;
    KingdomRankingData        _kingdomRankingData                               = null;
    Action<ulong>             _itemClickAction                                  = null;



    /// <summary>
    /// Public so callers can prepare the row early; SetData calls it anyway, and after the first
    /// call it returns at once.
    /// </summary>
    public void Initialize() {
      if(_isInitialize) return;
      
      var button  = GetComponent<UIButton>();
      EventDelegate.Add(button.onClick, ItemClick);

      var parts                        = TREE.GetChildList<GameObject>(gameObject);
      _rankLabel                       = parts[(int)Parts.kRankLabel].GetComponent<UILabel>();
      _rankMarkSprite                  = parts[(int)Parts.kRankMarkSprite].GetComponent<UISprite>();
      // The mark item is searched for under the parent part and its children, not only on the part
      // itself.
      _kingdomMarkItem                 = parts[(int)Parts.kKingdomMarkParent].GetComponentInChildren<KingdomMarkItem>();
      _kingdomLevelLabel               = parts[(int)Parts.kKingdomLevelLabel].GetComponent<UILabel>();
      _kingdomNameLabel                = parts[(int)Parts.kKingdomNameLabel].GetComponent<UILabel>();
      _kingNameLabel                   = parts[(int)Parts.kKingNameLabel].GetComponent<UILabel>();
      _kingdomLocationLabel            = parts[(int)Parts.kKingdomLocationLabel].GetComponent<UILabel>();
      _kingdomMemberCountLabel         = parts[(int)Parts.kKingdomMemberCountLabel].GetComponent<UILabel>();
      _scoreLabel                      = parts[(int)Parts.kScoreLabel].GetComponent<UILabel>();

      _isInitialize = true;
    }

    /// <summary>
    /// SetData can be called again on the same row to show another kingdom.
    /// </summary>
    public void SetData(KingdomRankingData kingdomRankingData) {
      Initialize();

      _kingdomRankingData = kingdomRankingData;
      // The row is hidden before the null check returns, so a reused row given null shows no stale
      // text, and ItemClick then does nothing because the stored data is null.
      gameObject.SetActive(_kingdomRankingData != null);

      if(_kingdomRankingData == null) {
        QUADABEX.Debug.Log("[KingdomTopRankKingdomInfoItem] SetData, _kingdomRankingData is null");
        return;
      }

      SetUI();
    }

    /// <summary>
    /// SetUI relies on SetData having run Initialize and rejected null data.
    /// </summary>
    void SetUI() {
      //순위
      int rank = _kingdomRankingData.rank;
      // For example, rank 2 shows the "silver_icon" sprite, while rank 4 or rank 0 hides the
      // sprite; the number label below is set in both cases.
      if(TOP_RANK_COUNT_MARK_IMAGE_NAME.ContainsKey(rank)) {
        _rankMarkSprite.spriteName = TOP_RANK_COUNT_MARK_IMAGE_NAME[rank];
        _rankMarkSprite.gameObject.SetActive(true);
      }
      else {
        _rankMarkSprite.gameObject.SetActive(false);
      }
      _rankLabel.text                                                   = rank.ToString();


      //이장 리본
      _kingdomMarkItem.SetData(_kingdomRankingData.kingdomMarkTableNoDictionary);

      //부족 레벨
      _kingdomLevelLabel.text                                           = string.Format(QUADABEX.TableUIString.GetUIString(432), _kingdomRankingData.kingdomLevel);

      //부족 이름
      _kingdomNameLabel.text                                            = _kingdomRankingData.kingdomName;

      //족장 이름
      _kingNameLabel.text                                               = _kingdomRankingData.kingNickName;

      //출몰 위치
      _kingdomLocationLabel.text                                        = _kingdomRankingData.kingdomLocation;

      //부족 인원
      _kingdomMemberCountLabel.text                                     = _kingdomRankingData.kingdomMemberCount + "/" + _kingdomRankingData.kingdomMaxMemberCount;

      //트로피
      _scoreLabel.text                                                  = _kingdomRankingData.score.ToString();
    }

    /// <summary>
    /// A later call replaces the earlier callback, and passing null turns clicks off.
    /// </summary>
    public void SetItemClickAction(Action<ulong> action) {
      _itemClickAction                         = action;
    }

    void ItemClick() {
      // The callback fires only when both it and the data are set, and it gets the kingdom number
      // as a ulong.
      if(_itemClickAction != null && _kingdomRankingData != null) _itemClickAction(_kingdomRankingData.kingdomNo);
    }
  }
}
