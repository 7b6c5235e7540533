/*
 * Keeps one shared game state object that loads and saves player progress and settings as single
 * text lines under the persistent data path. loadData reads PlayerData.txt, then FileData.txt,
 * writing the current values first when a file is missing, and hands each line to PlayerData to
 * parse. The save methods call PlayerData's serializers and overwrite the files. Serializing and
 * loading settings both look up the object named Script, so it must exist when they run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class GameData
{
	///debug setting
	public bool isDebug = false;
	public bool isPurchase = false;
	private bool debug_isiPad = false;
	private bool debug_isiPhoneX = false;

	public LanguageData lanData = new LanguageData();
	public PlayerData pd = new PlayerData();
	public bool isFirstInstant = true;
	public string APPID = "YOUR_APP_ID";
	public bool isEveryplayEnable = false;


	private static GameData self;
	/// <summary>
	/// Creates the shared instance on the first call and overwrites its APPID; every later call
	/// returns that same object.
	/// </summary>
	public static GameData instance()
	{
		if (self==null)
		{
			self = new GameData();
			self.APPID = "YOUR_ANDROID_APP_ID";
		}
		return self;
	}

	public bool isiPhoneX(){
		Debug.Log (Screen.width +" / " + Screen.height);
		Debug.Log ((float)Screen.height/Screen.width);
		// A height-to-width ratio above 1.9 counts as the tall screen: 2436/1125 is about 2.17 and
		// returns true, while 1920/1080 is about 1.78 and returns false.
		if ((float)Screen.height/Screen.width > 1.9f) {
			return true;
		} 
		return false;
	}
	public bool isiPad()
	{
		// Always reports false, whatever the device.
		return false;
	}



	/// 更新语音和音效
	public void UpdateMusicAndSound()
	{
		GameObject[] obj = GameObject.FindGameObjectsWithTag("Audio");
		foreach (GameObject o in obj)
		{
			// Only a mute value of 1 silences; any other value unmutes. Each object tagged Audio
			// needs an AudioSource, or GetComponent returns null here.
			if (pd.mute==1)
			{
				o.GetComponent<AudioSource>().mute = true;
			}
			else
			{
				o.GetComponent<AudioSource>().mute = false;
			}
		}
	}

	#region 读档
	/// 从手机内轻存里读出游戏数据
	public void loadData()
	{
		//playerdata
		loadPlayerData();

		// Settings load second; their parser also refreshes the music UI through GameUI.
		loadFileData();
	}

	private void loadPlayerData()
	{

		StreamReader sr = null;
		if(!System.IO.File.Exists(Application.persistentDataPath+"/PlayerData.txt"))
		{
			// Writes the current values first so the file exists for the read below; this runs
			// serialize, which needs the Script object.
			savePlayerData();
		}
		sr = System.IO.File.OpenText(Application.persistentDataPath+"/PlayerData.txt");
		// Only the first line is read, since the whole record is one '^'-separated line.
		string output = sr.ReadLine();

		sr.Close();
		sr.Dispose();

		pd.initialize(output);
	}
	public void savePlayerData()
	{
		StreamWriter sw;
		FileInfo t = new FileInfo(Application.persistentDataPath + "/" + "PlayerData.txt");
		// CreateText replaces any existing file, so each save keeps just the latest line.
		sw = t.CreateText();

		sw.WriteLine(pd.serialize());

		sw.Close();
		sw.Dispose();
	}

	/// 游戏文件数据（语言，音量）
	private void loadFileData()
	{
		StreamReader sr = null;
		if(!System.IO.File.Exists(Application.persistentDataPath+"/FileData.txt"))
		{
			saveFileData();
		}
		sr = System.IO.File.OpenText(Application.persistentDataPath+"/FileData.txt");
		string output = sr.ReadLine();

		sr.Close();
		sr.Dispose();

		pd.initializeWithFileData(output);
	}
	public void saveFileData()
	{
		StreamWriter sw;
		FileInfo t = new FileInfo(Application.persistentDataPath + "/" + "FileData.txt");
		sw = t.CreateText();

		sw.WriteLine(pd.serializeFileData());

		sw.Close();
		sw.Dispose();
	}

	public void SaveEditorData(string data)
	{
		StreamWriter sw;
		// Writes into the project's Resources folder, the same asset LoadEditorData fetches by the
		// name EditorData.
		FileInfo t = new FileInfo(Application.dataPath + "/" + "Resources/" + "EditorData.txt");
		sw = t.CreateText();
		// Written as it is, with no line end, so that the empty store reads back as "Data is EMPTY".
		sw.Write(data);
		sw.Close();
		sw.Dispose();
	}

	public string LoadEditorData()
	{
		// Resources.Load takes the name without its extension; if no such text asset exists, the
		// cast gives null.
		TextAsset text = Resources.Load("EditorData") as TextAsset;
		return text.text;
	}
	#endregion
}

//playerData
public class PlayerData
{
//	数据格式：
//	当前有多少提示： 当前关卡 ad? data
//	pdTipsPool

	//提示的数量
	public int tips = 4;

	//当前关卡
	public int level;

	//广告
	public int AD = 1;

	//游戏数据
	public string data;

	//关卡提示池
	public List<string> pdTipsPool;

	public  int firstHint = 1;

	public int lanType = (int)LanguageData.LanType.NONE;

	public int skinID = 0;
	public List<int> skinlock;

	public int mute = 0;

	/// 保存玩家数据
	public string serialize()
	{
		//updateData
		string pdata;
		// Only Endless mode takes fresh board data from Main; other modes save the data loaded
		// earlier unchanged.
		if (GameObject.Find ("Script").GetComponent<Main> ().mode == Main.PlayMode.Endless) {
			pdata = GameObject.Find ("Script").GetComponent<Main> ().GetSaveData ();
			// This value means there is no real progress, so the last saved data is kept. The
			// hints are taken together with the board, so they stay with it.
			if (pdata=="default,0,0,0")
				pdata = data;
			else
				pdTipsPool = new List<string> (GameObject.Find ("Script").GetComponent<Main> ().EM.tipsPool);
		} else {
			pdata = data;
		}
		// The chosen value is stored back, so the next save starts from it.
		data = pdata;


		string hintData = string.Empty;
		// An empty pool leaves this field empty.
		if (pdTipsPool != null)
		{
			foreach (string hint in pdTipsPool)
			{
				hintData += hint + ",";
			}
			hintData = hintData.TrimEnd (',');
		}
		string skinData = string.Empty;
		if (skinlock == null) {
			skinlock = new List<int> ();
			// A missing lock list defaults to four entries, 0 then three 1s, which serializes as
			// "0,1,1,1".
			for (int i=0; i<4; i++) {
				if (i == 0) {
					skinlock.Add (0);
				} else {
					skinlock.Add (1);
				}
			}
		}

		foreach (int b in skinlock) {
			skinData += b.ToString () + ",";
		}
		skinData = skinData.TrimEnd (',');

		// Eight fields joined by '^': tips 4, level 3, AD 1, data "x", hints a and b, firstHint 1,
		// skin 0 and default locks give "4^3^1^x^a,b^1^0^0,1,1,1". Neither data nor hints may
		// contain '^', since initialize splits on it.
		return tips.ToString() + "^" + level.ToString() + "^" + AD.ToString() + "^" + pdata + "^" + hintData + "^" + firstHint.ToString() + "^" + skinID.ToString() + "^" + skinData.ToString();
	}

	/// 保存玩家数据
	public void initialize(string str)
	{
		// Needs at least eight fields, with numbers wherever parsed; fewer fields or non-numeric
		// text throw, and extra fields are ignored.
		string[] fields = str.Split('^');
		tips = int.Parse(fields[0]);
		level = int.Parse(fields[1]);
		AD = int.Parse(fields[2]);
		data = fields[3];

		pdTipsPool = new List<string>();
		string hintData = fields[4];
		// An empty field holds no hint.
		string[] hints = hintData.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < hints.Length; i++)
		{
			pdTipsPool.Add(hints[i]);
		}

		firstHint = int.Parse(fields[5]);
		skinID = int.Parse(fields[6]);

		string skinData = fields[7];
		string[] skins = skinData.Split(',');
		skinlock = new List<int> ();
		// Exactly four lock values are read; fewer entries throw and any extras are dropped.
		for (int j = 0; j < 4; j++)
		{
			skinlock.Add(int.Parse(skins[j]));
		}
	}

	public string serializeFileData()
	{
		// For example, lanType 2 and mute 1 give "2,1".
		return lanType.ToString()+","+mute.ToString();
	}

	public void initializeWithFileData(string str)
	{
		string[] fields = str.Split(',');
		lanType = int.Parse(fields[0]);
		// A line holding only the language leaves mute at its current value.
		if (fields.Length>1) {
			mute = int.Parse(fields[1]);
		}

		// Requires a GameUI on the object named Script; only the UI is updated here, not the
		// AudioSources.
		GameObject.Find("Script").GetComponent<GameUI>().UpdateMusicUI();
	}

}
