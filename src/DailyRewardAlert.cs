/*
 * Builds a grid of daily reward panels once, then on each showing marks the days already claimed
 * and plays the next reward. SetupAlert creates rows × columns panels in row-major order and sets
 * up each from data keyed "Day1", "Day2" and so on. ShowDailyReward reads dailyPanels, which
 * SetupAlert fills. After a one-second delay, ShowGetReward plays the reward on the next panel and
 * reveals the close button.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyRewardAlert : AbstractAlertMessage {

	public DailyPanel panelPrefab;
	private GameObject closeButton;
	private Transform panelParent;
	private List<DailyPanel> dailyPanels;
	private bool isInit;
	private int counterReward;
	/// <summary>
	/// Local position of the first panel; each later panel is offset from it by the two margins
	/// below. With the defaults, the panel at row 1, column 2 sits at (-3 + 2×1.5, 2.5 + 1×2.0) =
	/// (0, 4.5).
	/// </summary>
	public Vector3 initPosition = new Vector3(-3.0f, 2.5f, 0);
	public int rows;
	public int columns;
	public float marginXReward = 1.5f;
	public float marginYReward = 2.0f;

	public override Alert_MessageType MessageType {
		get {
			return Alert_MessageType.DAILYREWARD;
		}
	}
	
	protected override void SetupAlert() {
		if(!isInit) {
			closeButton = transform.FindChild("CloseButton").gameObject;
			AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());
			// Hidden until ShowGetReward turns it on, so the alert cannot be closed before the
			// reward plays.
			closeButton.gameObject.SetActive(false);
			panelParent	= transform.FindChild("RewardPanel").transform;
			// Starts at 1 so the first panel reads "Day1". With 2 rows and 3 columns, row 1 column
			// 0 reads "Day4".
			int counter = 1;
			dailyPanels = new List<DailyPanel>();
			for (int i = 0; i < rows; i++) {
				for (int j = 0; j < columns; j++) {
					DailyPanel obj = (DailyPanel)Instantiate(panelPrefab);
					obj.transform.parent = panelParent;
					obj.transform.localScale = Vector3.one;
					obj.transform.localPosition = new Vector3(initPosition.x + ( j* marginXReward),initPosition.y + (i* marginYReward), 0f);
					obj.Setup(ZenvirixNaitoManager.Instance.dataManager.getDailyRewardData("Day"+counter));
					dailyPanels.Add(obj);
					counter++;
				}
			}
			isInit = true;
		}
	}

	private void ShowGetReward(){
		// counterReward indexes the panel after those enabled; past rows * columns the days start
		// again from the first panel.
		dailyPanels[counterReward].GetReward();
		closeButton.gameObject.SetActive(true);
	}

	public bool CheckDailyReward {
		get {
			return ZenvirixNaitoManager.Instance.dataManager.HasDailyReward;
		}
	}
	
	public void ShowDailyReward() {
		if(!IsShow) {
			// Wraps the stored count onto the grid. With 6 panels and a count of 8, counterReward
			// is 2, so panels 0 and 1 are enabled and panel 2 gets the reward.
			counterReward = ZenvirixNaitoManager.Instance.dataManager.CounterDailyReward % dailyPanels.Count;
			for(int i = 0; i < counterReward; i++) {
				dailyPanels[i].EnableReward();
			}
			// Invoke calls the method by its name, so renaming ShowGetReward breaks this call.
			Invoke("ShowGetReward", 1.0f);
			ShowMe();
		}
	}
	
	protected override void OnPostShowAlert() {
	}
	
	protected override void OnPreHideAlert() {
	}
}
