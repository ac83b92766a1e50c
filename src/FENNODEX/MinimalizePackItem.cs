/*
 * Small display of one shop pack. Initialize takes the required PackUIComponent and a text label.
 * SetData hides the object for shop numbers that are not positive; otherwise it stores the number,
 * tier and text and refreshes the image path from the shop table together with the label. The
 * getters return the last values that SetData stored.
 */
using UnityEngine;

namespace FENNODEX {
  /// <summary>
  /// RequireComponent makes Unity add a PackUIComponent to this object, so GetComponent in
  /// Initialize finds one.
  /// </summary>
  [RequireComponent(typeof(PackUIComponent))]
  public class MinimalizePackItem : MonoBehaviour {
    const string BOOSTER_PACK_HEAD_IMAGE_POSTFIX                   = "_head";

    enum Parts {
      kStringLabel                         = 3,
    }

    PackUIComponent _packUiComponent                               = null;
    UILabel         _stringLabel                                   = null;

    int             _shopItemTableNo                               = 0;
    /// <summary>
    /// Zero cast to the enum type.
    /// </summary>
    QUADABEX.LadderTier   _ladderTier                                    = 0;

    string          _stringValue                                   = string.Empty;

    bool            _isInitialize                                  = false;

    //===================================================================================================================
    #region Setter/ Getter
    public int shopItemTableNo {
      get {
        return _shopItemTableNo;
      }
    }
    public QUADABEX.LadderTier ladderTier {
      get {
        return _ladderTier;
      }
    }
    #endregion

    //===================================================================================================================
    #region Public
    public void Initialize() {
      var parts                                           = TREE.GetChildList<GameObject>(gameObject);

      _packUiComponent                                    = GetComponent<PackUIComponent>();
      // The pack component is initialised here, before any image path is given to it.
      _packUiComponent.Initialize();
      _stringLabel                                        = parts[(int)Parts.kStringLabel].GetComponent<UILabel>();

      _isInitialize                                       = true;
    }

    public void SetData(int shopItemNo, QUADABEX.LadderTier tier, string stringValue) {
      if(!_isInitialize) Initialize();
      // For example, a shop number of 0 hides the object and returns, leaving the earlier number,
      // tier and text stored.
      gameObject.SetActive(shopItemNo > 0);
      if(shopItemNo <= 0) return;

      _ladderTier                                         = tier;
      _shopItemTableNo                                    = shopItemNo;
      _stringValue                                        = stringValue;

      RefreshBoosterPackUI();
    }
    #endregion

    //===================================================================================================================
    #region Private
    void RefreshBoosterPackUI() {
      // Repeats the check so the table lookup never runs for a shop number that is not positive.
      if(_shopItemTableNo <= 0) return;

      var shopItemData                                    = QUADABEX.TableShopItem.GetData(_shopItemTableNo);

      //UI 출력
      string bundleImagePath                              = shopItemData.imageRoute + shopItemData.imageName;
      // The second argument is false when the lowercased path contains "huge", so "Packs/HugeBox"
      // gives false and "Packs/Small" gives true.
      _packUiComponent.SetPackImagePath(bundleImagePath,
        bundleImagePath.ToLower().Contains("huge") == false);

      _stringLabel.text                                   = _stringValue;
    }
    #endregion
  }
}
