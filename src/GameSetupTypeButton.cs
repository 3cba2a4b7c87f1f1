using UnityEngine;

/// <summary>
/// This class handles the controls for the choosing the type of character
/// on the game setup screen.  This is the 'roboto'/'penguin' button.
/// </summary>
public class GameSetupTypeButton : MonoBehaviour {

	/// <summary>
	/// This is the 'roboto'/'penguin' button itself
	/// </summary>
	public UIStateToggleBtn	button = null;
	
	/// <summary>
	/// The object which is animated
	/// </summary>
	public GameObject ObjectParent = null;
	public GameObject MeshPenguin = null;
	public GameObject ImageAI = null;
	
	public Material MaterialNormal = null;
	public Material MaterialEmpty = null;
	
	/// <summary>
	/// For keeping track of the animation.
	/// </summary>
	private bool isButtonLarge = false;
	private bool isElastic = false;
	private AnimateScale currentAnimation = null;
	
	/// <summary>
	/// The Scale that the Penguin we use here.
	/// </summary>
	public float PenguinXYScale = 13.0f;
	
	/// <summary>
	/// For initialization of the button.
	/// </summary>
	void Start () 
	{
		// look up the scroll list item, if found, capture it's input
		IUIObject base_obj = (IUIObject)button.gameObject.GetComponent( typeof(IUIObject) );
		base_obj.AddInputDelegate(InputDelegatePlayerType);
		
		// A random start point keeps several seat penguins from idling in sync.
		MeshPenguin.GetComponent<Animation>()["idle"].time = Random.Range(0.0f, MeshPenguin.GetComponent<Animation>()["idle"].length);
		
		TypeChanged();
	}
	
	/// <summary>
	/// This method is fired when the type is changed; we flip the state of the
	/// button's image and stuff.
	/// </summary>
    public void TypeChanged()
	{
		// Toggle state 0 is the computer, 1 a human player and 2 an empty seat; other values
		// change nothing.
		switch (button.StateNum)
		{
			case 0:
				StateChangeAI();
				break;
			case 1:
				StateChangePlayer();
				break;
			case 2:
				StateChangeEmpty();
				break;
		}
	}
	
	/// <summary>
	/// Fires when the Elastic animation is done
	/// </summary>
	private void ElasticAnimationDone(EZAnimation anim)
	{
		this.isButtonLarge = false;
	}
	
	/// <summary>
	/// Animates an object to grow
	/// </summary>
	private void AnimationGrow()
	{
		// if we are already animating, abort!
		if (currentAnimation != null && currentAnimation.running && currentAnimation.GetSubject() == ObjectParent)
		{
			currentAnimation.End();
		}
		
		currentAnimation = AnimateScale.Do(
			ObjectParent, 
			EZAnimation.ANIM_MODE.To, 
			new Vector3(1.1f, 1.1f, 1.0f), 
			EZAnimation.cubicOut, 0.2f, 0.0f, null, null);
	}
	
	/// <summary>
	/// Elastic Animation to Grow
	/// </summary>
	private void AnimationElasticGrow()
	{
		// if we are already animating, abort!
		if (currentAnimation != null && currentAnimation.running && currentAnimation.GetSubject() == ObjectParent)
		{
			currentAnimation.End();
		}
		
		// Starts from half size so the bounce is visible; the end callback clears isButtonLarge.
		currentAnimation = AnimateScale.Do(
			ObjectParent, 
			EZAnimation.ANIM_MODE.FromTo, 
			new Vector3(0.5f, 0.5f, 1.0f), new Vector3(1.0f, 1.0f, 1.0f), 
			EZAnimation.elasticOut, 0.8f, 0.0f, 
			null, ElasticAnimationDone);
	}
	
	/// <summary>
	/// Animates the object to go back to normal.
	/// </summary>
	private void AnimationNormal()
	{
		// if we are already animating, abort!
		if (currentAnimation != null && currentAnimation.running && currentAnimation.GetSubject() == ObjectParent)
		{
			currentAnimation.End();
		}
		
		currentAnimation = AnimateScale.Do(
			ObjectParent, 
			EZAnimation.ANIM_MODE.To, new Vector3(1.0f, 1.0f, 1.0f), 
			EZAnimation.cubicOut, 0.2f, 0.0f, 
			null, null);
	}
	
	/// <summary>
	/// Input delegate for the 'roboto'/'penguin' button
	/// </summary>
	void InputDelegatePlayerType( ref POINTER_INFO ptr )
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
		{
			// PRESS and MOVE repeat while held, so the flag starts the grow only once.
			if (!isButtonLarge)
			{
				AnimationGrow();
				isButtonLarge = true;
			}
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AnimationElasticGrow();
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
				 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
				 ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
		{
			if (isButtonLarge)
			{
				// isElastic is never set here, so this branch always runs when the button is
				// large.
				if (!isElastic)
				{
					AnimationNormal();
					isButtonLarge = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the 'empty' penguin
	/// </summary>
	private void StateChangeEmpty()
	{
		MeshPenguin.SetActive(true);
		ImageAI.SetActive(false);
		
		// The empty and player states share one mesh and differ only in material.
		SkinnedMeshRenderer smr = MeshPenguin.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		smr.material = MaterialEmpty;
	}
	
	/// <summary>
	/// Shows the 'player' penguin
	/// </summary>
	private void StateChangePlayer()
	{
		MeshPenguin.SetActive(true);
		ImageAI.SetActive(false);
		
		SkinnedMeshRenderer smr = MeshPenguin.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		smr.material = MaterialNormal;
	}
	
	/// <summary>
	/// Shows the 'robot' image
	/// </summary>
	private void StateChangeAI()
	{
		ImageAI.SetActive(true);
		MeshPenguin.SetActive(false);
	}
}
