/*
 * Holds one board tile's grid position, fish count and occupancy, and moves its visual state
 * between normal, highlighted and two sinking states through the TileSprite on its mesh. Sinking
 * is one-way: each Hide method acts only once per tile, and a dying tile ignores a request to
 * return to normal. CalculateTileValues reads neighbouring tiles and penguins through
 * HelperMethods and stores exit, fish-reach and threat scores, which the static comparisons then
 * use to order tiles; those stored fields must be recalculated before sorting.
 */
using UnityEngine;
using System.Collections;

public class tileMethods : MonoBehaviour,System.IComparable<tileMethods>
{
	public enum TileStates
	{
		Normal,
		Highlighted,
		Dying_Normal,
		Dying_Whale
	}
	
	// Constants
	private const string kAnimationNameFloat = "Tile_Float";
	private const string kAnimationNameSink  = "Tile_Sink";
	
	// Public fields
	public Material           tileNormalMat     = null;
	public GameObject         tileMesh          = null;
	/// <summary>
	/// Grid coordinates; neighbours sit at col ± 2 on the same row and at col ± 1 on the rows above
	/// and below, giving six directions.
	/// </summary>
	public int                row               = 0;
	public int                col               = 0;
	/// <summary>
	/// Set as soon as any Hide method is called, even before a delayed sink starts, so other tiles
	/// stop counting this one as an exit.
	/// </summary>
	public bool               isToBeDestroyed   = false;
	public bool               hasPenguin        = false;
	public int                numberOfFish      = 0;
	
	// Highlight Colors
	public Color              BlueColorHighlight;
	
	
	
	public Color              GreenColorHighlight;
	
	

	
	public Color              RedColorHighlight;
	
	

	
	public Color              YellowColorHighlight;
	
	
	
	// Audio
	public AudioClip          AudioSink = null;
	
	// Private fields
	private TileSprite        tileSpriteObject = null;

	/// <summary>
	/// Cached AI scores written by CalculateTileValues and read by the static comparisons; they
	/// keep their old values until it is called again.
	/// </summary>
	public int numberOfPathsOut = 0;
	public float schoolValue = 0;
	public int threatValue = 0;
	
	/// <summary>
	/// Seconds the coroutine waits before sinking, set by HideTile(float).
	/// </summary>
	private float tileSinkDelay;
	private TileStates currentState = TileStates.Normal;
	
	// Methods
	private void Start()
	{
		// ChangeState uses this sprite, so state changes need Start to have run first.
		tileSpriteObject = tileMesh.GetComponent<TileSprite>();
	}
	
	public void CalculateTileValues()
	{
		numberOfPathsOut = GetNumberOfPathsOut();
		schoolValue = GetSchoolValue();
		threatValue = GetThreatValue();
	}
	
	/// <summary>
	/// Setting the same state is ignored, so highlighting again does not restart the highlight
	/// animation; other changes go through ChangeState.
	/// </summary>
	public TileStates CurrentState
	{
		get
		{
			return currentState;
		}
		set
		{
			if (currentState != value)
				ChangeState(value);
		}
	}
	
	/// <summary>
	/// Sinks the tile at once and plays the sink sound; because of the early return, repeated calls
	/// do nothing.
	/// </summary>
	public void HideTile()
	{
		if (isToBeDestroyed == true)
			return;
		
		isToBeDestroyed = true;
		hasPenguin = false;
		
		tileSinkDelay = 0;
		ChangeState(TileStates.Dying_Normal);
		
		AudioManager.Instance.PlayAudioOneShot(AudioSink);
	}
	
	/// <summary>
	/// Like HideTile, but the animation and sound wait delay seconds in a coroutine while the flags
	/// change immediately.
	/// </summary>
	public void HideTile(float delay)
	{
		if (isToBeDestroyed == true)
			return;
		
		isToBeDestroyed = true;
		hasPenguin = false;
		
		tileSinkDelay = delay;
		StartCoroutine("CoroutineDelayTileSinkAnimation");
	}
	
	/// <summary>
	/// Marks the tile as sinking with its penguin still on it and plays the whale animation; no
	/// sound is played here.
	/// </summary>
	public void HideTileWithPenguin()
	{
		if (isToBeDestroyed == true)
			return;
		
		isToBeDestroyed = true;
		hasPenguin = true;
		ChangeState(TileStates.Dying_Whale);
	}
	
	/// <summary>
	/// Leaving Highlighted stops the highlight first in every branch except re-highlighting; the
	/// new state is stored last, after the checks that read the old one.
	/// </summary>
	private void ChangeState(TileStates newState)
	{
		switch (newState)
		{
		case TileStates.Dying_Normal:
			
			if (currentState == TileStates.Highlighted)
				tileSpriteObject.StopHighlightAnimation();
			
			tileSpriteObject.StartSinkAnimation();
			break;
		case TileStates.Dying_Whale:
			
			if (currentState == TileStates.Highlighted)
				tileSpriteObject.StopHighlightAnimation();
			
			tileSpriteObject.StartAnimationWhale();
			break;
		case TileStates.Normal:
			
			// Once dying, a request for Normal returns before currentState is updated, so the tile
			// stays in its dying state.
			if (currentState == TileStates.Dying_Normal || currentState == TileStates.Dying_Whale)
				return; // DONT CHANGE THE STATE
			else if (currentState == TileStates.Highlighted)
				tileSpriteObject.StopHighlightAnimation();
			
			tileMesh.GetComponent<Renderer>().material = tileNormalMat;
			break;
			
		case TileStates.Highlighted:
			
			tileSpriteObject.StartHighlightAnimation(GetFinalColor());
			break;
		}
		
		currentState = newState;
	}
	
	private IEnumerator CoroutineDelayTileSinkAnimation()
	{
		yield return new WaitForSeconds(tileSinkDelay);
		
		ChangeState(TileStates.Dying_Normal);
		
		AudioManager.Instance.PlayAudioOneShot(AudioSink);
	}
	
	private Color GetFinalColor()
	{
		// The highlight colour follows whoever's turn it is in GameManager, not the tile.
		Player.PlayerColor color = GameManager.players[GameManager.playerTurn].color;
		
		switch (color)
		{
		case Player.PlayerColor.Red:
			return RedColorHighlight;
		case Player.PlayerColor.Blue:
			return BlueColorHighlight;
		case Player.PlayerColor.Green:
			return GreenColorHighlight;
		case Player.PlayerColor.Yellow:
			return YellowColorHighlight;
		}
		
		Debug.Log("Warning - TilesManager.GetFinalColor() - Unfamiliar with player color: " + color.ToString());
		return Color.white;
	}
	
	/// <summary>
	/// Counts the six neighbours that exist, are not sinking and carry no penguin, e.g. an edge
	/// tile with four neighbours, one of them occupied, returns 3.
	/// </summary>
	private int GetNumberOfPathsOut()
	{
		int counter = 0;
		
		GameObject obj = HelperMethods.GetTileForPos(row, col - 2);
		
		if (obj != null)
		{
			tileMethods neighborTile = obj.GetComponent<tileMethods>();
			if (!neighborTile.isToBeDestroyed && !neighborTile.hasPenguin)
			{
				++counter;
			}
		}
		
		obj = HelperMethods.GetTileForPos(row+1, col-1);
		if (obj != null)
		{
			tileMethods neighborTile = obj.GetComponent<tileMethods>();
			if (!neighborTile.isToBeDestroyed && !neighborTile.hasPenguin)
			{
				++counter;
			}
		}
		
		obj = HelperMethods.GetTileForPos(row+1, col+1);
		if (obj != null)
		{
			tileMethods neighborTile = obj.GetComponent<tileMethods>();
			if (!neighborTile.isToBeDestroyed && !neighborTile.hasPenguin)
			{
				++counter;
			}
		}
		
		obj = HelperMethods.GetTileForPos(row, col+2);
		if (obj != null)
		{
			tileMethods neighborTile = obj.GetComponent<tileMethods>();
			if (!neighborTile.isToBeDestroyed && !neighborTile.hasPenguin)
			{
				++counter;
			}
		}
		
		obj = HelperMethods.GetTileForPos(row-1, col+1);
		if (obj != null)
		{
			tileMethods neighborTile = obj.GetComponent<tileMethods>();
			if (!neighborTile.isToBeDestroyed && !neighborTile.hasPenguin)
			{
				++counter;
			}
		}
		
		obj = HelperMethods.GetTileForPos(row-1, col-1);
		if (obj != null)
		{
			tileMethods neighborTile = obj.GetComponent<tileMethods>();
			if (!neighborTile.isToBeDestroyed && !neighborTile.hasPenguin)
			{
				++counter;
			}
		}
		
		return counter;
	}
	
	/// <summary>
	/// Sums the fish on every position listed by GetLegalMovesWithDistance from this tile.
	/// </summary>
	private float GetSchoolValue()
	{
		float counter = 0;
		
		System.Collections.Generic.List<int[]> legalMoves = HelperMethods.GetLegalMovesWithDistance(row, col);
		
		GameObject obj = null;
	
		foreach (int[] legalMove in legalMoves)
		{
			obj = HelperMethods.GetTileForPos(legalMove[0], legalMove[1]);
			counter += obj.GetComponent<tileMethods>().numberOfFish;
		}
		
		return counter;
	}
	
	/// <summary>
	/// Counts the penguins able to reach this tile whose owner is not the player whose turn it is.
	/// </summary>
	private int GetThreatValue()
	{
		int threat = 0;
		
		System.Collections.Generic.List<GameObject> pengThatCanReach = HelperMethods.PenguinsThatCanReachPos(row,col);
		
		foreach (GameObject peng in pengThatCanReach)
		{
			if (peng.GetComponent<penguinMethods>().ownedBy != GameManager.playerTurn)
				++threat;
		}
		
		return threat;
	}
	
	/// <summary>
	/// Orders tiles by fish count, fewest first.
	/// </summary>
	public int CompareTo(tileMethods other)
	{
	
		return numberOfFish.CompareTo(other.numberOfFish);
	}
	
	/// <summary>
	/// Ascending by school value plus exits, so a sorted list ends with the highest-scoring tile;
	/// e.g. school 6 and 3 exits scores 9.
	/// </summary>
	public static System.Comparison<tileMethods> AISetupComparison =
		new System.Comparison<tileMethods>(
	(tileMethods tile1, tileMethods tile2) => 
	{
		float val = tile1.schoolValue + tile1.numberOfPathsOut;
		float val2 = tile2.schoolValue + tile2.numberOfPathsOut;
		return val.CompareTo(val2);
	});
	
	/// <summary>
	/// Ascending by a weighted score in which each fish counts five times, threat counts once, and
	/// school value is divided by the exit count, taken as at least 1.
	/// </summary>
	public static System.Comparison<tileMethods> AIMoveToComparison =
		new System.Comparison<tileMethods>(
	(tileMethods tile1, tileMethods tile2) => 
	{
		// A tile with no free exits reaches no fish, so its school term is zero. Example: 2 fish,
		// threat 1, school 6, 3 exits gives 10 + 1 + 2 = 13.
		float val = tile1.numberOfFish * 5 + tile1.threatValue + tile1.schoolValue * (1.0f/Mathf.Max(tile1.numberOfPathsOut, 1));
		float val2 = tile2.numberOfFish * 5 + tile2.threatValue + tile2.schoolValue * (1.0f/Mathf.Max(tile2.numberOfPathsOut, 1));
		
		return val.CompareTo(val2);
	});
}
