/*
 * Drives a modal dialog. ShowDialog fills the message label and the button labels, replaces every
 * handler on the two click events with the given callbacks (or HideDialog when a callback is
 * null), then activates the object. The UI buttons are expected to call OkButton_Click and
 * CancelButton_Click, which raise those events. Because the handlers are cleared on each
 * ShowDialog, callbacks from an earlier dialog never fire on a later one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameDialog : MonoBehaviour
{
	public delegate void GameDialogEventHandler();

	public event GameDialogEventHandler OnOkClick;
	public event GameDialogEventHandler OnCancelClick;

	public UILabel lbInfo;
	public List<UILabel> lbButtons;
	public CheckBox cbxBox;

	public void SetTextInfo(string text)
	{	lbInfo.text = text;
	}

	public void SetButtonText(string text)
	{
		// Labels take the '|'-separated parts in order, so "OK|Cancel" puts "OK" on label 0 and
		// "Cancel" on label 1. Parts beyond the label count are dropped, and labels without a part
		// keep their old text.
		string[] arrStr = text.Split('|');
		if (arrStr.Length > 0)
		{
			for (int i = 0; i < arrStr.Length; i++)
			{
				if (lbButtons.Count > i)
				{
					lbButtons[i].text = arrStr[i];
				}
			}
		}
	}

	public void OkButton_Click()
	{
		if (OnOkClick != null)
		{
			OnOkClick();
		}
	}

	public void CancelButton_Click()
	{
		if (OnCancelClick != null)
		{
			OnCancelClick();
		}
	}

	public void RemoveOkEventsHandle()
	{
		if (OnOkClick != null)
		{
			// The subscribers are copied out first so the event can be unsubscribed one handler at
			// a time while the loop runs.
			Delegate[] clientList = OnOkClick.GetInvocationList();
			
			foreach (GameDialogEventHandler handler in clientList) 
			{
				OnOkClick -= handler;
			}
		}
	}


	public void RemoveCancelEventsHandle()
	{
		if (OnCancelClick != null)
		{
			Delegate[] clientList = OnCancelClick.GetInvocationList();
			
			foreach (GameDialogEventHandler handler in clientList) 
			{
				OnCancelClick -= handler;
			}
		}
	}

	/// <summary>
	/// a open Dialog ,require set 
	/// text, button text, 
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="funcOkCallback">Func ok callback.</param>
	/// <param name="funcCancelCallback">Func cancel callback.</param>
	/// <param name="lstButtonText">Lst button text.</param>
	public void ShowDialog(string text, GameDialogEventHandler funcOkCallback = null, GameDialogEventHandler funcCancelCallback = null, string lstButtonText = "ĐÓNG")
	{
		// Deactivating before the final SetActive(true) makes Unity run OnDisable and OnEnable on
		// the dialog's components even when the dialog was already open.
		this.gameObject.SetActive(false);
		SetTextInfo(text);
	    SetButtonText(lstButtonText);
		//Remove the events
		RemoveOkEventsHandle();
		RemoveCancelEventsHandle();
		
		if(funcOkCallback != null)
		{
			OnOkClick += funcOkCallback;
		}
		else
		{
			OnOkClick += HideDialog;
		}
		
		//cancel event
		if(funcCancelCallback != null)
		{
			OnCancelClick += funcCancelCallback;
		}
		else
		{
			OnCancelClick += HideDialog;
		}

		this.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Hides the dialog.
	/// </summary>
	public void HideDialog()
	{
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Hides the dialog.
	/// </summary>
	public void HideDialog_Click(){
		GameObject PopUp = GameObject.FindGameObjectWithTag ("PopUp");
		PopUp.SetActive (false);
	}
}
