/*
 * Keeps the coin balance in PlayerPrefs together with a Utilities.Md5Sum digest of its decimal
 * text, and each save writes both values. Can also play a coin sound when money is added.
 */
using System;
using UnityEngine;

public class PlayerMoney : MonoBehaviour {
	public string preface;
	private int money;
	public bool withSound = false;
	private string clickSound = "coin_bay";

	void Awake() {
		
	}

	// Use this for initialization
	void Start () {
		if (withSound) {
			gameObject.AddComponent<AudioSource>();
			GetComponent<AudioSource>().clip = Resources.Load(clickSound) as AudioClip;
			GetComponent<AudioSource>().playOnAwake = false;
		}
		LoadMoney();
	}

	private void LoadMoney() {
		// защита от взлома энкодом
		string hash = null;
		string hashLoaded = null;
		string hashKey = Utilities.moneyVerifyField;

		if(PlayerPrefs.HasKey("money")){
			money = PlayerPrefs.GetInt("money");
			hashLoaded = Utilities.Md5Sum(money + String.Empty.ToString());
		}

		if (PlayerPrefs.HasKey(hashKey)) {
			hash = PlayerPrefs.GetString(hashKey);
		}

		// If a balance exists and the stored digest is missing or does not match (for example,
		// money 150 with a digest other than that of "150"), the balance is reset to 0 and saved.
		// With no balance key, money stays 0.
		if (hashLoaded != null && !hashLoaded.Equals(hash)) {
			money = 0;
			SaveMoney();
		}
	}


	public int GetMoney(){
		return money;
	}


	public void AddMoney(int _money, bool sound){
		money += _money;
		SaveMoney();
		if(withSound && sound){
			GetComponent<AudioSource>().Play();
		}
	}


	private void SaveMoney(){
		PlayerPrefs.SetInt("money", money);
		PlayerPrefs.SetString(Utilities.moneyVerifyField, Utilities.Md5Sum(money + String.Empty.ToString()));	
	}

}
