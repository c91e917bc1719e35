/*
 * Keeps a single component alive across scene loads. Awake lets the first instance claim the
 * static Instance, destroys the GameObject of any later duplicate and returns early, so only the
 * survivor calls Initialize. Listeners can subscribe to OnNameFetchResult to receive a success
 * flag and a name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookManager : MonoBehaviour {

	public static FacebookManager Instance;

	public delegate void NameFetchResult(bool nameFetchSuccessful, string name);
	public event NameFetchResult OnNameFetchResult;

	public string fbname = string.Empty;


	void Awake(){
		if(Instance == null){
			Instance = this;
		}else if(Instance != this){
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);

		Initialize();
	}
	
	public void Initialize()
	{
	}

	void InitCallback(){
	}

	IEnumerator ReCheckLoggedInState(){

		yield return new WaitForSeconds (1);
	}

	public void FetchName()
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("FB - FetchName triggered. Checking if FB.IsInitialized");
		}
	}

	void OnLogIn(){
	}

	void ReadNameCallback()
	{
	}

	public void Share(string _title, string _body, string _redirectURL, string _photoURL){
	}

	void OnShare(){
	}

	public void LogOut(){
	}
}
