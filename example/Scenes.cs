using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example {
	// The scenes the host can build: command-line name → Unity scene name, design size, builder.
	static class Scenes {
		public static readonly Dictionary<string, (string Name, int Width, int Height, Action Build)> All = new Dictionary<string, (string, int, int, Action)> {
			["blocks"] = (BlocksScene.Name, BlocksScene.Width, BlocksScene.Height, BlocksScene.Build),
			["bird"] = (BirdScene.Name, BirdScene.Width, BirdScene.Height, BirdScene.Build),
			["stack"] = (StackScene.Name, StackScene.Width, StackScene.Height, StackScene.Build),
			["bath"] = (BathScene.Name, BathScene.Width, BathScene.Height, BathScene.Build),
			["shop"] = (ShopScene.Name, ShopScene.Width, ShopScene.Height, ShopScene.Build),
			["food"] = (FoodScene.Name, FoodScene.Width, FoodScene.Height, FoodScene.Build),
		};

		// A fresh host on a screen of the given size (0: the scene's own), the scene loaded and one frame run.
		public static void Start(string scene, int width = 0, int height = 0) {
			var s = All[scene];
			Host.Reset();
			Screen.width = width > 0 ? width : s.Width;
			Screen.height = height > 0 ? height : s.Height;
			foreach (var e in All.Values) {
				SceneManager.Register(e.Name, e.Build);
			}
			SceneManager.LoadScene(s.Name);
			Host.Frame(1f / 30);
		}
	}
}
