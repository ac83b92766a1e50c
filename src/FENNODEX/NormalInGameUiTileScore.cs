/*
 * Concrete tile-score UI; all behaviour comes from InGameUITileScoreBase.
 */
using UnityEngine;

namespace FENNODEX
{
    public class NormalInGameUITileScore : InGameUITileScoreBase
    {
        public NormalInGameUITileScore() : base()
        {
        }
    }
}
