/*
 * Creates one hidden GameObject per BoostType, carrying a TimeWarpBoost for TimeWarp and a
 * NormalBoost for every other type. It answers factor and price queries, saves remaining times on
 * pause, advances boosts over offline time and estimates sector time and cash under active boosts.
 * AfterLoadingField must follow construction, because it runs each boost's PostInit, which reads
 * saved times.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostsModel : IxdeniaObject {

	Dictionary<BoostType, Boost> boostsByType;

	public BoostsModel( ) {
		boostsByType = new Dictionary<BoostType, Boost>( );
		foreach ( BoostType type in IxdeniaUtils.GetEnumArray<BoostType>( ) ) {
			GameObject go = new GameObject( );
			Boost newBoost;
			if ( type == BoostType.TimeWarp ) {
				newBoost = go.AddComponent<TimeWarpBoost>( );
			} else {
				newBoost = go.AddComponent<NormalBoost>( );
			}
			go.hideFlags = HideFlags.HideInHierarchy;
			// TYPE must be set before FetchValues, which reads it.
			newBoost.TYPE = type;
			newBoost.FetchValues( );
			boostsByType[type] = newBoost;
		}
	}

	public void AfterLoadingField( ) {
		Proxy.instance.OnBoostsChange( boostsByType );
		foreach ( Boost boost in boostsByType.Values ) {
			boost.PostInit( );
		}
	}

	public int GetBoostGemsPrice( BoostType boostType ) {
		Boost boost = boostsByType[boostType];
		return boost.GEMS_PRICE;
	}

	public void BuyBoost( BoostType boostType ) {
		Boost boost = boostsByType[boostType];
		boost.Activate( -1 );
	}

	public bool IsBoostActivated( BoostType boostType ) {
		return boostsByType[boostType].IsActivated( );
	}

	public BoostPriceType GetBoostPriceType( BoostType boostType ) {
		return boostsByType[boostType].PRICE_TYPE;
	}

	/// <summary>
	/// Each factor query returns 1 while its boost is inactive. The cast is valid because only
	/// TimeWarp is not a NormalBoost.
	/// </summary>
	public float GetDpsFactor( ) {
		NormalBoost boost = GetNormalBoost( BoostType.WeaponsBoost );
		if ( boost.IsActivated( ) ) {
			return boost.FACTOR;
		} else {
			return 1f;
		}
	}

	NormalBoost GetNormalBoost( BoostType boostType ) {
		return boostsByType[boostType] as NormalBoost;
	}

	public float GetFireRateFactor( ) {
		NormalBoost boost = GetNormalBoost( BoostType.FiringSquad );
		if ( boost.IsActivated( ) ) {
			return boost.FACTOR;
		} else {
			return 1f;
		}
	}

	public float GetMoneyPerKillFactor( ) {
		NormalBoost boost = GetNormalBoost( BoostType.ValuableMetal );
		if ( boost.IsActivated( ) ) {
			return boost.FACTOR;
		} else {
			return 1f;
		}
	}

	public void OnPauseGame( ) {
		foreach ( BoostType boostType in boostsByType.Keys ) {
			Boost boost = boostsByType[boostType];
			// Active NormalBoosts save their remaining time; TimeWarp and inactive boosts save 0.
			if ( boost is NormalBoost && boost.IsActivated( ) ) {
				StorageManager.data.boostTimesLeft[boostType] = ( boost as NormalBoost ).GetTimeLeft( );
			} else {
				StorageManager.data.boostTimesLeft[boostType] = 0f;
			}
			StorageManager.Store( );
		}
	}

	public void OnAdsDisabled( ) {
		foreach ( Boost boost in boostsByType.Values ) {
			if ( boost.PRICE_TYPE == BoostPriceType.Video ) {
				boost.Activate( float.PositiveInfinity );
			}
		}
	}

	public void AdvanceOfflineTime( float offlineTime ) {
		foreach ( Boost boost in boostsByType.Values ) {
			if ( boost is NormalBoost ) {
				( boost as NormalBoost ).AdvanceOfflineTime( offlineTime );
			}
		}
	}

	/// <summary>
	/// Each active boost runs its boosted fraction FACTOR times faster. For example, 100 s with
	/// half the time boosted at FACTOR 2 gives 50/2 + 50 = 75 s. The second boost is applied to the
	/// already reduced time.
	/// </summary>
	public float CalculateTimeToCompleteSector( float normalTimeToCompleteSector ) {
		float timeToCompleteSector = normalTimeToCompleteSector;
		List<BoostType> timeBoosts = new List<BoostType>( ) {
			BoostType.FiringSquad,
			BoostType.WeaponsBoost,
		};
		foreach ( var boostType in timeBoosts ) {
			var boost = boostsByType[boostType] as NormalBoost;
			if ( boost.IsActivated( ) ) {
				float fractionOfTimeBoosted = boost.CalculateFractionOfTimeActivated( timeToCompleteSector );
				float fractionOfTimeNotBoost = 1.0f - fractionOfTimeBoosted;
				timeToCompleteSector = timeToCompleteSector * fractionOfTimeBoosted / boost.FACTOR + timeToCompleteSector * fractionOfTimeNotBoost;
			}
		}
		return timeToCompleteSector;
	}

	public float CalculateSectorCashFactor( float time ) {
		var boost = boostsByType[BoostType.ValuableMetal] as NormalBoost;
		if ( boost.IsActivated( ) ) {
			float fractionOfTimeBoosted = boost.CalculateFractionOfTimeActivated( time );
			float fractionOfTimeNotBoost = 1.0f - fractionOfTimeBoosted;
			// A time-weighted factor: a quarter of the time boosted at FACTOR 3 gives 0.25*3 +
			// 0.75 = 1.5.
			float factor = fractionOfTimeBoosted * boost.FACTOR + fractionOfTimeNotBoost;
			return factor;
		} else {
			return 1f;
		}
	}
}
