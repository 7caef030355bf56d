/*
 * Runs a second-by-second fever countdown that keeps its gameObject visible while fever is on.
 * ShowFeverTime starts the countdown and AddBonusCoin counts coins only while it runs. timeKeeper
 * is never reset, so all runs of this object share one TimeGiven budget. For example, if a run
 * stops at game over after 4 of 10 seconds, the next run lasts 6 seconds.
 */
using UnityEngine;
using System.Collections;

public class FeverCoinTimer : MonoBehaviour
{
    public tk2dTextMesh timeText;

    public int TimeGiven = 10; //Durasi Fever Time

    int timeKeeper;

    bool isRunning;

    public bool IsRunning
    {
        get
        {
            // Both the shared toggle and the local running flag must be true.
            return SceneProperties.isCoinFeverToggle && isRunning;
        }
    }

    public void ShowFeverTime()
    {
        if (SceneProperties.isCoinFeverToggle && !isRunning)
        {
            // run out timer 10 s
            JMFUtils.gm.animScript.doAnim(animType.COINFEVER);
            gameObject.SetActive(true);
            StartCoroutine(timer());
        }
    }

    IEnumerator timer()
    {
        isRunning = true;

        // Remaining time counts down from the kept total, not from TimeGiven.
        int currentTime = TimeGiven - timeKeeper;
        while (!JMFUtils.gm.isGameOver && currentTime > 0)
        {
            timeKeeper++;
            yield return new WaitForSeconds(1);

            currentTime = TimeGiven - timeKeeper;
        }

        isRunning = false;
        gameObject.SetActive(false);
    }

    public void AddBonusCoin()
    {
        if (SceneProperties.isCoinFeverToggle && isRunning)
        {
            JMFUtils.gm.audioScript.playSound(PlayFx.COINFEVER);

            SceneProperties.CoinFeverAdded++;
            // The label shows the shared running total, which accumulates across every run.
            timeText.text = "X " + SceneProperties.CoinFeverAdded;
        }
    }

}
