using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Message box on the prefab "GUI/BasicDialog", drawn with OnGUI in the middle of the screen in
/// front of the other GUI. It shows nothing until one of the start methods is called. Any button
/// reports to the listener and then closes the dialog; a listener that destroys it too does no
/// harm. While it is shown, BasicButton and ClickDialogOutside ignore taps.
/// </summary>
public class BasicDialog : MonoBehaviour {
	
	/// <summary>
	/// GUI.depth puts lower values in front. The screens draw at 0 (ConstructionGUI at 10) and the
	/// loading toast at -1, so the dialog is in front of all of them and gets the click first.
	/// </summary>
	private const int GUI_DEPTH = -2;
	
	private const int TYPE_NONE = 0;
	private const int TYPE_SINGLE_BUTTON = 1;
	private const int TYPE_YES_NO = 2;
	private const int TYPE_MULTI_ROW = 3;
	
	/// <summary>
	/// The dialogs started and not yet closed.
	/// </summary>
	private static readonly List<BasicDialog> shownDialogs = new List<BasicDialog>();
	
	/// <summary>
	/// Given back unchanged to the listener, so it can tell its dialogs apart.
	/// </summary>
	public int dialogId;
	
	private int type = TYPE_NONE;
	private string text;
	private string[] buttonTexts;
	private Texture2D icon;
	private OnClickListener listener;
	private bool closed = false;
	
	/// <summary>
	/// One "OK" button; it calls onDialogButtonClicked with button number 0.
	/// </summary>
	public void startSingleButtonDialogWithText (string text, OnClickListener listener, Texture2D icon = null) {
		show(TYPE_SINGLE_BUTTON, text, new string[] { "OK" }, listener, icon);
	}
	
	/// <summary>
	/// "Yes" calls onDialogButtonClicked with button number 0; "No" calls onYesNoDialogNoClicked.
	/// </summary>
	public void startYesNoDialogWithText (string text, OnClickListener listener, Texture2D icon = null) {
		show(TYPE_YES_NO, text, new string[] { "Yes", "No" }, listener, icon);
	}
	
	/// <summary>
	/// One button per row, top to bottom; each calls onDialogButtonClicked with its row index.
	/// </summary>
	public void startMultiRowDialog (string text, string[] buttonTexts, OnClickListener listener, Texture2D icon) {
		show(TYPE_MULTI_ROW, text, buttonTexts != null ? buttonTexts : new string[0], listener, icon);
	}
	
	void show (int type, string text, string[] buttonTexts, OnClickListener listener, Texture2D icon) {
		this.type = type;
		this.text = text;
		this.buttonTexts = buttonTexts;
		this.listener = listener;
		this.icon = icon;
		closed = false;
		if (!shownDialogs.Contains(this)) shownDialogs.Add(this);
	}
	
	/// <summary>
	/// True while a started dialog is on screen.
	/// </summary>
	internal static bool isAnyShown () {
		// Dialogs destroyed without OnDestroy (the host clearing the scene) drop out here.
		shownDialogs.RemoveAll(d => d == null || d.gameObject == null);
		foreach (BasicDialog d in shownDialogs)
			if (!d.closed && d.isActiveAndEnabled) return true;
		return false;
	}
	
	void OnDestroy () {
		shownDialogs.Remove(this);
	}
	
	void OnGUI () {
		if (type == TYPE_NONE || closed) return;
		
		GUI.depth = GUI_DEPTH;
		
		// The box is 60% of the screen wide; the message takes 30% of the screen height and each
		// row of buttons 12%. Example: 960x640 gives a 576 px wide box, a 192 px message area and
		// 76.8 px rows.
		int rows = type == TYPE_MULTI_ROW ? buttonTexts.Length : 1;
		float margin = Screen.height * 0.02f;
		float w = Screen.width * 0.6f;
		float textH = Screen.height * 0.3f;
		float rowH = Screen.height * 0.12f;
		float h = margin + textH + rows * (rowH + margin) + margin;
		float x = (Screen.width - w) * 0.5f;
		float y = (Screen.height - h) * 0.5f;
		
		GUI.Box(new Rect(x, y, w, h), "");
		
		// The icon sits left of the message, as tall as half the message area.
		float textX = x + margin;
		if (icon != null)
		{
			float iconSize = textH * 0.5f;
			GUI.DrawTexture(new Rect(textX, y + margin + (textH - iconSize) * 0.5f, iconSize, iconSize), icon);
			textX += iconSize + margin;
		}
		GUI.Label(new Rect(textX, y + margin, x + w - margin - textX, textH), text);
		
		float rowY = y + margin + textH + margin;
		if (type == TYPE_SINGLE_BUTTON)
		{
			float bw = w * 0.4f;
			if (GUI.Button(new Rect(x + (w - bw) * 0.5f, rowY, bw, rowH), buttonTexts[0]))
				buttonClicked(0);
		}
		else if (type == TYPE_YES_NO)
		{
			float bw = w * 0.4f;
			float gap = (w - bw * 2f) / 3f;
			if (GUI.Button(new Rect(x + gap, rowY, bw, rowH), buttonTexts[0]))
				buttonClicked(0);
			else if (GUI.Button(new Rect(x + gap * 2f + bw, rowY, bw, rowH), buttonTexts[1]))
				noClicked();
		}
		else
		{
			for (int i = 0; i < buttonTexts.Length; i++)
			{
				if (GUI.Button(new Rect(x + margin, rowY + i * (rowH + margin), w - margin * 2f, rowH), buttonTexts[i]))
				{
					buttonClicked(i);
					break;
				}
			}
		}
	}
	
	void buttonClicked (int buttonNumber) {
		if (closed) return;
		closed = true;
		if (listener != null) listener.onDialogButtonClicked(buttonNumber, dialogId, gameObject);
		Destroy(gameObject);
	}
	
	void noClicked () {
		if (closed) return;
		closed = true;
		if (listener != null) listener.onYesNoDialogNoClicked(dialogId, gameObject);
		Destroy(gameObject);
	}
	
	public interface OnClickListener
	{
		void onDialogButtonClicked(int buttonNumber, int dialogId, GameObject dialog);
		void onYesNoDialogNoClicked(int dialogId, GameObject dialog);
	}
}
