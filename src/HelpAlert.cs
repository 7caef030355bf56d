/*
 * Drives one help popup that shows one of several content modes: a paged image tutorial, three
 * scrolling text documents, or an info card for an item or a general upgrade. Callers enter
 * through ShowHelpWindow or ShowInfoWindow. These set helpType and the labels in Refresh and then
 * call ShowMe, after which OnPostShowAlert turns on only the panel for that mode and
 * OnPreHideAlert turns all of them off. Page buttons start a LeanTween slide and set isSliding to
 * block further clicks. When the slide completes, the callback clears isSliding and calls
 * validateButton, which greys and disables the buttons at either end. helpType and currentPage are
 * state shared across the click handlers.
 */
using System;
using UnityEngine;

public class HelpAlert : AbstractAlertMessage
{
	private GameObject closeButton;
	/// <summary>
	/// Set by Refresh and read by the page handlers, validateButton and OnPostShowAlert to decide
	/// which content they act on.
	/// </summary>
	private Help_Type helpType;
	private GameObject ImagePanel;
	private GameObject TextPanel;

	private GameObject InfoPanel;
	private GameObject faqMessages;
	private GameObject tocMessages;
	private GameObject ppMessages;
	private GameObject images;
	private tk2dTextMesh titleImage;
	private tk2dSprite nextTextButton;
	private tk2dSprite prevTextButton;
	private tk2dSprite nextImageButton;
	private tk2dSprite prevImageButton;
	private tk2dSprite imageDescriptionSpecificPanel;
	private tk2dTextMesh titleDescriptionSpecificPanel;
	private tk2dTextMesh textDescSpecificPanel;

	/// <summary>
	/// Upper bounds compared against the local y of the matching text list in validateButton; once
	/// the list has slid to this value or beyond, the next button is disabled.
	/// </summary>
	public float maxFAQPage = 10;
	public float maxTOCPage = 10;
	public float maxPPPage = 10;

	/// <summary>
	/// True while a slide tween runs; each page handler checks it first, so a second click is
	/// ignored until the tween's completion callback clears it.
	/// </summary>
	private bool isSliding = false;

	/// <summary>
	/// One-based index of the tutorial image page; the next and previous handlers change it by one,
	/// and validateButton treats 1 or less as the first page and 6 or more as the last.
	/// </summary>
	public int currentPage = 1;

	/// <summary>
	/// Distance a text list moves per click on the local y axis; offsetSlideImage is the matching
	/// step on x for the image strip.
	/// </summary>
	public float offsetSlide = 5.5f;
	public float offsetSlideImage = 8f;
	/// <summary>
	/// Page indicator sprites; refreshPageImage darkens the one at index currentPage - 1.
	/// </summary>
	public tk2dSprite[] pageImages;

	/// <summary>
	/// Info key with its slot prefix stripped by ShowInfoWindow; Refresh builds sprite names and
	/// the card title from it, so it must be set before an info-type Refresh.
	/// </summary>
	private string keyInfo;

	public HelpAlert(){

	}

	public override Alert_MessageType MessageType
	{
		get { return Alert_MessageType.HOWTO; }
	}
		
	/// <summary>
	/// Resolves every panel, label and button once by child name; a renamed child in the hierarchy
	/// makes FindChild return null and the chained call throws. The close button starts with the
	/// default close behaviour, which Refresh may later replace.
	/// </summary>
	protected override void SetupAlert ()
	{
		closeButton = transform.FindChild ("CloseButton").gameObject;
		TextPanel = transform.FindChild ("TextPanel").gameObject;
		faqMessages = TextPanel.transform.FindChild ("faqMessages").gameObject;
		tocMessages = TextPanel.transform.FindChild ("tocMessages").gameObject;
		ppMessages = TextPanel.transform.FindChild ("ppMessages").gameObject;

		ImagePanel = transform.FindChild ("ImagePanel").gameObject;
		images = ImagePanel.transform.FindChild ("ListImages").gameObject;

		InfoPanel = transform.FindChild ("SpecificPanel").gameObject;
		Transform randTrans = InfoPanel.transform.FindChild ("DescriptionPanel").transform;
		imageDescriptionSpecificPanel = randTrans.FindChild ("ImageDescription").GetComponent<tk2dSprite> ();
		titleDescriptionSpecificPanel = randTrans.FindChild ("TitleDescription").GetComponent<tk2dTextMesh> ();
		textDescSpecificPanel = randTrans.FindChild ("TextDescription").GetComponent<tk2dTextMesh> ();

		titleImage = transform.FindChild ("TitleImage").GetComponent<tk2dTextMesh> ();
		nextTextButton = TextPanel.transform.FindChild ("ButtonPanel").FindChild ("BottomButton").GetComponent<tk2dSprite> ();
		prevTextButton = TextPanel.transform.FindChild ("ButtonPanel").FindChild ("TopButton").GetComponent<tk2dSprite> ();
		nextImageButton = ImagePanel.transform.FindChild ("ButtonPanel").FindChild ("RightButton").GetComponent<tk2dSprite> ();
		prevImageButton = ImagePanel.transform.FindChild ("ButtonPanel").FindChild ("LeftButton").GetComponent<tk2dSprite> ();

		AddCloseEventToObject (closeButton.GetComponent<tk2dUIItem>());
	}
		
	/// <summary>
	/// Ignored while the popup is already visible. validateButton runs before ShowMe so the arrow
	/// buttons already show the right enabled state for the current scroll position and page.
	/// </summary>
	public void ShowHelpWindow(Help_Type type, bool isClosable, GameObject target = null, string closeEvent = ""){
		if (!this.IsShow) {
			Refresh(type, isClosable, target, closeEvent);
			validateButton();
			ShowMe ();
		}
	}

	public void ShowInfoWindow(Help_Type type, string key){
		if (!this.IsShow) {
			// Strips the slot prefix before Refresh reads keyInfo: SLOT_ITEM_BATTLE_GALE becomes
			// BATTLE_GALE and SLOT_GENERAL_TILE_SCORE_SUN becomes TILE_SCORE_SUN. Replace removes
			// every occurrence of the prefix, not only a leading one.
			if(type == Help_Type.ITEM_INFO){
//				SLOT_ITEM_BATTLE_
				keyInfo = key.Replace("SLOT_ITEM_","");
			}else{
//				SLOT_GENERAL_TILE_SCORE
				keyInfo = key.Replace("SLOT_GENERAL_","");
			}
			// No target is passed, so the close button falls back to the default close event with
			// the cancel sprite.
			Refresh(type, false);

			ShowMe ();
		}
	}
		
	/// <summary>
	/// Sets helpType, the title and, for the two info modes, the card contents, then configures the
	/// close button.
	/// </summary>
	public void Refresh(Help_Type type, bool isClosable, GameObject target = null, string closeEvent = ""){
		this.helpType = type;
		//Title
		if (helpType == Help_Type.HOW_TO_PLAY) {
			titleImage.text = "HOW TO PLAY";
		} else if (helpType == Help_Type.FAQ) {
			titleImage.text = "FAQ";
		} else if (helpType == Help_Type.TERM_OF_SERVICE) {
			titleImage.text = "TERM OF SERVICE";
		} else if (helpType == Help_Type.PRIVACY_POLICY) {
			titleImage.text = "PRIVACY POLICY";
		} else if (helpType == Help_Type.ITEM_INFO) {
			titleImage.text = "ITEM INFO";
			// Sprite and title both come from the key: BATTLE_GALE yields sprite
			// INFO_ITEM_BATTLE_GALE and title BATTLE GALE.
			imageDescriptionSpecificPanel.SetSprite("INFO_ITEM_"+keyInfo);
			titleDescriptionSpecificPanel.text = keyInfo.Replace("_", " ").ToUpper ();
			textDescSpecificPanel.text = getItemDescription (keyInfo);
		} else if (helpType == Help_Type.GENERAL_INFO) {
			titleImage.text = "GENERAL INFO";
			imageDescriptionSpecificPanel.SetSprite("INFO_GENERAL_"+keyInfo);
			titleDescriptionSpecificPanel.text = keyInfo.Replace("_", " ").ToUpper ();
			textDescSpecificPanel.text = getGeneralDescription (keyInfo);
		}

		// With both a target and a method name, clicking close sends that message to the target
		// and the back sprite is shown; otherwise the default close event is attached and the
		// cancel sprite is shown.
		if (target != null && closeEvent != "") {
			closeButton.GetComponent<tk2dUIItem> ().sendMessageTarget = target;
			closeButton.GetComponent<tk2dUIItem> ().SendMessageOnClickMethodName = closeEvent;
			closeButton.GetComponent<tk2dSprite> ().SetSprite ("BTN_Back");
		} else {
			AddCloseEventToObject (closeButton.GetComponent<tk2dUIItem>());
			closeButton.GetComponent<tk2dSprite> ().SetSprite("BTN_Cancel");
		}
	}

	/// <summary>
	/// Matches the key against the names of Slot_NaitoItems values, so a key only matches while its
	/// text equals an enum member name; unknown keys return string.Empty.
	/// </summary>
	private string getItemDescription(string items){
		if (items == Slot_NaitoItems.BATTLE_ATOMIC.ToString ()) {
			return "Hit enemies(Area) with deathly nuclear bomb.";
		} else if (items == Slot_NaitoItems.BATTLE_GALE.ToString ()) {
			return "Push enemies(Area) with strong wind blow.";
		} else if (items == Slot_NaitoItems.BATTLE_ICEBLAST.ToString ()) {
			return "Stop enemies(Area) with freezing ice magic.";
		} else if (items == Slot_NaitoItems.BATTLE_LIGHTNING.ToString ()) {
			return "Hit enemies(Area) with lightning strike.";
		} else if (items == Slot_NaitoItems.BATTLE_RECHARGE.ToString ()) {
			return "Fill your summon point.";
		} else if (items == Slot_NaitoItems.BATTLE_RECHARGE_DOUBLE.ToString ()) {
			return "Fill your summon point(Double).";
		} else if (items == Slot_NaitoItems.MATCH_BOMB.ToString ()) {
			return "Convert your selected Tile into Bomb Tile.";
		} else if (items == Slot_NaitoItems.MATCH_CROSS.ToString ()) {
			return "Convert your selected Tile into Cross Tile.";
		} else if (items == Slot_NaitoItems.MATCH_FIRECRACKER.ToString ()) {
			return "Destroy 1 Selected tile without using move.";
		} else if (items == Slot_NaitoItems.MATCH_HORIZONTAL.ToString ()) {
			return "Convert your selected Tile into Horizontal Tile.";
		} else if (items == Slot_NaitoItems.MATCH_VERTICAL.ToString ()) {
			return "Convert your selected Tile into Vertical Tile.";
		} else if (items == Slot_NaitoItems.MATCH_WILDTILE.ToString ()) {
			return "Convert your selected Tile into Wildtile Tile.";
		}

		return string.Empty;
	}

	/// <summary>
	/// Same lookup for general keys, compared as literal strings; unknown keys return string.Empty.
	/// </summary>
	private string getGeneralDescription(string items){
		if(items == "TILE_SCORE_CLOUD"){
			return "Increase cloud score.";
		}else if(items == "TILE_SCORE_METEORITE"){
			return "Increase meteorite score.";
		}else if(items == "TILE_SCORE_MOON"){
			return "Increase moon score.";
		}else if(items == "TILE_SCORE_PLANET"){
			return "Increase planet score.";
		}else if(items == "TILE_SCORE_STAR"){
			return "Increase star score.";
		}else if(items == "TILE_SCORE_SUN"){
			return "Increase sun score.";
		}else if(items == "MORNING_TIME"){
			return "Expand time for morning, because In the night BubA is stronger than usual.";
		}else if(items == "MAX_SUMMON"){
			return "Increase maximum heroes.";
		}else if(items == "SLOT_ITEM"){
			return "Unlock new item slot.";
		}else if(items == "SLOT_HERO"){
			return "Unlock new hero slot.";
		}

		return string.Empty;
	}


	/// <summary>
	/// Moves only the list for the current text mode down by offsetSlide over 0.5 seconds. With
	/// offsetSlide 5.5, a list at y 8.5 goes to 3, where validateButton then disables this button.
	/// </summary>
	private void OnPreviousTextPageClick(){
		if (!this.isSliding) {
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			this.isSliding = true;
			if (helpType == Help_Type.FAQ) {
				LeanTween.moveLocalY (faqMessages, faqMessages.transform.localPosition.y - offsetSlide, 0.5f).setOnComplete (() => {
					isSliding = false;	
					this.validateButton ();
				});
			} else if (helpType == Help_Type.TERM_OF_SERVICE) {
				LeanTween.moveLocalY (tocMessages, tocMessages.transform.localPosition.y - offsetSlide, 0.5f).setOnComplete (() => {
					isSliding = false;	
					this.validateButton ();
				});
			} else if (helpType == Help_Type.PRIVACY_POLICY) {
				LeanTween.moveLocalY (ppMessages, ppMessages.transform.localPosition.y - offsetSlide, 0.5f).setOnComplete (() => {
					isSliding = false;	
					this.validateButton ();
				});
			}
		}

	}

	/// <summary>
	/// Moves the visible text list up by offsetSlide. With the defaults, a list at y 3 goes to 8.5,
	/// where both buttons are enabled, and then to 14, which reaches maxFAQPage 10 and disables
	/// next.
	/// </summary>
	private void OnNextTextPageClick(){
		if (!this.isSliding) {
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			this.isSliding = true;
			if (helpType == Help_Type.FAQ) {
				LeanTween.moveLocalY (faqMessages, faqMessages.transform.localPosition.y + offsetSlide, 0.5f).setOnComplete (() => {
					isSliding = false;	
					this.validateButton ();
				});
			} else if (helpType == Help_Type.TERM_OF_SERVICE) {
				LeanTween.moveLocalY (tocMessages, tocMessages.transform.localPosition.y + offsetSlide, 0.5f).setOnComplete (() => {
					isSliding = false;	
					this.validateButton ();
				});
			} else if (helpType == Help_Type.PRIVACY_POLICY) {
				LeanTween.moveLocalY (ppMessages, ppMessages.transform.localPosition.y + offsetSlide, 0.5f).setOnComplete (() => {
					isSliding = false;	
					this.validateButton ();
				});
			}
		}
	}

	/// <summary>
	/// Decrements currentPage before the tween so that validateButton in the callback sees the new
	/// page; the strip moves right by offsetSlideImage, the opposite of OnNextImagePageClick.
	/// </summary>
	private void OnPreviousImagePageClick(){
		if (!this.isSliding) {
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			this.isSliding = true;
			currentPage--;

			LeanTween.moveLocalX (images, images.transform.localPosition.x + offsetSlideImage, 0.5f).setOnComplete (() => {
				isSliding = false;	
				this.validateButton ();
			});
		}
	}

	/// <summary>
	/// Advances the page and slides the image strip left by offsetSlideImage; going from page 5
	/// reaches 6, where validateButton disables the next button.
	/// </summary>
	private void OnNextImagePageClick(){
		if (!this.isSliding) {
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			this.isSliding = true;
			currentPage++;

			LeanTween.moveLocalX (images, images.transform.localPosition.x - offsetSlideImage, 0.5f).setOnComplete (() => {
				isSliding = false;	
				this.validateButton ();
			});
		}
	}

	/// <summary>
	/// Sets both arrow buttons of the active mode from its position. Image mode uses currentPage: 1
	/// or less disables previous, and 6 or more disables next. Text modes use the list's local y: 3
	/// or less disables previous, and reaching the matching max disables next. The info modes
	/// change nothing here.
	/// </summary>
	private void validateButton(){
		if (helpType == Help_Type.HOW_TO_PLAY) {
			// Indicator refresh runs only in image mode.
			refreshPageImage ();
			if (currentPage <= 1) {
				setEnableButton (prevImageButton, false);
				setEnableButton (nextImageButton, true);
			} else if (currentPage >= 6) {
				setEnableButton (prevImageButton, true);
				setEnableButton (nextImageButton, false);
			} else {
				setEnableButton (prevImageButton, true);
				setEnableButton (nextImageButton, true);
			}
		} else if (helpType == Help_Type.FAQ) {
			if (faqMessages.transform.localPosition.y <= 3f) {
				setEnableButton (prevTextButton, false);
				setEnableButton (nextTextButton, true);
			} else if (faqMessages.transform.localPosition.y >= maxFAQPage) {
				setEnableButton (prevTextButton, true);
				setEnableButton (nextTextButton, false);
			} else {
				setEnableButton (prevTextButton, true);
				setEnableButton (nextTextButton, true);
			}
		} else if (helpType == Help_Type.TERM_OF_SERVICE) {
			if (tocMessages.transform.localPosition.y <= 3) {
				setEnableButton (prevTextButton, false);
				setEnableButton (nextTextButton, true);
			} else if (tocMessages.transform.localPosition.y >= maxTOCPage) {
				setEnableButton (prevTextButton, true);
				setEnableButton (nextTextButton, false);
			} else {
				setEnableButton (prevTextButton, true);
				setEnableButton (nextTextButton, true);
			}
		} else if (helpType == Help_Type.PRIVACY_POLICY) {
			if (ppMessages.transform.localPosition.y <= 3) {
				setEnableButton (prevTextButton, false);
				setEnableButton (nextTextButton, true);
			} else if (ppMessages.transform.localPosition.y >= maxPPPage) {
				setEnableButton (prevTextButton, true);
				setEnableButton (nextTextButton, false);
			} else {
				setEnableButton (prevTextButton, true);
				setEnableButton (nextTextButton, true);
			}
		}
	}

	/// <summary>
	/// Highlights the indicator for the one-based currentPage: with currentPage 3, pageImages[2]
	/// turns black and all others white; null slots are skipped.
	/// </summary>
	private void refreshPageImage(){
		for (int i = 0; i < pageImages.Length; i++) {
			if (pageImages [i] != null) {
				if (i == currentPage - 1)
					pageImages [i].color = Color.black;
				else
					pageImages [i].color = Color.white;	
			}
		}
	}

	/// <summary>
	/// A disabled button is greyed and its Collider2D is turned off so it stops receiving clicks;
	/// enabling restores white and the collider.
	/// </summary>
	private void setEnableButton(tk2dSprite btnSprite, bool status){
		if (status)
			btnSprite.color = Color.white;
		else
			btnSprite.color = Color.gray;
		btnSprite.GetComponent<Collider2D> ().enabled = status;
	}

	/// <summary>
	/// Activates only the panel for helpType, and within the text panel only the matching list, so
	/// one popup object serves every mode.
	/// </summary>
	protected override void OnPostShowAlert ()
	{
		if (helpType == Help_Type.HOW_TO_PLAY) {
			ImagePanel.SetActive (true);
			TextPanel.SetActive (false);
			InfoPanel.SetActive (false);
		} else if (helpType == Help_Type.FAQ) {
			ImagePanel.SetActive (false);
			TextPanel.SetActive (true);
			InfoPanel.SetActive (false);
			faqMessages.SetActive (true);
			tocMessages.SetActive (false);
			ppMessages.SetActive (false);
		} else if (helpType == Help_Type.TERM_OF_SERVICE) {
			ImagePanel.SetActive (false);
			TextPanel.SetActive (true);
			InfoPanel.SetActive (false);
			faqMessages.SetActive (false);
			tocMessages.SetActive (true);
			ppMessages.SetActive (false);
		} else if (helpType == Help_Type.PRIVACY_POLICY) {
			ImagePanel.SetActive (false);
			TextPanel.SetActive (true);
			InfoPanel.SetActive (false);
			faqMessages.SetActive (false);
			tocMessages.SetActive (false);
			ppMessages.SetActive (true);
		} else if (helpType == Help_Type.ITEM_INFO || helpType == Help_Type.GENERAL_INFO) {
			ImagePanel.SetActive (false);
			TextPanel.SetActive (false);
			InfoPanel.SetActive (true);
		}
	}

	/// <summary>
	/// Deactivates every panel and list so the next show starts hidden and OnPostShowAlert only
	/// needs to turn on what it uses.
	/// </summary>
	protected override void OnPreHideAlert ()
	{
		ImagePanel.SetActive (false);
		TextPanel.SetActive (false);
		InfoPanel.SetActive (false);
		faqMessages.SetActive (false);
		tocMessages.SetActive (false);
		ppMessages.SetActive (false);
	}

}

public class HelpObject{
	private String type;
}
