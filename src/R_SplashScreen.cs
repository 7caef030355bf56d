/*
 * Splash room whose LoadGame switches to the MenuScreen scene.
 */
using UnityEngine;

using Fungus;

public class R_SplashScreen : Room {
	public float waitInSeconds = 0.5F;

	private void LoadGame() {
		Application.LoadLevel("MenuScreen");
	}
}
