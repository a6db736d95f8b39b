// The scenes and prefabs the start builds in place of Unity's scene and prefab files: for each scene the root
// objects the code finds by name or type, with the scripts they carry; for a prefab whose root script is not named
// like the prefab, that script.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Host.Scenes["Main2"] = delegate {
			Host.Placeholder("ScenesManager2", typeof(ScenesManager2), typeof(AudioSource));
			Host.Placeholder("Client", typeof(Client));
			Host.Placeholder("MessageReceiver", typeof(MessageReceiver));
		};
		Host.Scenes["ScenesMain"] = delegate {
			Host.Placeholder("ScenesMain", typeof(ScenesMain), typeof(AudioSource));
			Host.Placeholder("TimeCounter", typeof(TimeCounter));
			Host.Placeholder("MachineToastCamera", typeof(Camera));
			Host.Placeholder("Client", typeof(Client));
			Host.Placeholder("MessageReceiver", typeof(MessageReceiver));
		};
		Host.Scenes["LoadingScene"] = delegate {
			Host.Placeholder("LoadingScene", typeof(LoadingScene));
		};

		Host.Prefabs["MainPage"] = typeof(MainPage2);
		Host.Prefabs["MainChoose"] = typeof(ChooseMachine);
		Host.Prefabs["Login"] = typeof(LoginNew);
		Host.Prefabs["Pay"] = typeof(StoreGold);
	}
}
