/*
 * Extends the normal root for multiplayer battles. After base initialization it hands the plunder
 * selection callback to the multiplayer battle manager and hides that view until called. It also
 * starts a coroutine that mirrors the manager's in-game warning flag onto a warning object until
 * the result opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
	public class MultiInGameUIRoot : NormalInGameUIRoot
	{
        private enum Parts
        {
            /// <summary>
            /// Key of the warning object among this root's children.
            /// </summary>
            kPingWarning = 1000,
        }

        private GameObject _ingameWarningObject = null;
        private MultiBattleManager _multiBattleManager = null;

        protected override void Initialize()
        {
            // The base call must come first, since it fills _inGameUIList, which is read just
            // below.
            base.Initialize();

            (BattleController.instance.battleManager as MultiBattleManager).plunderSelectCallBack = OpenPlunderSelectView;
            // Key 101 is the plunder selection view; it stays hidden until OpenPlunderSelectView
            // opens it.
            _inGameUIList[101].gameObject.SetActive(false);

            var childObjects = TREE.GetChildList<GameObject>(this.gameObject);
            _ingameWarningObject = childObjects[(int)Parts.kPingWarning];
            _ingameWarningObject.SetActive(false);

            _multiBattleManager = BattleController.instance.battleManager as MultiBattleManager;

            StartCoroutine("InGameWarningCheck");
        }

        /// <summary>
        /// Opens the view before passing it the data.
        /// </summary>
        private void OpenPlunderSelectView(double endCheckTime, BattleModeType battleMode, bool isWin, List<CardData> cardList, System.Action endCallback)
        {
            var view = (InGameUIPlunderSelect)_inGameUIList[101];
            view.OpenView();
            view.SetData(endCheckTime, battleMode, isWin, cardList, endCallback);
        }

        private void OnDisable()
        {
            // The coroutine is stopped by the same name it was started with.
            StopCoroutine("InGameWarningCheck");
        }

        /// <summary>
        /// Every two frames it syncs the warning object with isInGameWarning, calling SetActive
        /// only on a mismatch. It hides the object and ends once isResultOpen is true.
        /// </summary>
        IEnumerator InGameWarningCheck()
        {
            var isInGameWarning = false;

            while (true)
            {
                if (_multiBattleManager != null)
                {
                    isInGameWarning = _multiBattleManager.isInGameWarning;

                    if (isInGameWarning != _ingameWarningObject.activeInHierarchy)
                    {
                        _ingameWarningObject.SetActive(isInGameWarning);
                    }

                    if (isResultOpen)
                    {
                        _ingameWarningObject.SetActive(false);
                        break;
                    }
                }
                
                yield return null;
                
                yield return null;
            }
        }
    }
}
