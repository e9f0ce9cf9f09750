using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Prices for one weapon type. sumsOfUpgradePrices is a running total: entry n holds the first
/// element plus the costs of levels 1 to n-1, so the cost from level a to level b is entry b-1
/// minus entry a-1.
/// </summary>
public class WeaponUpgradePrices {

	private WeaponType TYPE;

	private IxdeniaNumber UPGRADE_PRICE_BIG_MULTIPLIER;
	private IxdeniaNumber UPGRADE_PRICE_BASE;

	private List<IxdeniaNumber> sumsOfUpgradePrices;

	public WeaponUpgradePrices( WeaponType weaponType ) {
		this.TYPE = weaponType;

		IxdeniaNumber priceMultiplierConfiguration = new IxdeniaNumber( WeaponsConfiguration.data.GetString( weaponType.ToString(), "UPGRADE_PRICE_MULTIPLIER" ) );
		IxdeniaNumber priceMultiplierPowerOfTen = new IxdeniaNumber( WeaponsConfiguration.data.GetString( weaponType.ToString(), "UPGRADE_PRICE_POWER_OF_TEN" ) );
		// The big multiplier is the configured multiplier times ten to the configured power, e.g.
		// 3 and 4 give 30000.
		this.UPGRADE_PRICE_BIG_MULTIPLIER = priceMultiplierConfiguration * (new IxdeniaNumber(10f)).Pow( priceMultiplierPowerOfTen );

		this.UPGRADE_PRICE_BASE = new IxdeniaNumber( WeaponsConfiguration.data.GetString( weaponType.ToString(), "UPGRADE_PRICE_BASE" ) );

		this.sumsOfUpgradePrices = new List<IxdeniaNumber>( );
		// Entry 0 is the base of every running total and is never a real upgrade cost; differences
		// cancel it out.
		this.sumsOfUpgradePrices.Add( UPGRADE_PRICE_BIG_MULTIPLIER );
	}

	/*
	 * 	Calculates the maximum multiplier you can afford starting from your upgrade level.
	 * basically return 1 if the weapon cost exceeds coins available
	*/
	public int CalculateMaxAfforableBuyMultiplier_Precalculated( int menuMultiplier, int currentLevel ) {
		// Walks up one level at a time and stops at the first cost from the current level the
		// player's money cannot cover, filling the cache lazily as it goes.
		for ( int destinationLevel = currentLevel; destinationLevel < currentLevel + menuMultiplier; destinationLevel++ ) {
			if ( sumsOfUpgradePrices.Count < destinationLevel + 1 ) {
				PrecalculateSumOfUpgradePrices( destinationLevel + 1 );
			}
			// From level 0 the running total itself is the cost, as entry 0 is the buying price.
			if ( sumsOfUpgradePrices[destinationLevel] - ( currentLevel > 0 ? sumsOfUpgradePrices[currentLevel - 1] : 0 ) > Model.instance.GetMoney() ) {
				int maxDestinationLevelYouCanAfford = destinationLevel;
				int purchaseAmount = maxDestinationLevelYouCanAfford - currentLevel;
				if ( purchaseAmount == 0 ) {
					// Returning 1 rather than 0 keeps the buy button meaningful even when nothing
					// is affordable.
					return 1; // If you can't afford any upgrades, you can at least buy the next one
				} else {
					return purchaseAmount;
				}
			}
		}
		// If every level in the window is affordable, the full menu multiplier is returned.
		return menuMultiplier;
	}

	private IxdeniaNumber CalculatePriceOfOneUpgradeIncludingReassembly( int originLevel ) {
		IxdeniaNumber upgradeCost = CalculateUpgradePrice( originLevel );
		// A level that is a reassembly point adds the reassembly price on top until it is bought.
		if ( Model.instance.GetReassembliesModel( ).IsAtReassemblyLevel( TYPE, originLevel )
			&& !Model.instance.GetReassembliesModel( ).IsReassemblyBought( TYPE, originLevel ) ) {
			IxdeniaNumber reassemblyPrice = CalculateReassemblyPrice( originLevel );
			upgradeCost += reassemblyPrice;
		}
		return upgradeCost;
	}

	public IxdeniaNumber CalculateReassemblyPrice( int weaponLevel ) {
		// The reassembly price is the upgrade price of the level below times a configured factor.
		IxdeniaNumber lastWeaponUpgradePrice = CalculateUpgradePrice( weaponLevel - 1 );
		IxdeniaNumber reassemblyPrice = lastWeaponUpgradePrice * ModelConfiguration.data.REASSEMBLE_PRICE_FACTOR;
		return reassemblyPrice;
	}

	public IxdeniaNumber CalculateUpgradePrice( int originLevel ) {
		IxdeniaNumber exponent;
		// The primary turret's exponent is one lower, so its price at each level equals the price other
		// weapons have one level earlier.
		if ( TYPE == WeaponType.PrimaryTurret ) {
			exponent = originLevel - 1;
		} else {
			exponent = originLevel - 0;
		}
		var upgradePrice = UPGRADE_PRICE_BIG_MULTIPLIER * (UPGRADE_PRICE_BASE).Pow( exponent );
		// Freedom fighter buffs can change the raw price before it is returned.
		upgradePrice = Model.instance.GetFreedomFightersModel( ).Operate( upgradePrice, FreedomFighterBuffType.WeaponUpgradePrice );
		return upgradePrice;
	}

	public void RecalculateSumOfUpgradePrices( int lastDestinationLevel ) {
		// I use empty list and precalculate method, in this fashion
		// that we can use the same logic for this method and when
		// the prices are only calculated from one point
		sumsOfUpgradePrices = new List<IxdeniaNumber>( );
		sumsOfUpgradePrices.Add( UPGRADE_PRICE_BIG_MULTIPLIER );
		PrecalculateSumOfUpgradePrices( lastDestinationLevel );
	}

	private void PrecalculateSumOfUpgradePrices( int lastDestinationLevel ) {
		// Extends the cache from its current length, so entries that already exist are never
		// recalculated; a stale cache must go through RecalculateSumOfUpgradePrices.
		for ( int destinationLevel = sumsOfUpgradePrices.Count; destinationLevel < lastDestinationLevel; destinationLevel++ ) {
			IxdeniaNumber oneUpgradePriceIncludingReassembly = CalculatePriceOfOneUpgradeIncludingReassembly( destinationLevel );
			IxdeniaNumber sumUpToThisLevel = sumsOfUpgradePrices[destinationLevel - 1] + oneUpgradePriceIncludingReassembly;
			sumsOfUpgradePrices.Add( sumUpToThisLevel );
		}
	}

	public IxdeniaNumber GetSumOfUpgradePrices( int firstOriginLevel, int lastDestinationLevel ) {
		if ( sumsOfUpgradePrices.Count < lastDestinationLevel ) {
			PrecalculateSumOfUpgradePrices( lastDestinationLevel );
		}
		// Both indices are 1 based levels; a firstOriginLevel of 0 would read index -1 and throw.
		return sumsOfUpgradePrices[lastDestinationLevel - 1] - sumsOfUpgradePrices[firstOriginLevel - 1];
	}

	/// <summary>
	/// Computed without the cache; like the cached path, it skips reassemblies that are already
	/// bought.
	/// </summary>
	public IxdeniaNumber CalculateSumOfUpgradePrices( int firstOriginLevel, int lastDestinationLevel ) {
		IxdeniaNumber sum = 0f;
		for ( int destinationLevel = firstOriginLevel, lastOriginLevel = ( lastDestinationLevel - 1 ); destinationLevel <= lastOriginLevel; destinationLevel++ ) {
			sum += CalculatePriceOfOneUpgradeIncludingReassembly( destinationLevel );
		}
		return sum;
	}

	public IxdeniaNumber GetFirstUpgradePrice( ) {
		// The list is seeded in the constructor, so this branch does not run in normal use.
		if ( sumsOfUpgradePrices.Count == 0 ) {
			PrecalculateSumOfUpgradePrices( 1 );
		}
		return sumsOfUpgradePrices[0];
	}
}
