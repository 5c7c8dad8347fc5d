/*
 * Selectable that drives the cursor state. Entering sets enterState and registers this object as
 * CurrentObject, and leaving sets exitState. When it is disabled, or becomes non-interactable
 * after a pointer release, it restores exitState, but only while it still owns the cursor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Hoverable : CustomSelectable
{
	public delegate bool CheckValidDelegate();

	public CursorController.State enterState = CursorController.State.Hovering;
	public CursorController.State exitState;
	public CheckValidDelegate isValid;


	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);

		if (isValid == null || (isValid != null && isValid()))
			CursorController.SetState(enterState, this);
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);

		if (isValid == null || (isValid != null && isValid()))
			CursorController.SetState(exitState);
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);

		if (CursorController.CurrentObject != null)
			StartCoroutine(CheckInteractableDelayed());
	}

	IEnumerator CheckInteractableDelayed()
	{
		// Checks interactable one frame later, after the rest of this frame's click handling has
		// run.
		yield return null;

		if (!interactable)
			CheckCursorExit();
	}

	private void CheckCursorExit()
	{
		// The ownership check keeps another element's cursor state intact.
		if (CursorController.CurrentObject == this)
			CursorController.SetState(exitState);
	}

	protected override void OnDisable()
	{
		base.OnDisable();

        CheckCursorExit();
	}

}
