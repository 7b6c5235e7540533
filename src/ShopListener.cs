/*
 * Passes in-app purchase requests to ExternalManager on the "Script" object and receives results
 * through Products and Transaction, showing Loading while a request is pending. itemsID maps
 * indexes 0 and 1 to the product ids used by BuyProducts, GetPrice and Transaction. In debug mode,
 * a coroutine fakes the callback after two seconds. HideLoading re-enables page gestures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopListener : MonoBehaviour 
{
	public GameObject Loading;
	public Dictionary<string, string> productsDict;
	public string[] itemsID;
	private string product_name;


	public void Awake()
	{		
		itemsID = new string[2]{"summation_removeads","summation_hints10"};
	}

	/// <summary>
	/// On a miss, TryGetValue sets result to null, so both a missing list and a missing id return
	/// null.
	/// </summary>
	public string GetPrice(int id_index)
	{
		string result = string.Empty;
		if(productsDict != null){
			productsDict.TryGetValue(itemsID[id_index], out result);
			if(result != string.Empty){
				return result;
			}
			return null;
		}
		return null;
	}

	public void HideLoading()
	{
		Loading.SetActive(false);
		GameObject.Find("FingerGestures").GetComponent<PageView>().isAble = true;
	}
	public void RestoreTransaction()
	{
		Loading.gameObject.SetActive(true);
		Loading.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
		GameObject.Find("Script").GetComponent<ExternalManager>().RestoreTransaction();
		if (GameData.instance().isDebug) {
			StartCoroutine(ImitateCallback());
		}
	}
	public void BuyProducts(int index)
	{
		product_name = itemsID[index];
		Loading.gameObject.SetActive(true);
		Loading.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
		GameObject.Find("Script").GetComponent<ExternalManager>().BuyProduct(product_name);
		if (GameData.instance().isDebug) {
			StartCoroutine(ImitatePurchaseCallback());
		}
	}
	IEnumerator ImitatePurchaseCallback()
	{
		yield return new WaitForSeconds(2);
		Transaction(product_name);
	}
	IEnumerator ImitateCallback()
	{
		yield return new WaitForSeconds(2);
		Transaction(string.Empty);
	}

	public void Products(string str)
	{
		// Expects alternating id and price entries after dropping the last character, so
		// "a,1,b,2," gives a→1 and b→2. An empty string leaves the dictionary empty but still
		// hides the loading overlay.
		productsDict = new Dictionary<string, string>();
		if(str != string.Empty){
			str = str.Substring(0,str.Length - 1);
			string[] productsArray  = str.Split(',');
			for(int i=0;i<productsArray.Length;i+=2){
				productsDict.Add(productsArray[0 + i],productsArray[1 + i]);
			}
		}
		HideLoading();
	}

	/// <summary>
	/// Credits the matching product: the first id removes ads and the second adds 10 tips. Any
	/// other string, such as the empty one from a restore, grants nothing but still saves and hides
	/// loading.
	/// </summary>
	public void Transaction(string str)
	{
		if(str == itemsID[0]){
			GameData.instance().pd.AD = 0;
			GameObject.Find("Script").GetComponent<GameUI>().PurchaseRemoveAdComplete();
		}
		if(str == itemsID[1]){
			GameData.instance().pd.tips += 10;
			GameObject.Find("Script").GetComponent<GameUI>().PurchaseHint15Complete();
		}
		GameData.instance().savePlayerData();
		HideLoading();
	}
}
