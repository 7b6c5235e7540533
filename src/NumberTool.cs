/*
 * Draws integers as rows of digit sprites under parent, one child per digit named "index" plus its
 * slot number, with spr indexed by digit value. setLength builds a fixed row of zeros that
 * setNumber then fills right-aligned. setDynamicNumber and setDynamicNumberOnRight create, reuse
 * or destroy children to fit the value's digit count, either centred or growing leftward. length
 * and dynamicLength persist between calls and bound which children the colour and alpha setters
 * reach. PopNumber spawns a separate floating number from spr2 that fades out and removes itself
 * through Destroy(int). Values must be non-negative, since a '-' character fails int.Parse.
 */
using UnityEngine;

public class NumberTool : MonoBehaviour {

	
	public Sprite[] spr;
	public Sprite[] spr2;

	public float SCALE = 1.4f;
	public float DIST = 0.38f;
	public float ALPHA = 0.3f;
	public Transform parent;
	private int length;
	private int dynamicLength;
	public Vector3 position;
	private int t;
	/// <summary>
	/// Resets each of the first length digits to white at the new alpha, so a colour set by
	/// setColorOfNumber is replaced.
	/// </summary>
	public void setAlphaOfNumber(float v)
	{
		ALPHA = v;
		for(int i = 0; i < length; i++)
		{
			GameObject newO = null;
			if (parent.Find("index"+i.ToString()) )
			{
				newO = parent.Find("index"+i.ToString()).gameObject;
				newO.GetComponent<SpriteRenderer>().color = new Color(1,1,1,ALPHA);
			}
		}
	}
	public void setColorOfNumber(Color c)
	{
		for(int i = 0; i < length; i++)
		{
			GameObject newO = null;
			if (parent.Find("index"+i.ToString()) )
			{
				newO = parent.Find("index"+i.ToString()).gameObject;
				newO.GetComponent<SpriteRenderer>().color = c;
			}
		}
	}

	/// <summary>
	/// Digit k from the right sits at x = position.x - k*DIST. dynamicLength only grows, so
	/// children left over from a longer earlier value are destroyed. For example, 123 after 45678
	/// (dynamicLength 5) shows 3, 2, 1 in index0 to index2 and destroys index3 and index4. length
	/// is not changed here.
	/// </summary>
	public void setDynamicNumberOnRight(int value)
	{

		string s = value.ToString(); 
		if(dynamicLength < s.Length)
		{
			dynamicLength = s.Length;
		}


		int f = dynamicLength;
		int labelTag = 0;
		while(f > 0)
		{
			GameObject go = null;
			if(parent.Find("index" + labelTag.ToString()) )
			{
				go = parent.Find("index" + labelTag.ToString()).gameObject;
			}

			if( go == null)
			{
				go = new GameObject();
				go.name = "index" + labelTag.ToString();
				go.AddComponent<SpriteRenderer>();
				go.transform.localScale = new Vector3(SCALE,SCALE,1);
				go.GetComponent<SpriteRenderer>().sprite = spr[0];
				go.GetComponent<SpriteRenderer>().color = new Color(1,1,1,ALPHA);
				go.transform.parent = parent;
			}

			if( labelTag <= s.Length-1)
			{
				string c = (s.Substring(s.Length-1-labelTag,1));
				go.transform.localPosition = new Vector3(-1*labelTag*DIST + position.x,position.y,position.z);
				go.GetComponent<SpriteRenderer>().sprite = spr[int.Parse(c)];
			}else{
				Destroy(go);
			}

			f--;labelTag++;
		}
	}
	
	/// <summary>
	/// Centres the digits around position.x, reading left to right. offset is half the row width:
	/// for 3 digits with DIST 0.38 it is 0.38, so x runs -0.38, 0 and 0.38 relative to position.x.
	/// Also sets length to the digit count for the colour setters.
	/// </summary>
	public void setDynamicNumber(int value)
	{
		string s = value.ToString(); 
		if(dynamicLength < s.Length)
		{
			dynamicLength = s.Length;
		}
		length = s.Length;
		

		float offset = (s.Length - 1)*DIST/2;
		int f = dynamicLength;
		int labelTag = 0;
		while(f > 0)
		{
			GameObject go = null;
			if(parent.Find("index" + labelTag.ToString()) )
			{
				go = parent.Find("index" + labelTag.ToString()).gameObject;
			}
			
			if( go == null)
			{
				go = new GameObject();
				go.name = "index" + labelTag.ToString();
				go.AddComponent<SpriteRenderer>();
				go.transform.localScale = new Vector3(SCALE,SCALE,1);
				go.GetComponent<SpriteRenderer>().sprite = spr[0];
				go.GetComponent<SpriteRenderer>().color = new Color(1,1,1,ALPHA);
				go.transform.parent = parent;
			}
			
			if( labelTag <= s.Length-1)
			{
				string c = (s.Substring(labelTag,1));
				go.transform.localPosition = new Vector3(labelTag*DIST + position.x - offset,position.y,position.z);
				go.GetComponent<SpriteRenderer>().sprite = spr[int.Parse(c)];
				go.transform.localScale = new Vector3(SCALE,SCALE,1);
			}else{
				Destroy(go);
			}
			
			f--;labelTag++;
		}
	}

	/// <summary>
	/// Creates or reuses l zero-digit children, spaced DIST apart and centred on position.x.
	/// setNumber needs these children to exist. Children beyond l from earlier calls are left in
	/// place.
	/// </summary>
	public void setLength(int l)
	{
		length = l;
		for(int i = 0; i < length; i++)
		{
			GameObject newO = null;
			if (parent.Find("index"+i.ToString()) )
			{
				newO = parent.Find("index"+i.ToString()).gameObject;
			}

			if(newO == null)
			{
				newO = new GameObject();
				newO.name = "index"+i.ToString();
				newO.AddComponent<SpriteRenderer>().sprite = spr[0];
			}
			newO.transform.localScale = new Vector3(SCALE,SCALE,1);
			newO.GetComponent<SpriteRenderer>().sprite = spr[0];
			newO.GetComponent<SpriteRenderer>().color = new Color(1,1,1,ALPHA);
			newO.transform.parent = parent;
			newO.transform.localPosition = new Vector3(i*DIST + (length-1)*DIST/-2 + position.x ,position.y,position.z);
		}
	}
	
	/// <summary>
	/// Requires index0 through index(length-1) from setLength. Fills from the right:
	/// index(length-1) gets the last digit and unused slots show 0, so 42 in a row of 4 reads 0042.
	/// Digits beyond length are dropped.
	/// </summary>
	public void setNumber(int value)
	{
		string s = value.ToString();
		int f = length;
		int labelTag = 0;
		while(f > 0)
		{
			GameObject go = parent.Find("index" + (f-1).ToString()).gameObject;

			if(s.Length -1- labelTag >= 0)
			{
				string c = (s.Substring(s.Length -1- labelTag,1));
				go.GetComponent<SpriteRenderer>().sprite = spr[int.Parse(c)];
			}else{
				go.GetComponent<SpriteRenderer>().sprite = spr[0];
			}
			f--;labelTag++;
		}
	}

	/// <summary>
	/// Builds a root named "number" plus a running counter at a world position, with one spr2 child
	/// per digit spaced 0.2 apart and centred. iTween fades it to alpha 0 over 0.3 s after a 0.3 s
	/// delay, then calls Destroy on this component with the counter, so the matching root is found
	/// by name.
	/// </summary>
	public void PopNumber(int value,Vector2 position)
	{
		t++;
		GameObject go = new GameObject();
		go.name = "number" + t.ToString();
		go.transform.position = new Vector3(position.x,position.y);
		string s = value.ToString();
		for(int i = 0;i < s.Length; i++)
		{
		
				string c = (s.Substring(i,1));
				GameObject view = new GameObject();
				view.transform.parent = go.transform;
				view.AddComponent<SpriteRenderer>().sprite = spr2[int.Parse(c)];
				view.transform.localPosition = new Vector3(i*0.2f + (s.Length-1)*0.2f/-2,0,0);
				
			
			
		}

		iTween.FadeTo(go,iTween.Hash("alpha",0,"time",0.3f,"delay",0.3f,"oncomplete","Destroy","oncompletetarget",gameObject,"oncompleteparams",t));
	}
	public void Destroy(int t)
	{
		 // GameObject.Find only returns active objects.
		 GameObject view = GameObject.Find("number" + t.ToString());
		Destroy(view);
	}
}
