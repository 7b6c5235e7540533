/*
 * Drives a puzzle scene of swappable number tiles. It turns a difficulty entry into a level,
 * either generated at random or loaded from a stored editor layout, then hands the equations to
 * EquationManager and their visuals to StageSet. Start indexes the built-in difficulty table and
 * the editor records, which BuildLevel and GoOnPlayerData later read. Endless, Advert and Time
 * modes each choose a build level their own way. All of them then share BuildLevel, FillNumber and
 * the tap-to-swap loop in Update, whose tween callback Exchange writes the swap into the equation
 * data and checks whether the board is solved.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 游戏功能总控制
/// </summary>
public class Main : MonoBehaviour {
    /// <summary>
    /// True while the board takes swap taps. Exchange and GoOnPlayerData clear it when the board is
    /// solved, and while it is false Update listens for skin choices instead.
    /// </summary>
    public bool isGameStart;						// 游戏是否开始
    public EquationManager EM;						// 算式逻辑主控器
    /// <summary>
    /// Cloned once per equation by AddEqual and ParseAndRegisterData. Each clone is named
    /// EqualVisual plus the equation ID, which is how ExchangeWithCoupleID finds it.
    /// </summary>
    public GameObject EV_Ins;						// 算式表示类脚本
    public GameObject EV_Stage;						// 舞台表现脚本
    /// <summary>
    /// Showtips spawns one of these per tip key, starting at the tip button.
    /// </summary>
    public GameObject FLY_Ins;						// 获取提示的飞行脚本
	/// <summary>
	/// Counts every focus change, gained or lost, and is only logged.
	/// </summary>
	public int focusCount;							// 获取焦点次数
    /// <summary>
    /// The chosen difficulty entry split on commas: [0] is the equation count, [1] is the value for
    /// Three, [2] is the link level, and [3] is "0" for a random map or anything else for a stored
    /// layout.
    /// </summary>
    string[] myleveldata;							// 当前加载关卡数据配置
    /// <summary>
    /// Entries are separated by '/', and Start gives them ids 0 to 60 in order.
    /// </summary>
    string configMetadata = "2,0,0,1/2,0,1,1/3,0,0,0/3,0,-1,0/3,0,1,1/4,0,1,1/4,0,-1,1/4,0,0,0/4,1,-1,0/4,1,1,0/5,0,2,1/4,1,2,1/5,1,1,1/4,2,1,1/6,0,2,1/6,1,1,1/5,2,-1,1/5,1,-1,1/5,1,2,1/4,2,2,1/7,1,1,1/5,2,1,1/4,3,2,1/5,2,2,1/6,1,-1,1/6,1,2,1/4,3,1,1/7,0,-1,1/6,2,1,1/5,3,3,1/5,4,2,1/7,1,2,1/5,3,2,1/7,2,1,1/6,3,-1,1/7,0,3,1/5,3,-1,1/4,4,1,1/6,2,-1,1/5,3,1,1/4,4,2,1/7,2,3,1/6,2,2,1/5,4,-1,1/5,4,1,1/6,3,1,1/5,5,-1,1/5,5,2,1/7,2,-1,1/6,3,2,1/6,3,3,1/7,3,1,1/6,4,-1,1/7,3,3,1/6,4,1,1/6,4,2,1/6,5,-1,1/6,5,1,1/6,5,2,1/6,5,3,1/7,4,1,1";
    Dictionary<int, string> difficultConfigDictionary = new Dictionary<int, string>();
    /// <summary>
    /// Each full editor record, keyed by its header (the text before '@').
    /// </summary>
    Dictionary<string, string> fileData = new Dictionary<string, string>();
    /// <summary>
    /// Maps header fields 1 to 3 to every header that shares them, joined with '/', so BuildLevel
    /// can pick one at random.
    /// </summary>
    Dictionary<string, string> configKeyData = new Dictionary<string, string>();

    /// <summary>
    /// Endless is set by GoOnPlayerData and NextLevel, Advert and Time by their own builders. None
    /// is only the starting value.
    /// </summary>
    public enum PlayMode                            // 枚举模式类型
    {
        Endless,
        Advert,
        None,
        Time,
    }

    public PlayMode mode = PlayMode.None;           // 现在的模式
    /// <summary>
    /// The level number BuildLevel turns into a difficulty key. NextLevel and the mode builders set
    /// it.
    /// </summary>
    int buildLevel;                                 // 当前生成关卡
    /// <summary>
    /// The last key used. Above build level 8, random picks are redrawn until they differ from it,
    /// so two builds in a row never reuse an entry.
    /// </summary>
    int previousDifficult;                          // 上次选择难度
    /// <summary>
    /// Countdown of length-3 equations still to place while RandomMap runs.
    /// </summary>
    int randomThree;                                // 判定为3的数量
    public static int LinkLevel;                    // 实际连接数
    public static int NumEqual = 4;                 // 算式数量
    /// <summary>
    /// RandomMap resets this to 0 before each map.
    /// </summary>
    public static int Four;                         // 判定为4的数量
    public static int Three = 1;                    // 判定为3的数量
    /// <summary>
    /// Passed to ClearAndSetLevel: true on the first attempt of a random map, false on retries
    /// after a failed placement.
    /// </summary>
    bool isNew = true;                              // 是否新生成
    /// <summary>
    /// How many equations longer than two the current map still owes; AddEqual chooses lengths from
    /// it.
    /// </summary>
    int aboveTwoNum;

    /// <summary>
    /// Set by FillNumber only on its fallback path, right before EM.GenerateNumberWithStraight
    /// runs.
    /// </summary>
    public static int Straight;
    public static int MaxSameNumber;
    /// <summary>
    /// False while a swap tween runs or after tips are shown. It blocks taps and further tips until
    /// Exchange or a cancelled selection sets it back.
    /// </summary>
    bool isInteraction = true;

    /// <summary>
    /// The first tapped tile. While it is non-null, the next tap completes a pair, stored in
    /// chooseGOB.
    /// </summary>
    GameObject chooseGO;
    GameObject chooseGOB;
    bool isStillTouch;                              // 上一帧是否静止触摸

    /// <summary>
    /// 开始完成全局数据准备
    /// </summary>
    void Start()
    {
        // Entry order defines the id, so the n-th entry of the string becomes key n.
        string[] allConfigMetadata = configMetadata.Split('/');
        int id = 0;
        foreach (string entry in allConfigMetadata)
        {
            difficultConfigDictionary.Add(id, entry);
            id++;
        }

        // Editor data is a ';'-separated list of records shaped "header@body". The literal text
        // "Data is EMPTY" means there are none.
        string filedata = GameData.instance().LoadEditorData();
        if (filedata != "Data is EMPTY")
        {
            string[] multiline = filedata.Split(';');
            foreach (string line in multiline)
            {
                string[] linecompart = line.Split('@');
                string[] param = linecompart[0].Split(',');
                string key = linecompart[0];
                // Header fields 1 to 3 form the same key that BuildLevel builds from difficulty
                // fields 0 to 2. Field 0 is left out, so several layouts can share one key.
                string configKey = param[1] + "," + param[2] + "," + param[3];

                // A repeated key is extended with '/', giving for example "h1/h2".
                if (configKeyData.ContainsKey(configKey))
                {
                    string tempStr = configKeyData[configKey] + "/" + key;
                    configKeyData[configKey] = tempStr;
                }
                else
                {
                    configKeyData.Add(configKey, key);
                }

                // Headers must be unique, since Dictionary.Add throws on a repeated key.
                fileData.Add(key, line);
            }
        }
    }

    /// <summary>
    /// 从上次的进度开始
    /// </summary>
    public void GoOnPlayerData()
    {
        // A saved level of 0 means there is no progress, so a fresh level is built. Otherwise the
        // stored board in pd.data, shaped "header@body", is rebuilt as it was.
        isGameStart = true;
        if (GameData.instance().pd.level != 0)
        {
            string[] compartData = GameData.instance().pd.data.Split('@');
            // The first 8 characters of the saved header are skipped. The rest is compared with
            // each difficulty entry minus its trailing ",x" flag, which restores previousDifficult
            // and the link level for the resumed level.
            string dataKey = compartData[0].Substring(8);
            foreach (KeyValuePair<int, string> pair in difficultConfigDictionary)
            {

                if (dataKey == pair.Value.Substring(0, pair.Value.Length - 2))
                {
                    previousDifficult = pair.Key;
                    LinkLevel = int.Parse(pair.Value.Split(',')[2]);
                }
            }
            // LinkLevel is restored just above, before ParseAndRegisterData sizes the stage with
            // it.
            ParseAndRegisterData(compartData[1]);
            EM.CountTips();

            EV_Stage.GetComponent<StageSet>().Middle(false);
            // Tips revealed before the save are taken out of the hidden pool and shown again.
            foreach (string key in GameData.instance().pd.pdTipsPool)
            {
                EM.hidePool.Remove(key);
                EV_Stage.GetComponent<StageSet>().ShowTips(key);
            }
            // A save taken on a solved board resumes straight at the next-level prompt.
            if (EV_Stage.GetComponent<StageSet>().isCleanLevel())
            {
                isGameStart = false;
                GetComponent<GameUI>().ShowNextBtn();

                EV_Stage.GetComponent<StageSet>().ShowPose();
            }
        }
        else
        {
            // Builds and centres a new level, then shows the tutorial that Update enforces at
            // level 0.
            BuildLevel();
            Middle();
            GetComponent<GameUI>().ShowNewbie();
        }

        mode = PlayMode.Endless;

    }

    /// <summary>
    /// 测试关卡显示
    /// </summary>
    public void TestLevel()
    {
        BuildLevel();
        Middle();
    }

    /// <summary>
    /// 清场
    /// </summary>

    public void CleanBoard()
    {
        EM.ClearPool();
        EV_Stage.GetComponent<StageSet>().ClearStage();
    }


    /// <summary>
    /// 建立新时间模式关卡
    /// </summary>
    public void BuildTimeModeLevel(bool isMotion = false)
    {
        mode = PlayMode.Time;
        // Three build levels per time-mode level. For example, level 4 gives buildLevel 12, which
        // gives keys 10 to 12 in BuildLevel.
        buildLevel = GetComponent<TimeMode>().level * 3;
        BuildLevel();
        EV_Stage.GetComponent<StageSet>().Middle(isMotion);
        isGameStart = true;
    }

    /// <summary>
    /// 建立新广告模式关卡
    /// </summary>
    public void BuildAdvertModeLevel(bool isMotion = false)
    {
        mode = PlayMode.Advert;

        // Each advert level maps to a band of five build levels; for example, level 2 gives 55 to
        // 59, because the int Random.Range excludes its max. Any other level leaves buildLevel
        // unchanged.
        switch (GetComponent<AdvertMode>().level)
        {
            case 0:
                buildLevel = 10 + Random.Range(0, 5);
                break;
            case 1:
                buildLevel = 25 + Random.Range(0, 5);
                break;
            case 2:
                buildLevel = 55 + Random.Range(0, 5);
                break;
            case 3:
                buildLevel = 70 + Random.Range(0, 5);
                break;
            case 4:
                buildLevel = 85 + Random.Range(0, 5);
                break;

        }
        BuildLevel();
        EV_Stage.GetComponent<StageSet>().Middle(isMotion);
        isGameStart = true;
    }

    /// <summary>
    /// 进入下一关
    /// </summary>
    public void NextLevel()
    {
        // The counter is advanced first, so the leaderboard and the build both use the new level;
        // the save comes last.
        GameData.instance().pd.level++;
        GetComponent<ExternalManager>().Leaderboard(GameData.instance().pd.level, "summation_ranklist");
        buildLevel = GameData.instance().pd.level;
        BuildLevel();
        mode = PlayMode.Endless;
        GameData.instance().savePlayerData();
    }

    /// <summary>
    /// 构建关卡
    /// </summary>
    void BuildLevel()
    {

        // 先找出当前难度配置项
        int key = 0;
        Dictionary<int, string>.KeyCollection keyCol = difficultConfigDictionary.Keys;
        foreach (int j in keyCol)
        {
            if (GameData.instance().pd.level >= j)
            {
                key = j;
            }
        }

        // 难度配置项基调
        if (buildLevel <= 8)
        {
            key = buildLevel;
        }
        else if (buildLevel <= 100)
        {
            // A window of three keys that moves up one key every two levels. Build level 20 gives
            // kmin 14 and kmax 17, so the key is 14, 15 or 16; build level 100 gives 54 to 56.
            int kmin = 8 + (buildLevel - 8) / 2;
            int kmax = kmin + 3;
            key = Random.Range(kmin, kmax);
            // Redraws until the key differs from the last build. The window always has three keys,
            // so another one is available.
            while (key == previousDifficult)
            {
                key = Random.Range(kmin, kmax);
            }
        }
        else
        {
            // Past level 100 the window cycles with the level mod 3: 30 to 49, 40 to 54, then 50
            // to 60. For example, build level 104 leaves remainder 1, giving 40 to 54.
            int kpiece = buildLevel - 100;
            int kremainder = kpiece % 3;
            int kmin = 0;
            int kmax = 0;
            switch (kremainder)
            {
                case 0:
                    kmin = 30;
                    kmax = kmin + 20;
                    break;
                case 1:
                    kmin = 40;
                    kmax = kmin + 15;
                    break;
                case 2:
                    kmin = 50;
                    kmax = kmin + 11;
                    break;
            }
            key = Random.Range(kmin, kmax);
            while (key == previousDifficult)
            {
                key = Random.Range(kmin, kmax);
            }
        }

        // Keeps the key at or below 60, the table's last id.
        key = Mathf.Min(60, key);
        previousDifficult = key;
        string keymetadata = difficultConfigDictionary[key];
        myleveldata = keymetadata.Split(',');
        // Flag "0" generates equations at random. Any other flag loads a stored editor layout
        // whose first three fields match.
        if (myleveldata[3] == "0")
        {

            NumEqual = int.Parse(myleveldata[0]);
            Three = int.Parse(myleveldata[1]);
            isNew = true;
            RandomMap();
        }
        else
        {
            // LinkLevel has to be set before ParseAndRegisterData, which sizes the stage with it.
            LinkLevel = int.Parse(myleveldata[2]);
            string configKey = myleveldata[0] + "," + myleveldata[1] + "," + myleveldata[2];
            string datakeys;
            configKeyData.TryGetValue(configKey, out datakeys);
            string[] compartDataKey = datakeys.Split('/');
            // Chooses one header at random among those listed for the key.
            string filekeydata = compartDataKey[UnityEngine.Random.Range(0, compartDataKey.Length)];
            string data = fileData[filekeydata];
            string[] compartData = data.Split('@');
            ParseAndRegisterData(compartData[1]);
            // NumEqual and Three are taken from the chosen record's header fields 1 and 2.
            NumEqual = int.Parse(compartData[0].Split(',')[1]);
            Three = int.Parse(compartData[0].Split(',')[2]);
        }
        // Numbers are filled only after the equations exist, since FillNumber counts the stage's
        // elements.
        FillNumber();
        EM.CountTips();

    }
    /// <summary>
    /// 摆放关卡
    /// </summary>
    public void Middle()
    {
        EV_Stage.GetComponent<StageSet>().Middle(true);
    }

    /// <summary>
    /// 填充数字
    /// </summary>
    void FillNumber()
    {

        int available, efficient;
        int levellink = int.Parse(myleveldata[2]);
        // available is NumEqual minus twice Three. The shuffled generator is tried only when this
        // is positive, the link level is non-zero and the player is past level 10.
        efficient = NumEqual - Three;
        available = efficient - Three;
        int elementsCount = EV_Stage.GetComponent<StageSet>().GetElementsNumber();
        // Integer division: 7 elements give dicount 1. disp becomes 2 only for 6 or 7 elements.
        int dicount = Mathf.FloorToInt(elementsCount / 4);
        int disp = 1;
        if (dicount == 1 && elementsCount >= 6)
        {
            disp = 2;
        }
        bool isRandomNumberSuccessful = false;

        if (available > 0 && levellink != 0 && GameData.instance().pd.level > 10)
        {
            isRandomNumberSuccessful = EM.GenerateNumberWithMessup(dicount, disp);
        }

        // Fallback for when the shuffled generator is skipped or returns false.
        if (!isRandomNumberSuccessful)
        {
            int straightMin = Mathf.FloorToInt(elementsCount * 0.5f);
            int straightMax = Mathf.FloorToInt(elementsCount * 0.8f);
            // Between half and 80% of the elements (the max is exclusive), kept within 2 to 8. For
            // example, 10 elements give Range(5, 8), so Straight is 5 to 7.
            Straight = Mathf.Max(2, Mathf.Min(8, UnityEngine.Random.Range(straightMin, straightMax)));
            // More than nine elements takes precedence over the level-1 case.
            if (elementsCount > 9)
            {
                MaxSameNumber = 3;
            }
            else if (buildLevel == 1)
            {
                Straight = 3;
                MaxSameNumber = 1;
            }
            else
            {
                MaxSameNumber = 2;
            }
            EM.GenerateNumberWithStraight();
        }

    }
    /// <summary>
    /// 生成格子
    /// </summary>
    void RandomMap()
    {
        // Re-reads the entry on each call, so every retry starts from the same counts.
        NumEqual = int.Parse(myleveldata[0]);
        LinkLevel = int.Parse(myleveldata[2]);
        Three = int.Parse(myleveldata[1]);

        randomThree = Three;
        Four = 0;
        aboveTwoNum = Three + Four;

        EM.ClearPool();
        // isNew is true only on the first attempt; the stage is cleared every time.
        EV_Stage.GetComponent<StageSet>().ClearAndSetLevel(LinkLevel, NumEqual, isNew);
        for (int etid = 0; etid < NumEqual; etid++)
        {
            // If the stage can't place an equation, the whole map is rebuilt, not just that
            // equation.
            bool isGood = AddEqual(etid);
            if (!isGood)
            {
                isNew = false;
                RandomMap();
                return;
            }
        }
    }
    /// <summary>
    /// 凤凰模式
    /// </summary>
    public void ShowFlower()
    {
        EV_Stage.GetComponent<StageSet>().ShowFlower();
    }
    /// <summary>
    /// 得到提示
    /// </summary>
    /// <returns><c>true</c>, if showtips was gotten, <c>false</c> otherwise.</returns>
    public bool Showtips()
    {
        if (!isInteraction)
        {
            return false;
        }
        // An empty list means no tip is left, and interaction stays unlocked.
        List<string> pools = EM.GenerateTips();
        if (pools.Count == 0)
        {
            return false;
        }
        foreach (string key in pools)
        {

            Vector3 pos = EV_Stage.GetComponent<StageSet>().GetTipsPosition(key);
            GameObject go = Instantiate(FLY_Ins) as GameObject;
            go.GetComponent<Fly>().SetPosition(pos, key);
            go.transform.position = GetComponent<GameUI>().TipBtn.transform.position;
        }
        // Locks taps once the flyers are spawned.
        isInteraction = false;
        return true;
    }

    /// <summary>
    /// 添加算式场景
    /// </summary>
    /// <returns><c>true</c>, if equal was added, <c>false</c> otherwise.</returns>
    /// <param name="equalid">Equalid.</param>
    bool AddEqual(int equalid)
    {
        int length = 0;
        // Spreads the longer equations over the remaining slots. While two or more are owed, every
        // slot takes one; with one left, it goes here with probability one over the slots left.
        // For example, with NumEqual 5 and Three 2, slot 0 takes a 3 and slot 1 then has a 1-in-4
        // chance.
        float chance = (float)aboveTwoNum / (NumEqual - equalid);
        if ((UnityEngine.Random.value < chance && aboveTwoNum > 0) || aboveTwoNum > 1)
        {
            if (Four > 0)
            {
                Four--;
                length = 4;
            }
            else
            {
                randomThree--;
                length = 3;
            }
            // Recomputed from the counters, so the next call sees the updated total.
            aboveTwoNum = randomThree + Four;
        }
        else
        {
            length = 2;
        }

        EqualData ed = EM.GenerateEquation(length);
        GameObject evGo = Instantiate(EV_Ins) as GameObject;
        evGo.name = "EqualVisual" + ed.ID;
        evGo.GetComponent<EqualVisual>().SetData(ed);
        // Equations are spaced along z by their ID, 3 units apart.
        evGo.transform.position = new Vector3(0.0f, 0.0f, ed.ID * 3.0f);
        EV_Stage.GetComponent<StageSet>().AddEqual(evGo);
        // Reports whether the stage fitted this equation; RandomMap restarts when it is false.
        return EV_Stage.GetComponent<StageSet>().isSetIn;
    }
    /// <summary>
    /// 帧
    /// </summary>
    void Update()
    {
        // All input is ignored while an object named Editor exists in the scene.
        if (GameObject.Find("Editor") != null)
        {
            return;
        }
        if (isGameStart)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit) && isInteraction)
                {
                    GameObject go = hit.collider.gameObject;
                    // At level 0, only the tutorial's current objects respond to taps.
                    if (GameData.instance().pd.level == 0)
                    {

                        if (!GetComponent<GameUI>().newbieGO.Contains(hit.collider.gameObject))
                        {
                            return;
                        }

                    }
                    EqualData ed = go.transform.parent.GetComponent<EqualVisual>().GetData();
                    // The element index is the last character of the object name, so only indices
                    // 0 to 9 can be read.
                    int elementIndex = int.Parse(go.name.Substring(go.name.Length - 1, 1));
                    // The key is the equation ID followed by the element index, so ID 3 with index
                    // 1 gives "31". Tiles already in the tips pool are fixed and ignore taps.
                    string pk = ed.ElementsData[elementIndex].ParentID.ToString() + ed.ElementsData[elementIndex].Index.ToString();
                    if (EM.tipsPool.Contains(pk))
                    {
                        return;
                    }
                    GetComponent<ExternalManager>().HapticFeedback();
                    GameObject.Find("Audio/tap").GetComponent<AudioSource>().Play();
                    go.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
                    if (chooseGO == null)
                    {
                        chooseGO = hit.collider.gameObject;
                        chooseGO.transform.FindChild("StatusCircle").gameObject.SetActive(true);
                        if (GameData.instance().pd.level == 0)
                        {
                            GetComponent<GameUI>().NewbieChoose(chooseGO);
                        }
                    }
                    else
                    {
                        // Blocks taps until Exchange runs or the same-tile branch unlocks them.
                        isInteraction = false;
                        chooseGOB = hit.collider.gameObject;
                        chooseGOB.transform.FindChild("StatusCircle").gameObject.SetActive(true);
                        if (chooseGOB.GetInstanceID() != chooseGO.GetInstanceID())
                        {
                            // Both tiles are brought to z 0 before their positions are swapped.
                            chooseGO.transform.position = new Vector3(chooseGO.transform.position.x, chooseGO.transform.position.y, 0.0f);
                            chooseGOB.transform.position = new Vector3(chooseGOB.transform.position.x, chooseGOB.transform.position.y, 0.0f);
                            Vector3 chooseGoPos = chooseGOB.transform.position;

                            iTween.MoveTo(chooseGOB,
                                iTween.Hash("position", chooseGO.transform.position,
                                    "time", 0.3f,
                                    "easetype", iTween.EaseType.linear));
                            // Only this tween calls Exchange. Both tweens last 0.3 s, so the other
                            // one has finished by then.
                            iTween.MoveTo(chooseGO,
                                iTween.Hash("position", chooseGoPos,
                                    "time", 0.3f,
                                    "easetype", iTween.EaseType.linear,
                                    "oncomplete", "Exchange", "oncompletetarget", this.gameObject));
                        }
                        else
                        {
                            // Tapping the same tile twice cancels the selection and re-lays that
                            // equation.
                            isInteraction = true;
                            chooseGO.transform.FindChild("StatusCircle").gameObject.SetActive(false);
                            chooseGOB.transform.FindChild("StatusCircle").gameObject.SetActive(false);
                            chooseGO = null;
                            chooseGOB = null;
                            go.transform.parent.gameObject.GetComponent<EqualVisual>().Layout();
                        }
                    }
                }
                else
                {
                    if (Input.touchCount > 0 && Input.touchPressureSupported)
                    {
                        if (Input.GetTouch(0).pressure > 5.0f)
                        {

                        }
                    }
                }
            }
        }
        else
        {
            //皮肤选择界面的监听接口
            // A finger held still answers once, on its first still frame, not on every frame after.
            bool wasStillTouch = isStillTouch;
            isStillTouch = Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Stationary;
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Stationary && !wasStillTouch)
                {
                    // Casts a 2D ray at the pointer position to hit the skin buttons.
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    if (hit.collider != null)
                    {
                        // Skin button names end in a 1-based digit, while skinlock and ChangeSkin
                        // use it 0-based: a name ending in 3 gives index 2. A lock value of 1
                        // offers an ad instead of applying the skin.
                        int skinType = int.Parse(hit.collider.gameObject.name.Substring(hit.collider.gameObject.name.Length - 1, 1));
                        if (GameData.instance().pd.skinlock[skinType - 1] == 1)
                        {
                            GetComponent<GameUI>().WatchADForSkin(skinType - 1);
                        }
                        else
                        {
                            EV_Stage.GetComponent<StageSet>().ChangeSkin(skinType - 1);
                            GetComponent<GameUI>().ChooseSkin(skinType);
                            GetComponent<GameUI>().HideSkin();
                            GameObject.Find("Audio/button_2").GetComponent<AudioSource>().Play();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 将两个选择的数字交换
    /// </summary>
    void Exchange()
    {
        // Runs as the iTween oncomplete callback. The tiles have already moved, so only their data
        // is swapped here.
        isInteraction = true;
        GameObject choo = chooseGO.transform.parent.gameObject;
        int indexChooOne = int.Parse(chooseGO.name.Substring(chooseGO.name.Length - 1, 1));
        EqualElementsData elementDataCO = choo.GetComponent<EqualVisual>().GetData().GetElementsDataByIndex(indexChooOne);

        GameObject chooB = chooseGOB.transform.parent.gameObject;
        int indexChooOther = int.Parse(chooseGOB.name.Substring(chooseGOB.name.Length - 1, 1));
        EqualElementsData elementDataCOB = chooB.GetComponent<EqualVisual>().GetData().GetElementsDataByIndex(indexChooOther);

        // Each equation receives the other's element at the tapped index. Both values are read
        // before either write, so neither is lost.
        choo.GetComponent<EqualVisual>().GetData().SetElementsDataByIndex(indexChooOne, elementDataCOB);
        chooB.GetComponent<EqualVisual>().GetData().SetElementsDataByIndex(indexChooOther, elementDataCO);

        chooseGO.transform.FindChild("StatusCircle").gameObject.SetActive(false);
        chooseGOB.transform.FindChild("StatusCircle").gameObject.SetActive(false);
        chooseGO = null;
        chooseGOB = null;

        // On a solved board, Endless saves and shows the next button after half a second; Advert
        // advances and builds another level while its level stays below 5; Time always builds the
        // next level.
        if (EV_Stage.GetComponent<StageSet>().isCleanLevel())
        {
            isGameStart = false;
            EV_Stage.GetComponent<StageSet>().AllLayout();
            EV_Stage.GetComponent<StageSet>().ShowPose();
            if (mode == PlayMode.Endless)
            {
                GameData.instance().savePlayerData();
                // Invoke calls by name, so ShowNextBtn must keep this exact name.
                Invoke("ShowNextBtn", 0.5f);
            }
            else if (mode == PlayMode.Advert)
            {
                GetComponent<AdvertMode>().AddLevel();
                // At advert level 5 no new level is built, and the solved board stays up.
                if (GetComponent<AdvertMode>().level < 5)
                {
                    BuildAdvertModeLevel(true);
                }


            }
            else if (mode == PlayMode.Time)
            {
                GetComponent<TimeMode>().AddLevel();
                BuildTimeModeLevel(true);
            }
        }
        else
        {
            EV_Stage.GetComponent<StageSet>().AllLayout();
        }
    }
    void ShowNextBtn()
    {
        GameObject.Find("Audio/pass").GetComponent<AudioSource>().Play();
        GetComponent<GameUI>().ShowNextBtn();
    }

    /// <summary>
    /// A scripted swap by equation ID and element index, found through the EqualVisual and
    /// ElementSp object names. It waits 0.5 s, moves for 0.5 s, and then calls Exchange. Unlike a
    /// tap, it does not clear isInteraction first.
    /// </summary>
    public void ExchangeWithCoupleID(int a_id, int a_index, int b_id, int b_index)
    {

        GameObject goa = GameObject.Find("EqualVisual" + a_id);
        GameObject gob = GameObject.Find("EqualVisual" + b_id);
        chooseGO = goa.transform.FindChild("ElementSp" + a_index).gameObject;
        chooseGOB = gob.transform.FindChild("ElementSp" + b_index).gameObject;
        chooseGO.transform.position = new Vector3(chooseGO.transform.position.x, chooseGO.transform.position.y, 0.0f);
        chooseGOB.transform.position = new Vector3(chooseGOB.transform.position.x, chooseGOB.transform.position.y, 0.0f);
        Vector3 chooseGoPos = chooseGOB.transform.position;
        iTween.MoveTo(chooseGOB,
            iTween.Hash("position", chooseGO.transform.position,
                "time", 0.5f,
                "easetype", iTween.EaseType.linear,
                "delay", 0.5f));
        iTween.MoveTo(chooseGO,
            iTween.Hash("position", chooseGoPos,
                "time", 0.5f,
                "easetype", iTween.EaseType.linear,
                "delay", 0.5f,
                "oncomplete", "Exchange", "oncompletetarget", this.gameObject));
    }

    /// <summary>
    /// 回到最初
    /// </summary>
    public void RestartData()
    {
        // Progress is cleared and saved before scene 0 reloads, so GoOnPlayerData then builds a
        // fresh level.
        GameData.instance().pd.level = 0;
        GameData.instance().savePlayerData();

        Application.LoadLevel(0);

    }
    /// <summary>
    /// 获得当前关卡内容
    /// </summary>
    /// <returns>The save data.</returns>
    public string GetSaveData()
    {
        // "EMPTY" stands for no progress; otherwise the stage is serialized.
        if (GameData.instance().pd.level <= 0)
        {

            return "EMPTY";
        }

        return EV_Stage.GetComponent<StageSet>().SerializeMap("default");
    }
    /// <summary>
    /// 解析数据并注册进去
    /// </summary>
    /// <param name="filedata">Filedata.</param>
    public void ParseAndRegisterData(string filedata)
    {
        // Equations are separated by '$'. EM.Register gets the text before '#', while Initialize
        // gets the whole entry. LinkLevel must already hold the level's value.
        string[] datas = filedata.Split('$');
        EM.ClearPool();
        EV_Stage.GetComponent<StageSet>().ClearAndSetLevel(LinkLevel, datas.Length, true);

        for (int index = 0; index < datas.Length; index++)
        {
            string data = datas[index];
            string[] dataCompart = data.Split('#');
            EqualData ed = EM.Register(dataCompart[0]);
            GameObject evGo = Instantiate(EV_Ins) as GameObject;
            evGo.name = "EqualVisual" + ed.ID;
            evGo.GetComponent<EqualVisual>().SetData(ed);
            evGo.GetComponent<EqualVisual>().Initialize(data);
            evGo.transform.position = new Vector3(0.0f, 0.0f, ed.ID * 3.0f);
            EV_Stage.GetComponent<StageSet>().RegisterEqual(evGo);
        }
    }

    /// <summary>
    /// Time away is measured in whole seconds through PlayerPrefs. With no stored time, the default
    /// is now, which gives a difference of 0.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        UnityEngine.Debug.Log("获得焦点：" + focusCount);
        // A loss of focus stores the time, and the next gain measures the time away.
        if (!focusStatus)
        {
            //存下被挂起第一次的时间,这次唤醒后
            PlayerPrefs.SetInt("FirstFocus", (int)GetTimeStamp(true));
            UnityEngine.Debug.Log((int)GetTimeStamp(true));
        }
        else
        {
            UnityEngine.Debug.Log((int)GetTimeStamp(true) - PlayerPrefs.GetInt("FirstFocus", (int)GetTimeStamp(true)));
            // After more than 45 seconds away, and with ad_on set to "ON" in the Transfer data,
            // ShowIncentivizeAds is called.
            if ((int)GetTimeStamp(true) - PlayerPrefs.GetInt("FirstFocus", (int)GetTimeStamp(true)) > 45 && GameObject.Find("Script").GetComponent<Transfer>().js.ad_on == "ON")
            {
                GameObject.Find("Script").GetComponent<AdsManager>().ShowIncentivizeAds(null, null);
                UnityEngine.Debug.Log("播放视频广告");
            }
        }
        ++focusCount;
    }

    /// <summary>
    /// 获取时间戳
    /// bflag为true时单位为秒，否则为毫秒
    /// </summary>
    /// <returns></returns>
    public long GetTimeStamp(bool bflag = true)
    {
        // Measured from the Unix epoch. Convert.ToInt64 rounds the double to the nearest integer
        // instead of truncating it, and callers then cast the result to int.
        System.TimeSpan ts = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        long ret;
        if (bflag)
            ret = System.Convert.ToInt64(ts.TotalSeconds);
        else
            ret = System.Convert.ToInt64(ts.TotalMilliseconds);
        return ret;
    }
}
