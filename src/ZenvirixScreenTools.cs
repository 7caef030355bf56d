/*
 * Provides coroutine-based colour and clipping animations for 2D Toolkit sprites and text meshes.
 * ColorTransitionScreen and OpaqueScreen gather the sprites, clipped sprites, sliced sprites and
 * text meshes under a parent once, at the start. ColorTransitionScreen recolours them all together
 * each frame. OpaqueScreen creates one fade enumerator per object and steps them all once per
 * frame until every one has finished. RefillAnimation starts a clip-rect sweep on the shared event
 * manager. Each animation advances t by frame time over the given duration and then runs an
 * optional callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ZenvirixScreenTools{
	
	/// <summary>
	/// Components are collected once before the loop, so children added during the transition are
	/// not recoloured. Example: with aTime 0.5 at 60 frames per second, t grows by about 0.033 a
	/// frame and the loop ends after about 30 frames. Color.Lerp clamps t, so overshooting 1 on the
	/// last step still gives exactly pColorTo.
	/// </summary>
	public	static IEnumerator ColorTransitionScreen(Transform pObjectParent, float aTime, Color pColorFrom, Color pColorTo,  System.Action delegateAction = null )
    	{
        		tk2dSprite[] tk2dSpriteColl = pObjectParent.GetComponentsInChildren<tk2dSprite>();
        		tk2dClippedSprite[] tk2dClipColl = pObjectParent.GetComponentsInChildren<tk2dClippedSprite>();
				        tk2dSlicedSprite[] tk2dSliceColl = pObjectParent.GetComponentsInChildren<tk2dSlicedSprite>();
        		tk2dTextMesh[] tk2dTextMestColl = pObjectParent.GetComponentsInChildren<tk2dTextMesh>();
        		float t = 0.0f;
        		while (t < 1.0f)
        		{
                	// With aTime of zero and a positive frame time, t becomes infinite, so the
                	// target colour is applied in a single frame.
                	t += tk2dUITime.deltaTime / aTime;
                	Color newColor = new Color(Color.Lerp(pColorFrom, pColorTo, t).r,Color.Lerp(pColorFrom, pColorTo, t).g,Color.Lerp(pColorFrom, pColorTo, t).b,Color.Lerp(pColorFrom, pColorTo, t).a);
                	if (tk2dSpriteColl != null && tk2dSpriteColl.Length > 0)
                	{
                   		foreach (var sprite in tk2dSpriteColl)
                    	{
                        		sprite.color = newColor;
                    	}
                	}
                	if (tk2dClipColl != null && tk2dClipColl.Length > 0)
                	{
                    	foreach (var sprite in tk2dClipColl)
                    	{
                        	sprite.color = newColor;
                    	}
                	}
                	if (tk2dSliceColl != null && tk2dSliceColl.Length > 0)
                	{
                    	foreach (var sprite in tk2dSliceColl)
                    	{
                        	sprite.color = newColor;
                    	}
                	}
                	if (tk2dTextMestColl != null && tk2dTextMestColl.Length > 0)
                	{
                    	foreach (var sprite in tk2dTextMestColl)
                    	{
                        	sprite.color = newColor;
                    	}
                	}
                yield return null;
        		}
        		// The callback runs once, after the final colour has been set and one frame has
        		// been yielded.
        		if (delegateAction != null)
        		{
                	delegateAction();
        		}
        		yield return null;
        }


        /// <summary>
        /// The refill runs on the shared event manager, so it continues independently of the
        /// caller, and the caller gets no handle to stop it.
        /// </summary>
        public static void RefillAnimation(tk2dClippedSprite filterIcon, float aTime,Action delegateAction){
        	ZenvirixNaitoManager.Instance.eventManager.StartCoroutine(RefillAnim(filterIcon,aTime,delegateAction));
        }

        /// <summary>
        /// Changes only the clip rect's y, keeping its x, width and height. Unlike the other
        /// animations here it uses Time.deltaTime, which Unity scales by Time.timeScale.
        /// </summary>
        private static IEnumerator RefillAnim(tk2dClippedSprite filterIcon, float aTime, Action delegateAction){

			Rect clipFilterIcon =  filterIcon.ClipRect;
            float t = 0.0f;
        		while (t < 1.0f){
                	t += Time.deltaTime / aTime;
					// Example: aTime 2 at 50 frames per second adds 0.01 a frame, so y reaches
					// about 1 after 100 frames; y is not clamped and may end slightly above 1.
					clipFilterIcon.y=t;
					filterIcon.ClipRect = clipFilterIcon;
                yield return null;
        }
        		if (delegateAction != null)
        		{
                	delegateAction();
        		}
        		yield return null;
        }
        
        public static IEnumerator OpaqueScreen(Transform pObjectParent, bool isRemove, float aTime,  Color pColor,System.Action delegateAction = null )
        {
        		tk2dSprite[] tk2dSpriteColl = pObjectParent.GetComponentsInChildren<tk2dSprite>();
       			tk2dClippedSprite[] tk2dClipColl = pObjectParent.GetComponentsInChildren<tk2dClippedSprite>();
        		tk2dSlicedSprite[] tk2dSliceColl = pObjectParent.GetComponentsInChildren<tk2dSlicedSprite>();
        		tk2dTextMesh[] tk2dTextMestColl = pObjectParent.GetComponentsInChildren<tk2dTextMesh>();
        		// The fade enumerators are stepped by hand rather than started as separate
        		// coroutines, so all objects advance in lockstep and this coroutine knows when the
        		// last one ends.
        		List<IEnumerator> fades = new List<IEnumerator>();
        		if (tk2dSpriteColl != null && tk2dSpriteColl.Length > 0)
        		{
                	foreach (var sprite in tk2dSpriteColl)
                	{
                    	fades.Add(OpaqueScreenSprite(sprite,aTime,isRemove,pColor));
                	}
        		}
        		if (tk2dClipColl != null && tk2dClipColl.Length > 0)
        		{
                	foreach (var sprite in tk2dClipColl)
                	{    
                    	fades.Add(OpaqueScreenClipSprite(sprite,aTime,isRemove,pColor));
                	}
        		}
        		if (tk2dSliceColl != null && tk2dSliceColl.Length > 0)
        		{
                	foreach (var sprite in tk2dSliceColl)
	                {
                    	fades.Add(OpaqueScreenSlicedSprite(sprite,aTime,isRemove,pColor));
                	}
        		}
        		if (tk2dTextMestColl != null && tk2dTextMestColl.Length > 0)
        		{
                	foreach (var sprite in tk2dTextMestColl)
                	{
                    	fades.Add(OpaqueScreenText(sprite,aTime,isRemove,pColor));
                	}
        		}
        		// Each pass calls MoveNext on every fade and yields a frame only if at least one
        		// still had a step, so the loop ends in the same frame the last fade finishes.
        		// Objects already at the target alpha produce fades that end on their first
        		// MoveNext.
        		bool running = true;
        		while (running)
        		{
                	running = false;
                	foreach (IEnumerator fade in fades)
                	{
                    	if (fade.MoveNext())
                    	{
                        	running = true;
                    	}
                	}
                	if (running)
                	{
                    	yield return null;
                	}
        		}
        		// No per-object callbacks are passed to the fades, so this is the only callback,
        		// and it runs after all of them have finished.
        		if (delegateAction != null)
        		{
                	delegateAction();
        		}
        		yield return null;
        }

    	/// <summary>
    	/// Fades only when there is something to change: fading in needs alpha below 1 and removing
    	/// needs alpha above 0, otherwise the enumerator ends at once. The fade always starts from
    	/// 0 or 1 regardless of the current alpha, and the RGB is replaced by pColor. Example: a
    	/// sprite at alpha 0.5 fading in drops to near 0 and climbs to 1.
    	/// </summary>
    	public static IEnumerator  OpaqueScreenSprite(tk2dSprite sprite, float aTime,bool isRemove, Color pColor,System.Action delegateAction = null )
        { 
            if((sprite.color.a<1 && !isRemove)||(sprite.color.a>0 && isRemove)){
				float from =0;
				float to =0;
				if(!isRemove){
					from=0;
					to =1;
				} else {
					from=1;
					to =0;
				}
		float t = 0.0f;
        		while (t < 1.0f)
        		{
                	t += tk2dUITime.deltaTime / aTime;
                	// Mathf.Lerp clamps t, so the final step sets exactly the target alpha even
                	// when t passes 1.
                	Color newColor = new Color(pColor.r,pColor.g,pColor.b,Mathf.Lerp(from, to, t));
	                sprite.color = newColor;
                yield return null;
            }
        		if (delegateAction != null)
        		{
                	delegateAction();
        		}
            }
        }

        /// <summary>
        /// Same alpha rule, starting values and timing as OpaqueScreenSprite, applied to a text
        /// mesh colour.
        /// </summary>
        public static IEnumerator  OpaqueScreenText(tk2dTextMesh textMesh, float aTime,bool isRemove, Color pColor,System.Action delegateAction = null )
        { 
            if((textMesh.color.a<1 && !isRemove)||(textMesh.color.a>0 && isRemove)){
				float from =0;
				float to =0;
				if(!isRemove){
					from=0;
					to =1;
				} else {
					from=1;
					to =0;
				}
		float t = 0.0f;
        		while (t < 1.0f)
        		{
                	t += tk2dUITime.deltaTime / aTime;
                	Color newColor = new Color(pColor.r,pColor.g,pColor.b,Mathf.Lerp(from, to, t));
                	textMesh.color = newColor;
                	yield return null;
            }
        		if (delegateAction != null)
        		{
                	delegateAction();
        		}
            }
        }
        
            /// <summary>
            /// Same alpha rule, starting values and timing as OpaqueScreenSprite, applied to a
            /// clipped sprite.
            /// </summary>
            public static IEnumerator  OpaqueScreenClipSprite(tk2dClippedSprite textMesh, float aTime,bool isRemove, Color pColor,System.Action delegateAction = null )
        { 
            if((textMesh.color.a<1 && !isRemove)||(textMesh.color.a>0 && isRemove)){
				float from =0;
				float to =0;
				if(!isRemove){
					from=0;
					to =1;
				} else {
					from=1;
					to =0;
				}
        		float t = 0.0f;
        		while (t < 1.0f)
        		{
                	t += tk2dUITime.deltaTime / aTime;
                	Color newColor = new Color(pColor.r,pColor.g,pColor.b,Mathf.Lerp(from, to, t));
                	textMesh.color = newColor;
                	yield return null;
            }
        		if (delegateAction != null)
        		{
                	delegateAction();
        		}
            }
        }
            /// <summary>
            /// Same alpha rule, starting values and timing as OpaqueScreenSprite, applied to a
            /// sliced sprite.
            /// </summary>
            public static IEnumerator  OpaqueScreenSlicedSprite(tk2dSlicedSprite textMesh, float aTime,bool isRemove, Color pColor,System.Action delegateAction = null )
        { 
            if((textMesh.color.a<1 && !isRemove)||(textMesh.color.a>0 && isRemove)){
				float from =0;
				float to =0;
				if(!isRemove){
					from=0;
					to =1;
				} else {
					from=1;
					to =0;
				}
        		float t = 0.0f;
        		while (t < 1.0f)
        		{
                	t += tk2dUITime.deltaTime / aTime;
                	Color newColor = new Color(pColor.r,pColor.g,pColor.b,Mathf.Lerp(from, to, t));
                	textMesh.color = newColor;
                	yield return null;
            }
        		if (delegateAction != null)
        		{
                	delegateAction();
        		}
            }
        }
 }
