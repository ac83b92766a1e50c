/*
 * Tooltip for a league reward pack that reuses the booster pack tooltip. SetData lets the base
 * fill its own state, makes sure Initialize has run, and then sets the pack name and tier labels.
 * Initialize casts the base's contain info to LeagueRewardContainInfo, and SetData passes it the
 * content number linked to the chosen tier.
 */
using UnityEngine;

namespace FENNODEX {
  public class LeagueRewardDetailInfoTooltip : BoosterPackDetailInfoTooltip {
    LeagueRewardContainInfo _leagueRewardContainInfo                       = null;

    //===================================================================================================================
    #region Setter/ Getter
    #endregion

    //===================================================================================================================
    #region Base
    protected override bool Initialize() {
      // The cast below runs only when the base Initialize returns true.
      if(!base.Initialize()) return false;

      // The as cast gives null instead of throwing when _containInfo is of another type.
      _leagueRewardContainInfo                                    = _containInfo as LeagueRewardContainInfo;

      return true;
    }
    #endregion

    //===================================================================================================================
    #region Public
    public override void SetData(int shopItemTableNo, QUADABEX.LadderTier tier) {
      base.SetData(shopItemTableNo, tier);
      // Covers the case where base.SetData returned without setting _isInitialize.
      if(!_isInitialize) Initialize();

      _packName.text                                              = QUADABEX.TableShopItem.GetName(shopItemTableNo);
      _tier.text                                                  = FENNODEXUtil.GetTierName(tier);

      // The tier selects which of the shop item's linked contents is shown.
      int contents                                                = QUADABEX.TableShopItem.GetTierLinkByTier(shopItemTableNo, tier);
      _leagueRewardContainInfo.SetData(contents);
    }
    #endregion

    //===================================================================================================================
    #region Private

    #endregion
  }
}
