/*
 * Parses newline-separated "key:value" text into a string dictionary, splitting each line at its
 * first colon.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LanguageData {
	public LanType type = LanType.NONE;
	public Dictionary<string, string> content = new Dictionary<string,string>();
	public LanguageData()
	{

	}

	public void parseData(string data)
	{
		ArrayList arr = new ArrayList(data.Split('\n'));
		foreach(string line in arr){
				int indexOf =line.IndexOf(":");
				if (indexOf < 0)
					continue;
				string key = line.Substring(0,indexOf);
				string value = line.Substring(indexOf+1,line.Length-(indexOf+1));
				// Lines without a colon are skipped, and a repeated key makes Add throw.
				content.Add(key,value);
		}
	}

	public enum LanType{
		Chinese = 0,
		English = 1,
		ChineseT = 2,
		Japanese = 3,
		Russian = 4,
		French =5,
		Spaish= 6,
		NONE,
	}
}
