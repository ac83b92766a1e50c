/*
 * Help page for the BMO game. It looks up its image, description, no-info object and two arrow
 * buttons among its children, and adds its own left and right handlers to the buttons' click
 * lists. SetData and both handlers have empty bodies, so a click changes no page state.
 */
using System.Collections.Generic;

using UnityEngine;
using QUADABEX;
using Protocol;

namespace FENNODEX
{
    public class BmoGameHelpPage : MonoBehaviour
    {
        /// <summary>
        /// The enum values are used as keys into the dictionary returned by TREE.GetChildList, so
        /// each must match a child's key or the lookup throws.
        /// </summary>
        private enum Parts
        {
            Image = 1,
            Desc = 2,
            NotInfoObj = 3,
            LeftBtn = 11,
            RightBtn = 12,
        }

        private UISprite _image;
        private UILabel _desc;
        private GameObject _notInfoObj;
        private UIButton _leftBtn;
        private UIButton _rightBtn;

        private TableBmoGameData _gameTableData;
        private int _curPage = -1;

        private bool _isInitialize = false;

        private void OnInitialize()
        {
            if(_isInitialize)
                return;

            Dictionary<int, GameObject> _parts = TREE.GetChildList<GameObject>(gameObject);

            _image = _parts[(int)Parts.Image].GetComponent<UISprite>();
            _desc = _parts[(int)Parts.Desc].GetComponent<UILabel>();
            _notInfoObj = _parts[(int)Parts.NotInfoObj];

            _leftBtn = _parts[(int)Parts.LeftBtn].GetComponent<UIButton>();
            EventDelegate.Add(_leftBtn.onClick, new EventDelegate.Callback(LeftButtonClick));
            _rightBtn = _parts[(int)Parts.RightBtn].GetComponent<UIButton>();
            EventDelegate.Add(_rightBtn.onClick, new EventDelegate.Callback(RightButtonClick));
        }

        public void SetData()
        {

        }
        
        private void LeftButtonClick()
        {

        }

        private void RightButtonClick()
        {

        }
    }
}
