/*
 * Picks the game-state controller for the current level's game mode; each mode-specific
 * constructor reads the level metadata and publishes its targets.
 */
using UnityEngine;

public static class GameStateControllerFactory {

	public static IGameStateController GetActualStateConroller(ILevelProvider levelProvider) {
		
		switch (
			AppModel.LevelModel.Metadata.GameMode) {
		
		case GameMode.Classic:
			return new GetTargetScoreGameStateController(levelProvider);
		
		case GameMode.DropDown:
			return new CollectFruitsGameStateController(levelProvider);

		case GameMode.LightUp:
			return new ClearCellsGameStateController(levelProvider);

		case GameMode.Order:
			return new OrderCombinationsGameStateController(levelProvider);

		// Any other mode gets only the base loss rule, with no win check and no published targets.
		default:
			return new BaseGameStateController(levelProvider);
		}
	}
}
