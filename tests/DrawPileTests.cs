/*
 * Each test clicks the draw pile on a small table and checks the turn, bag, racks, pile and winner
 * through Table.Status. Without "--bag", the bag is the rest of the double-six set: 23 tiles when
 * five are used.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The scene is one, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DrawPileTests {

	static void Click() {
		Table.pile.SendMessage("OnMouseDown", null);
	}

	/// <summary>
	/// Seat 0 holds no 6 for the 6-6 chain, so it draws one tile, taking the bag from 23 to 22.
	/// Without keepStealing the turn passes to seat 1 and the file is saved. With it, seat 0 keeps
	/// the turn and nothing is saved.
	/// </summary>
	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 0)]
	public void ClickWithNoFittingTileDrawsPassesTheTurnUnlessKeepStealingAndSaves(bool keepStealing, int turn) {
		Table.Build("6-6", "0-0 1-2", "3-3 4-5");
		Camera.main.GetComponent<PlayerContoller>().keepStealing = keepStealing;
		File.Delete("ChainAndRacks.txt");
		Click();
		Assert.StartsWith("turn " + turn + ", bag 22, racks 0-0 1-2 ", Table.Status());
		string saved = File.Exists("ChainAndRacks.txt") ? File.ReadAllText("ChainAndRacks.txt") : "not saved";
		// The drawn tile is appended to the end of seat 0's line.
		Assert.Matches(keepStealing ? "not saved" : "^6-6\n0-0 1-2 \\d-\\d\n3-3 4-5\n$", saved);
	}

	[Fact]
	public void ClickWithFittingTileDrawsNothingAndPlaysTheSound() {
		// 0-6 fits the 6 end, so the click changes nothing but the sound.
		Table.Build("6-6", "0-6 1-2", "3-3");
		GUISettingss.volumeFX = 0.5f;
		string before = Table.Status();
		Click();
		Assert.Equal(before, Table.Status());
		AudioSource audio = Camera.main.GetComponent<AudioSource>();
		Assert.Same(Camera.main.GetComponent<PlayerContoller>().tileToPlace, audio.clip);
		Assert.Equal(0.5f, audio.volume);
	}

	[Fact]
	public void PileHidesOnceTheBagIsEmpty() {
		Table.Build("--bag", "2-3", "6-6", "0-0", "1-6");
		Click();
		// The flag flips only on the next frame after the draw.
		Assert.False(AddTile.isBagEmpty);
		Host.RunFrame(0.1f);
		Assert.Equal("turn 1, bag 0, racks 0-0 2-3 | 1-6, pile hidden", Table.Status());
		Assert.False(Table.pile.GetComponent<Collider>().enabled);
		Assert.True(AddTile.isBagEmpty);
	}

	[Fact]
	public void BlockedGameEndsWithTheLowestRackAsWinner() {
		Table.Build("--bag", "2-3 0-1", "6-6", "4-5 5-5", "0-0 1-2");
		Click();
		Assert.EndsWith(", winner 1", Table.Status());
	}

	[Fact]
	public void LastDrawHandsTheTurnToTheHolderOfAMatchOrEndsTheGame() {
		// 3-4 fits nothing, so after the last draw the turn skips seat 1 and goes to seat 2, whose
		// 2-6 fits. In the second table no one fits, and seat 1's single pip is the fewest.
		Table.Build("--bag", "3-4", "6-6", "0-1", "1-2", "2-6");
		Click();
		Assert.Equal("turn 2, bag 0, racks 3-4 0-1 | 1-2 | 2-6, pile shown", Table.Status());
		Assert.True(GUINavegation.showNavigation);

		Table.Build("--bag", "", "6-6", "1-2", "0-1", "2-3");
		Click();
		Assert.Equal("turn 1, bag 0, racks 1-2 | 0-1 | 2-3, pile hidden, winner 1", Table.Status());
	}
}
