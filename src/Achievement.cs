/*
 * Tracks one achievement's progress against a list of tier thresholds, along with which tier
 * rewards have been claimed. FetchValues must run before LoadFromStorage: it sets TYPE, which the
 * storage lookup uses, and fills the thresholds that the tier and clamping methods read. Only
 * EnemiesDestroyed keeps its progress in the integer countInt; every other type uses the
 * IxdeniaNumber count. Each setter clamps to the last threshold and notifies Proxy. GetStorable
 * packs the state back into a save record.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Achievement : IxdeniaObject {
	
	public	string	NAME;
	public	AchievementType	TYPE;
	public	List<IxdeniaNumber>	COUNTS_TO_REACH_TIER;
					/// <summary>
					/// Only one of count and countInt is in use for a given achievement, chosen by
					/// IsIntType.
					/// </summary>
					IxdeniaNumber	count; // How much count for this achievement has been earned so far
					int countInt;
	/// <summary>
	/// Indexed by tier. It is the same list object as the loaded storable's, so marking a tier
	/// collected also changes that storable.
	/// </summary>
	List<bool> hasCollectedTierReward; // List of booleans to know whether the player has collected an achievement of some tier

	public void FetchValues( AchievementType type ) {
		TYPE = type;
		NAME = Localization.GetText( "ACHIEVEMENT_NAME_" + TYPE.ToString( ), true );
		COUNTS_TO_REACH_TIER = new List<IxdeniaNumber>( );
		// Reads keys TIER_0_COUNT, TIER_1_COUNT and so on, one per configured tier, in ascending
		// tier order.
		for ( int i = 0; i < ModelConfiguration.data.ACHIEVEMENT_TIERS_COUNT; i++ ) {
			IxdeniaNumber countToReachThisTier = AchievementsConfiguration.data.GetIxdeniaNumberFromEquation( TYPE.ToString( ), "TIER_" + i + "_COUNT" );
			COUNTS_TO_REACH_TIER.Add( countToReachThisTier );
		}
	}

	public virtual void LoadFromStorage( ) {
		if ( !StorageManager.data.achievementStorablesByType.ContainsKey( TYPE ) ) {
			throw new UnityException( "achievementStorablesByType doesn't have key " + TYPE );
		}
		AchievementStorable storable = StorageManager.data.achievementStorablesByType[TYPE];
		try {
			// A stored float count on an int-type achievement is moved into countInt, floored
			// (12.7 becomes 12), and saved at once. Because count is zeroed, later loads take the
			// else branch.
			if ( IsIntType( this ) ) {
				if ( storable.count > 0f ) {
					countInt = Mathf.FloorToInt( storable.count.GetFloat( ) );
					storable.countInt = countInt;
					storable.count = 0f;
					StorageManager.Store( );
				} else {
					countInt = storable.countInt;
				}
			} else {
				count = storable.count;
			}
		} catch ( System.Exception e ) {
			// Rewraps any failure with the achievement type and the raw stored value.
			throw new UnityException( "Error when trying to parse Achievement Storable count for achievement " + TYPE + ", its value is " + storable.count + ". The error is " + e.Message );
		}
		hasCollectedTierReward = storable.hasCollectedTierReward;
	}

	public static bool IsIntType( Achievement achievement ) {
		return ( achievement.TYPE == AchievementType.EnemiesDestroyed );
	}

	public void IncreaseCount( IxdeniaNumber increase ) {
		SetCount( count + increase );
	}

	public void IncreaseCountInt( int increase ) {
		SetCountInt( countInt + increase );
	}

	/// <summary>
	/// Returns the highest tier whose threshold has been reached, or -1 below tier 0. With
	/// thresholds 10, 50, 200 and a count of 60, the first miss is at i=2, so it returns 1. A count
	/// of 5 returns -1.
	/// </summary>
	public int GetCurrentTier( ) {
		for ( int i = 0; i < COUNTS_TO_REACH_TIER.Count; i++ ) {
			IxdeniaNumber countToReachThisTier = COUNTS_TO_REACH_TIER[i];
			if ( IsIntType( this ) ) {
				if ( countInt < countToReachThisTier ) {
					return i - 1;
				}
			} else {
				if ( count < countToReachThisTier ) {
					return i - 1;
				}
			}
		}
		// Every threshold has been reached, so this is the top tier.
		return GetMaxTier( );
	}

	public IxdeniaNumber GetCount( ) {
		return count;
	}

	public int GetCountInt( ) {
		return countInt;
	}

	IxdeniaNumber GetMaxCount( ) {
		return COUNTS_TO_REACH_TIER[COUNTS_TO_REACH_TIER.Count - 1];
	}

	protected void SetCount( IxdeniaNumber newCount ) {
		// Clamps so progress never exceeds the last tier's threshold.
		if ( newCount > GetMaxCount( ) ) {
			newCount = GetMaxCount( );
		}
		count = newCount;
		Proxy.instance.OnAchievementChange( this );
	}

	protected void SetCountInt( int newCountInt ) {
		// The int cap is the last threshold floored.
		int maxCountInt = Mathf.FloorToInt( GetMaxCount( ).GetFloat( ) );
		if ( newCountInt > maxCountInt ) {
			newCountInt = maxCountInt;
		}
		countInt = newCountInt;
		Proxy.instance.OnAchievementChange( this );
	}

	public static int GetMaxTier( ) {
		return ModelConfiguration.data.ACHIEVEMENT_TIERS_COUNT - 1;
	}

	/// <summary>
	/// Tier 0 pays 5, tier 2 pays 7.
	/// </summary>
	int CalculateTierReward( int tier ) {
		return 5 + tier;
	}

	public int GetNextReward( ) {
		int nextTier = GetCurrentTier( ) + 1;
		// At the top tier the next reward equals the current one.
		if ( nextTier > GetMaxTier( ) ) {
			nextTier = GetMaxTier( );
		}
		return GetTierReward( nextTier );
	}

	public int GetCurrentReward( ) {
		return GetTierReward( GetCurrentTier( ) );
	}

	/// <summary>
	/// Sums the rewards of uncollected tiers 0 to tier. For tier 2 with tier 0 already collected,
	/// this is 6 + 7 = 13. Tier -1 gives 0.
	/// </summary>
	int GetTierReward( int tier ) {
		int total = 0;
		for ( int i = 0; i <= tier; i++ ) {
			if ( !hasCollectedTierReward[i] ) {
				total += CalculateTierReward( i );
			}
		}
		return total;
	}

	public void CollectReward( ) {
		// Marks every tier up to the current one as collected. Below tier 0 nothing is marked.
		for ( int i = 0, tier = GetCurrentTier( ); i <= tier; i++ ) {
			hasCollectedTierReward[i] = true;
		}
		Proxy.instance.OnAchievementChange( this );
	}

	public virtual AchievementStorable GetStorable( ) {
		AchievementStorable storable = new AchievementStorable( );
		// Only the active counter is written; the other keeps the storable's default of 0.
		if ( IsIntType( this ) ) {
			storable.countInt = countInt;
		} else {
			storable.count = count;
		}

		storable.hasCollectedTierReward = hasCollectedTierReward;

		return storable;
	}

	/// <summary>
	/// Returns true if every reward of the tiers reached so far has been collected
	/// </summary>
	public bool IsRewardCollected( ) {
		return GetCurrentReward( ) == 0;
	}
}
