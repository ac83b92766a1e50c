/*
 * Tooltip that shows a shop pack's name and a ladder tier. It then finds the pack table number
 * linked to that tier and passes it to a BoosterPackContainInfo child, which fills in the
 * contents.
 */
using System.Collections.Generic;

using UnityEngine;
using QUADABEX;
using Protocol;

namespace FENNODEX
{
    public class BoosterPackDetailInfoTooltip : MonoBehaviour
    {
        protected enum Parts
        {
            PackNameLabel = 1,
            TierLabel = 2,
            ContainInfo = 11,
        }

        protected Dictionary<int, GameObject> _parts;
        protected UILabel _packName;
        protected UILabel _tier;
        protected BoosterPackContainInfo _containInfo;

        protected bool _isInitialize = false;

        /// <summary>
        /// Returns true after looking up the parts, and false when _isInitialize is already set.
        /// </summary>
        protected virtual bool Initialize()
        {
            if(_isInitialize)
                return false;
                
            _parts = TREE.GetChildList<GameObject>(gameObject);
            
            _packName = _parts[(int)Parts.PackNameLabel].GetComponent<UILabel>();
            _tier = _parts[(int)Parts.TierLabel].GetComponent<UILabel>();
            _containInfo = _parts[(int)Parts.ContainInfo].GetComponent<BoosterPackContainInfo>();

            return true;
        }

        /// <summary>
        /// table_shop_item table NO 가져옴.
        /// </summary>
        public virtual void SetData(int shopItemTableNo, LadderTier tier)
        {
            if(!_isInitialize)
                this.Initialize();

            _packName.text = TableShopItem.GetName(shopItemTableNo);
            _tier.text = FENNODEXUtil.GetTierName(tier);

            // The contents shown depend on both inputs: the tier picks which pack table number is
            // linked from the shop item.
            int packTableNo = TableShopItem.GetTierLinkByTier(shopItemTableNo, tier);
            _containInfo.SetData(packTableNo);
        }
    }
}
