/*
 * Keeps a registry of summoned field controllers keyed by the objSeqNo in their summonData, so
 * they can be added, looked up, removed singly or torn down together. Only one controller is kept
 * per objSeqNo. RemoveAllSummonObj calls RemoveObject on each registered controller before
 * emptying the registry, while DestroyAllSummonObj only empties it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace FENNODEX
{
    public class FieldSummonObjManager : QUADABEX.MonoSingleton<FieldSummonObjManager>
    {
		Dictionary<System.UInt64 ,FennodexSummonControllerBase > _summonedObjectDictionary = new Dictionary<System.UInt64 ,FennodexSummonControllerBase >();	
				
        public void RemoveAllSummonObj()
        {
            // The keys are copied first so the loop does not enumerate the dictionary itself,
            // which would fail if RemoveObject changed it.
            List<UInt64> keyList = new List<UInt64>(_summonedObjectDictionary.Keys);
            UInt64 _objSeqNo = 0;
            FennodexSummonControllerBase _summonController = null;
            for(int i = 0; i < keyList.Count; i ++)
            {
                _objSeqNo = keyList[i];
                _summonController = _summonedObjectDictionary[_objSeqNo];

                _summonController.RemoveObject();
            }
            _summonedObjectDictionary.Clear();
        }
        

        public void DestroyAllSummonObj()
        {
			_summonedObjectDictionary.Clear ();
        }

        public void AddSummonObj(FennodexSummonControllerBase objController)
        {
            // A controller without summonData has no key, so it is never registered.
            if(objController.summonData == null){
                return;
            }
            // A duplicate objSeqNo is ignored, so the first controller registered under it stays.
            if (_summonedObjectDictionary.ContainsKey(objController.summonData.objSeqNo))
            {
                return;
            }
			_summonedObjectDictionary.Add(objController.summonData.objSeqNo,objController);
		}

        public void RemoveSummonObj(FennodexSummonControllerBase objController)
        {
            if(objController == null){
                QUADABEX.Debug.LogErrorOnLocal("[FieldSummonObjManager] RemoveSummonObj to objcontroller Data is null...");
                return;
            }

            if(objController.summonData == null){
                QUADABEX.Debug.LogErrorOnLocal("[FieldSummonObjManager] RemoveSummonObj to summonData is null...");
                return;
            }
            _summonedObjectDictionary.Remove(objController.summonData.objSeqNo);
        }

		public FennodexSummonControllerBase GetSummonObj(UInt64 objSeqNo)
        {
            // Returns null both when the key is absent and when null is stored under it.
            if(_summonedObjectDictionary.ContainsKey(objSeqNo) && _summonedObjectDictionary[objSeqNo] != null){
                return _summonedObjectDictionary[objSeqNo];
            }
            return null;
		}

        
    }
}
