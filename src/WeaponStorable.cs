/*
 * Holds one weapon's saved state: level, modules by slot, slot name, reassembly flag, kills and
 * total damage, filled in by its constructor.
 */
using System.Collections.Generic;

[System.Serializable]
public class WeaponStorable {

	public int level;
	/// <summary>
	/// Keys are slot indices; the constructor stores the passed dictionary itself.
	/// </summary>
	public Dictionary<int, Module> modulesBySlotIndex;
	public string slotName;
	public bool isCurrentReassemblyBought;
	public int kills;
    public IxdeniaNumber damageDealtSinceBeginning;

	public WeaponStorable(int aLevel, Dictionary<int, Module> aModulesBySlotIndex, string aSlotName, bool aIsCurrentReassemblyBought, int aKills, IxdeniaNumber aDamageDealtSinceBeginning) {
		level = aLevel;
		modulesBySlotIndex = aModulesBySlotIndex;
		slotName = aSlotName;
		isCurrentReassemblyBought = aIsCurrentReassemblyBought;
		kills = aKills;
        damageDealtSinceBeginning = aDamageDealtSinceBeginning;
    }
}
