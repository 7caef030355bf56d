/*
 * Fills in up to three mission stars as mini goals complete, and opens the mission status panel on
 * request. Awake subscribes to CompleteMiniGoal notifications. In a connected battle, the stars
 * are hidden at Start and the notifications are ignored.
 */
using UnityEngine;
public class StarPanel : MonoBehaviour
{
	public tk2dSprite star1;

	public tk2dSprite star2;

	public tk2dSprite star3;

	private Vector3 scaleTween = new Vector3(0.6f, 0.6f, 0f);

	private void Awake()
	{
		NotificationCenter.DefaultCenter().AddObserver(base.gameObject, "CompleteMiniGoal");
	}

	private void Start()
	{
		if (SceneProperties.isBattleConnected)
		{
			this.star1.gameObject.SetActive(false);
			this.star2.gameObject.SetActive(false);
			this.star3.gameObject.SetActive(false);
		}
	}

	private void CompleteMiniGoal(Notification notification)
	{
		if (!SceneProperties.isBattleConnected)
		{
			// The data must be a boxed int. Values 0, 1 and 2 fill star1, star2 and star3 with a
			// sound and a punch tween; any other value does nothing.
			int num = (int)notification.data;
			if (num == 0)
			{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.TREASURECOLLECTED);
				this.star1.SetSprite("ICON_Goals_Result_star-full");
				// setUseEstimatedTime(true) runs the tween on real time, so it still plays while
				// the game is paused.
				LeanTween.scale(star1.gameObject, scaleTween, 1f).setEase(LeanTweenType.punch).setUseEstimatedTime(true);
			}
			else if (num == 1)
			{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.TREASURECOLLECTED);
				this.star2.SetSprite("ICON_Goals_Result_star-full");
				LeanTween.scale(star2.gameObject, scaleTween, 1f).setEase(LeanTweenType.punch).setUseEstimatedTime(true);
			}
			else if (num == 2)
			{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.TREASURECOLLECTED);
				this.star3.SetSprite("ICON_Goals_Result_star-full");
				LeanTween.scale(star3.gameObject, scaleTween, 1f).setEase(LeanTweenType.punch).setUseEstimatedTime(true);
			}
		}
	}

	public void OnShowMissionGoal()
	{
		// Opens only outside battles, tutorials and open alerts. It hides alerts, and posts
		// PauseGame only when the game is not already paused, before showing the status.
		if (!SceneProperties.isBattleConnected && !SceneProperties.IsTutorialShow && !ZenvirixNaitoManager.Instance.eventManager.IsAlertMessageShow)
		{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
			if (!ZenvirixNaitoManager.Instance.eventManager.IsPause)
			{
				NotificationCenter.DefaultCenter().PostNotification(base.gameObject, "PauseGame");
			}
			ZenvirixNaitoManager.Instance.eventManager.ShowMissionAlert.ShowMissionStatus(SceneProperties.currentLevelResult, false, null, string.Empty, string.Empty);
		}
	}
}
