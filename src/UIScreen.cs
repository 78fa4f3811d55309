/*
 * Base for menu screens. On enable it adds OnButtonClick as a listener to each object in btnList
 * and registers with InputManager. On disable it resets the highlighted button, unregisters and
 * removes those listeners, so each enable and disable pair leaves one listener per button.
 * Subclasses call the base OnButtonClick first, which plays the click sound and sets SelectedBtn.
 * Assigning HightlightBtn swaps sprites between a base name and its "_hvr" variant and moves a
 * ping-pong scale tween to the new button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

//A base class for the screens. Added instead of having duplicate code on each screen.

public abstract class UIScreen : MonoBehaviour, IInputObserver 
{
	public List<GameObject> btnList = new List<GameObject>();
	public List<Sprite> spriteList = new List<Sprite>();
	/// <summary>
	/// The default curve runs from value 0 at time 0 to value 1 at time 1, leaving and entering
	/// with slope 1. It shapes the highlight tween in AnimateBtn.
	/// </summary>
	public AnimationCurve animCurve = new AnimationCurve(
		new  Keyframe(0, 0, 0, 1),
		new  Keyframe(1, 1, 1, 0)
		);
	
	GameObject _cachedGameObject;
	Transform _cachedTransform;


	
	/// <summary>
	/// The lookup of gameObject happens on first access and is stored after that.
	/// </summary>
	public GameObject cachedGameObject
	{
		get
		{
			if (_cachedGameObject == null)
				_cachedGameObject = gameObject;
				
				return _cachedGameObject;
		}
	}
	
	public Transform cachedTransform 
	{
		get 
		{
			if (_cachedTransform == null)
				_cachedTransform = transform;
				
				return _cachedTransform;
		}
	}

	private GameObject selected;
	public GameObject SelectedBtn
	{
		get
		{
			return selected;
		}
		set
		{
			if(selected!=value)
				selected = value;
		}
	}

	private GameObject highlight;
	/// <summary>
	/// AnimateBtn runs before the field is overwritten, so it still receives the old highlight as
	/// previous.
	/// </summary>
	public GameObject HightlightBtn
	{
		get
		{
			return highlight;
		}
		set
		{
			if(highlight!=value)
			{
				AnimateBtn(highlight, value);
				highlight = value;
			}
		}
	}
	
	void OnEnable()
	{
		OnShow();
		InputManager.inst.Register (this);
	}
	
	
	
	public virtual void Notify (InputState inputState)
	{
		// SelectedBtn is set only in OnButtonClick, so Menu input does nothing before the first
		// click on this screen.
		if (btnList.Count > 0 && SelectedBtn != null)
		{
            if(inputState==InputState.Menu)
            {
                OnBackBtn();
            }
                

		}
		
	}
	
	
	/// <summary>
	/// Can be run from the component's inspector context menu. It logs each button's name and world
	/// position.
	/// </summary>
	[ContextMenu("Run")]
	//Debug stuff..
	void Run ()
	{
		foreach (GameObject obj in btnList)
		{
			Debug.Log (obj.name + " , " + obj.transform.position);
		}
		
		
	}
	void OnDisable()
	{
		// The reset runs only when the highlight has a TweenScale. Setting HightlightBtn to null
		// then calls AnimateBtn, which restores the base sprite.
		if(HightlightBtn!=null)
		{
			TweenScale tween = HightlightBtn.GetComponent<TweenScale>();
			if(tween!=null)
			{
				tween.enabled = false;
				HightlightBtn.transform.localScale = Vector3.one;
				HightlightBtn = null;
			}
		}

		InputManager.inst.UnRegister (this);	
		OnHide();
	}


	public virtual void OnBackBtn()
	{
	}


	
	
	public virtual void OnShow ()
	{
	
		for(int i =0;i<btnList.Count;i++)
		{
		
			GameObject go = btnList[i];
			var button= go.GetComponent<Button>();
         	// Objects without a Button get one, so every listed object can receive clicks.
         	if(button == null)
         	{
         		button = go.AddComponent<Button>();
         	}
      
         	if(button!=null)
            	button.onClick.AddListener(OnButtonClick);
            else
         		Debug.LogWarning("Cant add button to " + go + " although its in the button list.");
		}
	}
	
	public virtual void OnHide()
	{
		removeAllButtonListener();
	}


	/// <summary>
	/// Only the OnButtonClick listener is removed, and objects without a Button are skipped.
	/// </summary>
	public void removeAllButtonListener()
	{
		for(int i =0;i<btnList.Count;i++)
		{
			
			GameObject go = btnList[i];
			var button= go.GetComponent<Button>();
	         if(button != null)
				button.onClick.RemoveListener(OnButtonClick);
		}

	}




	public virtual void OnButtonClick()
	{	

		if (AudioManager.inst != null)
			AudioManager.inst.Play(AudioType.Click);


        if (EventSystem.current != null)
            SelectedBtn = EventSystem.current.currentSelectedGameObject;
        else
            Debug.LogError("EventSystem.current is null. Ignoring");


    }
	
	/// <summary>
	/// A "_hvr" suffix is four characters long. For the previous button, "Play_hvr" is trimmed back
	/// to "Play" if that sprite exists, then its tween stops and its scale returns to 1. Either
	/// step runs only when the button's current sprite is in spriteList.
	/// </summary>
	private void AnimateBtn (GameObject previous, GameObject current)
	{
		
		TweenScale tweening = null;
		
		
		Image bg = null;
		
		if(previous!=null)
		{
			bg = previous.GetComponent<Image>();
			
			if(bg!=null && spriteList.Exists (t => t.name == bg.sprite.name ))
			{

				if(spriteList.Exists (t => t.name == bg.sprite.name.Substring (0, bg.sprite.name.Length - 4)) )
					bg.sprite = spriteList.First (t => t.name == bg.sprite.name.Substring (0, bg.sprite.name.Length - 4)  );
				
				tweening = previous.GetComponent<TweenScale>();
				tweening.enabled = false;
				previous.transform.localScale = Vector3.one;
				
			}
		}
		
		if (current != null)
		{
			
			bg = current.GetComponent<Image>();
			
			if(bg!=null && spriteList.Exists (t => t.name == bg.sprite.name ))
			{
				if(spriteList.Exists (t => t.name == bg.sprite.name + "_hvr" ))
					bg.sprite = spriteList.First (t => t.name == bg.sprite.name + "_hvr");
				
				// The tween pulses the scale between 1 and 1.1 every 0.3 seconds. ResetToBeginning
				// starts it from scale 1.
				tweening = TweenScale.Begin(current, 0.3f, Vector3.one*1.1f);
				tweening.from = Vector3.one;
				tweening.animationCurve = animCurve;
				tweening.style  = UITweener.Style.PingPong;
				tweening.ResetToBeginning();
				
			}
		}
		
		
		
	}

}
