/*
 * Counts star thresholds met in order: a score of 1500 against 1000, 2000, 3000 gives 1.
 */
using UnityEngine;

public static class LevelStarsHelper
{

	public static int StarsFromScore(int score, int[] starsTargets) {
		
		int stars = 0;
		
		foreach(int target in starsTargets) {
			
			if (score < target) break;
			
			stars ++;	
		}
		
		return stars;
	}
}
