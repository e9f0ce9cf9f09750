/*
 * A Unity UI button that schedules a tooltip after tooltipThreshold seconds of pressing, and skips
 * its normal click when that tooltip appeared. OnPointerDown starts the timer, ShowTooltip sets
 * the tooltipShowed flag, and OnPointerClick clears that flag or cancels the timer. Lock adds a
 * second flag that IsInteractable also checks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class IxdeniaButton : Button {
	[HideInInspector]
	public bool hasTooltip = false;
	[HideInInspector]
	public float tooltipThreshold = 1f;
	[HideInInspector]
	public string tooltipText = string.Empty;
	[HideInInspector]
	public bool wrapTooltip = true;
	public bool playClickSound = true;
	private bool tooltipShowed;
	private bool isLocked = false;

	// Custom listeners
	public Action onMouseDownEventListener;
	public Action onMouseUpEventListener;

	public override void OnPointerClick(PointerEventData eventData) {
		if(onMouseUpEventListener != null) {
			onMouseUpEventListener();
		}

		// A shown tooltip swallows this one click, so base click handlers do not run, but the
		// mouse-up listener already has.
		if(tooltipShowed) {
			tooltipShowed = false;
		} else {
			CancelInvoke("ShowTooltip");
			base.OnPointerClick (eventData);
		}

		// The sound plays even when the tooltip swallowed the click.
		if(playClickSound && interactable) {
			AudioManager.PlaySound(SoundEffectName.button_tap);
		}
	}

	public override void OnPointerDown(PointerEventData eventData) {
		if(onMouseDownEventListener != null) {
			onMouseDownEventListener();
		}

		base.OnPointerDown (eventData);

		// A tooltip from an earlier press released off the button no longer swallows this one.
		tooltipShowed = false;
		if(hasTooltip) {
			Invoke("ShowTooltip", tooltipThreshold);
		}
	}

	void ShowTooltip() {
		if(tooltipText == string.Empty) {
			// The generated text is stored in tooltipText, so later presses reuse it.
			tooltipText = "This is the " + IxdeniaUtils.GetSpaceSeparatedStringFromObject(name);
		}
		
		tooltipShowed = true;
		TooltipController.AddTooltip(tooltipText, wrapTooltip, gameObject);
	}

	public virtual void Lock() {
		isLocked = true;

		interactable = false;
	}

	public virtual void Unlock() {
		isLocked = false;

		interactable = true;
	}

	/// <summary>
	/// A locked button stays inert even if interactable is set true without calling Unlock.
	/// </summary>
	public override bool IsInteractable() {
		return base.IsInteractable() && !isLocked;
	}
}
