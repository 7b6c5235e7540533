/*
 * Draws one equation as a row of child sprites (a value display, a twig and dot, number elements,
 * link sprites and node backgrounds) laid out in one of four directions from this object. SetData
 * or SetDirection runs Layout, which builds each child once, finds it again by name
 * ("ElementSp"+i, "ElementLinkSp"+i, "nodebackground"+i), then places and colours it from gap,
 * direction and the skin palette. Layout animates the dot when the equality result flips, and
 * mystyle hands off to one of four skin styles picked by GameData's skinID. ShowTips, ShowPose and
 * ShowFlower act on children Layout made, and ShowFlower ends in destroyself removing this object.
 * data must be set before any method that reads it.
 */
using UnityEngine;
using DG.Tweening;

public class EqualVisual : MonoBehaviour
{
    #region ---Sprite define---
    public Sprite BGSp;
    public Sprite LikeSp;

    public Sprite Windmill_Sp;
    public Sprite Windmill_point_Sp;
    
    public Sprite FlowerSp;
    
    
    public Sprite CircleSp;
    
    public Sprite Flower_point_Sp;
    public Sprite RoseSp;
    public Sprite Rose_point_Sp;
    #endregion


    #region ---Obj define---
    public GameObject Value_Ins;
    public GameObject Element_Ins;
    public GameObject ElementLink_Ins;
    public GameObject Operate_Ins;
    #endregion


    #region ---Color define---
    /// <summary>
    /// Palette read by data.ID, by each element's ParentID and at index 7 for the camera
    /// background. Layout swaps in a StageSet array for skin IDs 0 to 3, so each array needs at
    /// least eight entries.
    /// </summary>
    public Color[] Color;
    #endregion
    

    #region ---EqualData-position-direction define---
    /// <summary>
    /// The integer values match the third comma field that Initialize parses and Serialize writes,
    /// so a stored 1 comes back as Right.
    /// </summary>
    public enum Direction
    {
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3
    }
    /// <summary>
    /// Null until SetData; Layout, Serialize, the styles and the Show methods all read it without a
    /// check.
    /// </summary>
    private EqualData data;
    /// <summary>
    /// Map cell of this equation, filled by Initialize and used as the origin in GetElementMapXY.
    /// </summary>
    public Vector2 Point;
    private Direction direction;
    #endregion
    
    
    /// <summary>
    /// Found in Awake; its tipsPool holds the "ParentID+Index" keys of hinted elements, which
    /// Layout reads and ShowTips adds to.
    /// </summary>
    private EquationManager EM;

    /// <summary>
    /// link_0_BG is for slots that hold a value, and link_1_BG or link_2_BG for ElementsValue -1,
    /// chosen by NodeID. replaceIcon also uses link_0_BG as the skin 0 icon.
    /// </summary>
    public Sprite link_0_BG;
    public Sprite link_1_BG;
    public Sprite link_2_BG;
    /// <summary>
    /// Local spacing between element slots along the direction. Element i sits at gap+i*gap and
    /// background i at 1.5*gap+i*gap, midway between elements i and i+1. With 1.6, elements sit at
    /// 1.6, 3.2, 4.8 and backgrounds at 2.4, 4.0.
    /// </summary>
    public float gap = 1.6f;

    /// <summary>
    /// Set by Layout's direction switch. elementX and elementY form a unit step (-1, 0 or 1) that
    /// scales every child offset, and the two angles rotate the twig, dot and backgrounds.
    /// </summary>
    int v_angle;
    int elementX;
    int elementY;
    int bg_angle;

    /// <summary>
    /// True only during the Layout where isEqual differs from previousEqual. succulentStyle reads
    /// it to add a quarter turn. A mystyle deferred by 0.25 s sees whatever the latest Layout left
    /// here.
    /// </summary>
    bool isChangeValue;
    /// <summary>
    /// Starts false, so the first Layout of an equal equation counts as a flip and plays the squash
    /// and the check sound.
    /// </summary>
    private bool previousEqual;

    /// <summary>
    /// Multiplies tween times. Layout tests it against 0 to snap the dot's scale and to run mystyle
    /// at once instead of deferring it.
    /// </summary>
    private float layoutAnimationTime = 1f;

    void Awake()
    {
        // Runs before any SetData. It needs a scene object named "Script" with a Main component,
        // or the lookup throws.
        EM = GameObject.Find("Script").GetComponent<Main>().EM;
    }

    /// <summary>
    /// Expects "&lt;anything&gt;#x,y,dir" with at least one '#'. For "...#3,5,1", Point becomes
    /// (3,5) and direction Right. A missing field throws IndexOutOfRange, and a non-integer makes
    /// int.Parse throw.
    /// </summary>
    public void Initialize(string dstr){
        string[] parts = dstr.Split('#');
        string[] place = parts[1].Split(',');
        Point = new Vector2(int.Parse(place[0]),int.Parse(place[1]));
        direction = (Direction)int.Parse(place[2]);

    }

    /// <summary>
    /// Same layout as Initialize reads: data's own text, '#', then x,y and the direction as an
    /// integer. Point holds whole numbers from int.Parse, so float ToString gives text like "3"
    /// that parses back.
    /// </summary>
    public string Serialize(){
        return data.Serialize()+"#"+
        Point.x.ToString()+","+Point.y.ToString()+","+
        ((int)direction).ToString();
    }
   
    /// <summary>
    /// The result depends only on j: the world position of child "ElementSp"+j, or Vector2.zero
    /// when data.Length is 0 or that child does not exist. Elements with a negative value have no
    /// child.
    /// </summary>
    public Vector2 GetElementXY(int j){
        for(int i=0;i<data.Length;i++){
            Transform child = transform.FindChild("ElementSp"+j);
            if(child!=null){
                return child.position;
            }
        }
        return Vector2.zero;
    }    

    /// <summary>
    /// Map cell of element i, two cells per slot starting two cells out from Point. For Point (3,5)
    /// facing Right, i=0 gives (5,5) and i=1 gives (3+1*(2+1+1), 5) = (7,5). An unmatched direction
    /// leaves both steps 0 and returns Point.
    /// </summary>
    public Vector2 GetElementMapXY(int i){
        int x=0;
        int y=0;
        switch (direction)
        {
            case Direction.Down:
                y = -1;
                break;
            case Direction.Left:
                x = -1;
                break;
            case Direction.Right:
                x = 1;
                break;
            case Direction.Up:
                y = 1;
                break;
        }
        return new Vector2(Point.x + x * (i * 2 + 1 + 1), Point.y + y * (i * 2 + 1 + 1));
    }

    public EqualData GetData(){
        return data;
    }
    /// <summary>
    /// Lays out at once, so the first SetData is what creates the child objects.
    /// </summary>
    public void SetData(EqualData d){
        data = d;
        Layout();
    }

    /// <summary>
    /// Children are reused by name, so Layout only moves and rotates them to the new side.
    /// </summary>
    public void SetDirection(Direction di){
         direction = di;
        Layout();
    }

    public Direction GetDirection(){
        return direction;
    }

  
    /// <summary>
    /// Rebuilds the whole look from data, skin and direction. Palette first, then direction steps,
    /// then children, then the equality-flip animation. It ends by storing previousEqual, which the
    /// next call compares against.
    /// </summary>
    public void Layout()
    {
                //set new skin color
        if(GameData.instance().pd.skinID==0){
            // Each skin loads its StageSet palette from the object "EV_Stage" and paints the
            // camera background with entry 7. Other skin IDs keep the current array.
            Color = GameObject.Find("EV_Stage").GetComponent<StageSet>().HarmonyColor_1;
            Camera.main.backgroundColor = Color[7];
        }

        if(GameData.instance().pd.skinID==1){
            Color = GameObject.Find("EV_Stage").GetComponent<StageSet>().HarmonyColor_2;
            Camera.main.backgroundColor = Color[7];
        }

        if(GameData.instance().pd.skinID==2){
            Color = GameObject.Find("EV_Stage").GetComponent<StageSet>().HarmonyColor_3;
            Camera.main.backgroundColor = Color[7];
        }

        if(GameData.instance().pd.skinID==3){
            Color = GameObject.Find("EV_Stage").GetComponent<StageSet>().HarmonyColor_4;
            Camera.main.backgroundColor = Color[7];
        }

        // Left and Right lie along x, Up and Down along y. bg_angle 90 turns the node backgrounds
        // for vertical rows, and v_angle points the twig and dot toward the elements: 0 for Left,
        // 180 for Right.
        switch (direction)
        {
            case Direction.Left:
                v_angle = 0;
                elementX = -1;
                elementY = 0;
                bg_angle = 0;

                break;
            case Direction.Right:
                v_angle = 180;
                elementX = 1;
                elementY = 0;
                bg_angle = 0;
                break;
            case Direction.Up:
                v_angle = -90;
                elementY = 1;
                elementX = 0;
                bg_angle = 90;
                break;
            case Direction.Down:
                v_angle = 90;
                elementY = -1;
                elementX = 0;
                bg_angle = 90;
                break;
        }
        // The value display gets data.Value on every call, before any child of this object is
        // moved.
        Value_Ins.GetComponent<NumberLayout>().SetNumber(data.Value);
        transform.FindChild("twig").transform.localEulerAngles = new Vector3(0,0,v_angle);
        // Twig and dot sit 0.22 and 0.75 units out along the step at z 5. For Down the dot lands
        // at (0, -0.75, 5).
        transform.FindChild("twig").transform.localPosition = new Vector3(0.22f * elementX,0.22f * elementY,5);

        transform.FindChild("dot").transform.localPosition = new Vector3(0.75f * elementX,0.75f * elementY,5);
        transform.FindChild("dot").transform.localEulerAngles = new Vector3(0,0,v_angle);
       

        //node_bg
        for (int i = 0; i < data.Length-1; i++)
        {
            // One background per gap between neighbouring elements, hence Length-1: four elements
            // give three. Each is created once with BGSp and parented here, then found by name on
            // later calls.
            GameObject backgroundToken;
            if(transform.FindChild("nodebackground" + i)==null){
                backgroundToken = new GameObject();
                backgroundToken.name = "nodebackground"+i;
                backgroundToken.AddComponent<SpriteRenderer>().sprite = BGSp;
                backgroundToken.transform.parent = transform;
            }else{
                backgroundToken = transform.FindChild("nodebackground" + i).gameObject;
            }
            backgroundToken.transform.localScale = new Vector3(1.15f,1f,0);
            // For Up with gap 1.6, i=1 lands at (0, 1.6*1.5+1.6, 2) = (0, 4.0, 2).
            backgroundToken.transform.localPosition = new Vector3((gap * 1.5f + i*gap) * elementX, (gap*1.5f+ i*gap) * elementY, 2);
            backgroundToken.transform.localEulerAngles = new Vector3(0,0,bg_angle);
        }

        //element pool
        for (int i = 0; i < data.Length; i++)
        {
            // An element object exists only while its ElementsValue is 0 or more. A negative value
            // destroys any earlier one, while the link for the slot is still placed below.
            Transform ts = transform.FindChild("ElementSp"+i);
            if(data.ElementsData[i].ElementsValue>=0){
                GameObject element;
                if(ts==null){
                    element = Instantiate(Element_Ins);
                    element.transform.parent = transform;
                    element.name = "ElementSp"+i;

                }else{
                    element = ts.gameObject;
                }
                // Same axis as the backgrounds but at z 0. For Left with gap 1.6, i=2 gives (-4.8,
                // 0, 0).
                element.transform.localPosition = new Vector3((gap+ i*gap) * elementX, (gap+ i*gap) * elementY, 0);
                // Stops every tween on the element before tweening back to scale one, so an
                // earlier shrink such as flower's cannot keep running against it.
                iTween.Stop(element);
                iTween.ScaleTo(element,iTween.Hash("scale",Vector3.one,"time",0.3f));
                element.GetComponent<NumberLayout>().SetNumber(data.GetValueByElementIndex(i));

                GameObject messupTip = element.transform.FindChild("MessupTip").gameObject;
                // The marker is tinted by the palette entry at the element's ParentID, so ParentID
                // has to be a valid palette index.
                messupTip.GetComponent<SpriteRenderer>().color = Color[data.ElementsData[i].ParentID];

                // Decimal ParentID and Index joined with no separator, the same form ShowTips adds
                // to tipsPool. ParentID 1 and Index 2 give "12".
                string id_index = data.ElementsData[i].ParentID.ToString() + data.ElementsData[i].Index.ToString();
                // A hinted element keeps its marker on every relayout, and its number gets a
                // darker equation colour at scale 1.2. Other elements fall back to white at scale
                // 1.
                if(EM.tipsPool.Contains(id_index)){
                    messupTip.SetActive(true);
                    iTween.ScaleTo(messupTip,iTween.Hash("scale",new Vector3(1.1f,1.1f,0),"time",2));
             
                    // Each channel is scaled by 0.75 and alpha is fixed at 0.9, so a channel of
                    // 0.8 becomes 0.6.
                    Color c = Color[data.ID];
                    c.r*=0.75f;
                    c.g*=0.75f;
                    c.b*=0.75f;
                    c.a=0.9f;

                    element.GetComponent<NumberLayout>().SetColor(c);
                    element.GetComponent<NumberLayout>().SetScale(1.2f);
                

                }else{

                    messupTip.SetActive(false);

                    element.GetComponent<NumberLayout>().SetColor(UnityEngine.Color.white);
                    element.GetComponent<NumberLayout>().SetScale(1f);

                }


            }else{
                if(ts!=null)
                    Destroy(ts.gameObject);
            }
            // Every slot gets a link object at z 1, whatever its value, so the link count always
            // equals data.Length.
            ts = transform.FindChild("ElementLinkSp"+i);
            GameObject link;
            if(ts==null){
                link = Instantiate(ElementLink_Ins);
                link.transform.parent = transform;
                link.name = "ElementLinkSp"+i;
            }else{
                link = ts.gameObject;
            }

            link.transform.localPosition = new Vector3((gap+ i*gap) * elementX, (gap+ i*gap) * elementY, 1);

            // -1 marks a slot with no number, and its link sprite depends on whether NodeID is 1.
            // Any other value, including other negatives, uses link_0_BG.
            if(data.ElementsData[i].ElementsValue==-1){
                int id = data.NodeID;


                if(id == 1){
                    link.GetComponent<SpriteRenderer>().sprite = link_1_BG;
                }else{
                    link.GetComponent<SpriteRenderer>().sprite = link_2_BG;
                }

            }else{
                link.GetComponent<SpriteRenderer>().sprite = link_0_BG;
            }



        }    
        
        
    

        
        // When the equation has just become equal, the dot squashes to (0.5, 2.5) and then, after
        // a 0.2 s delay that is not scaled, stretches to (3.5, 1). The check sound is queued for
        // 0.25 s.
        if(data.isEqual())
        {
            if(previousEqual!=data.isEqual()){
                // Set before mystyle runs, whether now or deferred, so succulentStyle can see the
                // flip.
                isChangeValue = true;
                iTween.ScaleTo(transform.FindChild("dot").gameObject,iTween.Hash("x",0.5f,"y",2.5f,"time",0.15f * layoutAnimationTime));
                iTween.ScaleTo(transform.FindChild("dot").gameObject,iTween.Hash("x",3.5f,"y",1f,"time",0.2f* layoutAnimationTime,"delay",0.2f));
                Invoke("soundeffect",0.25f);

            }else{
                isChangeValue = false;
            }

            if(layoutAnimationTime == 0){
                // With zero animation time the scale is snapped to the final shape, since the
                // delayed tween still waits 0.2 s.
                transform.FindChild("dot").localScale = new Vector3(3.5f, 1f, 0);
            }
            // mystyle is deferred here so the colours switch after the dot squash has begun, while
            // the false branch below and an instant relayout recolour at once.
            if(layoutAnimationTime == 0){
                mystyle();
            }else{
                Invoke("mystyle",0.25f);
            }
        }else{
            
            // When equality is lost, the dot squashes and springs back to (1,1). The invalid sound
            // plays at once, but only while Main reports the game started.
            if(previousEqual!=data.isEqual()){
                isChangeValue = true;
                iTween.ScaleTo(transform.FindChild("dot").gameObject,iTween.Hash("x",0.5f,"y",2.5f,"time",0.15f * layoutAnimationTime,"easetype",iTween.EaseType.easeInCirc));
                iTween.ScaleTo(transform.FindChild("dot").gameObject,iTween.Hash("x",1f,"y",1f,"time",0.2f* layoutAnimationTime,"easetype",iTween.EaseType.easeOutBack,"delay",0.2f));
                if(GameObject.Find("Script").GetComponent<Main>().isGameStart){
                    GameObject.Find("Audio/invalid").GetComponent<AudioSource>().Play();
                }
            
            }else{
                isChangeValue = false;
            }


            if(layoutAnimationTime == 0){
                // Snaps back to the unequal shape for an instant relayout.
                transform.FindChild("dot").localScale = new Vector3(1f, 1f, 0);
            }
            // The unequal path always recolours immediately.
            mystyle();
        }
       
        // Saved last so the next Layout can tell whether the equality result flipped.
        previousEqual = data.isEqual();
    }

    /// <summary>
    /// Called by name through Invoke 0.25 s after an equal flip. It checks isGameStart when it
    /// fires, not when it was queued.
    /// </summary>
    void soundeffect(){
        if(GameObject.Find("Script").GetComponent<Main>().isGameStart){
        GameObject.Find("Audio/check").GetComponent<AudioSource>().Play();
        }
    }


    /// <summary>
    /// Paints the shared parts with palette entry data.ID, then runs the style for the current
    /// skin. It needs the node backgrounds and links that Layout creates, so it only works after a
    /// Layout.
    /// </summary>
    void mystyle(){

        Color c;
        // data.ID must index the palette, or this throws.
        c = Color[data.ID];

        //set valueNumber color
        transform.FindChild("ValueSp/BG").GetComponent<SpriteRenderer>().color =c;

        //set backgroundnode color
        for (int i = 0; i < data.Length-1; i++)
        {
           transform.FindChild("nodebackground" + i).GetComponent<SpriteRenderer>().color = c;
        }

        for (int i = 0; i < data.Length; i++)
        {
            transform.FindChild("ElementLinkSp"+i).GetComponent<SpriteRenderer>().color = c;
            
            // Slots that hold a number have their element sprite reset to white. Slots at -1 have
            // no element object.
            if(data.ElementsData[i].ElementsValue != -1){
                transform.FindChild("ElementSp"+i).GetComponent<SpriteRenderer>().color = UnityEngine.Color.white;
            }
        }

        // Skin IDs outside 0 to 3 run no style method, so the value display keeps its previous
        // styling.
        if(GameData.instance().pd.skinID==0){
            circleStyle();
        }

        if(GameData.instance().pd.skinID==1){
            windmill();
        }

        if(GameData.instance().pd.skinID==2){
            succulentStyle();
        }

        if(GameData.instance().pd.skinID==3){
            roseStyle();
        }

    }

    /// <summary>
    /// Shows the windmill child with RoseSp and hides the circle. Equal: the value display moves to
    /// local (0,0,3), BG, windmill, twig and dot take BG's colour at full alpha, the "Circle" child
    /// shrinks away, the number turns white and Windmill plays. Unequal: fixed colours, Circle back
    /// to 0.74, Windmill stopped.
    /// </summary>
    void roseStyle(){
        Value_Ins.transform.FindChild("BG/windmill").gameObject.SetActive(true);
        Value_Ins.transform.FindChild("BG/circle").gameObject.SetActive(false);
        Value_Ins.transform.FindChild("BG/windmill").gameObject.GetComponent<SpriteRenderer>().sprite = RoseSp;
        // Read before anything below changes it, so the alpha-1 copies keep BG's current RGB.
        Color c = Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color;
        
        if(data.isEqual()){
            
            // Stops every tween on the value display first, so an older move cannot override this
            // one.
            iTween.Stop(Value_Ins);
            iTween.MoveTo(Value_Ins,iTween.Hash("position",new Vector3(0,0,3),"islocal",true,"time",layoutAnimationTime));
            Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1);
            Value_Ins.transform.FindChild("BG/windmill").GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1);
            transform.FindChild("twig").GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1);
            // The dot copies the twig colour just set, which keeps the two matched.
            transform.FindChild("dot").GetComponent<SpriteRenderer>().color = transform.FindChild("twig").GetComponent<SpriteRenderer>().color;
            GameObject circle = Value_Ins.transform.FindChild("Circle").gameObject;
            iTween.ScaleTo(circle,iTween.Hash("scale",new Vector3(0,0,0),"time",0.5f*layoutAnimationTime,"easetype",iTween.EaseType.easeOutExpo));
            Value_Ins.GetComponent<NumberLayout>().SetColor(UnityEngine.Color.white);
            Value_Ins.transform.FindChild("BG").gameObject.GetComponent<Windmill>().Play();

        }else{
            GameObject circle = Value_Ins.transform.FindChild("Circle").gameObject;
            iTween.ScaleTo(circle,iTween.Hash("scale",new Vector3(0.74f,0.74f,0),"time",0.5f*layoutAnimationTime,"easetype",iTween.EaseType.easeOutExpo));
            // The same fixed colour constants appear in all four styles: c2 for the number, c3 for
            // twig, dot and backgrounds while unequal.
            Color c2 = new Color();
            c2.r = c2.g = c2.b = 0.34901962f;
            c2.a = 1f;
            Value_Ins.GetComponent<NumberLayout>().SetColor(c2);
            Color c3 = new Color();
            c3.r = c3.g = 0.74509805f;
            c3.b = 0.84313726f;
            c3.a = 1;
            transform.FindChild("twig").GetComponent<SpriteRenderer>().color = c3;
            transform.FindChild("dot").GetComponent<SpriteRenderer>().color = c3;

            iTween.Stop(Value_Ins);
            // The target is the same local (0,0,3) as the equal branch, so the display settles in
            // one place either way.
            iTween.MoveTo(Value_Ins,iTween.Hash("position",new Vector3(0f,0.0f,3),"islocal",true,"time",layoutAnimationTime));
            Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color = c3;
            Value_Ins.transform.FindChild("BG/windmill").GetComponent<SpriteRenderer>().color = c3;
            Value_Ins.transform.FindChild("BG").gameObject.GetComponent<Windmill>().Stop();
        }

    }

    /// <summary>
    /// Resets Windmill's angle and the circle's rotation, then shows the circle with FlowerSp and
    /// hides the windmill. Equal: the circle takes BG's colour and grows to 0.9. Unequal: it takes
    /// c3 and shrinks to 0.75. In both cases a flip during play adds a 90 degree spin.
    /// </summary>
    void succulentStyle(){
        Value_Ins.transform.FindChild("BG").gameObject.GetComponent<Windmill>().angleValue(0);
        Value_Ins.transform.FindChild("BG/circle").eulerAngles = Vector3.zero;
        Value_Ins.transform.FindChild("BG/circle").gameObject.GetComponent<SpriteRenderer>().sprite = FlowerSp;
        Value_Ins.transform.FindChild("BG/circle").gameObject.SetActive(true);
        Value_Ins.transform.FindChild("BG/windmill").gameObject.SetActive(false);
        Color c = Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color;
        
        if(data.isEqual()){
            
            Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1);
            transform.FindChild("twig").GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1);
            transform.FindChild("dot").GetComponent<SpriteRenderer>().color = transform.FindChild("twig").GetComponent<SpriteRenderer>().color;
            GameObject circle = Value_Ins.transform.FindChild("Circle").gameObject;
            iTween.ScaleTo(circle,iTween.Hash("scale",new Vector3(0,0,0),"time",0.5f*layoutAnimationTime,"easetype",iTween.EaseType.easeOutExpo));
            Value_Ins.GetComponent<NumberLayout>().SetColor(UnityEngine.Color.white);
            

            // c was captured before BG's alpha was forced to 1, so the circle keeps BG's earlier
            // alpha.
            Value_Ins.transform.FindChild("BG/circle").gameObject.GetComponent<SpriteRenderer>().color = c;
            iTween.ScaleTo(Value_Ins.transform.FindChild("BG/circle").gameObject,iTween.Hash("x",0.9f,"y",0.9f,"time",1 * layoutAnimationTime));
            if(isChangeValue){
                if(GameObject.Find("Script").GetComponent<Main>().isGameStart){
                    // Runs only on the Layout that flipped equality. Later calls reset the
                    // rotation to zero at the top.
                    iTween.RotateAdd(Value_Ins.transform.FindChild("BG/circle").gameObject,iTween.Hash("z",90));
                }
            }
        }else{
            GameObject circle = Value_Ins.transform.FindChild("Circle").gameObject;
            iTween.ScaleTo(circle,iTween.Hash("scale",new Vector3(0.72f,0.72f,0),"time",0.5f*layoutAnimationTime,"easetype",iTween.EaseType.easeOutExpo));
            Color c2 = new Color();
            c2.r = c2.g = c2.b = 0.34901962f;
            c2.a = 1f;
            Value_Ins.GetComponent<NumberLayout>().SetColor(c2);
            Color c3 = new Color();
            c3.r = c3.g = 0.74509805f;
            c3.b = 0.84313726f;
            c3.a = 1;
            
            transform.FindChild("twig").GetComponent<SpriteRenderer>().color = c3;
            transform.FindChild("dot").GetComponent<SpriteRenderer>().color = c3;
            Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color = c3;
            Value_Ins.transform.FindChild("BG/circle").gameObject.GetComponent<SpriteRenderer>().color = c3;
            iTween.ScaleTo(Value_Ins.transform.FindChild("BG/circle").gameObject,iTween.Hash("x",0.75f,"y",0.75f,"time",1 * layoutAnimationTime));
            if(isChangeValue){
                if(GameObject.Find("Script").GetComponent<Main>().isGameStart){
                iTween.RotateAdd(Value_Ins.transform.FindChild("BG/circle").gameObject,iTween.Hash("z",90));
                }
            }
        }
    }

    /// <summary>
    /// Shows the circle with CircleSp, hides the windmill and stops its animation. Equal: the
    /// circle takes BG's colour at alpha 0.55 and grows to 1.25. Unequal: it shrinks to zero but
    /// stays active, and its colour is left unchanged.
    /// </summary>
    void circleStyle(){
        Value_Ins.transform.FindChild("BG/circle").gameObject.GetComponent<SpriteRenderer>().sprite = CircleSp;
        Value_Ins.transform.FindChild("BG").gameObject.GetComponent<Windmill>().Stop();
        Value_Ins.transform.FindChild("BG/circle").gameObject.SetActive(true);
        Value_Ins.transform.FindChild("BG/windmill").gameObject.SetActive(false);
        Color c = Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color;
        
        if(data.isEqual()){
            
            Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1);
            transform.FindChild("twig").GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1);
            transform.FindChild("dot").GetComponent<SpriteRenderer>().color = transform.FindChild("twig").GetComponent<SpriteRenderer>().color;
            GameObject circle = Value_Ins.transform.FindChild("Circle").gameObject;
            iTween.ScaleTo(circle,iTween.Hash("scale",new Vector3(0,0,0),"time",0.5f*layoutAnimationTime,"easetype",iTween.EaseType.easeOutExpo));
            Value_Ins.GetComponent<NumberLayout>().SetColor(UnityEngine.Color.white);
            Value_Ins.transform.FindChild("BG/circle").gameObject.GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,0.55f);
            
            // x and y only, so z keeps whatever scale the circle already has.
            iTween.ScaleTo(Value_Ins.transform.FindChild("BG/circle").gameObject,iTween.Hash("x",1.25f,"y",1.25f,"time",1f*layoutAnimationTime));
        }else{
            GameObject circle = Value_Ins.transform.FindChild("Circle").gameObject;
            iTween.ScaleTo(circle,iTween.Hash("scale",new Vector3(0.72f,0.72f,0),"time",0.5f*layoutAnimationTime,"easetype",iTween.EaseType.easeOutExpo));
            Color c2 = new Color();
            c2.r = c2.g = c2.b = 0.34901962f;
            c2.a = 1f;
            Value_Ins.GetComponent<NumberLayout>().SetColor(c2);
            Color c3 = new Color();
            c3.r = c3.g = 0.74509805f;
            c3.b = 0.84313726f;
            c3.a = 1;
            
            transform.FindChild("twig").GetComponent<SpriteRenderer>().color = c3;
            transform.FindChild("dot").GetComponent<SpriteRenderer>().color = c3;
            Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color = c3;
            // Scaling to zero hides the circle without deactivating it, so the equal branch can
            // grow it back.
            iTween.ScaleTo(Value_Ins.transform.FindChild("BG/circle").gameObject,iTween.Hash("x",0,"y",0,"time",layoutAnimationTime));
        }
    }

    /// <summary>
    /// Same steps as roseStyle except that the windmill child shows Windmill_Sp.
    /// </summary>
    void windmill(){
        Value_Ins.transform.FindChild("BG/windmill").gameObject.SetActive(true);
        Value_Ins.transform.FindChild("BG/circle").gameObject.SetActive(false);
        Value_Ins.transform.FindChild("BG/windmill").gameObject.GetComponent<SpriteRenderer>().sprite = Windmill_Sp;
        Color c = Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color;
        
        if(data.isEqual()){
            
            iTween.Stop(Value_Ins);
            iTween.MoveTo(Value_Ins,iTween.Hash("position",new Vector3(0f,0,3),"islocal",true,"time",layoutAnimationTime));
            Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1);
            Value_Ins.transform.FindChild("BG/windmill").GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1);
            transform.FindChild("twig").GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1);
            transform.FindChild("dot").GetComponent<SpriteRenderer>().color = transform.FindChild("twig").GetComponent<SpriteRenderer>().color;
            GameObject circle = Value_Ins.transform.FindChild("Circle").gameObject;
            iTween.ScaleTo(circle,iTween.Hash("scale",new Vector3(0,0,0),"time",0.5f*layoutAnimationTime,"easetype",iTween.EaseType.easeOutExpo));
            Value_Ins.GetComponent<NumberLayout>().SetColor(UnityEngine.Color.white);
            Value_Ins.transform.FindChild("BG").gameObject.GetComponent<Windmill>().Play();


        }else{
            GameObject circle = Value_Ins.transform.FindChild("Circle").gameObject;
            iTween.ScaleTo(circle,iTween.Hash("scale",new Vector3(0.74f,0.74f,0),"time",0.5f*layoutAnimationTime,"easetype",iTween.EaseType.easeOutExpo));
            Color c2 = new Color();
            c2.r = c2.g = c2.b = 0.34901962f;
            c2.a = 1f;
            Value_Ins.GetComponent<NumberLayout>().SetColor(c2);
            Color c3 = new Color();
            c3.r = c3.g = 0.74509805f;
            c3.b = 0.84313726f;
            c3.a = 1;
            transform.FindChild("twig").GetComponent<SpriteRenderer>().color = c3;
            transform.FindChild("dot").GetComponent<SpriteRenderer>().color = c3;

            iTween.Stop(Value_Ins);
            iTween.MoveTo(Value_Ins,iTween.Hash("position",new Vector3(0f,0.0f,3),"islocal",true,"time",layoutAnimationTime));
            Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color = c3;
            Value_Ins.transform.FindChild("BG/windmill").GetComponent<SpriteRenderer>().color = c3;
            Value_Ins.transform.FindChild("BG").gameObject.GetComponent<Windmill>().Stop();
        }
    }




    /// <summary>
    /// Scans slots that hold a number and handles only the first whose key matches id_index. It
    /// passes that slot to Main's ExchangeWithCoupleID, adds the key to tipsPool so later Layouts
    /// keep the marker, and pops the marker from 0 to 0.8 with a hint sound while the game runs.
    /// Marker colours are refreshed only for slots scanned up to the match.
    /// </summary>
    public void ShowTips(string id_index){
        
        for (int i = 0; i < data.Length; i++)
        {
            if( data.ElementsData[i].ElementsValue >= 0){
                 // Needs an "ElementSp" child for every non-negative slot, which only Layout
                 // creates.
                 GameObject child = transform.FindChild("ElementSp" + i).gameObject;
                
                string s_id_index = data.ElementsData[i].ParentID.ToString() + data.ElementsData[i].Index.ToString();
                GameObject messupTip = child.transform.FindChild("MessupTip").gameObject;
                messupTip.GetComponent<SpriteRenderer>().color = Color[data.ElementsData[i].ParentID];
                if(s_id_index == id_index){
                 GameObject.Find("Script").GetComponent<Main>().ExchangeWithCoupleID(data.ElementsData[i].ParentID,
                 data.ElementsData[i].Index,data.ID,i);
                 EM.tipsPool.Add(id_index);
                 messupTip.SetActive(true);
                 
                 messupTip.transform.localScale = new Vector3(0,0,1);
                 // The scale starts at 0 and reaches 0.8. Layout later tweens hinted markers to
                 // 1.1.
                 iTween.ScaleTo(messupTip,iTween.Hash("x",0.8f,"y",0.8f,"time",0.5f));
                 if(GameObject.Find("Script").GetComponent<Main>().isGameStart){
                     GameObject.Find("Audio/hint").GetComponent<AudioSource>().Play();
                 }
               
                break;
                 }
            }
            
           
        }
        
    }

    /// <summary>
    /// For the closing pose, each number is set white at scale 1.1 and then faded to transparent
    /// over 0.5 s. Visible markers shrink to zero.
    /// </summary>
    public void ShowPose(){
        for (int i = 0; i < data.Length; i++)
        {
            if( data.ElementsData[i].ElementsValue >= 0){
                 GameObject child = transform.FindChild("ElementSp" + i).gameObject;
                
                child.GetComponent<NumberLayout>().SetColor(UnityEngine.Color.white);
                child.GetComponent<NumberLayout>().SetScale(1.1f);
                // With includechildren false, only the element's own renderer is faded.
                iTween.ColorTo(child,iTween.Hash("color",new Color(1,1,1,0),"includechildren",false,"time",0.5f,"easetype",iTween.EaseType.easeOutExpo));

                GameObject messupTip = child.transform.FindChild("MessupTip").gameObject;
                if(messupTip.activeSelf){
                    iTween.ScaleTo(messupTip,iTween.Hash("x",0,"y",0));
                }
    
            }
        }
    }

    public void ShowFlower(){
        // The random delay lies in [0, 0.35). flower later subtracts it from the icon's final
        // delays, so each icon disappears at data.ID*0.05+4.5 s after this call. For ID 2 and a
        // delay of 0.2, flower starts at 0.2 and the last squash waits 4.4 s more, ending 4.6 s
        // after this call.
        delaytime = UnityEngine.Random.value * 0.35f;
        Invoke("flower",delaytime);
    }

    float delaytime = 0;
     /// <summary>
     /// Shrinks the twig, dot, value, elements, links and backgrounds to zero, with links and
     /// backgrounds sliding to the origin. It then spawns a scene-root icon and eight petals. The
     /// icon's last tween calls destroyself, which removes this whole object.
     /// </summary>
     void flower(){
        GameObject twig = transform.FindChild("twig").gameObject;
        iTween.ScaleTo(twig,iTween.Hash("scale",new Vector3(0,0,0),"time",0.5f,"easetype",iTween.EaseType.easeInOutQuint));

        GameObject dot = transform.FindChild("dot").gameObject;
        iTween.ScaleTo(dot,iTween.Hash("scale",new Vector3(0,0,0),"time",0.5f,"easetype",iTween.EaseType.easeInOutQuint));

        GameObject valueSp = transform.FindChild("ValueSp").gameObject;
        iTween.ScaleTo(valueSp,iTween.Hash("scale",new Vector3(0,0,0),"time",0.5f,"easetype",iTween.EaseType.easeOutBack,"delay",0.3f));

        for (int i = 0; i < data.Length; i++)
        {
            GameObject link = transform.FindChild("ElementLinkSp" + i).gameObject;
            iTween.ScaleTo(link,iTween.Hash("scale",Vector3.zero,"time",0.5f,"easetype",iTween.EaseType.easeInOutQuint));
            iTween.MoveTo(link,iTween.Hash("x",0,"y",0,"islocal",true,"time",0.5f,"easetype",iTween.EaseType.easeInOutQuint));
            if(data.ElementsData[i].ElementsValue>=0){
                GameObject element = transform.FindChild("ElementSp" + i).gameObject;
                iTween.ScaleTo(element,iTween.Hash("scale",Vector3.zero,"time",0.5f,"easetype",iTween.EaseType.easeInOutQuint));
            }
            if(i<data.Length-1){
                GameObject nodeBackground = transform.FindChild("nodebackground" + i).gameObject;
                iTween.ScaleTo(nodeBackground,iTween.Hash("scale",Vector3.zero,"time",0.5f,"easetype",iTween.EaseType.easeInOutQuint));
                iTween.MoveTo(nodeBackground,iTween.Hash("x",0,"y",0,"islocal",true,"time",0.5f,"easetype",iTween.EaseType.easeInOutQuint));
            }
        }

        
        // Icons spread evenly from x -1.6 to 1.6 by ID. With five in the pool, ID 0 goes to -1.6,
        // ID 2 to 0, and ID 4 to 1.6.
        int poolcount = GameObject.Find("Script").GetComponent<EquationManager>().GetPoolCount();
        

        GameObject icon = new GameObject();
        // The name is how replaceIcon and destroyself find the icon again. It has no parent, so
        // localPosition is a world position and the icon starts over this equation.
        icon.name = "icon"+data.ID;
        icon.AddComponent<SpriteRenderer>().sprite = LikeSp;
        icon.transform.localPosition = transform.position;
        Color c = Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color;
        icon.GetComponent<SpriteRenderer>().color = c;
        icon.transform.localScale = Vector3.zero;

                    
        // Icon timeline: it spins in from 180 degrees at 0.25 s and squash-stretches from 0.3 to
        // 1.05 s. At 1.9 s it shrinks to 0.5 and flies to its slot, and at 2 s replaceIcon swaps
        // its sprite. The last two tweens squash and flatten it.
        iTween.RotateFrom(icon,iTween.Hash("z",180,"islocal",true,"time",0.5f,"easetype",iTween.EaseType.easeOutBack,"delay",0.25f));
        iTween.ScaleTo(icon,iTween.Hash("scale",new Vector3(1.2f,0.75f,0),"time",0.25f,"easetype",iTween.EaseType.linear,"delay",0.3f));
        iTween.ScaleTo(icon,iTween.Hash("scale",new Vector3(0.75f,1.2f,0),"time",0.25f,"easetype",iTween.EaseType.linear,"delay",0.55f));
        iTween.ScaleTo(icon,iTween.Hash("scale",new Vector3(1f,1f,0),"time",0.25f,"easetype",iTween.EaseType.linear,"delay",0.8f));

        iTween.ScaleTo(icon,iTween.Hash("scale",new Vector3(0.5f,0.5f,0),"time",0.2f,"easetype",iTween.EaseType.easeInBack,"delay",1.9f));
       
       iTween.MoveTo(icon,iTween.Hash("position",new Vector3(-1.6f + (data.ID) * 3.2f/(poolcount-1),0.8f,1),"time",0.35f,"delay",1.9f));

         iTween.ScaleTo(icon,iTween.Hash("scale",new Vector3(0.4f,0.6f,0),"time",0.15f,"easetype",iTween.EaseType.linear,"delay",data.ID * 0.05f+ 4.5f- delaytime));
         // oncompletetarget is this object, so iTween sends "destroyself" here once the icon is
         // flattened.
         iTween.ScaleTo(icon,iTween.Hash("scale",new Vector3(0.7f,0f,0),"time",0.1f,"easetype",iTween.EaseType.linear,"delay",data.ID * 0.05f + 4.7f - delaytime,"oncomplete","destroyself","oncompletetarget",gameObject));


                    
        Invoke("replaceIcon",2f);

        
        // Eight petals 45 degrees apart start from a random angle. Each copies the value BG sprite
        // and flies 0.8 units out from the value display's local position, growing to 0.2 and
        // shrinking back. Start times are staggered by 0.025 s.
        float startAngle = UnityEngine.Random.value * 360;
        
        for (int i = 0; i < 8; i++)
        {
                GameObject petal = new GameObject();
                petal.name = "flower"+i;
                petal.AddComponent<SpriteRenderer>().sprite = 
                valueSp.transform.FindChild("BG").GetComponent<SpriteRenderer>().sprite;
                petal.transform.parent = transform;
                petal.transform.localPosition = Vector3.zero;
                c = Value_Ins.transform.FindChild("BG").GetComponent<SpriteRenderer>().color;
                c.a = 0.5f;
                // Each channel is jittered by up to ±0.125 at half alpha, so a channel of 0.6
                // lands between 0.475 and 0.725.
                c.r+= -0.125f + UnityEngine.Random.value * 0.25f;
                c.g+= -0.125f + UnityEngine.Random.value * 0.25f;
                c.b+= -0.125f + UnityEngine.Random.value * 0.25f;
                petal.GetComponent<SpriteRenderer>().color = c;
                petal.transform.localScale = Vector3.zero;
                iTween.ScaleTo(petal,iTween.Hash("scale",new Vector3(0.2f,0.2f,0),"time",0.35f,"easetype",iTween.EaseType.easeOutCirc,"delay",0.2f + 0.025f * i));
                iTween.ScaleTo(petal,iTween.Hash("scale",Vector3.zero,"time",0.5f,"easetype",iTween.EaseType.easeInCirc,"delay",0.55f + 0.025f * i));
                
                iTween.MoveTo(petal,iTween.Hash("position",new Vector3(Mathf.Cos(Mathf.Deg2Rad * (startAngle + i * 45)) * 0.8f,Mathf.Sin( Mathf.Deg2Rad * (startAngle + i * 45)) * 0.8f,0) + valueSp.transform.localPosition,"time",1f,"islocal",true,"delay",0.2f + 0.025f * i));
                
        }
    }

    /// <summary>
    /// Reached through the icon tween's oncomplete. It removes the icon found by name, then this
    /// equation object.
    /// </summary>
    void destroyself()
    {   
        Destroy(GameObject.Find("icon"+data.ID));
         Destroy(gameObject);
    }

    /// <summary>
    /// Runs 2 s into flower and swaps the icon sprite for the current skin. Skin 0 reuses
    /// link_0_BG, and skins outside 0 to 3 keep LikeSp.
    /// </summary>
    void replaceIcon()
    {
        if(GameData.instance().pd.skinID==1){
            GameObject.Find("icon"+data.ID).GetComponent<SpriteRenderer>().sprite = Windmill_point_Sp;
        }
        if(GameData.instance().pd.skinID==0){
            GameObject.Find("icon"+data.ID).GetComponent<SpriteRenderer>().sprite = link_0_BG;
        }
        if(GameData.instance().pd.skinID==2){
            GameObject.Find("icon"+data.ID).GetComponent<SpriteRenderer>().sprite = Flower_point_Sp;
        }
        if(GameData.instance().pd.skinID==3){
            GameObject.Find("icon"+data.ID).GetComponent<SpriteRenderer>().sprite = Rose_point_Sp;
        }
    }

    /// <summary>
    /// Layout and mystyle read skinID from GameData, so the new skin must be stored before this
    /// call.
    /// </summary>
    public void ChangeSkin(){
        // A skin change relayouts without animation. The timing factor goes back to 1 right after,
        // so only this one Layout call is instant; its mystyle runs within it, not deferred.
        layoutAnimationTime = 0;
        Layout();
        layoutAnimationTime = 1;
    }
    
    
}
