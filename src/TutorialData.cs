/*
 * Immutable record for one tutorial step: its id, caption, body text, anchor, flip flag and target
 * point are set once by the constructor and exposed read-only. PositionWindow turns the anchor
 * into a window position.
 */
using UnityEngine;

public class TutorialData
{
	private string id;
	private string caption;
	private string bodyText;
	private TextAnchor anchor;
	private bool flip;
	private Vector2 targetPosition;
	
	public TutorialData(string id, string caption, string bodyText, TextAnchor anchor, bool flip, Vector2 targetPosition)
	{
		this.id = id;
		this.caption = caption;
		this.bodyText = bodyText;
		this.anchor = anchor;
		this.flip = flip;
		this.targetPosition = targetPosition;
	}
	
	//Get Property
	public string Id
	{
		get { return id; }
	}
	
	public bool Flip
	{
		get { return flip; }
	}
	
	public string Caption
	{
		get { return caption; }
	}
	
	public string BodyText
	{
		get { return bodyText; }
	}
	
	public TextAnchor Anchor
	{
		get { return anchor; }
	}
	
	public Vector2 TargetPosition
	{
		get { return targetPosition; }
	}
	
	/// <summary>
	/// x is -0.6, 0 or 0.6 for left, centre or right, and y is 4, 0 or -4 for upper, middle or
	/// lower, with z always 8. MiddleCenter falls to the default (0, 0, 8).
	/// </summary>
	public Vector3 PositionWindow
	{
		get
		{
			if(anchor == TextAnchor.UpperLeft)
			{
				return new Vector3(-0.6f, 4f, 8f);
			}else if(anchor == TextAnchor.UpperCenter)
			{
				return new Vector3(0f, 4f, 8f);
			}else if(anchor == TextAnchor.UpperRight)
			{
				return new Vector3(0.6f, 4f, 8f);
			}else if(anchor == TextAnchor.MiddleLeft)
			{
				return new Vector3(-0.6f, 0f, 8f);
			}else if(anchor == TextAnchor.MiddleRight)
			{
				return new Vector3(0.6f, 0f, 8f);			
			}else if(anchor == TextAnchor.LowerLeft)
			{
				return new Vector3(-0.6f, -4f, 8f);
			}else if(anchor == TextAnchor.LowerCenter)
			{
				return new Vector3(0f, -4f, 8f);
			}else if(anchor == TextAnchor.LowerRight)
			{
				return new Vector3(0.6f, -4f, 8f);
			}else 
			{
				return new Vector3(0f, 0f, 8f);
			}
		}
	}
	
	public override string ToString()
	{
        return string.Format("[TutorialData: id={0}, caption={1}, bodyText={2}, anchor={3}, flip={4}, targetPosition={5}]", id, caption, bodyText, anchor, flip, targetPosition);
	}
}
