/*
 * Shows collected key pieces. Setup hides them all, ShowEnableKey reveals the first matching piece
 * tinted and springing up from zero scale, and GetKey returns one by exact name.
 */
using System;
using UnityEngine;
public class TreasurePanel : MonoBehaviour
{
	public GameObject[] pieceKeys;

	public void Setup()
	{
		GameObject[] array = pieceKeys;
		foreach (GameObject gameObject in array)
		{
			gameObject.SetActive(false);
		}
	}

	public void ShowEnableKey(string key)
	{
		GameObject[] array = pieceKeys;
		foreach (GameObject gameObject in array)
		{
			// Strips the clone suffix first, so Key1(Clone)001 matches Key1. GetKey does no such
			// stripping and returns null when nothing matches.
			if (gameObject.name == key.Replace("(Clone)001", string.Empty))
			{
				gameObject.transform.GetComponent<tk2dSprite>().color = JMFUtils.wc.treasureColor;
				gameObject.transform.localScale = Vector3.zero;
				gameObject.SetActive(true);
				LeanTween.scale(gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeSpring);
				break;
			}
		}
	}

	public GameObject GetKey(string key)
	{
		GameObject[] array = pieceKeys;
		foreach (GameObject gameObject in array)
		{
			if (gameObject.name == key)
			{
				return gameObject;
			}
		}
		return null;
	}
}
