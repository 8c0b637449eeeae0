/*
 * Settings popup that localizes its labels, toggles sound effects, opens support mail and policy
 * popups, handles Facebook login, and saves or loads progress through a cloud file named
 * stage_data. Saving writes every item pair and stage-clear pair as one comma-separated string of
 * the form key,value,key,value. Loading reads that string back in two passes, items first and then
 * stage clears, and then runs the callback set beforehand, which for the Load button is
 * LoadCompleted. Save and Load stay disabled from a click until the popup is shown again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UISetting : UIPopup
{
	private Text titleText;

	private string gameSaveData;
	private string gameLoadData; 
	private string dataKey;
	private string dataValue;
	private int loadStage;
	private int loadStar;

	/// <summary>
	/// Running indices into the split save string; both grow by one per pair read, so together with
	/// the loop index they step two entries at a time.
	/// </summary>
	private int keyOffset;
	private int valueOffset;

	private delegate void Callback();
	/// <summary>
	/// Invoked at the end of InsertStageData, so it has to be set before a load starts.
	/// </summary>
	private Callback callback;

	private Dictionary<int, int> dictionarySaveData = new Dictionary<int, int>();
	private StringBuilder sb = new StringBuilder ();
	private Button saveButton;
	private Button loadButton;

	private Text soundText;
	private Image soundImage;


	// Use this for initialization
	protected override void OnAwake ()
	{
		titleText = Utility.GetComponent<Text> (transform, "Text");

		UIEventDelegateUtils.SetOnClick (Utility.GetComponent<Button> (transform, "Save"), ClickSave);
		UIEventDelegateUtils.SetOnClick (Utility.GetComponent<Button> (transform, "Load"), ClickLoad);

		saveButton = Utility.GetComponent<Button> (transform, "Save");
		loadButton = Utility.GetComponent<Button> (transform, "Load");

		UIEventDelegateUtils.SetOnClick (Utility.GetComponent<Button> (transform, "Sound"), ClickSound);
		soundText = Utility.GetComponent<Text> (transform, "Sound/Text");
		soundImage = Utility.GetComponent<Image> (transform, "Sound/deco");
	}

	protected override void OnShow ()
	{
		ChangeLanguage ();

		saveButton.interactable = true;
		loadButton.interactable = true;
	}

	public override void ChangeLanguage ()
	{
		// Also refreshes the sound label and icon, so a language change rewrites them in the new
		// language.
		SetSoundState ();

		titleText.text = TableText.Get.GetUIText ("Setting");
		UpdateFacebookBtn (FacebookManger.Get.IsLoggedIn);
		Utility.GetComponent<Text> (transform, "Save/Text").text = TableText.Get.GetUIText ("Save");
		Utility.GetComponent<Text> (transform, "Load/Text").text = TableText.Get.GetUIText ("Load");
		Utility.GetComponent<Text> (transform, "Support/Text").text = TableText.Get.GetUIText ("Support");
		Utility.GetComponent<Text> (transform, "Privacy/Text").text = TableText.Get.GetUIText ("Privacy\u00A0Policy");
		Utility.GetComponent<Text> (transform, "Terms/Text").text = TableText.Get.GetUIText ("Terms of Service");
		Utility.GetComponent<Text> (transform, "Language/Text").text = TableText.Get.GetUIText ("Language");
	}

	private void SetSoundState ()
	{
		if (GameManager.Get.SFXVolume) {
			soundText.text = TableText.Get.GetUIText ("SoundON");
			soundImage.sprite = ResourceLoader.Get.GetLoadResourcesImage ("icon_effect_ON");
		} else {
			soundText.text = TableText.Get.GetUIText ("SoundOFF");
			soundImage.sprite = ResourceLoader.Get.GetLoadResourcesImage ("icon_effect_OFF");
		}
	}

	private void ClickSound ()
	{
		GameManager.Get.SFXVolume = !GameManager.Get.SFXVolume;

		SetSoundState ();
	}

	public void ClickSave ()
	{
		saveButton.interactable = false;
		loadButton.interactable = false;
		StageSave ();

		// The message is shown right after StageSave returns, and its OK button both hides it and
		// closes this popup.
		MessageBox.Show ("Data Saving completed.", () => {
			MessageBox.Hide ();
			this.OnClickClose ();
		}, "OK");
	}

	public void ClickLoad ()
	{
		saveButton.interactable = false;
		loadButton.interactable = false;
		// The callback is stored before loading because InsertStageData calls it once the data is
		// applied.
		SetCallback (LoadCompleted);
		LoadSaveData ();
	}

	/// <summary>
	/// The string is built from item pairs first, then stage pairs, and every pair ends in a comma,
	/// so splitting it yields one trailing empty entry.
	/// </summary>
	private void StageSave ()
	{
		gameSaveData = "";

		PlayCloudDataManager.Instance.m_saveFileName = ("stage_data");

		foreach (KeyValuePair<string, int> item in GameManager.Get.playerInfo.dictionaryItem)
		{
			dataKey = item.Key;
			dataValue = item.Value.ToString ();
			gameSaveData = gameSaveData + dataKey + "," + dataValue + ",";
		}

		foreach (KeyValuePair<int, int> item in GameManager.Get.playerInfo.dictionaryStageClear)
		{
			dataKey = item.Key.ToString ();
			dataValue = item.Value.ToString ();

			if (dataValue != "") {
				gameSaveData = gameSaveData + dataKey + "," + dataValue + ",";
			}
		}

		PlayCloudDataManager.Instance.SaveToCloud (gameSaveData);
	}

	private void SaveData (string dataKey, string dataValue)
	{
		sb.Append ($"{dataKey}");
		sb.Append ($",");
		sb.Append ($"{dataValue}");
		sb.Append ($",");
	}

	private void LoadCompleted ()
	{
		MessageBox.Hide ();
		// Persists the data just copied in from the cloud, then reinitialises ads and returns to a
		// reset lobby behind a fade; InGame_HOME is sent right after starting the fade rather than
		// inside its callback.
		GameManager.Get.SavePlayerInfo ();

		System.GC.Collect ();
		AdMobManager.Get.Init ();
		UIFadeWidget.Instance.StartFadeInOut (delegate {
			EventManager.Get.SendGameEvent (GameEventType.ScreenClear);
			ScreenManager.Get ().ScreenEnter (ScreenElement.ScreenLobbyReset);
			Close ();
		});
		EventManager.Get.SendGameEvent (GameEventType.InGame_HOME);
	}

	public void LoadSaveData ()
	{
		PlayCloudDataManager.Instance.m_saveFileName = ("stage_data");     

		PlayCloudDataManager.Instance.LoadFromCloud ((string dataToLoad) => {
			gameLoadData = dataToLoad;
			InsertItemData ();
			InsertStageData ();
		});
	}

	public void InsertItemData ()
	{
		// A null load closes the popup and reports that nothing was saved; InsertStageData then
		// returns early, so the load callback never runs.
		if (gameLoadData == null) {          
			OnClickClose ();
			MessageBox.Show ($"No Data saved to the cloud");                    
		} else {                                      
			keyOffset = 0;    //key
			valueOffset = 1;    //Value

			string[] gameLoadSplit = gameLoadData.Split (new[] { ',' });

			// Reads one pair per entry already in dictionaryItem. Because keyOffset grows with i, the key
			// is at 2i and the value at 2i+1 (i=1 gives indices 2 and 3). int.Parse throws on a
			// non-numeric value.
			for (int i = 0; i <= GameManager.Get.playerInfo.dictionaryItem.Count - 1; i++)
			{
				string key = gameLoadSplit [i + keyOffset];
				int value = int.Parse (gameLoadSplit [i + valueOffset]);

				GameManager.Get.playerInfo.dictionaryItem [key] = value;

				keyOffset = keyOffset + 1;
				valueOffset = valueOffset + 1;
			}
		}
	}

	public void InsertStageData ()
	{
		if (gameLoadData == null)
			return;

		// Keys are copied to a list first because removing from a dictionary while enumerating it
		// directly throws.
		foreach (int stageKey in GameManager.Get.playerInfo.dictionaryStageClear.Keys.ToList ())
		{
			GameManager.Get.playerInfo.dictionaryStageClear.Remove (stageKey);
		}

		keyOffset = 0;    //key
		valueOffset = 1;    //Value

		int stageLevelVal = 14;

		string[] gameLoadSplit = gameLoadData.Split (new[] { ',' });

		// The first stage key is read at index 14, and pass i reads indices 2i-14 and 2i-13; for a
		// split of 21 entries, i runs from 14 to 16 and reads pairs (14,15), (16,17) and (18,19),
		// leaving the trailing empty entry at 20. A repeated stage key keeps its first value.
		for (int i = stageLevelVal; i <= gameLoadSplit.Length / 2 + 6; i++)
		{            
			loadStage = int.Parse (gameLoadSplit [i + keyOffset]);
			loadStar = int.Parse (gameLoadSplit [i + valueOffset]);

			if (!GameManager.Get.playerInfo.dictionaryStageClear.ContainsKey (loadStage))
			{
				GameManager.Get.playerInfo.dictionaryStageClear.Add (loadStage, loadStar);
			}

			keyOffset = keyOffset + 1;
			valueOffset = valueOffset + 1;
		}
		callback ();
	}

	private void SetCallback (Callback cal)
	{
		callback = cal;
	}

	public void OnClickClose ()
	{
		Close ();
	}

	private void UpdateFacebookBtn (bool isLogin)
	{
		var title = Utility.GetComponent<Text> (transform, "Login/Text");
		if (title != null)
			title.text = isLogin ? "Logout" : "Login";
	}

	public void OnBtnFaceBookLogin ()
	{
		if (!FacebookManger.Get.IsLoggedIn)
		{
			// The button text follows the login result, so a failed login leaves it reading Login.
			FacebookManger.Get.Login ((isSuccess) => {
				UpdateFacebookBtn (isSuccess);
			});
		} else
		{
			FacebookManger.Get.Logout ();
			UpdateFacebookBtn (false);
		}
	}

	public void OnBtnSupport ()
	{
		string to = "support@studio.example";
		string subject = EscapeURL ("★BallVader★ SupportMail");

		Application.OpenURL ("mailto:" + to + "?subject=" + subject + "&body=");
	}

	private string EscapeURL (string url)
	{
		return WWW.EscapeURL (url).Replace ("+", "%20");
	}

	public void OnBtnPrivacy ()
	{
		UIPopupManager.Get.Show ("UI_Privacy Policy_Setting","Privacy");
	}

	public void OnBtnTerms ()
	{
		UIPopupManager.Get.Show ("UI_Terms of Service_Setting","Terms");
	}

	public void OnBtnLocalization ()
	{
		UIPopupManager.Get.Show ("UI_Localization");
	}

	protected override void OnBack ()
	{
		Close ();
	}

	public override void Close ()
	{
		// Closing here destroys the popup through UIPopupManager by its GameObject name.
		UIPopupManager.Get.DestroyUI (name);
	}
}
