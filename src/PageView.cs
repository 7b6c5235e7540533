/*
 * Pages or scrolls Content in response to FingerGestures drag and swipe messages, and keeps a row
 * of footer images marking the current page. In page mode, Index selects a page at x = -Index*Gap.
 * updateUI tweens Content there with iTween and refreshes the footers, and ending a drag snaps to
 * the nearest page. In free mode, releasing a drag leaves a speed that Update applies with decay,
 * while y is pulled back inside miny..maxy. isAble gates all gestures, and isDrag tells Update
 * whether a finger is down.
 */
using UnityEngine;

public class PageView : MonoBehaviour {

	public bool isAble = true;
	public float Gap = 6.756f;
	public int Index = 1;
	public bool isXAxis = true;
	public bool isPage = true;
	public bool isDrag = false;
	private Vector3 oldPosition;
	private float maxy = 900;
	private float screenWidth;
	private float ratio;
	private float world_Width;
	public int Count=0;
	public bool isSpring = false;

	public Sprite Dot;
	public Sprite Circle;
	public GameObject Content;

	void Awake () {
		Camera c = Camera.main;
		float height = c.orthographicSize*2.0F;
		float width = height * Screen.width/Screen.height;
		world_Width = width;
		print(width+"/"+height);
		print(""+Screen.width+"/"+Screen.height);
		Gap = world_Width;


		float sx = Screen.width/width;
		ratio = sx;

		// Gap, first set to the world width, is overwritten with a fixed 888 on iPad or 650
		// otherwise, and getX uses that value.
		if(GameData.instance().isiPad())
		{
			Gap = 888f;
		}else{
			Gap = 650f;
		}

		updateUI();
	}
	void OnDrag (DragGesture gesture)
	{
		if (!isAble)
			return;
	
		if(gesture.Phase == ContinuousGesturePhase.Started)
		{
			// The saved position is the base that TotalMove offsets. Stopping the tween and
			// zeroing releaseSpeed keeps them from moving Content against the finger.
			oldPosition = Content.transform.localPosition;
			iTween.Stop(Content);

			isDrag = true;
			releaseSpeed = 0;

		}
		if(gesture.Phase == ContinuousGesturePhase.Updated)
		{
			float movex = gesture.TotalMove.x;
			float movey = gesture.TotalMove.y;
			if(isSpring)
			{


				// Clamps movement between the last page's x and 0; with Count 3 and Gap 650, movex
				// stays within -1300..0.
				movex = Mathf.Max(getX(Count-1),Mathf.Min(getX(0),movex));
			}else if(isPage){
				// Pulling past the first or last page moves at 30% to give resistance.
				if(Index == 0)
				{
					if(movex > 0)
						movex = movex * 0.3f;
					
				}else if (Index == Count-1) {
					if(movex < 0 )
						movex = movex * 0.3f;
					
				}
			}


			if(isXAxis)
			{
				Content.transform.localPosition = new Vector3(oldPosition.x + movex ,Content.transform.localPosition.y,-10);	
			}else
			{	
				// Beyond miny (default 0) or maxy (900), half the overshoot is added back to
				// movey, which softens the pull.
				if (Content.transform.localPosition.y < miny && movey < 0) {
					movey = movey + (miny-Content.transform.localPosition.y)*0.5f;
				}
				if (Content.transform.localPosition.y > maxy && movey > 0) {
					movey += (maxy-Content.transform.localPosition.y)*0.5f;
				}
					
				Content.transform.localPosition = new Vector3(Content.transform.localPosition.x,oldPosition.y + movey ,-10);	
			}
                        
		}
		// The release is ignored while Content still carries an iTween component.
		if (gesture.Phase == ContinuousGesturePhase.Ended && (Content.GetComponent<iTween>() == null)) {

			if(isPage){
				// Picks the page whose x is nearest. On a tie the later page wins, because the
				// equality check runs after near is updated.
				float near = Mathf.Infinity;
				for(int i = 0; i <= Count-1; i++)
				{

					float curX = getX(i);
					float distance = Mathf.Abs(Content.transform.localPosition.x - curX );
					near = Mathf.Min(distance,near);
					if(near == distance){
						Index = i;
					}
				}
				
				updateUI();
			}else{
				// The last frame's DeltaMove becomes the coasting speed that Update applies.
				float movex = gesture.DeltaMove.x;
				float movey = gesture.DeltaMove.y;
				if(isXAxis)
				{
					releaseSpeed = movex;	
				}else
				{	
					
					
					releaseSpeed = movey;
				}
			}
			isDrag = false;
		}

	}
	private float releaseSpeed = 0;
	private float miny;
	
	void Update() {
		if(!isPage)
		{
			if(!isDrag){
				// Each frame adds releaseSpeed, then multiplies it by 0.9 (10, 9, 8.1 and so on)
				// and zeroes it below 0.001.
				if (releaseSpeed != 0) {
					Content.transform.localPosition = new Vector3(Content.transform.localPosition.x + (isXAxis ? releaseSpeed : 0),Content.transform.localPosition.y + (isXAxis ? 0 : releaseSpeed),-10);
					releaseSpeed *= 0.9f;
					if (Mathf.Abs(releaseSpeed) < 0.001f) {
						releaseSpeed = 0;
					}
				}
				
				// Any y beyond miny or maxy closes 20% of the gap per frame, even on the x axis.
				if (Content.transform.localPosition.y < miny ) {
					Content.transform.localPosition = new Vector3(Content.transform.localPosition.x,Content.transform.localPosition.y + (miny-Content.transform.localPosition.y)*(0.2f),-10);
				}
				if (Content.transform.localPosition.y > maxy ) {
					Content.transform.localPosition = new Vector3(Content.transform.localPosition.x,Content.transform.localPosition.y + (maxy-Content.transform.localPosition.y)*(0.2f),-10);
				}
				
			}
		}

	}
	void OnSwipe (SwipeGesture gesture)
	{
		if (!isAble)
			return;
		if(!isPage)
			return;
		isDrag = false;
		// A left swipe advances to the next page, and a right swipe goes back.
		if(gesture.Direction == FingerGestures.SwipeDirection.Left)
		{
			rollRight();
		}
		if(gesture.Direction == FingerGestures.SwipeDirection.Right)
		{
			rollLeft();
		}
	}
	public void rollLeft()
	{
		if(Index > 0)
			Index--;
		updateUI();
	}
	public void rollRight()
	{
		
		if(Index < Count-1)
			Index++;
		updateUI();
	}
	/// <summary>
	/// Footers are cloned from footerbox/Footer0 under Content's parent, so that child must exist.
	/// They are spaced 30 apart and centred, so Count 3 gives x of -30, 0 and 30. The current page
	/// gets Dot and the others get Circle.
	/// </summary>
	private void updateUI()
	{
		iTween.Stop(Content);
		iTween.MoveTo(Content,iTween.Hash("x",getX(Index),"islocal",true));
		for(int i = 0; i < Count; i++)     
		{
			GameObject view;
			if(Content.transform.parent.FindChild("footerbox/Footer" + i ) == null)
			{
				view = Object.Instantiate(Content.transform.parent.FindChild("footerbox/Footer0" ).gameObject) as GameObject;
				view.name = "Footer" + i;
				if(view.GetComponent<UnityEngine.UI.Image>() == null)
				{
					view.AddComponent<UnityEngine.UI.Image>();
				}
				view.transform.SetParent(Content.transform.parent.FindChild("footerbox"));
				view.transform.localScale = Vector3.one;
			}else{
				view = Content.transform.parent.FindChild("footerbox/Footer" + i ).gameObject;
			}
			view.transform.localPosition = new Vector3(i*30 -(Count-1)*30*0.5f,-1670,10);

			
			if(Index == i)
			{
				view.GetComponent<UnityEngine.UI.Image>().sprite = Dot;
			}else{
				view.GetComponent<UnityEngine.UI.Image>().sprite = Circle;
			}
			
			
				view.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
			
			

		}
		
	}
	private float getX(int i)
	{
		
		return -1*i*Gap;
		
		
	}
	
}
