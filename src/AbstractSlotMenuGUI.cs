/*
 * Builds tappable menu slots with tk2d. SetupEvent attaches an item, sound, collider and tween to
 * slotParent, so slotParent must be assigned before it runs. The press and release handlers scale
 * this component's transform down and back through a coroutine that blends between two stored
 * scales. Helper methods create named child objects that carry a sprite or text mesh, parent them
 * under a given transform and give them a sorting layer and order. AddClickSlotAction sends a
 * slot's clicks to a named method on a target.
 */
using UnityEngine;
using System.Collections;

public class AbstractSlotMenuGUI : MonoBehaviour
{
		//Local variables class
		protected GameObject slotParent;
		
		//UI Item Panel
		protected GameObject icon;
		protected tk2dUIItem slotUIItem;
		
		//UI Tween
		protected Vector3 tweenTargetScale = Vector3.one;
		protected Vector3 tweenStartingScale = Vector3.one;
		/// <summary>
		/// Guards against a second ScaleTween. A handler that fires mid-tween only replaces the
		/// start and target scales, and the running loop reads them each frame without resetting
		/// tweenTimeElapsed.
		/// </summary>
		protected bool internalTweenInProgress = false;
		protected float tweenTimeElapsed = 0.0f;
		/// <summary>
		/// Read only in SetupUITween, so it changes which event ends the press only if it is set
		/// before SetupEvent runs.
		/// </summary>
		protected bool useOnReleaseInsteadOfOnUp = false;
		protected tk2dUITweenItem tweenUIItem;
		
		//UI Box Collider
		protected Collider boxCollider;
		protected Collider2D boxCollider2D;
		
		//Interface
		public tk2dSpriteCollectionData spriteData = null;
		public tk2dFontData fontData = null;
		public AudioClip soundClick = null;
    public bool useCollider2D = false;


	  //Sound Events
    protected tk2dUISoundItem soundItem;
		
		//Codes
		public GameObject SlotPanel { get { return slotParent;} }
    public GameObject SlotAvatar { get { return icon;} }
		 
    /// <summary>
    /// SetupUIItem must come first, because the sound and tween steps subscribe to events on
    /// slotUIItem.
    /// </summary>
    protected void SetupEvent()
    {
			SetupUIItem();
			SetupUISound();
			SetupUIBoxCollider();
			SetupUITween();
    }
	
		void SetupUIItem()
		{
			slotUIItem = slotParent.AddComponent<tk2dUIItem>();
		}
		
		void SetupUISound()
		{
			soundItem = slotParent.AddComponent<tk2dUISoundItem>();
			soundItem.clickButtonSound = soundClick;
			
			// soundClick is copied at setup time, so the click handler is only hooked when a clip
			// was assigned before SetupEvent.
			if (soundItem.clickButtonSound != null)
			{
				slotUIItem.OnClick += PlayClickSound; // subscribe 
			}
		}
		
		void SetupUIBoxCollider()
		{
      if (useCollider2D)
      {
        boxCollider2D = slotParent.AddComponent<BoxCollider2D>();
        Vector2 size2D = ((BoxCollider2D) boxCollider2D).size;
        ((BoxCollider2D) boxCollider2D).size = new Vector3(size2D.x, size2D.y, 0.1f);
      }
      else 
      {
        // Keeps the x and y of the collider's initial size and sets its depth to 0.1.
        boxCollider = slotParent.AddComponent<BoxCollider>();
        Vector3 size3d = ((BoxCollider)boxCollider).size;
        ((BoxCollider) boxCollider).size = new Vector3( size3d.x, size3d.y, 0.1f);
      }

		}
		
		void SetupUITween()
		{
			tweenUIItem = slotParent.AddComponent<tk2dUITweenItem>();
			// Without an item the tween settings and subscriptions are skipped, but InitSize is
			// still applied below.
			if (slotUIItem)
			{
				tweenUIItem.onDownScale = new Vector3(0.9f, 0.9f, 0.9f);
				tweenUIItem.tweenDuration = 0.1f;
				// The scale at setup becomes the rest scale that every release tween returns to.
				tweenUIItem.InitSize = transform.localScale;
				slotUIItem.OnDown += UITweenButtonDown; // subscribe 
				if (useOnReleaseInsteadOfOnUp)
					slotUIItem.OnRelease += UITweenButtonUp; // subscribe 
				else
					slotUIItem.OnUp += UITweenButtonUp; // subscribe
			}
			internalTweenInProgress = false;
			tweenTimeElapsed = 0.0f;
			transform.localScale = tweenUIItem.InitSize;
		}
		
		void UITweenButtonDown() 
	  {
			// A zero or negative duration snaps straight to the final scale, which also keeps the
			// division in ScaleTween from running.
			if (tweenUIItem.tweenDuration <= 0.0f) 
	    {
	      transform.localScale = tweenUIItem.onDownScale;
	    } 
			else 
			{
	      // A press always starts from the rest scale, so pressing during a release tween jumps
	      // back to full size before shrinking.
	      transform.localScale = tweenUIItem.InitSize;
	      tweenTargetScale = tweenUIItem.onDownScale;
	      tweenStartingScale = transform.localScale;
	      if (!internalTweenInProgress) 
	      {
	        StartCoroutine(ScaleTween());
	        internalTweenInProgress = true;
	      }
	    }
	  }
		
		void UITweenButtonUp() 
	  {
			if (tweenUIItem.tweenDuration <= 0.0f) 
	    {
	      transform.localScale = tweenUIItem.InitSize;
	    } 
	    else 
	    {
	      tweenTargetScale = tweenUIItem.InitSize;
	      tweenStartingScale = transform.localScale;
	      if (!internalTweenInProgress) 
	      {
	        StartCoroutine(ScaleTween());
	        internalTweenInProgress = true;
	      }
	    }
	  }
		
		IEnumerator ScaleTween()
		{
			tweenTimeElapsed = 0.0f;
			while (tweenTimeElapsed < tweenUIItem.tweenDuration)
	    {
	      // With duration 0.1 and 0.05 s elapsed, t is 0.5, so a 1 to 0.9 press gives a scale of
	      // 0.95.
	      transform.localScale = Vector3.Lerp(tweenStartingScale, tweenTargetScale, tweenTimeElapsed / tweenUIItem.tweenDuration);
	      yield return null; // wait for the next frame         
	      // Time is added after the yield, so the first frame shows t = 0 and the loop ends once
	      // elapsed reaches the duration.
	      tweenTimeElapsed += tk2dUITime.deltaTime;
	    }
	    transform.localScale = tweenTargetScale;
	    internalTweenInProgress = false;
			// For a button that can't be held, reaching the target starts a tween back to the rest
			// scale, so one press shrinks and then restores.
			if (!tweenUIItem.canButtonBeHeldDown)
			{
				if (tweenUIItem.tweenDuration <= 0.0f) 
				{
		      transform.localScale = tweenUIItem.InitSize;
		    } 
		    else 
		    {
		      tweenTargetScale = tweenUIItem.InitSize;
		      tweenStartingScale = transform.localScale;
		      StartCoroutine(ScaleTween());
		      internalTweenInProgress = true;
		    }
			}
		}

		
		/// <summary>
		/// Only changes the subscription if called before SetupUITween.
		/// </summary>
		private void InternalSetUseOnReleaseInsteadOfOnUp(bool state)
	  {
	    useOnReleaseInsteadOfOnUp = state;
	  }
		
		// Play the buttondown sound if specified
		void PlayClickSound() 
		{
	    // Plays through the shared tk2d audio manager instance.
	    tk2dUIAudioManager.Instance.Play(soundItem.clickButtonSound);
		}
		
		private GameObject MoveComponentToSlot(Transform pParent, GameObject pObjectChild,  Vector3 pLocalPosition, int pIndex)
		{
			//Move object to Slot Parent as children
			pObjectChild.transform.parent = pParent;
			pObjectChild.transform.localPosition = pLocalPosition;
			// The child needs a Renderer here. Every slot child goes on the "Menu" layer, and
			// pIndex orders it among the others.
			pObjectChild.transform.GetComponent<Renderer>().sortingLayerName = "Menu";
			pObjectChild.transform.GetComponent<Renderer>().sortingOrder = pIndex;
			return pObjectChild;
		}
		
		private GameObject AddSpriteToComponent<T>(string pAvatar, GameObject objectAdded, Vector3 pScale) where T : tk2dBaseSprite
		{
			//Add sprite components
			tk2dBaseSprite sprite = objectAdded.AddComponent(typeof(T)) as tk2dBaseSprite;
			
			sprite.SetSprite(spriteData, pAvatar);
			
			// A zero scale means "use the sprite's pixel-perfect size" rather than a literal zero
			// scale.
			if (pScale == Vector3.zero)
				sprite.MakePixelPerfect();
			else
				sprite.scale = pScale;
			
			sprite.Build();
			return objectAdded;
		}
		
		/// <summary>
		/// Same as the overload above, but uses the given collection instead of spriteData.
		/// </summary>
		private GameObject AddSpriteToComponent<T>(string pAvatar, tk2dSpriteCollectionData dataCollection, GameObject objectAdded, Vector3 pScale) where T : tk2dBaseSprite
		{
			//Add sprite components
			tk2dBaseSprite sprite = objectAdded.AddComponent(typeof(T)) as tk2dBaseSprite;
			
			sprite.SetSprite(dataCollection, pAvatar);
			
			if (pScale == Vector3.zero)
				sprite.MakePixelPerfect();
			else
				sprite.scale = pScale;
			
			sprite.Build();
			return objectAdded;
		}
		
		private GameObject AddTextToComponent(string pText, GameObject objectAdded, Vector3 pScale)
		{
			//Add text mesh component
			tk2dTextMesh text = objectAdded.AddComponent<tk2dTextMesh>();
			text.font = fontData;
			
			// A zero scale again means pixel-perfect, computed from fontData.
			if (pScale == Vector3.zero)
				text.MakePixelPerfect();
			else
				text.scale = pScale;
			
			text.Spacing = 0;
			// Centred text sits on the local position set later by MoveComponentToSlot.
			text.anchor = TextAnchor.MiddleCenter;
			text.text = pText;
			return objectAdded;
		}
		
		/// <summary>
		/// Unlike AddTextToSlot, this uses the caller's anchor, colour, layer and sort order, sets
		/// no local position, and force-builds the mesh at once.
		/// </summary>
		public GameObject AddTextDescription(string pName, Transform parentObject, string txtDefault, Vector3 scaleText, TextAnchor anchor, Color colorText, int sortOrder, string layer)
		{
	    GameObject txtObject = new GameObject(pName);
	    txtObject.transform.parent = parentObject.transform;
	
			// Create the text mesh
	    txtObject.AddComponent<tk2dTextMesh>();
	    tk2dTextMesh text = txtObject.GetComponent<tk2dTextMesh>();
	    text.font = fontData;
	    text.text = txtDefault;
	
			//Local Transform
	    text.scale = scaleText;
			text.anchor = anchor;
	    text.color = colorText;
	    text.SortingOrder = sortOrder;
			text.transform.GetComponent<Renderer>().sortingLayerName = layer;
				
			// Build the text mesh
			text.ForceBuild();
			return txtObject;
		}
		
		
		/// <summary>
		/// isClipSprite picks tk2dClippedSprite over tk2dSprite. The sprite comes from spriteData.
		/// </summary>
		public GameObject AddComponentToSlot(string pName, string pAvatar, Transform pParent, Vector3 pLocalPosition, Vector3 pLocalScale, int pIndex, bool isClipSprite = false)
		{
			GameObject newComponentObject = new GameObject(pName);
			//Add Sprite Object
			if (isClipSprite) {
				newComponentObject = this.AddSpriteToComponent<tk2dClippedSprite>(pAvatar, newComponentObject, pLocalScale);
			} else {
				newComponentObject = this.AddSpriteToComponent<tk2dSprite>(pAvatar, newComponentObject, pLocalScale);	
			}
			newComponentObject = MoveComponentToSlot(pParent, newComponentObject, pLocalPosition, pIndex);
			//Add sprite to Slot
			return newComponentObject;
		}
		
		/// <summary>
		/// Same as the overload above, but draws the sprite from collectionData.
		/// </summary>
		public GameObject AddComponentToSlot(string pName, tk2dSpriteCollectionData collectionData, string pAvatar, Transform pParent, Vector3 pLocalPosition, Vector3 pLocalScale, int pIndex, bool isClipSprite = false)
		{
			GameObject newComponentObject = new GameObject(pName);
			//Add Sprite Object
			if (isClipSprite) {
				newComponentObject = this.AddSpriteToComponent<tk2dClippedSprite>(pAvatar, collectionData, newComponentObject, pLocalScale);
			} else {
				newComponentObject = this.AddSpriteToComponent<tk2dSprite>(pAvatar, collectionData, newComponentObject, pLocalScale);	
			}
			newComponentObject = MoveComponentToSlot(pParent, newComponentObject, pLocalPosition, pIndex);
			//Add sprite to Slot
			return newComponentObject;
		}
		
		public GameObject AddTextToSlot(string pName, string text, Transform pParent, Vector3 pLocalPosition, Vector3 pLocalScale, int pIndex, tk2dFontData dataFont)
		{
			//Create new empty GameObject Container
			GameObject newComponentObject = new GameObject(pName);
			//Add Text Object
			newComponentObject = AddTextToComponent(text, newComponentObject, pLocalScale);
			// A given font replaces fontData. Pixel-perfect sizing is redone because the earlier
			// call measured against the previous font.
			if (dataFont != null)
			{
				tk2dTextMesh textMesh = newComponentObject.GetComponent<tk2dTextMesh>();
				textMesh.font = dataFont;
				if (pLocalScale == Vector3.zero)
					textMesh.MakePixelPerfect();
			}
      			
			newComponentObject = MoveComponentToSlot(pParent, newComponentObject, pLocalPosition, pIndex);
			
			return newComponentObject;
		}
		
		/// <summary>
		/// slotUIItem exists only after SetupEvent. Each call replaces the single target and method
		/// name, so a slot sends to one handler.
		/// </summary>
		public void AddClickSlotAction(GameObject objectTarget, string eventName)
		{
			//Add Target event on click
			slotUIItem.sendMessageTarget = objectTarget;
			slotUIItem.SendMessageOnClickMethodName = eventName;
		}
}
