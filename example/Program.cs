// The start: plays the engine's part for the game's scripts. It builds the two scenes in code, runs
// about 60 frames a second and hands the player's typed taps to the objects.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program {

	static void Main () {
		Screen.width = 1280;
		Screen.height = 720;
		Application.persistentDataPath = Path.GetFullPath("data");
		Directory.CreateDirectory(Application.persistentDataPath);
		Engine.scenes.Add(SplashScene);
		Engine.scenes.Add(MainMenuScene);
		Application.LoadLevel(0);

		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.Add("quit");
		}) { IsBackground = true }.Start();

		Stopwatch clock = Stopwatch.StartNew();
		while (true) {
			while (lines.TryTake(out string line)) {
				if (line.Trim() == "quit") {
					// Unity saves PlayerPrefs when the player quits.
					PlayerPrefs.Save();
					return;
				}
				Tap(line.Trim());
			}
			Engine.RunFrame((float)clock.Elapsed.TotalSeconds - Engine.time);
			Thread.Sleep(16);
		}
	}

	/// <summary>
	/// "tap NAME" sends Clicked, as the object's UI button would; "open NAME" and "close NAME" show
	/// and hide a panel.
	/// </summary>
	static void Tap (string line) {
		string[] words = line.Split(' ', 2);
		GameObject target = words.Length == 2 ? Engine.objects.Find(o => o.name == words[1]) : null;
		if (target == null || words[0] != "tap" && words[0] != "open" && words[0] != "close") {
			Console.WriteLine("Nothing to do for: " + line);
		} else if (words[0] == "tap") {
			target.SendMessage("Clicked");
		} else {
			target.SetActive(words[0] == "open");
		}
	}

	static void SplashScene () {
		AddCamera();
		new GameObject("Splash").AddComponent<Splash>();
		new GameObject("SoundPool").AddComponent<SoundPoolInit>();
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>();
		AudioSources player = music.AddComponent<AudioSources>();
		player.mainMusic = new AudioClip { name = "mainMusic" };
		player.gameMusic = new AudioClip { name = "gameMusic" };
		player.gameOverMusic = new AudioClip { name = "gameOverMusic" };
	}

	static void MainMenuScene () {
		AddCamera();
		new GameObject("OpenIAB").AddComponent<InAppBtn>();
		new GameObject("AdMob").AddComponent<GoogleMobileAdsDemoScript>();
		for (int i = 0; i < 4; i++) {
			GameObject buy = new GameObject("Buy" + i);
			buy.AddComponent<Animator>();
			buy.AddComponent<InAppPurchased>().inappNumber = i;
		}
		new GameObject("Share").AddComponent<ShareChanged>();
		GameObject settings = new GameObject("Settings");
		settings.SetActive(false);
		settings.AddComponent<closeDb>();
	}

	static void AddCamera () {
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraScript>();
	}
}
