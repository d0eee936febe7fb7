/*
 * Starts the menu, level 0, with various screens and store channels and checks the ad banner, the
 * info and purchase dialogs, channel-only objects and the screen set-up through the log and the
 * objects' states.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest {
	[Fact]
	public void BannerShowsOnlyAtTheMenu() {
		Start(0);
		Assert.Equal(1, Count("ad banner: Banner at BOTTOM"));
		Run("level 1");
		Assert.Equal(1, Count("ad banner removed"));
		// Back at the menu a new banner shows after a short wait, and the earlier removal stays
		// the only one.
		Run("level 0", "wait 0.1");
		Assert.Equal(2, Count("ad banner: "));
		Assert.Equal(1, Count("ad banner removed"));
	}

	[Fact]
	public void BannerSizeFollowsTheTabletAndWidthBounds() {
		// Widths 467 and 468, and 727 and 728, stand on either side of the size steps; the last
		// two screens differ only in the number after @, which alone turns IABLeader back to
		// Banner.
		string[] screens = { "467x1000@100", "468x1000@100", "727x1000@100", "728x1000@100", "780x1040@200", "780x1040@201" };
		string[] sizes = { "Banner", "IABBanner", "IABBanner", "IABLeader", "IABLeader", "Banner" };
		for(int i = 0; i < screens.Length; ++i) {
			Start(0, "--screen", screens[i]);
			Assert.Contains("ad banner: " + sizes[i] + " at BOTTOM", Log);
		}
	}

	[Fact]
	public void LaterAdManagerIgnoresTheLoadOfTheMenu() {
		Start(0);
		// Once the unlock is bought, a later start shows no banner at the menu, at first or after
		// a round trip through level 1.
		StoreBilling.MakeProductPaid(PuzzlePurchaseManager.UNLOCK_ALL_PUZZLES_PRODUCT_ID);
		Run("click PurchaseDialog PurchaseButtonClicked");
		Start(0);
		Run("level 1", "level 0", "wait 0.1");
		Assert.Equal(0, Count("ad banner"));
	}

	[Fact]
	public void InfoDialogShowsAtItsAnchorAndOpensTheChannelsLinks() {
		string[] links = { "market://details?id=", "amzn://apps/android?p=" };
		for(int i = 0; i < 2; ++i) {
			Start(0, "--channel", 0 == i ? "GooglePlay" : "AmazonAppStore");
			Run("click InfoDialog InfoButtonClicked");
			Assert.True(Object("InfoDialog").active);
			Assert.False(Object("PuzzleList").active || Object("InfoButton").active);
			Assert.Equal(20f, Object("InfoDialog").transform.position.y);
			foreach(string app in new[] { "Animals", "Cars", "Fish" }) {
				Run("click InfoDialog " + app + "ButtonClicked");
				// Each app button opens the channel's store link for that app, whose name ends the
				// package in lower case.
				Assert.Contains("open URL: " + links[i] + "com.dalribex.atp." + app.ToLower() + "\n", Log);
			}
			Run("click InfoDialog CloseButtonClicked");
			Assert.False(Object("InfoDialog").active);
			Assert.True(Object("PuzzleList").active && Object("InfoButton").active);
		}
	}

	[Fact]
	public void ChannelOnlyObjectsFollowTheBuild() {
		Start(0);
		Assert.True(Object("GooglePlayOnly").active);
		Assert.False(Object("AmazonOnly").active);
		Start(0, "--channel", "AmazonAppStore");
		Assert.False(Object("GooglePlayOnly").active);
		Assert.True(Object("AmazonOnly").active);
	}

	[Fact]
	public void ScreenSetUpAdaptsToTheDevice() {
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToPortrait = true;
		Start(0, "--screen", "800x480@320");
		// On this screen the drag threshold is 4, landscape turning is allowed and portrait
		// refused, and the orientation switches to AutoRotation only after a full second, not at
		// 0.9 s.
		Assert.Equal(4f, Find<UIManager>("UIManager").dragThreshold);
		Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
		Assert.False(Screen.autorotateToPortrait || Screen.autorotateToPortraitUpsideDown);
		Run("wait 0.9");
		Assert.DoesNotContain("AutoRotation", Log);
		Run("wait 0.1");
		Assert.Contains("screen orientation: AutoRotation", Log);
		// Anchors 0 to 4 put the object at the top-left, top-right, centre, bottom-left and
		// bottom-right of the 800 by 480 screen, add the offset and keep z; anchor 1 gives (410,
		// 245, 3). Compared as strings, to the precision Vector3 prints.
		float[] xs = { -400, 400, 0, -400, 400 }, ys = { 240, 240, 0, -240, -240 };
		for(int i = 0; i < 5; ++i) {
			PositionGUIByWorldPoint placed = new GameObject("Placed").AddComponent<PositionGUIByWorldPoint>();
			placed.m_camera = Find<Camera>("GUICamera");
			placed.m_offsetAnchor = (OffsetAnchor) i;
			placed.m_offset = new Vector2(10, 5);
			placed.transform.position = new Vector3(0, 0, 3);
			Run("wait 0.02");
			Assert.Equal(new Vector3(xs[i] + 10, ys[i] + 5, 3).ToString(), placed.transform.position.ToString());
		}
	}

	[Fact]
	public void DialogsSetUpOnAFirstCallBeforeTheirAwake() {
		Start(0);
		// Both dialogs are closed through their first calls; two text lines are logged, and none
		// more when they are shown later.
		Run("click InfoDialog CloseButtonClicked", "click PurchaseDialog SetIsDisplayed false");
		Assert.Equal(2, Count("text: "));
		Assert.False(Object("InfoDialog").active || Object("PurchaseDialog").active);
		Assert.True(Object("PuzzleList").active);
		// Shown as a GUI button does it: placed at once, before the placement's own Start.
		Find<InfoDialog>("InfoDialog").InfoButtonClicked();
		Assert.Equal(20f, Object("InfoDialog").transform.position.y);
		Find<PurchaseDialog>("PurchaseDialog").SetIsDisplayed(true);
		Assert.Equal(-20f, Object("PurchaseDialog").transform.position.y);
		Assert.Equal(2, Count("text: "));
	}
}
