using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Lobby() { }

	static void Versus(Transform ui, LevelManager level, AudioManager audio, int eggLayer, Button pauseButton, Image timeBar, StartAnimCameraController rig) { }
}
