/*
 * A value object for a daily gift of some type and count. A module gift always has count 1 and
 * also carries a tier.
 */
using UnityEngine;

public class DailyGift {

	DailyGiftType type;
	int count;
	public DailyGift( DailyGiftType type, int count ) {
		this.type = type;
		this.count = count;
	}
	public DailyGiftType GetType( ) {
		return type;
	}
	public int GetCount( ) {
		return count;
	}
}
public class ModuleDailyGift : DailyGift {

	ModuleDailyGiftTier tier;
	public ModuleDailyGift( ModuleDailyGiftTier tier ) : base( DailyGiftType.Module, 1 ) {
		this.tier = tier;
	}

	public ModuleDailyGiftTier GetTier( ) {
		return tier;
	}
}
