using System.IO;
using UnityEngine;
using Xunit;

// The start job: Init.Start and GameApp.xml.
public class StartTest {
	const string Saved = "<GameApp><Version unityVersion=\"{0}\" /><Volume MusicVol=\"0.8\" SoundVol=\"0.4\" TalkVol=\"0.2\" />" +
		"<FontSize JHSize=\"0.1\" ChatSize=\"0.3\" /><UserInfo ShowName=\"0\" Gifts=\"0\" OtherFights=\"1\" FixedFights=\"1\" UserName=\"\" Password=\"\" /></GameApp>";

	[Fact]
	public void WritesTheDefaultsAppliesASavedFileAndRewritesAnotherVersion () {
		Play.Start ();
		Init init = Play.Get<Init> ("Back");
		string file = File.ReadAllText (MyGlobal.ConfigPath);
		Assert.Contains ("unityVersion=\"" + Application.version + "\"", file);
		Assert.Equal (0.3f, init.MusicSource.volume);
		Assert.Equal (0.3f, init.MusicBar.value);
		Assert.Equal (30, init.JHTextLabel.fontSize);
		Assert.Equal (30, init.ChatTextLabel.fontSize);
		Assert.Equal (0.5f, init.JHBar.value);
		Assert.True (init.ShowUserNameToggle.value && init.GiftToggle.value && init.OtherFightToggle.value);
		Assert.False (init.FixedFightsToggle.value);
		Assert.True (init.LogindObj.activeSelf);
		Assert.False (init.GameAppObj.activeSelf);

		// A saved file of this version is applied on the next start.
		File.WriteAllText (MyGlobal.ConfigPath, string.Format (Saved, Application.version));
		Scene.Build ();
		Play.Do ("wait 0.05");
		init = Play.Get<Init> ("Back");
		Assert.Equal (0.8f, init.MusicSource.volume);
		Assert.Equal (0.4f, init.SoundSource.volume);
		Assert.Equal (0.2f, init.TalkSource.volume);
		Assert.Equal (26, init.JHTextLabel.fontSize);
		Assert.Equal (28, init.ChatTextLabel.fontSize);
		Assert.False (init.ShowUserNameToggle.value || init.GiftToggle.value);
		Assert.True (init.OtherFightToggle.value && init.FixedFightsToggle.value);

		// A file of another version is written anew with the defaults.
		File.WriteAllText (MyGlobal.ConfigPath, string.Format (Saved, "0.9"));
		Scene.Build ();
		Play.Do ("wait 0.05");
		file = File.ReadAllText (MyGlobal.ConfigPath);
		Assert.Contains ("unityVersion=\"" + Application.version + "\"", file);
		Assert.Contains ("MusicVol=\"0.3\"", file);
	}
}
