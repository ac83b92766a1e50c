using System.Collections.Generic;
using UnityEngine;
using QUADABEX;
using Protocol;

namespace FENNODEX
{
    /// <summary>
    /// One tile of a battle line, as the field draws it: which line and slot it is, who owns it and
    /// whether it is a fixed team tile. Its parts show the owner: child 1 the left team's colour,
    /// child 2 the right team's.
    /// </summary>
    public class InGameTile : MonoBehaviour
    {
        public enum TileType
        {
            UnitLine,
            BuildingLine,
        }

        private enum Parts
        {
            LeftTeam = 1,
            RightTeam = 2,
        }

        private TileType _tileType;
        private LineType _lineType;
        private int _tileNo;
        private TeamDirection _owner;

        public TileType tileType { get { return _tileType; } }
        public LineType lineType { get { return _lineType; } }
        public int tileNo { get { return _tileNo; } }
        public TeamDirection owner { get { return _owner; } }

        public void SetTileInfo(TileType tileType_, LineType lineType_, int tileNo_)
        {
            _tileType = tileType_;
            _lineType = lineType_;
            _tileNo = tileNo_;
        }

        /// <summary>
        /// Shows the tile's owner: the owner's colour part is on, the other off.
        /// </summary>
        public void SetTileChangedResult(TeamDirection owner, bool isFixed)
        {
            _owner = owner;
            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);
            GameObject part;
            if (parts.TryGetValue((int)Parts.LeftTeam, out part))
            {
                part.SetActive(owner == TeamDirection.TEAM_LEFT);
            }

            if (parts.TryGetValue((int)Parts.RightTeam, out part))
            {
                part.SetActive(owner == TeamDirection.TEAM_RIGHT);
            }
        }

        /// <summary>
        /// A tile being taken plays its change animation until the result comes.
        /// </summary>
        public void StartChangeTileDireting()
        {
            Animator animator = GetComponentInChildren<Animator>();
            if (animator != null)
            {
                animator.Play("change", -1, 0f);
            }
        }
    }
}
