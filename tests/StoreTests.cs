/*
 * Exercises the store side: texture compression detection, purchase parameters, the product
 * catalogue, purchases through the billing stub checked by the loopback server, elite soldiers,
 * syncing the inventory with the server, and server updates. The helpers Server, Store, Widget and
 * Buy build the scene a test needs, and FramesUntil polls while the server thread answers. Dispose
 * destroys every object, stops the server and restores Application.genuine, so a test cannot leak
 * state into the next. Widgets start inactive so their product can be set before they enable.
 */
using System;
using System.Collections;
using System.Threading;
using UnityEngine;
using Xunit;

public class StoreTests : SceneTest
{
	public override void Dispose()
	{
		// Objects are destroyed first, and the frame lets their teardown run before the server
		// stops.
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			UnityEngine.Object.Destroy(go);
		Frames(1);
		R2Server.Stop();
		// One test clears this flag, so it is restored here.
		Application.genuine = true;
		base.Dispose();
	}

	/// <summary>Steps frames, giving the loopback server time to answer, until done.</summary>
	static void FramesUntil(Func<bool> done, int frames = 400)
	{
		// Stops as soon as done returns true or the frames run out, about 10 seconds at 400 × 25
		// ms. It never fails on its own; the asserts that follow decide. With done always false,
		// it simply waits a fixed number of frames.
		for (int i = 0; i < frames && !done(); i++)
		{
			Frames(1);
			Thread.Sleep(25);
		}
	}

	/// <summary>The server, the settings pointing at it, and the product list.</summary>
	static R2Settings Server(string playerToken = null)
	{
		R2Settings settings = Add<R2Settings>("R2Settings");
		// Start returns the loopback server's URL, so every request goes to it. The token is set
		// only when one is given, and Purchases is added afterwards.
		settings.m_serverURL = R2Server.Start();
		if (playerToken != null)
			R2Settings.SetPlayerToken(playerToken);
		Add<Purchases>("Purchases");
		return settings;
	}

	[Fact]
	public void TextureCompressionFollowsTheExtensionsThePhoneReports()
	{
		// Gives GL_EXTENSIONS a value, so that the glGetString stub below answers only when it is
		// queried with that same value.
		AndroidJavaClass.SetStatic("android.opengl.GLES20", "GL_EXTENSIONS", 0x1F03);
		Func<string, GLExtManager.eTexCompression> phone = extensions =>
		{
			AndroidJavaClass.SetCall("android.opengl.GLES20", "glGetString", args => (int)args[0] == 0x1F03 ? extensions : null);
			// Every call adds a fresh GLExtManager, so each extension string is read again.
			return Add<GLExtManager>("GLExt").GetTextureCompression();
		};
		// When both ATC and PVRTC are listed, PVR wins.
		Assert.Equal(GLExtManager.eTexCompression.PVR, phone("GL_OES_rgb8 GL_AMD_compressed_ATC_texture GL_IMG_texture_compression_pvrtc"));
		Assert.Equal(GLExtManager.eTexCompression.ATC, phone("GL_ATI_texture_compression_atitc GL_AMD_compressed_3DC_texture"));
		// A 3DC extension alone does not count as ATC. This case and a null string both fall back
		// to DXT.
		Assert.Equal(GLExtManager.eTexCompression.DXT, phone("GL_AMD_compressed_3DC_texture"));
		Assert.Equal(GLExtManager.eTexCompression.DXT, phone(null));
	}

	[Fact]
	public void PurchaseParamsGiveEachProductsValuesKeepTheirTweaksAndReportWithStorePrices()
	{
		Add<ProfileManager>("Profile");
		InAppPurchaseParams iap = Add<InAppPurchaseParams>("IAPParams");
		iap.m_goldPack3 = 150;
		iap.m_soldier2PrimaryWeapon = "Rapier";
		iap.m_sortScoreGold3 = 200;
		// These values are written to the tweaks on the first frame, and the reload below asserts
		// them.
		Frames(1);

		Engine.Reset(m_dataPath);
		Add<ProfileManager>("Profile");
		iap = Add<InAppPurchaseParams>("IAPParams");
		Add<Purchases>("Purchases");
		Frames(1);
		Assert.Equal(150, iap.GetGoldInPack(Purchases.eProduct.GOLD_PACK_3));
		// A product that is not a gold pack holds no gold. Likewise, soldier fields on a
		// non-soldier product come back empty.
		Assert.Equal(0, iap.GetGoldInPack(Purchases.eProduct.CREDITS_PACK_3));
		Assert.Equal(1100, iap.GetCreditsInPack(Purchases.eProduct.CREDITS_PACK_2));
		Assert.Equal(5000, iap.GetResearchPointsInPack(Purchases.eProduct.RESEARCH_PACK_3));
		Assert.Equal(7f, iap.GetExpiryInDays(Purchases.eProduct.RAPIER_1));
		Assert.Equal(15, iap.GetExpiryInMissions(Purchases.eProduct.SOLDIER_2));
		// This soldier expires after 15 missions, and its expiry in days is 0.
		Assert.Equal(0f, iap.GetExpiryInDays(Purchases.eProduct.SOLDIER_2));
		Assert.Equal(0.25f, iap.GetBoostAmount(Purchases.eProduct.XP_BOOST_1));
		Assert.Equal(30, iap.GetSoldierLevel(Purchases.eProduct.SOLDIER_2));
		Assert.Equal("Rapier", iap.GetSoldierPrimaryWeapon(Purchases.eProduct.SOLDIER_2));
		Assert.Equal("", iap.GetSoldierSecondaryWeapon(Purchases.eProduct.GOLD_PACK_1));
		Assert.Equal(5, iap.GetNumHealthPacks(Purchases.eProduct.HEALTH_PACK_1));
		Assert.Equal(200, iap.GetSortScore(Purchases.eProduct.GOLD_PACK_3));
		Assert.Equal(2, iap.GetSortScore(Purchases.eProduct.XP_BOOST_1));
		Assert.Equal(4, iap.GetGoldCost(Purchases.eProduct.HEALTH_PACK_1));
		Assert.Equal(0, iap.GetGoldCost(Purchases.eProduct.GOLD_PACK_1));

		string report = System.IO.Path.Combine(m_dataPath, "iap.csv");
		// The report opens with an empty line and a header. Then each product follows as its name,
		// amount and store price, with some rows ending in a further number.
		iap.WriteValues(new CSVLogger(report));
		string[] lines = System.IO.File.ReadAllLines(report);
		Assert.Equal(new[] { "", "Item, Gold In Pack, Cost", "m_goldPack1, 30,0.99" }, lines[0..3]);
		Assert.Contains("m_creditsPack2, 1100,1.99,2", lines);
		Assert.Contains("XP Boost 0.25,0.99,1", lines);
		Assert.Equal("Health Packs 5,1.99,4", lines[^1]);

		iap.m_sortScoreCredits1 = 256;
		// A sort score of 256 is out of range for saving, and the save throws instead of clamping.
		Assert.Throws<OverflowException>(() => ProfileManager.Instance().Save(true, false));
	}

	[Fact]
	public void TheCatalogueKeepsTheStoresProductsAndTheConsumedOrdersAcrossRuns()
	{
		Add<InAppPurchaseParams>("IAPParams");
		ProductCatalogue catalogue = new ProductCatalogue();
		catalogue.AddTestProducts();
		catalogue.AddProduct("GOLD_PACK_2", "$5.49", "Serious");
		// The test products plus the one just added make 10.
		Assert.Equal(10, catalogue.GetProductList().Count);
		// Lookups accept the full package-qualified id, a bare id, and either case, so all of
		// these find the same entry.
		Assert.Equal("$5.49", catalogue.GetPrice("com.example.game.gold_pack_2"));
		Assert.Equal("Brainiac", catalogue.GetTitle("research_pack_3"));
		// A product without a price reads as an empty string and cannot be bought.
		Assert.Equal("", catalogue.GetPrice("credits_pack_1"));
		Assert.Equal("Gold", catalogue.GetProductCurrencyType("GOLD_PACK_3"));
		Assert.Equal("Credits", catalogue.GetProductCurrencyType("credits_pack_1"));
		Assert.Null(catalogue.GetProductCurrencyType("research_pack_1"));
		// The amounts come from the purchase params' defaults, such as 1100 for credits pack 2,
		// and are 0 for a product without a currency.
		Assert.Equal(145, catalogue.GetProductCurrencyAmount("com.example.game.GOLD_PACK_3"));
		Assert.Equal(1100, catalogue.GetProductCurrencyAmount("credits_pack_2"));
		Assert.Equal(0, catalogue.GetProductCurrencyAmount("research_pack_1"));
		catalogue.SetProductAvailable("gold_pack_1", false);
		Assert.False(catalogue.IsAvailableForPurchase("gold_pack_1"));
		Assert.True(catalogue.IsAvailableForPurchase("gold_pack_2"));
		Assert.False(catalogue.IsAvailableForPurchase("credits_pack_1"));
		catalogue.ConsumeOrder("order1");
		catalogue.ConsumeOrder("order2");

		Engine.Reset(m_dataPath);
		catalogue = new ProductCatalogue();
		// After a reset, consumed orders are not known until a product has been added, which loads
		// the saved list.
		Assert.False(catalogue.IsOrderConsumed("order1"));
		catalogue.AddProduct("gold_pack_1", "$0.99", "A few pieces");
		Assert.True(catalogue.IsOrderConsumed("order1"));
		Assert.True(catalogue.IsOrderConsumed("order2"));
		Assert.False(catalogue.IsOrderConsumed("order3"));
	}

	/// <summary>The front end's store: server, player, music, busy dialog and billing.</summary>
	BusyDialog Store()
	{
		Add<ProfileManager>("Profile");
		Add<AnalyticsTracker>("Analytics");
		Add<PlayerData15>("PlayerData");
		Add<InAppPurchaseParams>("IAPParams");
		Add<InventoryParams>("InventoryParams");
		Add<PlayerInventory>("Inventory");
		// The two-second sting clip is what StingPlays looks for.
		Add<MusicManager>("Music").m_iapSting = new AudioClip("Sting", 2f);
		Server(R2Server.RegisterPlayer("Player"));
		BusyDialog busy = Add<BusyDialog>("BusyDialogs");
		busy.m_widgetPrefab = Engine.NewAsset("BusyWidget");
		// Text(busy, "BusyDialog") reads this label inside the spinner widget.
		Add("Spinner", Add<UILabel>("BusyDialog", busy.m_widgetPrefab).gameObject);
		Add("IAPTransactionSuccess", busy.m_widgetPrefab);
		Add<GooglePlayStore>("Store");
		// One frame starts every component, including billing.
		Frames(1);
		return busy;
	}

	/// <summary>A store widget, inactive until its product is set, with its labels and buy button.</summary>
	static GameObject Widget(string name)
	{
		GameObject go = Add(name);
		// Left inactive so the widget component can get its product ID before it enables.
		go.active = false;
		Add<UILabel>("Amount", go);
		UIButtonMessage button = Add<UIButtonMessage>("Button", go);
		button.gameObject.AddComponent<UILabel>();
		button.target = go;
		// Clicking the button sends OnBuyWithMoneyClicked to the widget itself.
		button.functionName = "OnBuyWithMoneyClicked";
		return go;
	}

	static string Text(Component root, string label)
	{
		return GameObjectUtils.GetChildComponent<UILabel>(root.transform, label).text;
	}

	/// <summary>Clicks buy and returns what the busy dialog ends with, once it has closed.</summary>
	static string Buy(GameObject widget, BusyDialog busy)
	{
		GameObjectUtils.FindChildGameObject(widget.transform, "Button").SendMessage("OnClick");
		// The busy text appears at once on the click, before any answer comes back.
		Assert.Equal("Please wait...", Text(busy, "BusyDialog"));
		FramesUntil(() => Text(busy, "BusyDialog") != "Please wait...");
		string shown = Text(busy, "BusyDialog");
		// Waits until the dialog has removed its widgets, so the next purchase starts clean.
		FramesUntil(() => busy.transform.childCount == 0);
		return shown;
	}

	static bool StingPlays()
	{
		foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
			if (source.clip != null && source.clip.name == "Sting" && source.isPlaying)
				return true;
		return false;
	}

	[Fact]
	public void BuyingCreditsAwardsThemOnlyForAPaidAndVerifiedPurchase()
	{
		// A switch left from before billing starts does not make the first purchase paid.
		IABAndroid.TestSucceedNextPurchase("{\"orderId\":\"0\"}", "signature");
		// A purchase switch set before billing starts is not used, so the first purchase below is
		// canceled.
		BusyDialog busy = Store();
		GameObject go = Widget("Credits2");
		go.AddComponent<IAPCreditsWidget>().m_productID = Purchases.eProduct.CREDITS_PACK_2;
		go.active = true;
		Assert.Equal("1,100", Text(go.transform, "Button"));
		string profile = System.IO.Path.Combine(m_dataPath, "Profile.txt");

		Assert.Equal("Transaction canceled", Buy(go, busy));
		// The billing stub reports success, but the server does not verify the payment, so the
		// purchase fails and no profile is saved.
		IABAndroid.TestSucceedNextPurchase("{\"orderId\":\"1\"}", "signature");
		Assert.Equal("Transaction failed", Buy(go, busy));
		Assert.False(System.IO.File.Exists(profile));
		// With the application not genuine and pirate purchases disallowed, the purchase fails.
		Application.genuine = false;
		InAppPurchaseParams.Instance().m_allowPiratePurchases = false;
		Assert.Equal("Transaction failed", Buy(go, busy));
		Application.genuine = true;
		Assert.Equal(0, PlayerData15.Instance().GetNumCredits());
		Assert.False(StingPlays());
		// The cancellation event carries the product's gold and credit amounts from the params.
		Assert.Contains("Flurry event: PurchaseCancelled Product=CREDITS_PACK_2 Gold=0 Credits=1100", Log);

		R2Server.VerifyPayments = true;
		IABAndroid.TestSucceedNextPurchase("{\"orderId\":\"2\"}", "signature");
		GameObjectUtils.FindChildGameObject(go.transform, "Button").SendMessage("OnClick");
		// Polls the credits rather than calling Buy, so the dialog's success text can be read
		// before it closes.
		FramesUntil(() => PlayerData15.Instance().GetNumCredits() > 0);
		Assert.Equal("Transaction successful", Text(busy, "BusyDialog"));
		Assert.Equal(1100, PlayerData15.Instance().GetNumCredits());
		Assert.True(StingPlays());
		Assert.Contains("m_credits=1100", System.IO.File.ReadAllText(profile));
		// The server balance is polled separately, because it is updated after the credits are
		// awarded locally.
		FramesUntil(() => R2Server.GetBalance(R2Settings.PlayerToken(), "Credits") > 0);
		Assert.Equal(1100, R2Server.GetBalance(R2Settings.PlayerToken(), "Credits"));
	}

	[Fact]
	public void BuyingABoostAwardsItAndShowsIt()
	{
		BusyDialog busy = Store();
		GameObject status = Add("BoostStatus");
		Add<UILabel>("Amount", status);
		status.AddComponent<BoostStatusWidget>();
		GameObject go = Widget("XPBoost1");
		go.AddComponent<IAPBoostWidget>().m_productID = Purchases.eProduct.XP_BOOST_1;
		go.active = true;
		Assert.Equal("3 days", Text(go.transform, "Button"));
		Assert.Equal("+25%", Text(go.transform, "Amount"));
		// The status label stays empty while no boost is active.
		Assert.Equal("", Text(status.transform, "Amount"));

		Assert.Equal("Transaction canceled", Buy(go, busy));
		Assert.Equal(0f, PlayerData15.Instance().GetBoost(PlayerData15.eBoostType.XP));
		R2Server.VerifyPayments = true;
		IABAndroid.TestSucceedNextPurchase("{\"orderId\":\"3\"}", "signature");
		Assert.Equal("Transaction successful", Buy(go, busy));
		Assert.Equal(0.25f, PlayerData15.Instance().GetBoost(PlayerData15.eBoostType.XP));
		Assert.Equal("+25% XP", Text(status.transform, "Amount"));
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(m_dataPath, "Profile.txt")));
	}

	/// <summary>Plays missions until the premium soldier has none left; returns how many it had.</summary>
	static int PremiumMissions(SoldierData soldier)
	{
		int missions = 0;
		// Calls MissionFinished until the premium period ends and returns the count. This never
		// ends if the soldier stays premium.
		for (; !soldier.IsPremiumFinished(); missions++)
			soldier.MissionFinished(1f);
		return missions;
	}

	[Fact]
	public void AnEliteSoldierIsCreatedFromTheParamsOrGetsMoreMissions()
	{
		Add<InAppPurchaseParams>("IAPParams");
		Add<MusicManager>("Music").m_iapSting = new AudioClip("Sting", 2f);
		SoldierRoster roster = Add<SoldierRoster>("Roster");
		GameObject go = Add("EliteOffer");
		go.active = false;
		IAPEliteSoldierData elite = go.AddComponent<IAPEliteSoldierData>();
		elite.m_productID = Purchases.eProduct.SOLDIER_2;
		elite.m_soldierName = "Chunk";
		elite.m_modelID = 6;
		// The product, name and model are set while inactive; enabling the object afterwards
		// applies them.
		go.active = true;

		SoldierData soldier = elite.Create();
		Assert.True(StingPlays());
		Assert.Same(soldier, roster.FindSoldierByName("Chunk"));
		Assert.Equal(30, soldier.GetLevel());
		Assert.Equal("M60", soldier.GetPrimaryWeapon());
		Assert.Equal("Jackhammer", soldier.GetSecondaryWeapon());
		Assert.True(soldier.IsPremium());
		Assert.Equal(15, PremiumMissions(soldier));
		Assert.Equal(2, elite.GetGoldCost());

		// A second Create returns the same soldier, adds no new one, and restores the full 15
		// premium missions.
		Assert.Same(soldier, elite.Create());
		Assert.Single(roster.m_soldiers);
		Assert.Equal(15, PremiumMissions(soldier));
	}

	[Fact]
	public void TheInventoryIsSentInOrderMismatchesGoToTheChosenSideAndAPostedHeadIsCheckedOnLoad()
	{
		string token = R2Server.RegisterPlayer("Player");
		// Builds the scene with the same token, so it can run again after a reset.
		Func<PlayerInventory> scene = () =>
		{
			Add<ProfileManager>("Profile");
			Add<AnalyticsTracker>("Analytics");
			Add<PlayerData15>("PlayerData");
			Add<InventoryParams>("InventoryParams");
			Server(token);
			return Add<PlayerInventory>("Inventory");
		};
		PlayerInventory inventory = scene();
		PlayerData15 player = PlayerData15.Instance();
		Frames(1);
		Func<string, double> server = item => R2Server.GetBalance(token, item);
		player.AwardCredits(500);
		inventory.ItemPurchased(PlayerInventory.TOKEN_CREDITS, 500, Purchases.eProduct.CREDITS_PACK_1);
		player.AdjustCredits(-200);
		inventory.ItemConsumed(PlayerInventory.TOKEN_CREDITS, 200);
		// A purchase of 500 and a use of 200 should leave the server at 300. The extra wait then
		// checks that no mismatch is logged.
		FramesUntil(() => server(PlayerInventory.TOKEN_CREDITS) == 300);
		FramesUntil(() => false, 20);
		Assert.DoesNotContain("Inventory mismatch", Log);

		// Zomberries awarded without telling the inventory make client and server differ. By
		// default the mismatch is logged and the client keeps its 20.
		player.AwardZomberries(20, "test");
		inventory.ReadFromServer();
		FramesUntil(() => Log.Contains("Inventory mismatch: Gold on server = 0 / Gold on client = 20"));
		Assert.Equal(20, player.GetNumZomberries());
		// With server values enforced, the client takes the server's 0.
		InventoryParams.Instance().m_enforceServerValues = true;
		inventory.ReadFromServer();
		FramesUntil(() => player.GetNumZomberries() == 0);
		player.AdjustResearchPoints(70);
		// Both flags are now set, and the client's 70 is written to the server, so local values
		// win.
		InventoryParams.Instance().m_enforceLocalValues = true;
		inventory.ReadFromServer();
		FramesUntil(() => server(PlayerInventory.TOKEN_RESEARCH) == 70);
		FramesUntil(() => false, 20);
		Assert.Equal(70, player.GetNumResearchPoints());

		player.AwardResearchPoints(40);
		inventory.ItemPurchased(PlayerInventory.TOKEN_RESEARCH, 40);
		Frames(1);
		ProfileManager.Instance().Save();
		FramesUntil(() => server(PlayerInventory.TOKEN_RESEARCH) == 110);
		// After the reset, the reloaded profile and the server both give 110.
		Engine.Reset(m_dataPath);
		scene();
		FramesUntil(() => false, 20);
		Assert.Equal(110, server(PlayerInventory.TOKEN_RESEARCH));
		Assert.Equal(110, PlayerData15.Instance().GetNumResearchPoints());
	}

	[Fact]
	public void ServerUpdatesSendTheDeviceReportAndApplyTheGrantsThatComeBack()
	{
		Add<ProfileManager>("Profile");
		PlayerData15 player = Add<PlayerData15>("PlayerData");
		SoldierRoster roster = Add<SoldierRoster>("Roster");
		Add<InAppPurchaseParams>("IAPParams");
		Add<DeviceTweaks>("DeviceTweaks");
		string url = Server().m_serverURL;
		GetServerUpdates updates = Add<GetServerUpdates>("ServerUpdates");
		Hashtable grant = new Hashtable { { "gold", 50.0 }, { "Credits", 100.0 }, { "research_points", 30.0 }, { "points", 10.0 },
			{ "bonus_grenade", 2.0 }, { "health_packs", 3.0 }, { "xp_boost", 0.5 }, { "soldier", "soldier_2" }, { "tex_quality", "low" } };
		R2Server.QueueUpdate(grant);
		// Nothing is reported or granted until the client pings.
		FramesUntil(() => false, 20);
		Assert.Null(R2Server.LastReport());
		Assert.Equal(0, player.GetNumZomberries());

		// The loopback server answers updates on this path.
		updates.m_serverUrl = url + "updates";
		updates.PingServer();
		FramesUntil(() => player.GetNumZomberries() > 0);
		// The report sent with the ping identifies the device and the player.
		Hashtable report = R2Server.LastReport();
		Assert.Equal(R2Settings.Instance().AppUid(), report["device_id"]);
		Assert.Equal(ProfileManager.Instance().GetPlayerName(), report["player_name"]);
		Assert.Equal("phone", report["device"]);
		Assert.Equal("Phone", report["native_device"]);
		Assert.Equal(50, player.GetNumZomberries());
		Assert.Equal(100, player.GetNumCredits());
		Assert.Equal(30, player.GetNumResearchPoints());
		Assert.Equal(0.5f, player.GetBoost(PlayerData15.eBoostType.XP));
		// The soldier_2 grant adds this soldier, with the same premium mission count as buying it.
		SoldierData soldier = roster.FindSoldierByName("Chunk Mambo");
		Assert.Equal(30, soldier.GetLevel());
		Assert.Equal("Jackhammer", soldier.GetSecondaryWeapon());
		Assert.Equal(15, PremiumMissions(soldier));
		// A tex_quality of low sets the texture limit to 2.
		Assert.Equal(2, QualitySettings.masterTextureLimit);
		ProfileManager.Instance().Save();
		string profile = System.IO.File.ReadAllText(System.IO.Path.Combine(m_dataPath, "Profile.txt"));
		// Health packs and points do not show in the calls above, so the test reads them from the
		// saved profile.
		Assert.Contains("m_numHealthPacks=3", profile);
		Assert.Contains("m_points=10", profile);
	}
}
