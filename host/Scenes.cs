using UnityEngine;

// The scenes the game loads by name, each built in code.
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("SMW_Menu", MenuScene.Build);
		Engine.RegisterScene("SMW_Main", MainScene.Build);
	}
}
