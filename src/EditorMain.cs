/*
 * Runs a level editor for grid maps. Start loads the saved maps into a dictionary and a sorted
 * dropdown, then builds a grid of clickable dots. A click on a dot records its cell and opens a
 * panel, and OK places an equation there and links it to any equation it crosses. The save and
 * show methods share the dictionary, the dropdown's selected index and the two input fields. The
 * store is one string: each map record is split by '@', its header comes first, and records are
 * joined by ';'.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EditorMain : MonoBehaviour {
	//------------data-----------
	public InputField nameIF;
	public InputField levelIF;
	public Dropdown dataDropDown;
	/// <summary>
	/// Maps a record's header (the text before '@') to the whole record; dropdown option texts are
	/// these keys.
	/// </summary>
	Dictionary<string, string> dictionary=new Dictionary<string, string>();

	//------------base-----------
	public GameObject Dot;
	GizmosStage gizmosStage;

	//----------setlayout------------
	public Image panel;
	public GameObject EV_Ins;
	EquationManager EM;
	GameObject EV_Stage;
	/// <summary>
	/// Grid cell of the last clicked dot, read later by OK.
	/// </summary>
	int ox,oy;

	public void Clean()
	{
		EM.ClearPool ();
		EV_Stage.GetComponent<StageSet> ().ClearAndSetLevel (0, 0, true);
	}

	Vector3 getPositionWithMapXY(int x,int y)
	{
		// Cell to stage position, e.g. ox=1, gap=2, x=3 gives 1+3*2=7 on x.
		return new Vector3 (gizmosStage.ox + x * gizmosStage.gap, gizmosStage.oy + y * gizmosStage.gap, 3f);
	}

	void Start () {
		List<string> options=new List<string>();
		dataDropDown.ClearOptions ();
		string alldata = GameData.instance ().LoadEditorData ();
		// The store returns this sentinel when nothing is saved; SaveEditorData writes the same
		// text when no map is left.
		if (alldata != "Data is EMPTY") {
			string[] datas = alldata.Split (';');
			foreach (string data in datas) {
				string[] d = data.Split ('@');
				string name = d [0];
				// A header that appears twice in the store makes Dictionary.Add throw.
				dictionary.Add (name, data);
				options.Add (name);
			}
		}
		// Sorting happens before AddOptions, so option index 0 is the first name in NameComparer
		// order.
		options.Sort (new NameComparer ());
		dataDropDown.AddOptions (options);

		EM = GameObject.Find ("Script").GetComponent<EquationManager> ();
		EV_Stage = GameObject.Find ("EV_Stage").gameObject;
		gizmosStage = EV_Stage.GetComponent<GizmosStage> ();
		
		//init map dot
		var DX = Mathf.CeilToInt (gizmosStage.dx / gizmosStage.gap);
		var DY = Mathf.CeilToInt (gizmosStage.dy / gizmosStage.gap);
		for (int x = 0; x < DX; x++) {
			for (int y = 0; y < DY; y++) {
				GameObject dot = Instantiate (Dot) as GameObject;
				dot.transform.parent = transform;
				// Update parses this "x:y" name back into the clicked cell.
				dot.name = x + ":" + y;
				dot.transform.localPosition = getPositionWithMapXY (x, y) + new Vector3 (0, 0, 80);
			}
		}
		Destroy (Dot);

		ShowEditorData ();
	}

	void Update () {
		// Clicks are ignored while the panel is open or when the pointer is over UI.
		if (Input.GetMouseButtonDown (0) && !panel.gameObject.activeSelf && !EventSystem.current.IsPointerOverGameObject ()) {
			var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hitInfo;
			if (Physics.Raycast (ray,out hitInfo)) {
				var name=hitInfo.collider.gameObject.name;
				// Any collider the ray hits must be named "x:y" like the dots, or int.Parse
				// throws.
				var xy = name.Split (':');
				ox = int.Parse (xy [0]);
				oy = int.Parse (xy [1]);
				panel.gameObject.SetActive (true);
			}
		}
	}

	public void Cancel()
	{
		panel.gameObject.SetActive (false);
	}

	public void OK()
	{
		// Dropdown index 0 means length 2, and the span checked is length*2+1 cells, so 5 cells
		// for index 0.
		int length=panel.transform.FindChild("LengthDD").GetComponent<Dropdown> ().value+2;
		var d = panel.transform.FindChild("DirectionDD").GetComponent<Dropdown> ().value;
		EqualVisual.Direction direction = EqualVisual.Direction.Left;
		switch (d) {
		case 0:direction=EqualVisual.Direction.Left;break;
		case 1:direction=EqualVisual.Direction.Right;break;
		case 2:direction=EqualVisual.Direction.Up;break;
		case 3:direction=EqualVisual.Direction.Down;break;
		}
		GameObject intersectEqv;
		int intersetedGrid;
		int intersectingGrid;
		// Placement happens only when the stage reports room; the out values describe an equation
		// the new one would cross.
		if (EV_Stage.GetComponent<StageSet> ().isSpaceEditMode (ox, oy, direction, length * 2 + 1, out intersectEqv, out intersetedGrid, out intersectingGrid)) {
			EqualData ed = EM.GenerateEquation (length);
			GameObject ev = Instantiate (EV_Ins) as GameObject;
			ev.name = "EqualVisual" + ed.ID;
			ev.GetComponent<EqualVisual> ().SetData (ed);
			ev.GetComponent<EqualVisual> ().Point = new Vector2 (ox, oy);
			ev.GetComponent<EqualVisual> ().SetDirection (direction);
			// Depth comes from the ID, e.g. ID 4 gives z=12, so each equation sits on its own
			// layer.
			ev.transform.position = new Vector3 (0, 0, ed.ID * 3f);
			EV_Stage.GetComponent<StageSet> ().SetinEqual (ev);
			
			if (intersectEqv != null) {
				int linkNumber = intersectEqv.GetComponent<EqualVisual> ().GetData ().GetLinkNumByIndex (intersetedGrid, true);
				EqualData ped = intersectEqv.GetComponent<EqualVisual> ().GetData ();
				// A value of -1 marks a cell that is already linked to another equation, so the
				// link goes to that cell's owner (Node and NodeDataIndex) instead.
				if (intersectEqv.GetComponent<EqualVisual> ().GetData ().ElementsData [intersetedGrid].ElementsValue == -1) {
					ped = intersectEqv.GetComponent<EqualVisual> ().GetData ().Node;
					intersetedGrid = intersectEqv.GetComponent<EqualVisual> ().GetData ().NodeDataIndex;
				}
				ed = ev.GetComponent<EqualVisual> ().GetData ();
				// The crossing cell of the new equation takes -1 so it shows the owner's value
				// through Node and NodeDataIndex.
				ed.ElementsData [intersectingGrid].ElementsValue = -1;
				ed.Node = ped;
				ed.NodeDataIndex = intersetedGrid;
				ed.NodeID = linkNumber;
				ev.GetComponent<EqualVisual> ().Layout ();
			}
		}
		// The panel closes whether or not anything was placed.
		Cancel ();
	}

	public void ChangeName()
	{
		// levelIF must hold an integer; empty or non-numeric text makes int.Parse throw.
		EV_Stage.GetComponent<StageSet> ().StructLevel = int.Parse(levelIF.text);
		string data=EV_Stage.GetComponent<StageSet> ().SerializeMap (nameIF.text);

		string name = dataDropDown.options [dataDropDown.value].text;


		List<Dropdown.OptionData> options = dataDropDown.options;
		Dropdown.OptionData option = new Dropdown.OptionData ();
		option.text = data.Split ('@') [0];
		options [dataDropDown.value] = option;
		dataDropDown.options = options;

		dictionary.Remove (name);
		// If the new header already belongs to another entry, Dictionary.Add throws.
		dictionary.Add (data.Split ('@') [0], data);
		ShowEditorData ();

		SaveEditorData ();
	}

	public void Undo()
	{

	}

	public void AddMap()
	{
		Clean ();
		nameIF.text = "New";
		levelIF.text = string.Empty;
		// A second AddMap before the new map is saved starts that one over (it stays the last entry).
		if (!dictionary.ContainsKey ("New")) {
			dictionary.Add ("New", string.Empty);
			dataDropDown.AddOptions (new List<string> () { "New" });
		}
		// The "New" option is the last one, since AddOptions appends it.
		dataDropDown.value = dataDropDown.options.Count-1;
		ShowEditorData ();
	}

	public void DeleteMap()
	{
		string name = dataDropDown.options [dataDropDown.value].text;
		dictionary.Remove (name);
		List<Dropdown.OptionData> options = dataDropDown.options;
		options.RemoveAt (dataDropDown.value);
		dataDropDown.options = options;
		// After a delete the first option is selected and shown, and SaveEditorData then writes
		// the shown map over that entry.
		dataDropDown.value = 0;

		ShowEditorData ();
		SaveEditorData ();
	}

	public void SaveEditorData()
	{
		// After AddMap this stays empty until a level is typed, so saving before that throws in
		// int.Parse.
		EV_Stage.GetComponent<StageSet> ().StructLevel = int.Parse(levelIF.text);
		string data=EV_Stage.GetComponent<StageSet> ().SerializeMap (nameIF.text);
		string[] d = data.Split ('@');
		string name = d[0];
		// The shown map takes the place of the selected entry, under its name now; with no entry
		// left (the last map deleted) nothing is put back.
		if (dataDropDown.options.Count > 0) {
			dictionary.Remove (dataDropDown.options [dataDropDown.value].text);
			dataDropDown.options [dataDropDown.value].text = name;
			dictionary [name] = data;
		}
		print ("save:" + name);
		string alldata = string.Empty;
		Dictionary<string,string>.KeyCollection keys=dictionary.Keys;
		foreach (string k in keys) {
			string v;
			dictionary.TryGetValue (k, out v);
			// The empty placeholder of a map added but not yet named is left out.
			if (v == string.Empty)
				continue;
			alldata = alldata + v + ';';	
		}
		// With no map left the store holds the sentinel that its readers take for "nothing saved".
		alldata = alldata == string.Empty ? "Data is EMPTY" : alldata.Substring (0, alldata.Length - 1);
		GameData.instance ().SaveEditorData (alldata);
	}

	public void ShowEditorData()
	{
		// With no map (none saved yet, or the last one deleted) there is nothing to show.
		if (dataDropDown.options.Count == 0)
			return;
		string key=dataDropDown.options[dataDropDown.value].text;

		string data;
		dictionary.TryGetValue (key,out data);
		// A header missing from the dictionary leaves data null, which passes this check and makes
		// Split throw.
		if (data != string.Empty) {
			string[] d = data.Split ('@');
			string[] t = d [0].Split (',');
			nameIF.text = t [0];
			// The header's fields are split by ','; the name is field 0 and the level is field 3.
			levelIF.text = t [3];
			GameObject.Find ("Script").GetComponent<Main> ().ParseAndRegisterData (d[1]);
		}
		EV_Stage.GetComponent<StageSet> ().Middle (true);
	}
}

/// <summary>
/// Orders names by the text after their first two characters, then by those two characters, e.g.
/// "b0A" comes before "a1Z" because "A" &lt; "Z". Names shorter than two characters make Substring
/// throw.
/// </summary>
public class NameComparer:IComparer<string>
{
	#region IComparer implementation
	public int Compare (string x, string y)
	{
		string sx = x.Substring (2, x.Length - 2);
		string sy= y.Substring (2, y.Length - 2);
		int result = string.Compare (sx, sy);
		if (result == 0) {
			return string.Compare(x.Substring (0, 2), y.Substring (0, 2));
		} else {
			return result;
		}
	}
	#endregion
}
