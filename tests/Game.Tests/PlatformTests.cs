/*
 * Checks the services that depend on the platform, using the test world. Analytics calls reach the
 * Java plugin only on Android, and a CN country code turns off both score posting and the
 * dashboard. On Android the nickname follows the system language, and posted scores reach the
 * leaderboard. A loaded avatar texture reaches the sprite materials, fonts are cached per
 * definition, and saved values read back. Each test starts with World.Reset, and several then call
 * World.Data and run one frame so the controllers start before the calls under test.
 */
using UnityEngine;
using Xunit;

public class PlatformTests
{
	/// <summary>
	/// Prefix shared by the expected Java call strings and by the static-field key that the country
	/// is read from.
	/// </summary>
	const string Plugin = "com.unity3d.Plugin.GANTracker";

	[Fact]
	public void AnalyticsReachThePluginOnAndroidOnly()
	{
		World.Reset();
		World.Data();
		World.Run(1);
		JalsatoController.trackPageview("/BILLIARDS_SC_OPTIONS");
		// On the default platform nothing reaches the Java side, so the recorded call list stays
		// empty.
		Assert.Empty(Engine.javaCalls);

		World.Reset();
		// The platform is set before setup, because the expected log starts with the plugin's
		// Init, which is made before trackEvent; the event's value 1 does not appear in the
		// recorded call.
		Application.platform = RuntimePlatform.Android;
		World.Data();
		World.Run(1);
		JalsatoController.trackEvent("HELP", "BILLIARDS_BTN_HELP_9RULES", "HELP_9RULES", 1);
		Assert.Equal(new[] { Plugin + ".Init()", Plugin + ".trackEvent(HELP, BILLIARDS_BTN_HELP_9RULES, HELP_9RULES)" }, Engine.javaCalls);
	}

	[Fact]
	public void ChineseLocaleHasNoScoresOrDashboard()
	{
		World.Reset();
		Application.platform = RuntimePlatform.Android;
		// Set before World.Data and the first frame so that locale resolution reads CN.
		Engine.javaStatics[Plugin + ".country"] = "CN";
		World.Data();
		World.Add<LocaleController>("LocaleController");
		World.Run(1);
		Assert.Equal("CN", GameData.GetLocale());
		Assert.Equal("CN", LocaleController.CurrentLocale());
		Assert.False(JalsatoController.IsEnabled());
		// Compared with a baseline rather than with zero, so the check only proves that this
		// OpenDashboard call opened nothing.
		int dashboards = OpenFeintFacade.dashboardOpened;
		JalsatoController.PostScore(10);
		JalsatoController.OpenDashboard();
		Assert.Empty(OpenFeintFacade.submitted);
		Assert.Equal(dashboards, OpenFeintFacade.dashboardOpened);
	}

	[Fact]
	public void NicknameFollowsTheLanguage()
	{
		World.Reset();
		// Off Android the nickname is a fixed default; on Android the system language picks a
		// localised one.
		Assert.Equal("PLAYER", JalsatoController.GetNickname());
		Application.platform = RuntimePlatform.Android;
		Application.systemLanguage = SystemLanguage.German;
		Assert.Equal("Spieler", JalsatoController.GetNickname());
	}

	[Fact]
	public void ScoresGoToTheLeaderboardAndAndroidNeedsSignIn()
	{
		World.Reset();
		World.Data();
		World.Run(1);
		JalsatoController.PostScore(42);
		// Each submission is recorded as the leaderboard id, a colon and the score.
		Assert.Equal(new[] { "YOUR_LEADERBOARD_ID:42" }, OpenFeintFacade.submitted);
		Assert.True(JalsatoController.IsEnabled());
		Application.platform = RuntimePlatform.Android;
		// Switching to Android after setup turns posting off, because no sign-in is done in this
		// test.
		Assert.False(JalsatoController.IsEnabled());
	}

	[Fact]
	public void AvatarTextureReachesTheSprites()
	{
		World.Reset();
		AvatarSprite avatar = World.Sprite<AvatarSprite>("Avatar", null);
		World.Run(1);
		Assert.Null(World.SpriteOf(avatar));

		GameData.avatarTexture = new Texture2D(64, 64);
		// The loaded event pushes GameData.avatarTexture into the avatar's manager material, and
		// the sprite is then drawn.
		EventManager.Instance.TriggerEvent(new EventAvatarLoaded());
		Assert.Same(GameData.avatarTexture, avatar.parentManager.material.mainTexture);
		Assert.NotNull(World.SpriteOf(avatar));

		// A PlayerAvatar added after loading takes the texture at once, without the event, into
		// the SpriteManager on the same object; that manager is added first so it exists when
		// PlayerAvatar is added.
		GameObject player = new GameObject("PlayerAvatar");
		SpriteManager manager = player.AddComponent<SpriteManager>();
		manager.material = new Material();
		player.AddComponent<PlayerAvatar>();
		Assert.Same(GameData.avatarTexture, manager.material.mainTexture);
	}

	[Fact]
	public void FontStoreKeepsOneFontPerDefinition()
	{
		World.Reset();
		TextAsset def = new TextAsset();
		// The same TextAsset returns the cached font and a different asset gets a new one; once
		// isPlaying is false the cache is bypassed, even for a known definition.
		SpriteFont font = FontStore.GetFont(def);
		Assert.Same(font, FontStore.GetFont(def));
		Assert.NotSame(font, FontStore.GetFont(new TextAsset()));
		Application.isPlaying = false;
		Assert.NotSame(font, FontStore.GetFont(def));
	}

	[Fact]
	public void SavedValuesStartFromDefaultsThenReadBack()
	{
		World.Reset();
		SavePerformer performer = new SavePerformer();
		int[] values = { 3, 4 };
		// With nothing stored, Load returns false and values[0] is still 3, so Save writes 3 and 9
		// and both read back.
		Assert.False(performer.Load("stage", values, 2));
		values[1] = 9;
		performer.Save("stage", values, 2);
		int[] read = new int[2];
		Assert.True(performer.Load("stage", read, 2));
		Assert.Equal(new[] { 3, 9 }, read);
	}
}
