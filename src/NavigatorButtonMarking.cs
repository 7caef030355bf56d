/*
 * Draws attention to a set of navigator buttons by punch-scaling each active one in a repeating
 * loop after a two-second delay. setNavigators must be called before Activated. Deactivated clears
 * the shared flag, so the loop ends after its current wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class NavigatorButtonMarking : MonoBehaviour {
    public bool stepByStep;

    private GameObject[] navigators;
    private bool isRunning = false;

    public void Activated() {
        StartCoroutine(this.scheduleRun());
    }

    public void Deactivated() {
        this.isRunning = false;
    }

    public NavigatorButtonMarking setNavigators(GameObject[] navigatorParams) {
        this.navigators = navigatorParams;
        // Returns itself so the call can be chained with Activated.
        return this;
    }

    IEnumerator scheduleRun() {
        // With three navigators, stepByStep pulses one every 2.5 seconds, giving a 7.5 second
        // cycle, and otherwise all pulse together every 3 seconds.
        if ( (this.navigators.Length > 0)) {
            this.isRunning = true;
            yield return new WaitForSeconds(2);
            while (this.isRunning) {
                foreach (var navigator in this.navigators) {
                    // isRunning is rechecked for each navigator, so a stop takes effect mid-cycle.
                    if (navigator != null && this.isRunning && navigator.activeSelf) {
                        iTween.PunchScale(navigator, iTween.Hash("x", 0.05f, "y", 0.05f, "easeType", "easeInOutElastic"));
                    }
                    if (this.stepByStep) {
                        yield return new WaitForSeconds(2.5f);
                    }
                }
                if (!this.stepByStep) {
                    yield return new WaitForSeconds(3);
                }
            }
        }
        yield return null;
    }
} //end class
