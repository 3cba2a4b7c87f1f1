using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Board queries over the scene's tiles and penguins. Columns step by 2 within a row and by 1
/// across rows.
/// </summary>
public static class HelperMethods
{
	/// <summary>
	/// The six directions as (row, col) steps.
	/// </summary>
	private static readonly int[,] kDirections = new int[,] { { 0, -2 }, { 1, -1 }, { 1, 1 }, { 0, 2 }, { -1, 1 }, { -1, -1 } };
	
	/// <summary>
	/// The tile's object at (row, col), or null.
	/// </summary>
	public static GameObject GetTileForPos(int row, int col)
	{
		tileMethods tile = GetTile(row, col);
		if (tile == null)
		{
			return null;
		}
		return tile.gameObject;
	}
	
	/// <summary>
	/// Every free tile reachable in a straight line from (row, col), as {row, col, distance}.
	/// </summary>
	public static List<int[]> GetLegalMovesWithDistance(int row, int col)
	{
		List<int[]> moves = new List<int[]>();
		for (int d = 0; d < 6; d++)
		{
			int distance = 1;
			tileMethods tile = GetTile(row + kDirections[d, 0], col + kDirections[d, 1]);
			while (tile != null && !tile.isToBeDestroyed && !tile.hasPenguin)
			{
				moves.Add(new int[] { tile.row, tile.col, distance });
				distance++;
				tile = GetTile(row + kDirections[d, 0] * distance, col + kDirections[d, 1] * distance);
			}
		}
		return moves;
	}
	
	/// <summary>
	/// The penguins' objects that have (row, col) among their legal moves.
	/// </summary>
	public static List<GameObject> PenguinsThatCanReachPos(int row, int col)
	{
		List<GameObject> penguins = new List<GameObject>();
		foreach (penguinMethods penguin in Object.FindObjectsOfType<penguinMethods>())
		{
			foreach (int[] move in GetLegalMovesWithDistance(penguin.onRow, penguin.onCol))
			{
				if (move[0] == row && move[1] == col)
				{
					penguins.Add(penguin.gameObject);
					break;
				}
			}
		}
		return penguins;
	}
	
	/// <summary>
	/// The tiles at the six places around the tile.
	/// </summary>
	public static List<tileMethods> TileNeighbors(tileMethods tile)
	{
		List<tileMethods> neighbors = new List<tileMethods>();
		for (int d = 0; d < 6; d++)
		{
			tileMethods neighbor = GetTile(tile.row + kDirections[d, 0], tile.col + kDirections[d, 1]);
			if (neighbor != null)
			{
				neighbors.Add(neighbor);
			}
		}
		return neighbors;
	}
	
	/// <summary>
	/// The penguin standing on the tile, or null.
	/// </summary>
	public static penguinMethods getPenguinForTile(tileMethods tile)
	{
		foreach (penguinMethods penguin in Object.FindObjectsOfType<penguinMethods>())
		{
			if (penguin.onRow == tile.row && penguin.onCol == tile.col)
			{
				return penguin;
			}
		}
		return null;
	}
	
	private static tileMethods GetTile(int row, int col)
	{
		foreach (tileMethods tile in Object.FindObjectsOfType<tileMethods>())
		{
			if (tile.row == row && tile.col == col)
			{
				return tile;
			}
		}
		return null;
	}
}
