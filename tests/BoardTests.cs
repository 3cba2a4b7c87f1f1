/*
 * Drives a board scene through Play commands (wait, tile, penguin, call, set) and checks tile
 * values, the highlight pulse, sinking and the angry penguins by reading back members and printed
 * lines. Each test builds its own Play.Board, reads play.Turn rather than assuming who moves
 * first, and branches its expectations on that value.
 */
using UnityEngine;
using Xunit;

public class BoardTests
{
	/// <summary>
	/// GameObject.Find matches only objects active in the hierarchy, so an inactive tile gives a
	/// NullReferenceException here.
	/// </summary>
	private static tileMethods Tile(string name)
	{
		return GameObject.Find(name).GetComponent<tileMethods>();
	}

	[Fact]
	public void TileValuesComeFromTheBoard()
	{
		Play play = Play.Board();
		play.Run("wait 0.1");
		int turn = play.Turn;
		// 0 6 sinks; the other player's penguin on 2 4 reaches 0 2 over 1 3, and Penguin1 (player 0) over 0 0's row
		play.Run("tile 2 4 1", "penguin 2 4 " + (1 - turn), "call Tile_0_6 HideTile", "call Tile_0_2 CalculateTileValues");
		Assert.Equal("3", play.Value("Tile_0_2", "numberOfPathsOut"));
		Assert.Equal("6", play.Value("Tile_0_2", "schoolValue"));
		Assert.Equal(turn == 0 ? "1" : "2", play.Value("Tile_0_2", "threatValue"));

		// 0 4: 3 fish, 3 paths out, 5 fish in reach; 1 3: 2 fish, 4 paths out, 7 fish in reach, one threat
		play.Run("call Tile_0_4 CalculateTileValues", "call Tile_1_3 CalculateTileValues");
		Assert.Equal("3", play.Value("Tile_0_4", "numberOfPathsOut"));
		Assert.Equal("7", play.Value("Tile_1_3", "schoolValue"));
		Assert.Equal("1", play.Run("call Tile_0_4 CompareTo Tile_1_3")[0]);
		Assert.True(tileMethods.AISetupComparison(Tile("Tile_0_4"), Tile("Tile_1_3")) < 0);
		Assert.True(tileMethods.AIMoveToComparison(Tile("Tile_0_4"), Tile("Tile_1_3")) > 0);
	}

	[Fact]
	public void AHighlightedTilePulsesInTheColourOfThePlayerWhoseTurnItIs()
	{
		Play play = Play.Board();
		play.Run("wait 0.1");
		// blue or green, whose turn it is, stays full while the other channels pulse below white
		string pulse = play.Turn == 0 ? "color=\\(([.0-9]+), \\1, 1, 1\\)" : "color=\\(([.0-9]+), 1, \\1, 1\\)";
		play.Run("call Tile_0_2 set_CurrentState Highlighted", "wait 1.5");
		// The (Instance) suffix comes from reading the renderer's material, which makes its own
		// copy; back at Normal, the expected line shows the plain name again.
		Assert.Contains("material=tileNormalMat (Instance)", play.Line("Tile_0_2/tileMesh"));
		Assert.Matches(pulse, play.Line("Tile_0_2/tileMesh"));
		Assert.DoesNotContain("color=(1, 1, 1, 1)", play.Line("Tile_0_2/tileMesh"));
		play.Run("set Tile_0_2 CurrentState Normal");
		Assert.Contains("material=tileNormalMat color=(1, 1, 1, 1)", play.Line("Tile_0_2/tileMesh"));
	}

	[Fact]
	public void ATileSinksOnceAtOnceAfterItsDelayOrWithTheWhale()
	{
		Play play = Play.Board();
		play.Run("wait 0.1", "call Tile_0_2 HideTile");
		Assert.Equal("true", play.Value("Tile_0_2", "isToBeDestroyed"));
		Assert.Contains("Tile_Sink", play.Value("Tile_0_2/tileMesh", "playing"));
		// Assert.Single counts the sink sound, so the repeated HideTile and the
		// HideTileWithPenguin below must not play it a second time.
		Assert.Single(play.Lines, "audio: AudioSink");
		play.Run("call Tile_0_2 HideTile", "call Tile_0_2 HideTileWithPenguin");
		Assert.Single(play.Lines, "audio: AudioSink");

		// The argument 1 delays the sink: nothing plays at 0.5 s, and by 1.1 s the sink animation
		// has started.
		play.Run("call Tile_0_4 HideTile 1", "wait 0.5");
		Assert.Equal("", play.Value("Tile_0_4/tileMesh", "playing"));
		play.Run("wait 0.6");
		Assert.Contains("Tile_Sink", play.Value("Tile_0_4/tileMesh", "playing"));
		Assert.StartsWith("error: KeyNotFoundException", play.Line("Tile_0_2"));

		play.Run("call Tile_0_0 HideTileWithPenguin");
		Assert.Contains("Tile_Whale", play.Value("Tile_0_0/tileMesh", "playing"));
		Assert.Equal("true", play.Value("Tile_0_0", "hasPenguin"));

		// once the whale and its penguin are gone, a penguin stopping beside that place passes the turn
		play.Run("penguin 1 3 1", "call Penguin1 RemovePenguin", "wait 2.3");
		int turn = play.Turn;
		// The move is staged by hand: clear the origin tile's hasPenguin, set the target's, set
		// onCol, then call MoveToTile.
		play.Run("set Tile_1_3 hasPenguin false", "set Tile_1_1 hasPenguin true", "set Penguin2 onCol 1", "call Penguin2 MoveToTile Tile_1_1", "wait 2");
		Assert.Equal("Idle", play.Value("Penguin2", "CurrentState"));
		Assert.Equal(1 - turn, play.Turn);
	}

	[Fact]
	public void APenguinStoppingBesideAnotherPlayersIdlePenguinTurnsAngryAndSoDoesThatOne()
	{
		Play play = Play.Board();
		// Penguin2 is player 1's penguin on 1 3 and Penguin3 is player 0's on 1 5, so only the
		// other player's penguin turns angry with Penguin1.
		play.Run("penguin 1 3 1", "penguin 1 5 0", "wait 3");
		play.Run("set Tile_0_0 hasPenguin false", "set Tile_0_2 hasPenguin true", "set Penguin1 onCol 2", "call Penguin1 MoveToTile Tile_0_2", "wait 1.1");
		Assert.Contains("idleAngry", play.Value("Penguin1/PenguinMeshForward", "playing"));
		Assert.Contains("idleAngry", play.Value("Penguin2/PenguinMeshForward", "playing"));
		Assert.DoesNotContain("idleAngry", play.Value("Penguin3/PenguinMeshForward", "playing"));
	}
}
