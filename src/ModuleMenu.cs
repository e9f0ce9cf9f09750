/*
 * An abstract full-screen menu showing one module's name, description, buff, image, colors, tier
 * and scope, all filled in by SetModule. Init registers general listeners first and
 * subclass-specific ones second. It also holds a waiting-to-attach flag, which subclasses raise
 * and outside code reads and clears.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ModuleMenu : Menu {

	private static readonly Color DAMAGE_COLOR = Color.red;
	private static readonly Color SPEED_COLOR = new Color(0f, 0.75f, 1f);
	private static readonly Color MONEY_COLOR = Color.green;
	private static readonly Color CRITICAL_COLOR = Color.yellow;
	
	private Module module;
	private bool isWaitingToAttachModule;

	public override void Init() {
		base.Init();
		AddGeneralButtonListeners();
		AddSpecificButtonListeners();
	}
	
	protected abstract void AddSpecificButtonListeners();
	
	protected virtual void AddGeneralButtonListeners() {
	}
	
	protected override bool IsFullScreen() {
		return true;
	}

	protected override bool HasScroll() {
		return false;
	}

	public virtual void SetModule(Module module) {
		this.module = module;

		GetText("Name").text = module.GetName();
		GetText("Description").text = module.GetDescription();
		GetText("BuffText").text = module.GetBuffName();
		SetImage();
		SetNameColor();
		ModuleItem.SetViewTierAndScope(transform, module);
		SetScopeTextColor(GetText("ScopeText"), module.BUFF);
	}

	/// <summary>
	/// The components are written on a 0–255 scale and divided by 255. For example, Damage (77, 16,
	/// 15) becomes about (0.302, 0.063, 0.059). Any other buff throws.
	/// </summary>
	public static void SetScopeTextColor(Text text, ModuleBuff buff) {
		Vector3 color;
		
		switch (buff) {
			case ModuleBuff.CriticalDamage:
				color = new Vector3(77, 70, 15);
				break;
			case ModuleBuff.Damage:
				color = new Vector3(77, 16, 15);
				break;
			case ModuleBuff.Money:
				color = new Vector3(16, 58, 15);
				break;
			case ModuleBuff.Speed:
				color = new Vector3(13, 63, 98);
				break;
			default: throw new UnityException();		
		}
		color /= 255;
		text.color = new Color(color.x, color.y, color.z);		
	}

	private void SetImage() {
		// Every buff needs a child named Images/<buff>Module. Only the one matching this module's
		// buff is left active.
		foreach (ModuleBuff buff in ModulesModel.GetBuffs()) {
			GameObject image = FindGameObject("Images/" + buff + "Module");
			image.SetActive(buff == module.BUFF);
		}
	}

	/// <summary>
	/// Only the four known buffs have a name color; any other buff throws.
	/// </summary>
	private void SetNameColor() {
		Color color;

		if (module.BUFF == ModuleBuff.Damage) {
			color = DAMAGE_COLOR;
		} else if (module.BUFF == ModuleBuff.Speed) {
			color = SPEED_COLOR;
		} else if (module.BUFF == ModuleBuff.Money) {
			color = MONEY_COLOR;
		} else if (module.BUFF == ModuleBuff.CriticalDamage) {
			color = CRITICAL_COLOR;
		} else {
			throw new UnityException();
		}
		GetText("Name").color = color;
	}
	
	public Module GetModule() {
		return module;
	}
	
	public bool IsWaitingToAttachModule() {
		return isWaitingToAttachModule;
	}

	public void StopWaitingToAttachModule() {
		isWaitingToAttachModule = false;
	}

	protected void StartWaitingToAttachModule() {
		isWaitingToAttachModule = true;
	}
}
