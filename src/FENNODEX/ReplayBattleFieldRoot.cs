/*
 * Prepares the battlefield for watching a recorded battle. It chooses the stage from the replay's
 * room tier, builds the shared field, and hands the battle manager the render and tile callbacks
 * and the stage's mana rates. It then preloads and places units and widens the map camera. The
 * per-frame field update does nothing.
 */
namespace FENNODEX {
		using QUADABEX;
		using Protocol;


public class ReplayBattleFieldRoot : BattleFieldRootBase  {
		private float _originFOV = 0f;

		protected override void Initialize() {
			Debug.LogWarning("------------------------------------ReplayBattleFieldRoot Initialize");
			GSingleton<StageManager>.instance.InitStage ((int)GSingleton<StorageReplay>.instance.playBattleReplayData.battleData.roomStageTier);
			BattleFieldInitialize ();
			MonoSingleton<BattleController>.instance.battleManager.LoadingComplete (RenderSummonObj, RenderSummonEffectObj, DrawTile, StartChangeTile, SetChangedTile, null);
			MonoSingleton<BattleController>.instance.battleManager.SetBattleMana (GSingleton<StageManager>.instance.curStageData.increaseMana, GSingleton<StageManager>.instance.curStageData.burningIncreaseMana);
			SetUnitPreLoad();
			MonoSingleton<BattleController>.instance.battleManager.SetPlacementUnitList ();
			_originFOV = _mapCamera.fieldOfView;
			// Widens the view by 5%; for example, 60° becomes 63°. The unchanged value is kept in
			// _originFOV.
			_mapCamera.fieldOfView = _originFOV + (_originFOV * 0.05f);
		}


		protected override void BattleFieldInitialize() {
			base.BattleFieldInitialize ();
			_isInitialize = true;
		}

		protected override void UpdateBattleField() {
		}
	}

}
