/*
 * Select page for the BMO game. It finds its image, title, remaining-time label and arrow buttons,
 * wires the arrows, and attaches a timer. The timer's tick callback writes the remaining time into
 * the label and its end callback hides the label. SetData only stores the game index, while SetUI
 * and the arrow handlers have empty bodies.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using QUADABEX;
using Protocol;

namespace FENNODEX
{
    /// <summary>
    /// Select page for the BMO game, with arrow buttons and a countdown shown by an FENNODEXTimer added
    /// at runtime.
    /// </summary>
    public class BmoGameSelectPage : MonoBehaviour
    {
        private enum Parts
        {
            Image = 1,
            Title = 2,
            RemaningTimer = 3,
            LeftArrowBtn = 11,
            RightArrowBtn = 12,
        }

        private UISprite _image;
        private UILabel _title;
        private UILabel _remaningTime;
        private UIButton _leftArrowBtn;
        private UIButton _rightArrowBtn;
        private FENNODEXTimer _timer;

        private List<ContentsData> _gameList;

        private TableBmoGameData _gameTableData;

        private int _curGameIdx = -1;

        private bool _isInitialize = false;

        /// <summary>
        /// There is no guard here. Each call adds another FENNODEXTimer and registers the arrow
        /// handlers again.
        /// </summary>
        private void OnInitialize()
        {
            Dictionary<int, GameObject> _parts = TREE.GetChildList<GameObject>(gameObject);

            _image = _parts[(int)Parts.Image].GetComponent<UISprite>();
            _title = _parts[(int)Parts.Title].GetComponent<UILabel>();
            _remaningTime = _parts[(int)Parts.RemaningTimer].GetComponent<UILabel>();

            _leftArrowBtn = _parts[(int)Parts.LeftArrowBtn].GetComponent<UIButton>();
            EventDelegate.Add(_leftArrowBtn.onClick, new EventDelegate.Callback(LeftArrowBtnAction));
            _rightArrowBtn = _parts[(int)Parts.RightArrowBtn].GetComponent<UIButton>();
            EventDelegate.Add(_rightArrowBtn.onClick, new EventDelegate.Callback(RightArrowBtnAction));

            // The timer lives on this page's own GameObject, so it is destroyed together with the
            // page.
            _timer = gameObject.AddComponent<FENNODEXTimer> ();
            _timer.SetTimerAction(TimerAction);
            // SetTimeEndAction takes an array of actions, and only TimeEndAction is supplied.
            _timer.SetTimeEndAction(new Action[]{ TimeEndAction });
        }

        public void SetData(int curGameIdx)
        {
            _curGameIdx = curGameIdx;
        }
        
        private void SetUI()
        {

        }

        private void LeftArrowBtnAction()
        {

        }

        private void RightArrowBtnAction()
        {

        }

        private void TimerAction(TimeSpan timeSpan)
        {
            // The check also treats a destroyed label as null, because Unity's equality override
            // does so; formatting the TimeSpan is left to FENNODEXUtil.GetDisplayTimeString.
            if(_remaningTime != null)
                _remaningTime.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
        }

        private void TimeEndAction()
        {
            // Unlike TimerAction, this has no null check, so the label must still exist when the
            // timer ends.
            _remaningTime.gameObject.SetActive(false);
        }
    }
}
