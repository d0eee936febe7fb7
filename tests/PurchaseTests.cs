using System.IO;
using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest {
	const string ID = PuzzlePurchaseManager.UNLOCK_ALL_PUZZLES_PRODUCT_ID;

	[Fact]
	public void PurchaseDialogShowsItsTextsAndCancels() {
		Start(0);
		Run("click PurchaseDialog SetIsDisplayed true");
		Assert.Contains("text: Unlock all puzzles and\nremove advertisements?", Log);
		Assert.Contains("text: Already purchased?\nRestore your access!", Log);
		Assert.True(Object("DescriptionText").active && Object("RestoreText").active);
		Assert.Equal(-20f, Object("PurchaseDialog").transform.position.y);
		Assert.False(Object("PuzzleList").active || Object("InfoButton").active);
		Run("click PurchaseDialog CancelButtonClicked");
		Assert.False(Object("PurchaseDialog").active || Object("DescriptionText").active);
		Assert.True(Object("PuzzleList").active && Object("InfoButton").active);
	}

	[Fact]
	public void PurchaseUnlocksAndRemovesTheBannerOnlyWhenPaid() {
		Start(0);
		Run("click PurchaseDialog SetIsDisplayed true", "click PurchaseDialog PurchaseButtonClicked");
		// Unpaid: the store answers not paid, the dialog still closes, and nothing unlocks.
		Assert.Contains("store (GooglePlay): " + ID + " not paid", Log);
		Assert.False(Object("PurchaseDialog").active);
		Assert.False(DataStorage.AreAllPuzzlesUnlocked());
		Assert.Equal(0, Count("ad banner removed"));
		StoreBilling.MakeProductPaid(ID);
		Run("click PurchaseDialog PurchaseButtonClicked", "level 1", "level 0");
		Assert.True(DataStorage.AreAllPuzzlesUnlocked());
		Assert.Equal(1, Count("ad banner removed"));
		// The only banner logged is the one from this test's start; returning to the menu after
		// buying shows none, and neither does the next start.
		Assert.Equal(1, Count("ad banner: "));
		Start(0);
		Assert.Equal(0, Count("ad banner"));
	}

	[Fact]
	public void RestoreUnlocksOnlyWhatWasPaid() {
		Start(0);
		Run("click PurchaseDialog RestoreButtonClicked");
		Assert.Contains("store (GooglePlay): nothing to restore", Log);
		Assert.False(DataStorage.AreAllPuzzlesUnlocked());
		StoreBilling.MakeProductPaid(ID);
		Run("click PurchaseDialog RestoreButtonClicked");
		Assert.Contains("store (GooglePlay): " + ID + " restored", Log);
		Assert.True(DataStorage.AreAllPuzzlesUnlocked());
		Assert.Equal(1, Count("ad banner removed"));
	}

	[Fact]
	public void UnwritableDataRefusesPurchasing() {
		// A file where the data folder should be makes writing fail, and even with the product
		// paid the store is never asked. It is deleted right after the click, before the asserts,
		// since Dispose only removes a directory.
		File.WriteAllText(m_dataFolder, "");
		StoreBilling.MakeProductPaid(ID);
		Start(0);
		Run("click PurchaseDialog PurchaseButtonClicked");
		File.Delete(m_dataFolder);
		Assert.Contains("Unable to write files", Log);
		Assert.Contains("purchases can't be saved, so purchasing is refused", Log);
		Assert.DoesNotContain("store (", Log);
	}

	[Fact]
	public void DataStorageKeepsValuesAcrossStarts() {
		Start(0);
		// Start reuses the test's data folder, so these writes must read back after a new start.
		DataStorage.WriteIntFile("i", 7);
		DataStorage.WriteIntArrayFile("ia", new[] { 1, 2 });
		DataStorage.WriteFloatArrayFile("fa", new[] { 0.5f });
		DataStorage.WriteBooleanArrayFile("ba", new[] { true, false });
		DataStorage.WriteStringArrayFile("sa", new[] { "a", "b" });
		Start(0);
		Assert.Equal(7, DataStorage.ReadIntFile("i"));
		Assert.Equal(new[] { 1, 2 }, DataStorage.ReadIntArrayFile("ia"));
		Assert.Equal(new[] { 0.5f }, DataStorage.ReadFloatArrayFile("fa"));
		Assert.Equal(new[] { true, false }, DataStorage.ReadBooleanArrayFile("ba"));
		Assert.Equal(new[] { "a", "b" }, DataStorage.ReadStringArrayFile("sa"));
		// A file never written reads as null for every array type.
		Assert.Null(DataStorage.ReadIntArrayFile("none"));
		Assert.Null(DataStorage.ReadFloatArrayFile("none"));
		Assert.Null(DataStorage.ReadBooleanArrayFile("none"));
		Assert.Null(DataStorage.ReadStringArrayFile("none"));
		DataStorage.SetAllPuzzlesUnlocked(false);
		Assert.False(DataStorage.AreAllPuzzlesUnlocked());
		// Writing that file empty does not count as unlocking.
		DataStorage.WriteStringArrayFile("animatedToddlerPuzzlesPeople.fcx", new string[0]);
		Assert.False(DataStorage.AreAllPuzzlesUnlocked());
	}

	[Fact]
	public void PurchaseWaitsForTheStoresAnswerAndNeedsSupport() {
		Start(0);
		// The menu loads again, and its purchase manager's Start, which asks the store, is held back a second.
		Application.LoadLevel(0);
		Host.Step();
		PuzzlePurchaseManager manager = Find<PuzzlePurchaseManager>("PuzzlePurchaseManager");
		manager.enabled = false;
		// Clicked while the manager is disabled: for a second neither the store nor the manager
		// logs anything, and shortly after re-enabling the held request reaches the store.
		Find<PurchaseDialog>("PurchaseDialog").PurchaseButtonClicked();
		Run("wait 1");
		Assert.DoesNotContain("store (", Log);
		Assert.DoesNotContain("PuzzlePurchaseManager:", Log);
		manager.enabled = true;
		Run("wait 0.02");
		Assert.Contains("store (GooglePlay): " + ID + " not paid", Log);
		Start(0);
		// With billing reported unsupported, purchasing is refused with a message and the store is
		// never asked.
		Find<PuzzlePurchaseManager>("PuzzlePurchaseManager").OnBillingSupported(false);
		Run("click PurchaseDialog PurchaseButtonClicked");
		Assert.Contains("PuzzlePurchaseManager: purchasing is not supported.", Log);
		Assert.DoesNotContain("store (", Log);
	}

	[Fact]
	public void LeftoverProbeFileDoesNotBlockPurchasing() {
		// An existing probe file in the data folder neither blocks purchasing nor stays behind.
		string probe = Path.Combine(m_dataFolder, "writeCheck.txt");
		Directory.CreateDirectory(m_dataFolder);
		File.WriteAllText(probe, "old");
		Start(0);
		Run("click PurchaseDialog PurchaseButtonClicked");
		Assert.Contains("store (GooglePlay): " + ID + " not paid", Log);
		Assert.False(File.Exists(probe));
	}
}
