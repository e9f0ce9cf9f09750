/*
 * Owns one Achievement per AchievementType, built in PostInit from configuration and saved state,
 * and routes count changes and reward collection to them. SetStorageVariables writes their
 * storables back into StorageManager. achievementsByType stays null until PostInit runs.
 * NewHighestValueCandidate guards against early calls with isPostInited, but the other methods do
 * not.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsModel : IxdeniaObject {

	Dictionary<AchievementType, Achievement> achievementsByType;
	bool isPostInited;

	public AchievementsModel( ) {
	}

	public void PostInit( ) {
		achievementsByType = new Dictionary<AchievementType, Achievement>( );
		foreach ( AchievementType type in IxdeniaUtils.GetEnumArray<AchievementType>( ) ) {
			Achievement achievement;
			string achievementClassString = AchievementsConfiguration.data.GetString( type.ToString( ), "CLASS" );
			AchievementClass achievementClass = IxdeniaUtils.GetEnumFromString<AchievementClass>( achievementClassString );
			// A CLASS value of HighestValue builds the subclass; any other value builds a plain
			// Achievement.
			if ( achievementClass == AchievementClass.HighestValue ) {
				achievement = new HighestValueAchievement( );
			} else {
				achievement = new Achievement( );
			}
			// FetchValues must come first because LoadFromStorage looks up the saved record by the
			// TYPE it sets.
			achievement.FetchValues( type );
			achievement.LoadFromStorage( );
			achievementsByType[type] = achievement;
		}
		// Proxy is notified once, after every achievement is built.
		Proxy.instance.OnAchievementsChange( achievementsByType );
		isPostInited = true;
	}

	public void IncreaseCount( AchievementType type, IxdeniaNumber increase ) {
		Achievement a = achievementsByType[type];
		a.IncreaseCount( increase );
	}

	public void IncreaseCountInt( AchievementType type, int increase ) {
		Achievement a = achievementsByType[type];
		// Integer increments are accepted only for int-type achievements; any other type throws.
		if ( Achievement.IsIntType( a ) ) {
			a.IncreaseCountInt( increase );
		} else {
			throw new UnityException( "Not an int type achievement: " + a.TYPE );
		}
	}

	public void NewHighestValueCandidate( AchievementType type, IxdeniaNumber count ) {
		// Candidates that arrive before PostInit are dropped silently.
		if ( isPostInited ) {
			Achievement a = achievementsByType[type];
			HighestValueAchievement hva = a as HighestValueAchievement;
			if ( hva == null ) {
				throw new UnityException( "achievement " + type + " is not HighestValue" );
			}
			hva.NewHighestValueCandidate( count );
		}
	}

	public void PrestigeReset( ) {
		// Only HighestValue achievements are reset; all others keep their progress.
		foreach ( var achievement in achievementsByType.Values ) {
			if ( achievement is HighestValueAchievement ) {
				( achievement as HighestValueAchievement ).PrestigeReset( );
			}
		}
	}

	public void CollectAchievementReward( Achievement achievement ) {
		achievement.CollectReward( );
	}

	public void SetStorageVariables( ) {
		// Replaces the whole stored dictionary with fresh storables. This method does not call
		// StorageManager.Store.
		Dictionary<AchievementType, AchievementStorable> dictionary = new Dictionary<AchievementType, AchievementStorable>( );
		foreach ( KeyValuePair<AchievementType, Achievement> item in achievementsByType ) {
			dictionary[item.Key] = item.Value.GetStorable( );
		}
		StorageManager.data.achievementStorablesByType = dictionary;
	}

	/// <summary>
	/// Returns true if every possible achievement has been collected
	/// </summary>
	public bool AreAllAchievementRewardsCollected( ) {
		// An achievement still below tier 0 has a current reward of 0, so it counts as collected.
		List<Achievement> achievements = new List<Achievement>( achievementsByType.Values );
		return achievements.TrueForAll( x => x.IsRewardCollected( ) );
	}
}
