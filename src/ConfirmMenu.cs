/*
 * Generic yes/no dialog: callers set the question and optional callbacks, and either button hides
 * the dialog before running its callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmMenu : Menu
{

	public static ConfirmMenu instance;

	/// <summary>
	/// A listener stays set until it is replaced, so a caller that sets none gets the previous
	/// caller's listener; a null listener is skipped.
	/// </summary>
	Action confirmListener;
	Action cancelListener;


	public ConfirmMenu()
	{
	}


	public override void Init ()
	{
		base.Init ();
		AddButtonClickListener(
			"ConfirmButton",
			() => { Hide(); if (confirmListener != null) confirmListener(); }
		);
		AddButtonClickListener(
			"CancelButton",
			() => { Hide(); if (cancelListener != null) cancelListener(); }
		);
	}


	public void SetQuestionText(string text)
	{
		GetText("QuestionText").text = text;
	}


	protected override bool HasScroll()
	{
		return false;
	}


	public void SetConfirmListener(Action listener)
	{
		confirmListener = listener;
	}


	public void SetCancelListener(Action listener)
	{
		cancelListener = listener;
	}

}
