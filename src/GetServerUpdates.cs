/*
 * Reports device and player details to a configured server once at Start, then applies whatever
 * rewards or settings the server sends back. PingServer starts a coroutine that encodes the
 * details as JSON, sends them, and waits one frame at a time for completion. It then walks the
 * response keys and hands each known key to the player data, soldier roster or device tweaks
 * singletons. An empty server URL turns the whole flow off, and Instance stays null until Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HTTP;

public class GetServerUpdates : MonoBehaviour {

	public string m_serverUrl = string.Empty;

	private static GetServerUpdates g_instance = null;

	public void PingServer()
	{
		if (string.IsNullOrEmpty(m_serverUrl))
			return;

		StartCoroutine(DoServerUpdate());
	}

	private IEnumerator DoServerUpdate()
	{
		// The keys sent are the device id, the player name, lower-cased graphics and device model
		// strings, the core count, memory sizes and screen metrics; native_device is added only on
		// Android.
		Hashtable ht = new Hashtable();

		string uid = R2Settings.Instance().AppUid();
		ht["device_id"] = uid;
		ht["player_name"] = ProfileManager.Instance().GetPlayerName();
		ht["gfx_device"] = SystemInfo.graphicsDeviceName.ToLower();
		ht["gfx_vendor"] = SystemInfo.graphicsDeviceVendor.ToLower();
		ht["num_cores"] = SystemInfo.processorCount;
		ht["ram"] = SystemInfo.systemMemorySize;
		ht["vram"] = SystemInfo.graphicsMemorySize;
		ht["device"] = SystemInfo.deviceModel.ToLower();
		ht["screen_width"] = Screen.width;
		ht["screen_height"] = Screen.height;
		ht["screen_dpi"] = Screen.dpi;
		ht["screen_refresh"] = Screen.currentResolution.refreshRate;
		if (Application.platform == RuntimePlatform.Android)
		{
			ht["native_device"] = Device.GetDeviceModel();
		}
		
		string json = MiniJSON.JsonEncode(ht);
		byte[] postData = HttpUtils.GetJsonBytes(json);
		
		// The JSON bytes travel as the request body, and content-length is set from their byte
		// count.
		HTTP.Request request = new HTTP.Request("GET", m_serverUrl, postData);
		
		request.AddHeader("accept","*/*");
		request.AddHeader("content-type","application/json");
		request.AddHeader("content-length", postData.Length.ToString());
		
		request.Send();
		
		// Yielding 0 resumes the coroutine on the next frame, so this polls isDone once per frame
		// without blocking.
		while (!request.isDone)
		{			
			yield return 0;
		}
		
		// A missing response, any status other than 200, or an empty body ends the update with
		// nothing applied.
		if (request.response == null || request.response.status != 200 || string.IsNullOrEmpty(request.response.Text))
			yield break;

		Hashtable response = MiniJSON.JsonDecode(request.response.Text) as Hashtable;
		if (response == null)
			yield break;

		foreach (var item in response.Keys) 
		{
			// Keys are lower-cased before matching, so "Gold" and "GOLD" both count, and unknown
			// keys are skipped.
			string key = item.ToString().ToLower();
			if (key == "gold")
			{
				// Convert.ToInt32 throws on a value that is not numeric, which ends the coroutine
				// and skips any keys not yet visited. Each numeric reward below is applied only
				// when it is positive, so zero or negative values are ignored.
				int gold = System.Convert.ToInt32(response[item]);
				if (gold > 0)
				{
					PlayerData15.Instance().AwardZomberries(gold, "Support Team gold");
				}
			}
			else if (key == "credits")
			{
				int credits = System.Convert.ToInt32(response[item]);
				if (credits > 0)
				{
					PlayerData15.Instance().AwardCredits(credits);
				}
			}
			else if (key == "research_points")
			{
				int researchPoints = System.Convert.ToInt32(response[item]);
				if (researchPoints > 0)
				{
					PlayerData15.Instance().AwardResearchPoints(researchPoints);
				}
			}
			else if (key == "points")
			{
				int points = System.Convert.ToInt32(response[item]);
				if (points > 0)
				{
					PlayerData15.Instance().AwardPoints(points);
				}
			}
			else if (key == "bonus_grenade")
			{
				float expiryInDays = System.Convert.ToSingle(response[item]);
				if (expiryInDays > 0)
				{
					PlayerData15.Instance().AddBonusGrenade(expiryInDays);
				}
			}
			else if (key == "health_packs")
			{
				int packs = System.Convert.ToInt32(response[item]);
				if (packs > 0)
				{
					PlayerData15.Instance().AddHealthPacks(packs);
				}
			}
			else if (key == "xp_boost")
			{
				float extraMultiplier = System.Convert.ToSingle(response[item]);
				if (extraMultiplier > 0)
				{
					PlayerData15.Instance().AwardBoost(PlayerData15.eBoostType.XP, extraMultiplier, 3f);
				}
			}
			else if (key == "soldier" && SoldierRoster.Instance() != null)
			{
				// Enum.Parse ignores case but throws on a name that is not in Purchases.eProduct.
				// Each of the four soldier products maps to a fixed name and model ID; for
				// example, SOLDIER_3 gives "Army of One" with model 7.
				Purchases.eProduct product = (Purchases.eProduct)System.Enum.Parse(typeof(Purchases.eProduct), response[item].ToString(), true);
				string soldierName = string.Empty;
				int modelID = 0;
				if (product == Purchases.eProduct.SOLDIER_1)
				{
					soldierName = "Super Elite";
					modelID = 5;
				}
				else if (product == Purchases.eProduct.SOLDIER_2)
				{
					soldierName = "Chunk Mambo";
					modelID = 6;
				}
				else if (product == Purchases.eProduct.SOLDIER_3)
				{
					soldierName = "Army of One";
					modelID = 7;
				}
				else if (product == Purchases.eProduct.SOLDIER_4)
				{
					soldierName = "Bad Santa";
					modelID = 8;
				}
				SoldierData soldier = SoldierRoster.Instance() == null ? null : SoldierRoster.Instance().FindSoldierByName(soldierName);
				// A soldier already on the roster is not duplicated; instead, the product's
				// premium missions are added to that soldier.
				if (soldier == null)
				{
					soldier = SoldierRoster.Instance().CreateNewSoldier(soldierName, InAppPurchaseParams.Instance().GetSoldierLevel(product), -1);
					soldier.SetPremiumMissions(InAppPurchaseParams.Instance().GetExpiryInMissions(product));
					soldier.BuyWeapon(InAppPurchaseParams.Instance().GetSoldierPrimaryWeapon(product));
					soldier.BuyWeapon(InAppPurchaseParams.Instance().GetSoldierSecondaryWeapon(product));
					soldier.SetWeapon(InAppPurchaseParams.Instance().GetSoldierPrimaryWeapon(product), true);
					soldier.SetWeapon(InAppPurchaseParams.Instance().GetSoldierSecondaryWeapon(product), false);
					soldier.SetModelID(modelID);
				}
				else
				{
					soldier.AddPremiumMissions(InAppPurchaseParams.Instance().GetExpiryInMissions(product));
				}
			}
			else if (key == "tex_quality")
			{
				// This is parsed the same way, so an unknown quality name throws rather than being
				// ignored.
				DeviceTweaks.eTextureQuality texQual = (DeviceTweaks.eTextureQuality)System.Enum.Parse(typeof(DeviceTweaks.eTextureQuality), response[item].ToString(), true);
				DeviceTweaks.Instance().SetTextureQuality(texQual);
			}
		}
	}

	#region MonoBehaviour Functions
	void Awake()
	{
		g_instance = this;
	}

	void Start()
	{
		PingServer();
	}
	#endregion

	#region Static Methods
	public static GetServerUpdates Instance()
	{
		return g_instance;
	}
	#endregion
}
