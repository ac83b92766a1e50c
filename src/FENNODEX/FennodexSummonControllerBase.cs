using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The view of one field object: it is bound to the object's data by Init, registered with the
    /// field's object list, and reports the data's state changes to the camera director.
    /// </summary>
    public abstract class FennodexSummonControllerBase : MonoBehaviour
    {
        protected InGameSummonDataBase _summonData;
        protected UnitDirection _originDirection;
        protected UnitDirection _curDirection;
        protected DirectingController _directingController;

        /// <summary>
        /// Effects made for this object; they go when the object is reset.
        /// </summary>
        protected List<GameObject> _shouldBeGoneObjList = new List<GameObject>();

        public System.Action<UnitState> cameraDirectorAction;

        public InGameSummonDataBase summonData { get { return _summonData; } }

        public virtual void Init(InGameSummonDataBase data)
        {
            ResetObjList();

            _summonData = data;
            if (_directingController == null)
            {
                _directingController = GetComponent<DirectingController>();
            }

            if (_summonData != null)
            {
                _summonData.changeStateDelegate = OnChangeState;
            }

            MonoSingleton<FieldSummonObjManager>.instance.AddSummonObj(this);
        }

        private void OnChangeState(UnitState state)
        {
            if (cameraDirectorAction != null)
            {
                cameraDirectorAction(state);
            }
        }

        /// <summary>
        /// Called just before the pool takes the object back.
        /// </summary>
        public virtual void RemoveObject()
        {
            MonoSingleton<FieldSummonObjManager>.instance.RemoveSummonObj(this);
            ResetObjList();
        }

        protected virtual void ResetObjList()
        {
            for (int i = 0; i < _shouldBeGoneObjList.Count; ++i)
            {
                if (_shouldBeGoneObjList[i] != null)
                {
                    Destroy(_shouldBeGoneObjList[i]);
                }
            }

            _shouldBeGoneObjList.Clear();
        }
    }
}
