/*
 * Lays out equation objects on a grid of cells sized from the Gizmos extents, where a 1 marks a
 * taken cell, and then scrambles, colours, centres and serializes them. ClearAndSetLevel has to
 * run before any equation is added, because it resets the grid, the pool and the groups and
 * creates the box that every add method parents into. AddEqual hands each new equation to layout.
 * The first one goes through SetInAloneFirst. Later ones are either set apart by SetInAlone or
 * linked to a free element through structure, trySetIn and tryDirection. isSpace checks the cells
 * before SetInMapWithXY marks them, and isSetIn reports whether that last placement fit.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds each level on an integer grid of width x height cells, where a 1 in grid marks an
/// occupied cell. Equations are placed one at a time, and each is either linked to an element of an
/// earlier one or set apart from the rest.
/// </summary>
public class StageSet : MonoBehaviour {
	/// <summary>
	/// Provides dx, dy and gap, which size the grid in Start, and ox, oy and gap, which turn cells
	/// into local positions in getPositionWithMapXY.
	/// </summary>
	public GizmosStage Gizmos;
	int width;
	int height;
	/// <summary>
	/// Indexed as [x, y]. It is zeroed by both clear methods and written only by SetInMapWithXY.
	/// </summary>
	int[,]  grid;
	/// <summary>
	/// Equations in the order they were added. layout always places the last entry, and the pool
	/// index in each "i:c" string of the level lists refers to this order.
	/// </summary>
	List<GameObject> visualPool;
	/// <summary>
	/// 0 sets every equation apart along level0Di. -1 sets at most one equation apart, chosen at
	/// random, and links the rest. 1 and 2 link every equation after the first. 2 prefers elements
	/// that already have one link until some element reaches two.
	/// </summary>
	public int StructLevel;
	/// <summary>
	/// Entries are "poolIndex:elementIndex" for earlier equations' elements with zero links
	/// (level0list) or one link (level1list). They are cleared at the start of each layout call and
	/// refilled only while level0list is empty.
	/// </summary>
	List<string> level0list = new List<string>();
	List<string> level1list = new List<string>();
	/// <summary>
	/// Indices of the new equation's elements that have not yet been tried as the link point for
	/// the current root.
	/// </summary>
	List<int> elementsIndex = new List<int>();
	/// <summary>
	/// Directions still to be tried for the current element. Tried ones move into
	/// retryBackupDirection, so they can be restored when trySetIn moves on to another element.
	/// </summary>
	List<EqualVisual.Direction> retryDirection = new List<EqualVisual.Direction>();
	List<EqualVisual.Direction> retryBackupDirection = new List<EqualVisual.Direction>();

	/// <summary>
	/// Expected number of equations in the level. At StructLevel -1 the chance of setting an
	/// equation apart is the current pool count divided by this.
	/// </summary>
	int numEqual ;
	bool isSegment = false;

	//*************************初始化颜色
	float CW_saturation=0.4f;
	float CW_alpha=1.0f;
	float CW_light=0.45f;
	int CW_angle_gap = 45;
	/// <summary>
	/// Six hue angles 60 degrees apart, built lazily by GetColor and cleared with each level.
	/// Unlinked equations index it by their data ID.
	/// </summary>
	List<float> colorPool = new List<float>();
	//	0-1 R
	Color red = new Color(1.0f,0,0,1.0f);
	//	1-2 RG
	Color green = new Color(0,1.0f,0,1.0f);
	//	2-3 GB
	Color blue = new Color(0,0,1.0f,1.0f);
	//	3-4 GR
	Color red_g = new Color(1.0f,1.0f,0,1.0f);
	//	4-5 BG
	Color green_b = new Color(0,1.0f,1.0f,1.0f);
	//	5-6 RB
	Color blue_r = new Color(1.0f,0,1.0f,1.0f);
	//****************************初始化颜色
	public int threeNum = 0;
	public Sprite tsp;
	public Color[] HarmonyColor_1;
	public Color[] HarmonyColor_2;
	public Color[] HarmonyColor_3;
	public Color[] HarmonyColor_4;

	void Start () {
		// Cells per axis are rounded up, so a span of 7.2 with a gap of 1 gives 8 cells. The grid
		// must exist before either clear method runs, because both of them clear it.
		width = (int)Mathf.Ceil (Gizmos.dx/Gizmos.gap)  ;
		height = (int)Mathf.Ceil (Gizmos.dy/Gizmos.gap) ;
		grid = new int[width,height];
		visualPool = new List<GameObject>();
	}

	/// <summary>
	/// Static, so every instance shares it. It is rolled in ClearAndSetLevel for level 0 and rolled
	/// again by SetInAloneFirst when a two-element first equation does not fit.
	/// </summary>
	static EqualVisual.Direction level0Di;
	/// <summary>
	/// Set once a root element reaches its second link. After that, StructLevel 2 stops drawing
	/// from level1list.
	/// </summary>
	bool isThereLinkOK = false;
	/// <summary>
	/// Counts structure calls within one layout call. Beyond three, placement gives up with isSetIn
	/// false.
	/// </summary>
	int reStructureNum = 0;
	int retryNum = 0;
	/// <summary>
	/// Groups of equation data IDs. An equation that is set apart starts a new group, and a linked
	/// equation joins every group that already holds its root.
	/// </summary>
	public List<List<int>> structureObject;
	/// <summary>
	/// Destroys the current box without creating a new one. Until ClearAndSetLevel runs with isNew
	/// true, there is no live box for the add methods to parent into.
	/// </summary>
	public void ClearStage(){
		isThereLinkOK = false;
		isSegment = false;
		numEqual = 0;
		StructLevel = 0;
		threeNum = 0;
		System.Array.Clear (grid, 0, grid.Length);
		visualPool.Clear();
		structureObject = new List<List<int>>();
		colorPool.Clear();
		if (box != null) {
			Destroy(box);
		}
	}
	public void ClearAndSetLevel(int l,int n,bool isNew){
		isThereLinkOK = false;
		isSegment = false;
		numEqual = n;
		StructLevel = l;
		threeNum = 0;
		System.Array.Clear (grid, 0, grid.Length);
		visualPool.Clear();
		structureObject = new List<List<int>>();
		colorPool.Clear();
		if (StructLevel == 0) {
			// Random.Range with int arguments excludes the maximum, so this casts 0 to 3 to a
			// Direction.
			level0Di = (EqualVisual.Direction)Random.Range(0, 4);
		}

		// A new box is placed to the right of the previous one by a step that depends on the
		// device. The previous box is kept in oldBox, so Middle can slide it out and deleteOldBox
		// can destroy it later.
		if (isNew) {
			float x = 0f;
			if(box!=null){
				oldBox = box;
				x = oldBox.transform.localPosition.x;
			}
			box = new GameObject ();
			box.transform.parent = this.transform;
			box.transform.localScale = new Vector3 (1f, 1f, 1f);
			if(GameData.instance().isiPad()){
				box.transform.localPosition = new Vector3 (x+8.5f, 0f, 0f);
			}else if(GameData.instance().isiPhoneX()){
				box.transform.localPosition = new Vector3 (x+6.6f, 0f, 0f);
			}else{
				box.transform.localPosition = new Vector3 (x+7.7f, 0f, 0f);
			}

		} else {
			// Unity defers Destroy until the end of the frame, so childCount and GetChild(i) stay
			// stable while this loop runs.
			for(int i=0;i<box.transform.childCount;i++){
				Destroy(box.transform.GetChild(i).gameObject);
			}
		}
	}
	GameObject box = null;
	GameObject oldBox = null;
	/// <summary>
	/// Called through Invoke from Middle, three seconds on, after the slide tweens have had time to
	/// finish.
	/// </summary>
	void deleteOldBox(){
		Destroy (oldBox);
	}
	/// <summary>
	/// Places an equation at the Point it already carries, with no isSpace check. SetInMapWithXY
	/// still sets isSetIn if the equation runs off the grid.
	/// </summary>
	public void RegisterEqual(GameObject ev){
		ev.transform.parent = box.transform;
		visualPool.Add (ev);
		ev.GetComponent<EqualVisual> ().Layout ();
		SetInMapWithXY ((int)ev.GetComponent<EqualVisual> ().Point.x, (int)ev.GetComponent<EqualVisual> ().Point.y, ev);
		if (ev.GetComponent<EqualVisual> ().GetData ().Length == 3) {
			// Equations of length 3 are counted in threeNum, which is written into SerializeMap's
			// header.
			threeNum++;
		}
		ev.transform.localScale = new Vector3 (1f, 1f, 1f);
	}
	/// <summary>
	/// Performs the same steps as RegisterEqual.
	/// </summary>
	public void SetinEqual(GameObject ev){
		ev.transform.parent = box.transform;
		visualPool.Add (ev);
		ev.GetComponent<EqualVisual> ().Layout ();
		SetInMapWithXY ((int)ev.GetComponent<EqualVisual> ().Point.x, (int)ev.GetComponent<EqualVisual> ().Point.y, ev);
		if (ev.GetComponent<EqualVisual> ().GetData ().Length == 3) {
			threeNum++;
		}
		ev.transform.localScale = new Vector3 (1f, 1f, 1f);
	}
	/// <summary>
	/// The position comes from layout. Callers read the public isSetIn afterwards to learn whether
	/// the equation fit.
	/// </summary>
	public void AddEqual(GameObject ev){
		ev.transform.parent = box.transform;
		visualPool.Add (ev);
		layout ();
		if (ev.GetComponent<EqualVisual> ().GetData ().Length == 3) {
			threeNum++;
		}
		ev.transform.localScale = new Vector3 (1f, 1f, 1f);

	}
	/// <summary>
	/// Resets the level lists and reStructureNum so that structure rebuilds its candidates from the
	/// current pool and gets a fresh budget of three attempts.
	/// </summary>
	void layout(){

		GameObject ev = visualPool [visualPool.Count - 1];
		level0list.Clear ();
		level1list.Clear ();
		reStructureNum = 0;
		if (visualPool.Count == 1) {
			SetInAloneFirst (ev);
			return;
		}
		switch (StructLevel) {
			case 0:
				// SetInAlone counts its own retries in setinalonenum, so the count has to start at
				// zero for each equation.
				setinalonenum = 0;
				SetInAlone (ev, level0Di);
				break;
			case -1:
				int total = visualPool.Count;
				// For example, the 3rd of 6 equations has a 3/6 chance of being set apart, and the
				// chance grows as the pool fills. Once isSegment is set, every later equation
				// links.
				float cha = total /(float) numEqual;

				if (Random.value < cha && !isSegment) {
					isSegment = true;
					setinalonenum = 0;
					SetInAlone (ev, (EqualVisual.Direction)Random.Range (0, 4));
				} else {
					structure (ev);
				}
				break;
			case 1:
				structure (ev);
				break;
			case 2:
				structure( ev);
				break;
		}

	}
	/// <summary>
	/// Chooses a random root element, builds the candidate directions and hands off to trySetIn.
	/// When every element and direction fails, trySetIn calls back here with a fresh root, at most
	/// three times in total.
	/// </summary>
	void structure(GameObject ev){
		reStructureNum++;
		if (reStructureNum > 3){
			isSetIn = false;
			return;
		}
		if (level0list.Count == 0) {
			// Stops at Count - 1 so that the equation being placed never becomes its own root.
			for (int i = 0; i < visualPool.Count - 1; i++) {
				GameObject tembv = visualPool [i];
				EqualData ed = tembv.GetComponent<EqualVisual> ().GetData ();
				for (int c = 0; c < ed.Length; c++) {
					int linkCount = ed.GetLinkNumByIndex (c, false);
					string s = i.ToString () + ":" + c.ToString ();
					// Elements with two or more links go into neither list, so they never become
					// roots.
					if (linkCount == 0) {
						level0list.Add (s);
					} else if (linkCount == 1) {
						level1list.Add (s);
					}
				}
			}
		}
		string elementIndex;
		if (StructLevel == 2 && level1list.Count > 0 && !isThereLinkOK) {
			elementIndex = level1list [Random.Range (0, level1list.Count)];
		} else {
			elementIndex = level0list [Random.Range (0, level0list.Count)];
		}
		// For example, "2:1" selects the third pooled equation and its element 1.
		string [] indexString = elementIndex.Split(new char[]{':'});
		GameObject rootev = visualPool [int.Parse (indexString [0])];
		int rootElementIndex = int.Parse (indexString [1]);
		elementsIndex.Clear ();
		EqualData newEd = ev.GetComponent<EqualVisual> ().GetData ();
		for (int i = 0; i < ev.GetComponent<EqualVisual> ().GetData ().Length;i++) {
			elementsIndex.Add (i);
		}
		retryDirection.Clear ();
		retryBackupDirection.Clear ();
		EqualVisual.Direction rootdi = rootev.GetComponent<EqualVisual> ().GetDirection ();
		EqualData rootData = rootev.GetComponent<EqualVisual> ().GetData ();
		// A horizontal root gets the vertical directions. It gets the horizontal ones too only
		// when both equations have two elements. A vertical root gets the horizontal directions,
		// plus the vertical ones if the root has two elements.
		if (rootdi == EqualVisual.Direction.Left || rootdi == EqualVisual.Direction.Right) {
			this.retryDirection = new List<EqualVisual.Direction> () {
				EqualVisual.Direction.Up,
				EqualVisual.Direction.Down
			};
			if (rootData.Length == 2 && newEd.Length == 2) {
				retryDirection.Add (EqualVisual.Direction.Left);
				retryDirection.Add (EqualVisual.Direction.Right);
			}
		} else {
			this.retryDirection = new List<EqualVisual.Direction> () {
				EqualVisual.Direction.Left,
				EqualVisual.Direction.Right
			};
			if (rootData.Length == 2 ) {
				retryDirection.Add (EqualVisual.Direction.Up);
				retryDirection.Add (EqualVisual.Direction.Down);
			}
		};

		// Removing the root's own direction means a new equation never runs the same way as its
		// root. For example, with a Left root and two elements on both sides, Up, Down and Right
		// remain.
		if(retryDirection.Contains(rootdi)){
			retryDirection.Remove (rootdi);
		}
		trySetIn (rootev, rootElementIndex, ev);
	}


	/// <summary>
	/// Draws an element of the new equation that has not been tried yet and makes it the shared
	/// point. When none are left, it starts over with structure.
	/// </summary>
	void trySetIn(GameObject root,int rootElementIndex,GameObject ev){
		if (elementsIndex.Count == 0) {
			structure (ev);
			return;
		}
		int i = elementsIndex[Random.Range (0, elementsIndex.Count)];
		elementsIndex.Remove (i);
		tryDirection (root, rootElementIndex, ev, i);
	}
	/// <summary>
	/// Puts element u of the new equation on the root element's cell. Element u sits 2u+2 steps
	/// from Point along its direction, so Point is moved back that many cells. For example, u = 0
	/// with Right gives Point.x = root.x - 2.
	/// </summary>
	void tryDirection(GameObject root,int rootElementIndex,GameObject ev,int u){
		Vector2 rooteVector2 = root.GetComponent<EqualVisual> ().GetElementMapXY (rootElementIndex);
		EqualVisual.Direction di = retryDirection [Random.Range (0, retryDirection.Count)];
		ev.GetComponent<EqualVisual> ().SetDirection (di);
		retryDirection.Remove (di);
		retryBackupDirection.Add (di);
		int len = ev.GetComponent<EqualVisual> ().GetData ().Length;
		int linkLength = u * 2 + 1 + 1;
		int sx = 0;
		int sy = 0;
		switch (di) {
		case EqualVisual.Direction.Down:
			sy = 1;
			break;
		case EqualVisual.Direction.Left:
			sx = 1;
			break;
		case EqualVisual.Direction.Right:
			sx = -1;
			break;
		case EqualVisual.Direction.Up:
			sy = -1;
			break;
		}
		Vector2 newPoint = new Vector2 (rooteVector2.x+sx*linkLength,rooteVector2.y+sy*linkLength);

		ev.GetComponent<EqualVisual> ().Point = newPoint;

		// The root cell is passed as p so that isSpace ignores it, because the root already
		// occupies it. The root's ID keeps the neighbour check from rejecting the root's own
		// group.
		if (isSpace (ev, rooteVector2, root.GetComponent<EqualVisual>().GetData().ID)) {
			int linkNum = root.GetComponent<EqualVisual> ().GetData ().GetLinkNumByIndex (rootElementIndex, true);
			EqualData st = root.GetComponent<EqualVisual> ().GetData ();
			int stIndex = rootElementIndex;
			// A value of -1 marks a slot that is only a link. If the root element is itself such a
			// slot, the new equation points on to the equation that holds the value.
			if (root.GetComponent<EqualVisual> ().GetData ().ElementsData [rootElementIndex].ElementsValue == -1) {
				st = root.GetComponent<EqualVisual> ().GetData ().Node;
				stIndex = root.GetComponent<EqualVisual> ().GetData ().NodeDataIndex;
			}
			EqualData ld = ev.GetComponent<EqualVisual> ().GetData ();
			// The new equation's element u becomes a link slot. GetElementsNumber skips such
			// slots, so the shared cell is counted once.
			ld.ElementsData [u].ElementsValue = -1;
			ld.Node = st;
			ld.NodeDataIndex = stIndex;
			// GetColor uses NodeID to shift this equation's hue 60 degrees per step away from its
			// node.
			ld.NodeID = linkNum;
			ev.GetComponent<EqualVisual> ().Layout ();
			if (linkNum == 2) {
				isThereLinkOK = true;
			}
			int sd = ev.GetComponent<EqualVisual> ().GetData ().ID;
			int rd = root.GetComponent<EqualVisual> ().GetData ().ID;
			foreach (List<int> structe in structureObject) {
				if (structe.Contains(rd)) {
					structe.Add (sd);
				}
			}
			SetInMapWithXY ((int)newPoint.x, (int)newPoint.y, ev);
		} else {
			// If the other directions are all spent, restore them so the next element of the new
			// equation can try the full set again.
			if (retryDirection.Count > 0) {
				tryDirection (root, rootElementIndex, ev, u);
			} else {
				retryDirection.AddRange (retryBackupDirection);
				retryBackupDirection.Clear ();
				trySetIn (root, rootElementIndex, ev);
			}
		}
	}
	/// <summary>
	/// Places the first equation of a level and opens its group. Lengths 3 and 4 use fixed or
	/// randomly offset cells without an isSpace check. Length 2 uses a random cell with x in 2..3
	/// and y in 5..7, and retries with a new direction until it fits.
	/// </summary>
	void SetInAloneFirst(GameObject ev){

		if (StructLevel == 0) {
			ev.GetComponent<EqualVisual> ().SetDirection (level0Di);
		} else {
			ev.GetComponent<EqualVisual> ().SetDirection ((EqualVisual.Direction)Random.Range (0, 4));
		}
		List<int> structure = new List<int> ();
		structure.Add (ev.GetComponent<EqualVisual> ().GetData ().ID);
		structureObject.Add (structure);
		int len = ev.GetComponent<EqualVisual> ().GetData ().Length;
		EqualVisual.Direction di  = ev.GetComponent<EqualVisual> ().GetDirection ();
		// A length-3 equation spans 7 cells. Right starting at x 0 reaches x 6, Left starting at x
		// 6 reaches x 0, Up from y 3 reaches y 9, and Down from y 9 reaches y 3.
		if (len == 3) {
			if(di == EqualVisual.Direction.Right){
				SetInMapWithXY (0, Random.Range (1, 10), ev);
			}
			if(di == EqualVisual.Direction.Left){
				SetInMapWithXY (6, Random.Range (1, 10), ev);
			}
			if(di == EqualVisual.Direction.Up){
				SetInMapWithXY (Random.Range (0, 6),3, ev);
			}
			if(di == EqualVisual.Direction.Down){
				SetInMapWithXY (Random.Range (0, 6),9, ev);
			}
		} else {

			if (len == 2) {
				int x = Random.Range (2, 4);
				int y = Random.Range (5, 8);
				ev.GetComponent<EqualVisual>().Point = new Vector2 (x ,y);
				// The point (-10, -10) is outside the grid, so no cell is skipped. A rootID of -1
				// makes the StructLevel -1 check look at every group.
				if (isSpace (ev, new Vector2 (-10f, -10f),-1)) {
					SetInMapWithXY (x, y, ev);
				} else {
					if (StructLevel == 0) {
						level0Di = (EqualVisual.Direction)Random.Range (0, 4);
					}
					SetInAloneFirst (ev);
				}
			} else if (len == 4) {
				ev.GetComponent<EqualVisual> ().SetDirection (EqualVisual.Direction.Up);
				SetInMapWithXY (3, 1, ev);
			}
		}
	}

	/// <summary>
	/// Sets an equation apart, two cells beyond the bounding box of the earlier equations, on
	/// whichever side has more room. Calls beyond five within one layout call set isSetIn to false
	/// and stop.
	/// </summary>
	void SetInAlone(GameObject ev,EqualVisual.Direction di){
		setinalonenum++;
		if (setinalonenum > 5) {
			isSetIn = false;
			return;
		}
		int minx = width;
		int maxx = 0;
		int miny = height;
		int maxy = 0;
		int len = ev.GetComponent<EqualVisual>().GetData().Length;
		ev.GetComponent<EqualVisual> ().SetDirection (di);
		for (int i = 0; i < visualPool.Count - 1; i++) {
			GameObject tembv = visualPool [i];
			// The far end is taken at each pooled equation's own last index.
			Vector2 cp = tembv.GetComponent<EqualVisual>().GetElementMapXY(tembv.GetComponent<EqualVisual>().GetData().Length - 1);
			Vector2 rp = tembv.GetComponent<EqualVisual> ().Point;
			minx = Mathf.Min (minx,Mathf.Min ((int)cp.x, (int)rp.x));
			maxx = Mathf.Max (maxx,Mathf.Max ((int)cp.x, (int)rp.x));
			miny = Mathf.Min (miny, Mathf.Min ((int)cp.y, (int)rp.y));
			maxy = Mathf.Max (maxy, Mathf.Max ((int)cp.y, (int)rp.y));
		}

		int aimx = 0;
		int aimy = 0;
		if (di == EqualVisual.Direction.Right) {
			// temp is the room above the box, compared with miny, the room below. For example,
			// with height 13, maxy 6 and miny 2, temp 7 is greater than 2, so aimy is 8.
			int temp = height - maxy;
			if (temp > miny) {
				aimy = maxy + 2;
				if (len == 3) {
					aimx = 0;
				} else {
					aimx = 1;
				}
			} else {
				aimy = miny - 2;
				if (len == 3) {
					aimx = 0;
				} else {
					aimx = 1;
				}
			}
		}
		if (di == EqualVisual.Direction.Left) {
			int temp = height - maxy;
			if (temp > miny) {
				aimy = maxy + 2;
				if (len == 3) {
					aimx = width - 1;
				} else {
					aimx = width - 2;
				}
			} else {
				aimy = miny - 2;
				if (len == 3) {
					aimx = width - 1;
				} else {
					aimx = width - 2;
				}
			}
		}
		// Vertical equations choose a column the same way, starting at y 3 or 4 when pointing Up
		// and at height - 3 or height - 4 when pointing Down.
		if (di == EqualVisual.Direction.Up) {
			int temp = width - maxx;
			if (temp > minx) {
				aimx = maxx + 2;
				if (len == 3) {
					aimy = 3;
				} else {
					aimy = 4;
				}
			} else {
				aimx = minx - 2;
				if (len == 3) {
					aimy = 3;
				} else {
					aimy = 4;
				}
			}
		}
		if (di == EqualVisual.Direction.Down) {
			int temp = width - maxx;
			if (temp > minx) {
				aimx = maxx + 2;
				if (len == 3) {
					aimy = height - 3;
				} else {
					aimy = height - 4;
				}
			} else {
				aimx = minx - 2;
				if (len == 3) {
					aimy = height - 3;
				} else {
					aimy = height - 4;
				}
			}
		}

		ev.GetComponent<EqualVisual> ().Point = new Vector2 (aimx, aimy);
		// An x of -10 is never a cell inside the grid, and a rootID of -1 makes the StructLevel -1
		// check compare against every group.
		if (isSpace (ev,new Vector2(-10,10),-1)) {

			SetInMapWithXY (aimx, aimy, ev);
			List<int> structure = new List<int> ();
			structure.Add (ev.GetComponent<EqualVisual> ().GetData ().ID);
			structureObject.Add (structure);
		} else {
			SetInAlone (ev,di);
		}

	}
	/// <summary>
	/// Moves the object to the cell and marks Length*2+1 cells from Point along its direction. For
	/// example, length 3 pointing Right at (0, 5) marks x 0..6 on row 5. Up increases y and Down
	/// decreases it.
	/// </summary>
	void SetInMapWithXY (int _x, int _y, GameObject ev) {
		ev.transform.localPosition = getPositionWithMapXY (_x,_y);
		ev.GetComponent<EqualVisual>().Point = new Vector2 (_x,_y);
		int x = 0;
		int y = 0;
		int linkLength = ev.GetComponent<EqualVisual> ().GetData ().Length * 2 + 1;//链长	
		switch (ev.GetComponent<EqualVisual> ().GetDirection ()) {
		case EqualVisual.Direction.Down:
			y = -1;
			break;
		case EqualVisual.Direction.Left:
			x = -1;
			break;
		case EqualVisual.Direction.Right:
			x = 1;
			break;
		case EqualVisual.Direction.Up:
			y = 1;
			break;
		}
		// Set before the loop so that it reflects only this placement. Cells marked before an
		// out-of-range cell stay at 1.
		isSetIn = true;
		for (int i = 0; i < linkLength; i++) {
			if (_x + x * i >= width || _y + y * i >= height || _x + x * i < 0 || _y + y * i < 0) {
				isSetIn = false;
				break;
			} 
			grid [_x + x * i, _y + y * i] = 1;
		}

	}
	public bool isSetIn = false;
	int setinalonenum = 0;
	/// <summary>
	/// Walks the same cells SetInMapWithXY would mark and fails on any cell that is out of range or
	/// taken, except p. At StructLevel -1 it also fails if ev touches, diagonals included, an
	/// equation in any group other than the root's.
	/// </summary>
	public bool isSpace(GameObject ev,Vector2 p,int rootID){
		int _x = (int)ev.GetComponent<EqualVisual> ().Point.x;
		int _y = (int)ev.GetComponent<EqualVisual> ().Point.y;
		EqualVisual.Direction di  = ev.GetComponent<EqualVisual> ().GetDirection ();
		int linkLength = ev.GetComponent<EqualVisual> ().GetData ().Length * 2 + 1;//链长	
		int x = 0;
		int y = 0;
		switch (di) {
		case EqualVisual.Direction.Down:
			y = -1;
			break;
		case EqualVisual.Direction.Left:
			x = -1;
			break;
		case EqualVisual.Direction.Right:
			x = 1;
			break;
		case EqualVisual.Direction.Up:
			y = 1;
			break;
		}
		for (int i = 0; i < linkLength; i++) {
			int index_x = _x + x * i;
			int index_y = _y + y * i;
			if (index_x == p.x && index_y == p.y) {
				continue;
			}
			if (index_x >= width || index_y >= height || index_x < 0 || index_y < 0) {
				return false;
			}
			if(grid [index_x, index_y] == 1){
				return false;
			}
		}
		if (StructLevel == -1) {
			if (rootID == -1) {
				foreach (List<int> structs in structureObject) {
					foreach (int sid in structs) {
						GameObject go = GetEVWithDataID (sid);
						if (go && isSegmentSapce (go, ev)) {
							return false;
						}
					}
				}
			} else {
				foreach (List<int> structs in structureObject) {
					if (structs.Contains(rootID)) {
						continue;
					}
					foreach (int sid in structs) {
						GameObject go = GetEVWithDataID (sid);
						if (go && isSegmentSapce (go, ev)) {
							return false;
						}
					}
				}
			}

		}
		return true;
	}
	/// <summary>
	/// Tests the eight neighbours of each element cell of A and of A's Point against B's cells. The
	/// cells between elements are not tested.
	/// </summary>
	bool isSegmentSapce(GameObject ev_A,GameObject ev_B){
		for (int i = 0; i <= ev_A.GetComponent<EqualVisual> ().GetData ().Length; i++) {
			Vector2 Ap;
			if (i == ev_A.GetComponent<EqualVisual> ().GetData ().Length) {
				Ap = ev_A.GetComponent<EqualVisual> ().Point;
			} else {
				Ap = ev_A.GetComponent<EqualVisual> ().GetElementMapXY (i);
			}
			Vector2 d = Ap + new Vector2 (-1, 1);
			if (isOverlap (d, ev_B)) {
				return true;
			}
			d = Ap + new Vector2 (0, 1);
			if (isOverlap (d, ev_B)) {
				return true;
			}
			d = Ap + new Vector2 (1, 1);
			if (isOverlap (d, ev_B)) {
				return true;
			}
			d = Ap + new Vector2 (1, 0);
			if (isOverlap (d, ev_B)) {
				return true;
			}
			d = Ap + new Vector2 (1, -1);
			if (isOverlap (d, ev_B)) {
				return true;
			}
			d = Ap + new Vector2 (0, -1);
			if (isOverlap (d, ev_B)) {
				return true;
			}
			d = Ap + new Vector2 (-1, -1);
			if (isOverlap (d, ev_B)) {
				return true;
			}
			d = Ap + new Vector2 (-1, 0);
			if (isOverlap (d, ev_B)) {
				return true;
			}
		}
		return false;
	}
	bool isOverlap(Vector2 checkp,GameObject ev){
		// The bounds here are inclusive at width and height, unlike the grid checks, so a point
		// one past the edge is still compared.
		if (checkp.x < 0 || checkp.x > width || checkp.y > height || checkp.y < 0) {
			return false;
		}
		// Compares with B's element cells and its Point by exact Vector2 equality. The coordinates
		// here are whole cell numbers.
		for (int i = 0; i <= ev.GetComponent<EqualVisual> ().GetData ().Length; i++) {
			Vector2 p;
			if (i == ev.GetComponent<EqualVisual> ().GetData ().Length) {
				p = ev.GetComponent<EqualVisual> ().Point;
			} else {
				p = ev.GetComponent<EqualVisual> ().GetElementMapXY (i);
			}
			if (p.Equals (checkp)) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// A linear search by data ID that returns null when no equation matches, which is why isSpace
	/// checks the result.
	/// </summary>
	GameObject GetEVWithDataID(int id){
		foreach(GameObject ev in visualPool){
			if (ev.GetComponent<EqualVisual> ().GetData ().ID == id) {
				return ev;
			}
		}
		return null;
	}
	/// <summary>
	/// Returns the first pooled equation that has an element on the cell, so pool order decides
	/// which one wins.
	/// </summary>
	bool CheckEV(int tx,int ty,out GameObject ev,out int index){
		ev = null;
		index = 0;
		for (int i = 0; i < visualPool.Count; i++) {
			GameObject tembv = visualPool [i];
			EqualData ed = tembv.GetComponent<EqualVisual> ().GetData ();
			for (int c = 0; c < ed.Length; c++) {
				Vector2 cp = tembv.GetComponent<EqualVisual> ().GetElementMapXY (c);
				if (tx == cp.x && ty == cp.y) {
					ev = tembv;
					index = c;
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Walks len cells from (_x, _y). A taken cell is allowed only once, at an even step i greater
	/// than 0, and only where an element lies. That element becomes the root, with linkIndex = i /
	/// 2 - 1, so i = 4 gives 1, matching the 2u+2 offset in tryDirection.
	/// </summary>
	public bool isSpaceEditMode(int _x,int _y,EqualVisual.Direction di,int len,out GameObject root,out int index,out int linkIndex){
		root = null;
		index = 0;
		linkIndex = 0;
		bool isLinked = false;
		int x = 0;
		int y = 0;
		switch (di) {
		case EqualVisual.Direction.Left:
			x = -1;
			break;
		case EqualVisual.Direction.Right:
			x = 1;
			break;
		case EqualVisual.Direction.Up:
			y = 1;
			break;
		case EqualVisual.Direction.Down:
			y = -1;
			break;
		}
		for (int i = 0; i < len; i++) {
			int index_x = _x + i * x;
			int index_y = _y + i * y;
			if (index_x >= width || index_y >= height || index_x < 0 || index_y < 0) {
				return false;
			}
			if (grid [index_x, index_y] == 1) {
				if (i % 2 == 0 && i != 0 && !isLinked) {
					GameObject linkEv;
					int linkElement;
					if (CheckEV (index_x, index_y, out linkEv, out linkElement)) {
						isLinked = true;
						root = linkEv;
						index = linkElement;
						linkIndex = i / 2 - 1;
					} else {
						return false;
					}
				} else {
					return false;
				}
			}
		}
		return true;
	}
	Vector3 getPositionWithMapXY(int x,int y){
		// The cell times gap plus the origin gives x and y. z grows by 6 for each pooled equation,
		// so the third one added gets a z of 18.
		return new Vector3 (Gizmos.ox + x * Gizmos.gap, Gizmos.oy + y * Gizmos.gap, visualPool.Count * 6);
	}
	/// <summary>
	/// Counts only elements that hold their own value. Link slots are -1 and are skipped.
	/// </summary>
	public int GetElementsNumber(){
		int count = 0;
		foreach (GameObject ev in visualPool) {
			EqualData ed = ev.GetComponent<EqualVisual> ().GetData ();
			for (int i = 0; i < ed.Length; i++) {
				if (ed.ElementsData [i].ElementsValue != -1) {
					count++;
				}
			}
		}
		return count;
	}
	/// <summary>
	/// The key is ParentID followed by Index as decimal text, for example "31" for ParentID 3 and
	/// Index 1. The result is the tip's world position with z replaced by ParentID, or Vector3.zero
	/// when nothing matches.
	/// </summary>
	public Vector3 GetTipsPosition(string id_index){		
		foreach (GameObject ev in visualPool) {

			EqualData ed = ev.GetComponent<EqualVisual> ().GetData ();
			for (int i = 0; i < ed.Length; i++) {
				if (ed.ElementsData [i].ElementsValue == -1) {
					continue;
				}
				GameObject el = ev.transform.FindChild ("ElementSp" + i).gameObject;
				string s = ed.ElementsData [i].ParentID.ToString () + ed.ElementsData [i].Index.ToString ();
				if (s == id_index) {
					Transform find = el.transform.FindChild ("MessupTip");
					Vector3 tipsPosition = find.gameObject.transform.position;
					return new Vector3 (tipsPosition.x, tipsPosition.y, ed.ElementsData [i].ParentID);
				}
			}
		}
		return Vector3.zero;
	}

	int showtipscount = 0;
	/// <summary>
	/// 对等图形展示信息
	/// </summary>
	public void ShowTips(string id_index){
		showtipscount++;
		for (int i = 0; i < visualPool.Count; i++) {
			GameObject ev = visualPool [i];
			ev.GetComponent<EqualVisual> ().ShowTips (id_index);
		}
	}

	//显示爪子信息
	public void ShowPose(){
		for (int i = 0; i < visualPool.Count; i++) {
			GameObject ev = visualPool [i];
			ev.GetComponent<EqualVisual> ().ShowPose ();
		}
	}
	public void AllLayout(){
		for (int i = 0; i < visualPool.Count; i++) {
			GameObject ev = visualPool [i];
			ev.GetComponent<EqualVisual> ().Layout ();
		}
	}

	/// <summary>
	/// Returns true when every equation reports isEqual, which includes an empty pool.
	/// </summary>
	public bool isCleanLevel(){		
		for (int i = 0; i < visualPool.Count; i++) {
			GameObject ev = visualPool [i];
			if (!ev.GetComponent<EqualVisual> ().GetData ().isEqual ()) {
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Finds the cell bounding box of all equations and moves box so that its centre lands on cell
	/// (3.5, 6.25), at 0.8 units per cell. For example, a centre x of 5 gives a box x of (3.5 - 5)
	/// * 0.8 = -1.2.
	/// </summary>
	public void Middle(bool motion=true){
		float minx = width;
		float maxx = 0;
		float miny = height;
		float maxy = 0;

		for (int i = 0; i < visualPool.Count; i++) {
			GameObject ev = visualPool [i];
			Vector2 cp = ev.GetComponent<EqualVisual>().GetElementMapXY(ev.GetComponent<EqualVisual>().GetData().Length - 1);
			Vector2 rp = ev.GetComponent<EqualVisual> ().Point;
			minx = Mathf.Min (minx,Mathf.Min ((int)cp.x, (int)rp.x));
			maxx = Mathf.Max (maxx,Mathf.Max ((int)cp.x, (int)rp.x));
			miny = Mathf.Min (miny, Mathf.Min ((int)cp.y, (int)rp.y));
			maxy = Mathf.Max (maxy, Mathf.Max ((int)cp.y, (int)rp.y));

			ev.GetComponent<EqualVisual> ().Layout ();
		}
		float aimx = minx + (maxx - minx) / 2f;
		float aimy = miny + (maxy - miny) / 2f;
		// On level 0 the centre is raised one cell, which lowers the box, and the move happens at
		// once.
		if (GameData.instance ().pd.level == 0) {
			aimy += 1;
			motion = false;
		}
		// With an "Editor" object present, the target equals the centre itself, so the box sits at
		// 0, 0 and oldBox is destroyed immediately.
		if (GameObject.Find ("Editor") != null) {
			aimy = 6.25f;
			aimx = 3.5f;
			box.transform.localPosition = new Vector3 ((3.5f - aimx) * 0.8f, (6.25f - aimy) * 0.8f, 0f);
			if(oldBox!=null){
				Destroy (oldBox);
			}
		}
		Invoke ("deleteOldBox", 3f);
		// y jumps to its value, and x slides after a 0.5 s delay. In Advert and Time modes the old
		// box also slides out to x -10, and both slides take 1 s instead of 1.5 s.
		if (motion) {
			box.transform.localPosition = new Vector3 (box.transform.localPosition.x, (6.25f - aimy) * 0.8f, 0f);
			if (GameObject.Find ("Script").GetComponent<Main> ().mode == Main.PlayMode.Advert
			    || GameObject.Find ("Script").GetComponent<Main> ().mode == Main.PlayMode.Time) {
				if (oldBox != null)
					iTween.MoveTo (oldBox, iTween.Hash ("x", -10f, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInSine, "delay", 0.5f));
				iTween.MoveTo (box, iTween.Hash ("x", (3.5f - aimx) * 0.8f, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInSine, "delay", 0.5f));
			} else {
				iTween.MoveTo (box, iTween.Hash ("x", (3.5f - aimx) * 0.8f, "islocal", true, "time", 1.5f, "easetype", iTween.EaseType.easeInSine, "delay", 0.5f));
			}

		} else {
			box.transform.localPosition = new Vector3 ((3.5f - aimx) * 0.8f, (6.25f - aimy) * 0.8f, 0f);
		}
	}
	// 对当前关卡位置进行打乱
	public void StartMessup(){
		Main.PlayMode pm = GameObject.Find ("Script").GetComponent<Main>().mode;
		bool IsEnd = false;
		for (int i = 0; i < visualPool.Count; i++) {
			GameObject ev = visualPool [i];
			EqualData ed = ev.GetComponent<EqualVisual> ().GetData ();
			for (int x = 0; x < ed.Length; x++) {
				EqualElementsData eed = ed.GetElementsDataByIndex(x);
				if (x == eed.Index && ed.ID == eed.ParentID) {
					Messup (ed, eed, x);
					if (pm == Main.PlayMode.Advert && GameData.instance().pd.level <= 2) {
						IsEnd = true;
						break;
					}
				}
			}
			if (IsEnd) {
				break;
			}
		}
		CheckMessup ();
	}
	/// <summary>
	/// If scrambling left every equation still equal, one random element of the first equation is
	/// swapped so that the level does not start solved. All equations are then laid out again.
	/// </summary>
	void CheckMessup(){
		bool isMessup = true;
		for (int i = 0; i < visualPool.Count; i++) {
			GameObject ev = visualPool [i];
			EqualData ed = ev.GetComponent<EqualVisual> ().GetData ();	
			if (!ed.isEqual ()) {
				isMessup = false;	
			}
		}
		if (isMessup) {
			for (int i = 0; i < visualPool.Count; i++) {
				GameObject ev = visualPool[i];
				EqualData ed = ev.GetComponent<EqualVisual> ().GetData ();
				if(ed.isEqual()){
					int index = Random.Range(0,ed.Length);
					EqualElementsData eed = ed.GetElementsDataByIndex(index);
					Messup(ed,eed,index);
					break;
				}
			}
		}
		AllLayout ();
	}
	/// <summary>
	/// Swaps slot index of data with a random slot of a random equation.
	/// </summary>
	void Messup(EqualData data,EqualElementsData elementData,int index){
		int tem = Random.Range (0, visualPool.Count);
		GameObject ev = visualPool [tem];
		EqualData ed = ev.GetComponent<EqualVisual>().GetData();
		int elIndex = Random.Range (0, ev.GetComponent<EqualVisual>().GetData().Length);
		EqualElementsData eIndex = ed.GetElementsDataByIndex (elIndex);
		// This redraws until neither element comes from the other's equation; a pool of a single
		// equation has no other, so its element is swapped within it.
		while (visualPool.Count > 1 && (eIndex.ParentID == data.ID || elementData.ParentID == ed.ID)) {
			tem = Random.Range (0, visualPool.Count);
			ev = visualPool [tem];
			ed = ev.GetComponent<EqualVisual>().GetData();
			elIndex = Random.Range (0, ev.GetComponent<EqualVisual>().GetData().Length);
			eIndex = ed.GetElementsDataByIndex (elIndex);
		}
		data.SetElementsDataByIndex (index,eIndex);
		ev.GetComponent<EqualVisual> ().GetData ().SetElementsDataByIndex (elIndex,elementData);
		// For levels 0 and below, it records the positions and sprites of both swapped slots for
		// GameUI. The first equation is looked up by using data.ID as a pool index.
		if (GameData.instance ().pd.level <= 0) {
			GameObject ev1 = visualPool[data.ID];
			Vector2 v1 = ev1.GetComponent<EqualVisual> ().GetElementXY (index);
			GameObject.Find ("Script").GetComponent<GameUI> ().pos.Add(v1);
			GameObject.Find ("Script").GetComponent<GameUI> ().newbieGO.Add(ev1.transform.FindChild ("ElementSp" + index).gameObject);

			v1 = ev.GetComponent<EqualVisual> ().GetElementXY (elIndex);
			GameObject.Find ("Script").GetComponent<GameUI> ().pos.Add(v1);
			GameObject.Find ("Script").GetComponent<GameUI> ().newbieGO.Add(ev.transform.FindChild ("ElementSp" + elIndex).gameObject);
		}
		// On level 2 it adds the keys of both elements now in the swapped slots to level2Pool. The
		// keys are built the same way as in GetTipsPosition.
		if (GameData.instance ().pd.level == 2) {
			string s1 = data.ElementsData [index].ParentID.ToString () + data.ElementsData [index].Index.ToString ();
			string s2 = ed.ElementsData [elIndex].ParentID.ToString () + ed.ElementsData [elIndex].Index.ToString ();
			GameObject.Find("Script").GetComponent<Main> ().EM.level2Pool.Add (s1);
			GameObject.Find("Script").GetComponent<Main> ().EM.level2Pool.Add (s2);
		}
	}
	public void ShowFlower(){
		for (int i = 0; i < visualPool.Count; i++) {
			GameObject ev = visualPool [i];
			ev.GetComponent<EqualVisual> ().ShowFlower ();
		}
	}
	public void ChangeSkin(int id){
		// Stored before the loop, because each equation's ChangeSkin runs after the new id is in
		// place.
		GameData.instance ().pd.skinID = id;
		for (int i = 0; i < visualPool.Count; i++) {
			GameObject ev = visualPool [i];
			ev.GetComponent<EqualVisual> ().ChangeSkin ();
		}
	}
	public string SerializeMap(string name){
		// The format is a header "name,count,threeNum,StructLevel@" followed by the equations
		// joined with "$". The final separator is trimmed, which also removes the "@" when the
		// pool is empty.
		string s = name + "," + visualPool.Count + "," + threeNum +","+StructLevel+ "@";
		// For example, name "a", two equations, threeNum 1 and StructLevel 1 give "a,2,1,1@" +
		// first + "$" + second.
		for (int i = 0; i < visualPool.Count; i++) {
			GameObject ev = visualPool [i];
			s += ev.GetComponent<EqualVisual> ().Serialize () + "$";
		}
		s = s.Substring(0,s.Length-1);
		return s;
	}

	//获取Element 颜色
	Color GetColor(EqualData data){
		// With start hue s, the palette is s, s+60, … s+300, each taken mod 360. Unlinked
		// equations use colorPool[ID], so their IDs must be below 6. Linked ones take their node's
		// hue plus 60 * NodeID, so the node's colour has to be set first. For example, 100 with
		// NodeID 2 gives 220.
		if (colorPool.Count == 0) {
			float value = Random.value; 
			value = value * 360;
			for (int i = 0; i < 6; i++) {
				float colorGap = value + 60 * i;
				colorGap = colorGap % 360;
				colorPool.Add (colorGap);
			}
		}
		if (data.Node == null) {			
			data.colorAngle = colorPool [data.ID];
		} else {
			data.colorAngle = data.Node.colorAngle + 60 * data.NodeID;
		}
		return GetColorByAngle (data.colorAngle);
	}
	
	Color GetColorByAngle(float angle){
		// Wraps the hue into the range below 360, so 400 becomes 40.
		float r_angle = angle % 360;
		Color c = FindColor (r_angle);
		return c;
	}
	Color FindColor(float angle){
		// Starts from grey at CW_light with alpha 0 and adds the hue colour scaled by
		// CW_saturation. Within each open 60-degree sector the hue blends two corner colours. For
		// example, at 30 degrees the result is (0.45, 0.45, 0.45) + (1, 0.5, 0) * 0.4 = (0.85,
		// 0.65, 0.45).
		Color ret  = new Color(CW_light, CW_light, CW_light, 0f);
		if (angle>0 && angle < 60){
			float rglc= angle/60;
			Color rgc = red_g-red;
			ret += (red + rglc * rgc) * CW_saturation;
		}else if (angle>60 && angle < 120){
			float grlc= (angle-60)/60;
			Color grc = green-red_g;
			ret += (red_g +grlc*grc) * CW_saturation;
		}else if (angle>120 && angle < 180){
			float gblc= (angle-120)/60;
			Color gbc = green_b - green;
			ret += (green + gblc * gbc) * CW_saturation;
		}else if (angle>180 && angle < 240){
			float bglc= (angle-180)/60;
			Color bgc = blue - green_b;
			ret += (green_b+ bglc * bgc) * CW_saturation;
		}else if (angle>240 && angle < 300){
			float brlc= (angle-240)/60;
			Color brc = blue_r - blue;
			ret += (blue + brlc * brc) * CW_saturation;
		}else if (angle>300 && angle < 360){
			float rblc= (angle-300)/60;
			Color rbc = red - blue_r;
			ret += (blue_r + rblc * rbc) * CW_saturation;
		}

		// The sector tests exclude their ends, so exact multiples of 60 take their corner colour
		// here instead.
		if (angle == 0 || angle == 360) {
			ret += red * CW_saturation;
		}
		if (angle == 60) {
			ret += red_g * CW_saturation;
		}
		if (angle == 120) {
			ret += green * CW_saturation;
		}
		if (angle == 180) {
			ret += green_b * CW_saturation;
		}
		if (angle == 240) {
			ret += blue * CW_saturation;
		}
		if (angle == 300) {
			ret += blue_r * CW_saturation;
		}
		// Alpha is set last because the additions above also scaled the corner colours' alpha of
		// 1.
		ret.a = CW_alpha;
		return ret;
	}
}
