using UnityEngine;

/// <summary>
/// The animations of a tile's mesh: the highlight pulse, sinking and the whale, after which the
/// tile leaves the board.
/// </summary>
public class TileSprite : MonoBehaviour
{
	private const string kAnimationNameSink = "Tile_Sink";
	private const string kAnimationNameWhale = "Tile_Whale";
	
	private bool isHighlighting = false;
	private Color highlightColor = Color.white;
	
	private void Update()
	{
		if (isHighlighting)
		{
			// same pulse as the active player's image in game
			GetComponent<Renderer>().material.color = Color.Lerp(Color.white, highlightColor, Mathf.Abs(Mathf.Sin(Time.realtimeSinceStartup)));
		}
	}
	
	/// <summary>
	/// Starts pulsing the tile towards the colour.
	/// </summary>
	public void StartHighlightAnimation(Color color)
	{
		highlightColor = color;
		isHighlighting = true;
	}
	
	/// <summary>
	/// Ends the pulse; the tile puts its normal material back.
	/// </summary>
	public void StopHighlightAnimation()
	{
		isHighlighting = false;
	}
	
	/// <summary>
	/// Plays the sinking animation.
	/// </summary>
	public void StartSinkAnimation()
	{
		GetComponent<Animation>().Play(kAnimationNameSink);
	}
	
	/// <summary>
	/// Plays the whale animation.
	/// </summary>
	public void StartAnimationWhale()
	{
		GetComponent<Animation>().Play(kAnimationNameWhale);
	}
	
	/// <summary>
	/// The sinking or whale animation ended (its clip's event): the tile is gone from the board.
	/// </summary>
	private void AnimationDone()
	{
		Destroy(transform.parent.gameObject);
	}
}
