/*
 * A serializable save record for one achievement. Its constructor zeroes the counters and creates
 * one false flag per configured tier, so a fresh record has no rewards collected.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AchievementStorable {
	public IxdeniaNumber count;
	public int countInt;
	public List<bool> hasCollectedTierReward;
	public IxdeniaNumber bestCountInThisRun;

	public AchievementStorable( ) {
		count = 0f;
		countInt = 0;
		bestCountInThisRun = 0f;
		hasCollectedTierReward = new List<bool>( );
		for ( int i = 0; i < ModelConfiguration.data.ACHIEVEMENT_TIERS_COUNT; i++ ) {
			hasCollectedTierReward.Add( false );
		}
	}
}
