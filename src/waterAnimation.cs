using UnityEngine;

public class waterAnimation : MonoBehaviour 
{

	public	GameObject	waterSurface;
	public	Renderer	waterRenderer;

	float timer = 0.0f;
	public float offset = 1.0f;
	// Use this for initialization
	void Start () 
	{
		waterRenderer = waterSurface.GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;
		// Scrolls the texture diagonally at 0.01 UV per second.
		float xVal = timer* 0.01f;
		waterRenderer.material.mainTextureOffset = new Vector2(xVal, xVal);
		// The reset keeps the float timer from losing precision; at 10000 s the offset jumps from
		// 100 back to 0, and a whole-number shift like this is seamless on a repeating texture.
		if (timer > 10000)
			timer = 0.0f;
	}
}
