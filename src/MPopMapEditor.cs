/*
 * Builds a map-generation command string in an input field from button presses and can hand that
 * string to the old map generator. OnButtonDown appends dot-separated entries and OnButtonTag adds
 * a comma-separated list inside "<...>" after the current entry. A single undo snapshot is kept,
 * and a second snapshot is taken when the button panel opens. The static fields carry the last
 * generated text and the custom-map toggle to the next instance of the editor.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class MPopMapEditor : MonoBehaviour {
	/// <summary>
	/// Set only by ResetGenerateMap, and reloaded into the field and the undo buffer by Start.
	/// </summary>
	public static string LastSaveEditorData = "";
	public static bool UseCustomMap = false;
	public UISwitchChild panelGroup;
	public GameObject buttonPanel;
	public InputField inputField;
	public InputField jumpLevelField;
	public Toggle customMapToggle;

	/// <summary>
	/// Snapshot taken when the "panel" button opens the button panel; "no_save" restores it.
	/// </summary>
	string editorDataWhenOpenPanel = "";
	/// <summary>
	/// One-step undo buffer. OnButtonTag and OnButtonDown overwrite it before every edit, so
	/// "back_edit" only restores the text as it was before the most recent button.
	/// </summary>
	string lastStepDataEditorString = "";

	/// <summary>
	/// True while no "&lt;" tag list is open. OnButtonTag opens a list and OnButtonDown closes it
	/// with "&gt;".
	/// </summary>
	bool isTagClosed = true;
	// Use this for initialization
	void Start () {
		lastStepDataEditorString = LastSaveEditorData;
		inputField.text = LastSaveEditorData;
		if (UseCustomMap){
			customMapToggle.isOn = true;
		}
	}

	public void OnMainButtonDown(string type){
		switch (type){
			case "panel":
				{
					buttonPanel.gameObject.SetActive(true);
					editorDataWhenOpenPanel = inputField.text;
					break;
				}
			case "hide_panel":
				{
					buttonPanel.gameObject.SetActive(false);
					this.isTagClosed = true;
					break;
				}
			case "back_edit":
				{
					inputField.text = this.lastStepDataEditorString;
					break;
				}
			case "no_save":
				{
					buttonPanel.gameObject.SetActive(false);
					inputField.text = this.editorDataWhenOpenPanel;
					break;
				}
			case "copy_board":
				{
					TextEditor te = new TextEditor();
					te.text = this.inputField.text;
					te.OnFocus();
					te.Copy();
					break;
				}
			case "jump_level":
				{
					int level = 0;
					// If parsing fails, TryParse sets level to 0, so a non-numeric field saves and
					// resets to level 0.
					int.TryParse(this.jumpLevelField.text, out level);
					GameData.Instance.levels = level;
					GameData.Instance.SaveGameData();
					GameManager.instance.ResetGame();
					break;
				}
			case "read_level":
				{
					int level = GameData.Instance.levels;
					int.TryParse(this.jumpLevelField.text, out level);
					break;
				}
			case "generate":
				{
					this.ResetGenerateMap();
					break;
				}
			case "close":
				{
					this.GetComponent<UIPopAnimate>().PopEnd();
					break;
				}
		}
    }

	public void ResetGenerateMap(){
		// Empty text returns at once, so the stored text and the generator command keep their old
		// values.
		if(inputField.text == string.Empty){
			return;
		}
		LastSaveEditorData = inputField.text;
		MapGeneratorOld.Instance.baseGeneratorCommand = inputField.text;
		MapGeneratorOld.Instance.GenerateStart();
	}

	public void OnSwitchPage(int type){
		panelGroup.index = type;
	}

	public void OnButtonTag(string tag){
		this.lastStepDataEditorString = this.inputField.text;
		if (this.isTagClosed){
			this.inputField.text += "<";
			this.isTagClosed = false;
		}
		// Right after a list is opened the last char is '<', so the first tag gets no separator.
		// Example: "S.A" with tag "x" gives "S.A<x", then tag "y" gives "S.A<x,y".
		char lastChar = this.inputField.text.ToCharArray()[this.inputField.text.Length - 1];
		if (lastChar == '<'){
			this.inputField.text += tag;
		}else{
			this.inputField.text += "," + tag;
		}
    }

	public void OnButtonDown(string type){
		this.lastStepDataEditorString = this.inputField.text;
		if(!this.isTagClosed){
			this.inputField.text += ">";
			this.isTagClosed = true;
		}
		// An empty or blank field starts with "S." unless the entry is "S" itself. Example: ""
		// with "A" gives "S.A", and "S.A<x,y" with "B" gives "S.A<x,y>.B".
		if (this.inputField.text.Trim() == string.Empty){
			if(type != "S"){
				this.inputField.text = ("S." + type);
			}else{
				this.inputField.text += type;
			}
		}else{
			this.inputField.text += "." + type;
		}
		if(type == "SEED"){
			// Range(0, int.MaxValue) on ints excludes the upper bound, so the seed lies in 0 to
			// int.MaxValue - 1.
			this.inputField.text += ("<" + UnityEngine.Random.Range(0,int.MaxValue) + ">");
		}
    }

	void OnDestroy(){
		// Stored so that the next editor instance's Start can restore the toggle.
		UseCustomMap = customMapToggle.isOn;
	}
}
