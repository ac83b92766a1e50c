/*
 * Declares a tile-grid component. Its public fields hold the horizontal and vertical tile counts,
 * tile-type lists and score lists. Its private fields hold tiles, per-type counts, an input lock,
 * a move counter and a grid. OnInitialize gathers child objects into a local, and the four public
 * move methods have empty bodies. No method here reads or writes the state fields.
 */
using System;
using System.Collections.Generic;

using Protocol;
using QUADABEX;

using UnityEngine;

using Rand = UnityEngine.Random;

namespace FENNODEX
{
	public class AdventureTimePang : MonoBehaviour
    {
        public int TileQtyH;
        public int TileQtyV;
        public List<int> TileTypeList;
        public List<int> TileTypeToQtyList;
        public List<int> PangScoreList;
        public List<int> PangBonusScoreList;
        public List<int> PangComboBonusScoreList;

        private readonly int MIN_PANG_NUM = 2;
        /// <summary>
        /// Nested dictionary of tile components, keyed by two integers.
        /// </summary>
        private Dictionary<int, Dictionary<int, AdventureTimePangTile>> _pangTileList;
        private Dictionary<int, int> _currentPangTileQtyList;
        private bool _inputLock = false;
        private int _currentMoveCount = 0;
        private UIGrid _pangTileGrid;
        private bool _isInitialize = false;

        private enum Parts
        {
            TileParent = 1,
        }

        private void OnInitialize()
        {
            if (this._isInitialize)
                return;

            Dictionary<int, GameObject> _parts = TREE.GetChildList<GameObject>(this.gameObject);

        }

        public void MoveUpAction()
        {
        }

        public void MoveDownAction()
        {
        }

        public void MoveLeftAction()
        {
        }

        public void MoveRightAction()
        {
        }
    }
}
