using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// Lobby offsets of the units of one card, keyed by how many units it shows; the X and Z lists
    /// pair by index. Needs columns 0 to 10; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableCardLobbyFormationData
    {
        protected int _no;
        protected List<float> _unitFormationXList = new List<float>();
        protected List<float> _unitFormationZList = new List<float>();

        public TableCardLobbyFormationData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 1; i <= 5; ++i)
            {
                if (splitData[i] != "-1")
                    _unitFormationXList.Add(Convert.ToSingle(splitData[i]));
            }
            for (int i = 6; i <= 10; ++i)
            {
                if (splitData[i] != "-1")
                    _unitFormationZList.Add(Convert.ToSingle(splitData[i]));
            }
        }

        public int no { get { return _no; } }
        public List<float> unitFormationXList { get { return _unitFormationXList; } }
        public List<float> unitFormationZList { get { return _unitFormationZList; } }
    }
}
