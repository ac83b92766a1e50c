/*
 * Sets up the multiplayer battle field and sends card summons to the server instead of placing
 * them directly.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
	public class MultiBattleFieldRoot : NormalBattleFieldRoot {

		protected override void Initialize ()
		{
			QUADABEX.Debug.LogWarning ("------------------------------------MultiBattleFieldRoot Initialize");
		
			// The stage is set up first because SetBattleMana below reads curStageData.
			StageManager.instance.InitStage((int)StorageBattle.instance.ladderTier);
			BattleController.instance.SetBattleManager(PlayMode.MULTI);

			base.BattleFieldInitialize ();
			base.SetUnitPreLoad ();
			
			BattleController.instance.battleManager.LoadingComplete(RenderSummonObj,RenderSummonEffectObj,DrawTile,StartChangeTile,SetChangedTile,null);	 
			BattleController.instance.battleManager.SetBattleMana(StageManager.instance.curStageData.increaseMana,StageManager.instance.curStageData.burningIncreaseMana);
		}

		protected override void SummonSelectedCard ()
		{
			if(!BattleController.instance.battleManager.IsSummonRequestAble())
				return ;
			
			// The result arrives later through ResponseSummon.
			BattleController.instance.battleManager.RequestSummon (_curSelectedTile.lineType, _curSelectedTile.tileNo,ResponseSummon);
		}

		void ResponseSummon(Protocol.Response res){
			
			// A nonzero error plays the failure direction and drops the first pending request card
			// number.
			if(res.Error !=0)
			{
				SummonFailedDirection();
				BattleController.instance.battleManager.RemoveRequestCardNoAtFirst();
			}
			else{
				// Responses for another user's summon are ignored here.
				if(StorageBattle.instance.myUserNo != res.UnitSummon.UserNo)
					return;
				
				// SpawnTime is scaled by 10000 before use, so 3 becomes 30000.
				UseCardAndDirection(res.UnitSummon.SpawnTime*10000);
			}
		}
	}
}
