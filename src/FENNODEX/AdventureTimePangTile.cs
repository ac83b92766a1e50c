/*
 * Tile component for the same grid game: it holds a per-tile type, two grid coordinates, a
 * selection callback and two sprites, and its type-to-image-name table covers types 0 through 4.
 */
using Protocol;
using QUADABEX;

using System.Collections.Generic;

using UnityEngine;

namespace FENNODEX
{
    public class AdventureTimePangTile : MonoBehaviour
    {
        private readonly Dictionary<int, string> PangTileTypeImageName = new Dictionary<int, string> {
            { 0, string.Empty },
            { 1, string.Empty },
            { 2, string.Empty },
            { 3, string.Empty },
            { 4, string.Empty },
        };

        private UISprite _background;
        private UISprite _iconImage;

        /// <summary>
        /// -1 marks a tile that has no type or position assigned yet.
        /// </summary>
        private int _tileType = -1;
        private int _numH = -1;
        private int _numV = -1;

        private EventDelegate _onSelectCallback;
        private bool _isInitialize = false;

        private enum Parts
        {
            Background = 0,
            IconImage = 1,
        }

        private void OnInitialize()
        {
            if (this._isInitialize)
                return;

            Dictionary<int, GameObject> _parts = TREE.GetChildList<GameObject>(this.gameObject);
        }
    }
}
