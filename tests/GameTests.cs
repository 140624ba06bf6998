/*
 * Each test drives the game's scripts through Engine by hand: it registers scenes or builds
 * objects, runs frames of chosen lengths, then checks PlayerPrefs, the objects GameObject.Find
 * still sees, and the console log. The constructor resets the shared static state before every
 * test and captures the console into a StringWriter; Dispose gives the console back. A purchase
 * succeeds only for SKUs a test adds to OpenIAB.paid, and restores answer with OpenIAB.owned.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using OnePF;
using UnityEngine;
using Xunit;

// The engine, the store and the scripts keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable {

	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	public GameTests () {
		// ToArray because Destroy removes from Engine.objects; this also clears objects kept by
		// DontDestroyOnLoad, which LoadLevel would spare.
		foreach (GameObject obj in Engine.objects.ToArray()) UnityEngine.Object.Destroy(obj);
		Engine.scenes.Clear();
		OpenIAB.paid.Clear();
		OpenIAB.owned.Clear();
		Crossword.completeGame = false;
		// PlayerPrefs keeps its loaded dictionary in memory, so a new folder alone does not clear
		// it; the three keys the tests read are zeroed below.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Screen.width = 1280;
		Screen.height = 720;
		foreach (string key in new[] { "Coins", "ALL", "RemoveAds" }) PlayerPrefs.SetInt(key, 0);
		// Redirected last, so Count sees only output from the test itself.
		Console.SetOut(log);
	}

	public void Dispose () {
		Console.SetOut(console);
	}

	int Count (string text) {
		// Escape makes dots and brackets in the text match literally; the result counts
		// non-overlapping matches.
		return Regex.Matches(log.ToString(), Regex.Escape(text)).Count;
	}

	/// <summary>
	/// The main menu's shop as the example builds it; a frame runs InAppBtn.Start unless told not to.
	/// </summary>
	static void OpenShop (bool runFrame = true) {
		new GameObject("OpenIAB").AddComponent<InAppBtn>();
		new GameObject("AdMob").AddComponent<GoogleMobileAdsDemoScript>();
		// Six buttons where the example builds four, so Buy4 and Buy5 can test numbers past the
		// SKU list.
		for (int i = 0; i < 6; i++) {
			InAppPurchased buy = new GameObject("Buy" + i).AddComponent<InAppPurchased>();
			buy.inappNumber = i;
			buy.coins = 1000;
		}
		// Start runs on the first frame an active behaviour sees, so this frame runs
		// InAppBtn.Start.
		if (runFrame) Engine.RunFrame(0.1f);
	}

	static void Tap (string name) {
		// Find sees only active objects; a missing or inactive name throws NullReferenceException
		// here.
		GameObject.Find(name).SendMessage("Clicked");
	}

	[Fact]
	public void ScreenScalingTurnsDesignSizesIntoPixelsAndBack () {
		Screen.width = 1080;
		Screen.height = 1920;
		// At 1080 by 1920 the asserts expect a factor of 1.5 both ways: 360 becomes 540 and 640
		// becomes 960, and the R methods map back.
		Assert.Equal(540f, AppController.getMWidth(360), 3);
		Assert.Equal(360f, AppController.getRWidth(540), 3);
		Assert.Equal(960f, AppController.getMHeight(640), 3);
		Assert.Equal(640f, AppController.getRHeight(960), 3);
	}

	[Fact]
	public void SplashLoadsTheMainMenuAfterFiveSeconds () {
		Engine.scenes.Add(() => {
			new GameObject("Splash").AddComponent<Splash>();
			new GameObject("Logo");
		});
		Engine.scenes.Add(() => new GameObject("Menu"));
		Application.LoadLevel(0);
		// Start runs in this frame, and the load is expected five seconds after it: 4.9 seconds
		// later nothing has changed, and 0.1 seconds more brings Menu.
		Engine.RunFrame(1f);
		Engine.RunFrame(4.9f);
		Assert.Null(GameObject.Find("Menu"));
		Engine.RunFrame(0.1f);
		Assert.NotNull(GameObject.Find("Menu"));
		// Neither object is kept, so LoadLevel destroys both.
		Assert.Null(GameObject.Find("Logo"));
		Assert.Null(GameObject.Find("Splash"));
	}

	[Fact]
	public void MusicPlayerFollowsTheScenesAndStaysSingle () {
		Engine.scenes.Add(() => {
			GameObject music = new GameObject("Music");
			music.AddComponent<AudioSource>();
			AudioSources player = music.AddComponent<AudioSources>();
			player.mainMusic = new AudioClip { name = "main" };
			player.gameMusic = new AudioClip { name = "game" };
			player.gameOverMusic = new AudioClip { name = "over" };
		});
		// Empty scenes give LoadLevel indexes 1 to 3.
		for (int i = 0; i < 3; i++) Engine.scenes.Add(() => { });
		Application.LoadLevel(0);
		// Caught once: the asserts below pass only if this same component survives every later
		// load.
		AudioSource source = GameObject.Find("Music").GetComponent<AudioSource>();
		Application.LoadLevel(1);
		Assert.Equal("main", source.clip.name);
		Application.LoadLevel(2);
		Assert.Equal("game", source.clip.name);
		Application.LoadLevel(3);
		Assert.Equal("game", source.clip.name);

		Crossword.completeGame = true;
		Engine.RunFrame(0.1f);
		// A second frame with the flag still set must not play the game-over clip again.
		Engine.RunFrame(0.1f);
		Assert.Equal("over", source.clip.name);
		Assert.Equal(1, Count("plays over"));

		// The second player is expected to be gone right after AddComponent, since Awake runs at
		// once and may destroy its object.
		new GameObject("Music 2").AddComponent<AudioSources>();
		Assert.Null(GameObject.Find("Music 2"));
		Assert.NotNull(GameObject.Find("Music"));
	}

	[Fact]
	public void CameraSetsUpTheScreenAndClearsTheGameOver () {
		Crossword.completeGame = true;
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraScript>();
		Assert.False(Crossword.completeGame);
		// 16/9 comes from the constructor's 1280 by 720 screen.
		Assert.Equal(16f / 9f, Camera.main.aspect);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
	}

	[Fact]
	public void SettingsFlagFollowsThePanel () {
		GameObject panel = new GameObject("Settings");
		panel.AddComponent<closeDb>();
		Assert.True(closeDb.isSettingPanel);
		// SetActive sends OnDisable and OnEnable, which the static flag must follow.
		panel.SetActive(false);
		Assert.False(closeDb.isSettingPanel);
		panel.SetActive(true);
		Assert.True(closeDb.isSettingPanel);
	}

	[Theory]
	[InlineData(InAppBtn.SKU_PREMIUM_PACK)]
	[InlineData(InAppBtn.SKU_BUY_PRO)]
	public void RestoreOfAnOwnedPackRemovesAds (string sku) {
		// Owned before the first frame, so the inventory query in that frame finds it.
		OpenIAB.owned.Add(sku);
		OpenShop();
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		Assert.Equal(1, Count("Banner hidden"));
	}

	[Fact]
	public void RestoreWithOnlyCoinPacksOwnedShowsAdsAndConsumesThem () {
		PlayerPrefs.SetInt("RemoveAds", 1);
		OpenIAB.owned.Add(InAppBtn.SKU_10000_COINS);
		OpenIAB.owned.Add(InAppBtn.SKU_1000000_COINS);
		OpenShop();
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
		Assert.Equal(0, Count("Banner hidden"));
		Assert.Empty(OpenIAB.owned);
		// Each coin pack is consumed once, and no coins are granted for it.
		Assert.Equal(2, Count("consumePurchaseSucceededEvent"));
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void CoinsAreAddedOnlyOncePaid () {
		OpenShop();
		Tap("Buy0");
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, Count("purchaseFailedEvent: not paid: buy_10000_coins"));

		OpenIAB.paid.Add(InAppBtn.SKU_10000_COINS);
		Tap("Buy0");
		Assert.Equal(1000, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1000, AppController.inAppCoinsAdded);
		// A bought coin pack is consumed, so nothing stays owned.
		Assert.Empty(OpenIAB.owned);
	}

	[Fact]
	public void PremiumProAndUnknownPurchasesGrantWhatTheySay () {
		// "other" is paid so the store succeeds and the script's unknown-SKU branch runs.
		OpenIAB.paid.UnionWith(new[] { InAppBtn.SKU_PREMIUM_PACK, InAppBtn.SKU_BUY_PRO, "other" });
		OpenShop();
		InAppBtn shop = GameObject.Find("OpenIAB").GetComponent<InAppBtn>();
		shop.PurchaseCall(InAppBtn.SKU_PREMIUM_PACK);
		Assert.Equal(1, PlayerPrefs.GetInt("ALL"));
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));

		Tap("Buy3");
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		Assert.Equal(1, Count("Banner hidden"));

		shop.PurchaseCall("other");
		Assert.Equal(1, Count("Warning: Unknown SKU: other"));
	}

	[Fact]
	public void TapsBeforeBillingOrOffTheListBuyNothing () {
		OpenIAB.paid.Add(InAppBtn.SKU_10000_COINS);
		// No frame yet, so billing has not started when Buy0 is tapped.
		OpenShop(runFrame: false);
		Tap("Buy0");
		Engine.RunFrame(0.1f);
		Tap("Buy4");
		Tap("Buy5");
		Assert.Equal(0, Count("purchaseSucceededEvent"));
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void ShareSavesTheScreenAndSendsItOnce () {
		new GameObject("Share").AddComponent<ShareChanged>();
		// Two taps in one frame must still give one file and one share.
		Tap("Share");
		Tap("Share");
		Engine.RunFrame(0.1f);

		string png = Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.png"));
		byte[] data = File.ReadAllBytes(png);
		// In a PNG the width sits big-endian in bytes 16 to 19 and the height in 20 to 23, right
		// after the 8-byte signature and the IHDR length and type.
		Assert.Equal(1280, data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19]);
		Assert.Equal(720, data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]);
		Assert.Equal(1, Count("shareCall"));
		Assert.Equal(1, Count("android.content.Intent.setAction(android.content.Intent.ACTION_SEND)"));
		Assert.Equal(1, Count("putExtra(android.content.Intent.EXTRA_TEXT, Download the most amazing game"));
		Assert.Equal(1, Count("putExtra(android.content.Intent.EXTRA_STREAM, android.net.Uri.parse(file://" + png + "))"));
		Assert.Equal(1, Count("currentActivity.startActivity(android.content.Intent)"));
		// The screenshot texture must be destroyed once the share is done.
		Assert.Empty(Engine.textures);
	}

	[Fact]
	public void ShareWorksAgainAfterAFailedShare () {
		new GameObject("Share").AddComponent<ShareChanged>();
		string folder = Application.persistentDataPath;
		Application.persistentDataPath = Path.Combine(folder, "missing");
		Tap("Share");
		// Send invokes with DoNotWrapExceptions, so the failed write surfaces from RunFrame as
		// itself.
		Assert.Throws<DirectoryNotFoundException>(() => Engine.RunFrame(0.1f));

		Application.persistentDataPath = folder;
		Tap("Share");
		Engine.RunFrame(0.1f);
		Assert.Single(Directory.GetFiles(folder, "*.png"));
	}

	[Fact]
	public void SoundPoolStartsWithTheCurrentActivity () {
		new GameObject("SoundPool").AddComponent<SoundPoolInit>();
		Engine.RunFrame(0.1f);
		// A returned Java object answers its name from ToString.
		Assert.Equal("com.garvavex.soundpool.SoundPoool", SoundPoolInit.activity.ToString());
		Assert.Equal(1, Count("com.garvavex.soundpool.SoundPoool.initSound(com.unity3d.player.UnityPlayer.currentActivity)"));
	}
}
