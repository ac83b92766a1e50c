/*
 * Keeps exactly one object of a serialized array active, selected by index, and turns off all the
 * others.
 */
using UnityEngine;

namespace FENNODEX
{
    public class SwitchingObject : MonoBehaviour
    {
        [SerializeField] private GameObject[] _switchingObjectArray;

        /// <summary>
        /// An index at or past the array length logs an error and changes nothing. A negative index
        /// matches no element, so every object is turned off.
        /// </summary>
        public void SetObject(int objectIndex)
        {
            if(objectIndex >= this._switchingObjectArray.Length)
            {
                QUADABEX.Debug.LogError("[SwitchingObject] Setobject, objectIndex over _switchingObjectArray.Length");
                return;
            }

            for(int i=0; i<this._switchingObjectArray.Length; ++i)
            {
                this._switchingObjectArray[i].SetActive(i == objectIndex);
            }
        }
    }
}
