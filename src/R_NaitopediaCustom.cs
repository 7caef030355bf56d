/*
 * Room that shows every HUD element whenever it is entered.
 */
using UnityEngine;

using Fungus;

public class R_NaitopediaCustom : Room {
	void OnEnter()
	{
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowALL();
	}
}
