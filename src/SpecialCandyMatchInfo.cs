/*
 * Bundle each matcher returns: the effect to play, the destroy command, the indexes of specials to
 * activate next and the cells to process. The references are readonly, but the lists themselves
 * stay mutable.
 */
using System.Collections.Generic;
/// <summary>
/// container for specific bonus matcher result
/// </summary>
public class SpecialCandyMatchInfo {
    /// <summary>
    /// Null when no effect plays, as JockerCandyMatcher passes.
    /// </summary>
    public readonly PlayEffectCommand EffectCommand;
    public readonly DestroyItemsCommand DestroyItemsCommand;
    public readonly List<Index2D> SpecialCandies;
    public readonly List<Index2D> CellsToProcess;
	/// <summary>
	/// Optional, and null unless the constructor is given one.
	/// </summary>
	public readonly ICommand AdditionalCommand;
	
	public SpecialCandyMatchInfo(PlayEffectCommand effectCommand, DestroyItemsCommand destroyItemsCommand, List<Index2D> specialCandies, List<Index2D> cellsToProcess, ICommand additionalCommand = null) {
        EffectCommand = effectCommand;
        DestroyItemsCommand = destroyItemsCommand;
        SpecialCandies = specialCandies;
        CellsToProcess = cellsToProcess;
		AdditionalCommand = additionalCommand;

	}
}
