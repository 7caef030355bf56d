/*
 * Fills a vertical bar as matches are counted and, once it is full, turns on a shared boost flag
 * and drains the bar back to empty. Start reads the boost multiplier from bought data and shows it
 * as text. addTotalMatch ignores calls while the boost flag is set, and runDoubleTime clears that
 * flag only after the bar has emptied. So matches made during a boost never count toward the next
 * fill.
 */
using UnityEngine;
using System.Collections;

public class DoubleTimeFeature : MonoBehaviour {

    public int totalMaxMatch = 100;

    public tk2dSlicedSprite doubleTimeBar;

    public Color fromColor;
    public Color toColor;

    int currentMatch;

    tk2dTextMesh textBoostTime;

	void Start () {

        // The multiplier is only replaced when setting "13" exists. For example, a ValuePoint of
        // 20 gives 2, which is shown as "2X".
        CurrentDataGeneral data = SettingCollections.getInstance().getCurrentGeneral("13");
        if (data != null)
        {
            GeneralBuyData currentData = DataBuyCollections.getInstance().getGeneralBuyDataById("13");

            SceneProperties.boostTimeValue = currentData.ValuePoint / 10f;
        }


        // The label is written once here, so a later change to boostTimeValue is not shown.
        textBoostTime = transform.FindChild("text").GetComponent<tk2dTextMesh>();
        textBoostTime.text = SceneProperties.boostTimeValue + "X";
	}

    public void addTotalMatch()
    {
        if (!SceneProperties.isBoostTime)
        {
            currentMatch++;

            Vector2 currentScaleBar = doubleTimeBar.scale;
            // Example with totalMaxMatch 100: at 25 matches the bar's y scale is 0.25.
            float percentage = (float)currentMatch / (float)totalMaxMatch;

            currentScaleBar.y = percentage;
            doubleTimeBar.scale = currentScaleBar;

            // Lerp weight 1-percentage gives fromColor when the bar is empty and toColor when it
            // is full. At 0.25 the color is 75% of the way toward fromColor.
            Color currentColor = Color.Lerp(toColor, fromColor, 1-percentage);
            doubleTimeBar.color = currentColor;


            // Clearing the counter before the flag is set means the next fill starts from zero
            // once the boost ends.
            if (currentMatch >= totalMaxMatch)
            {
                currentMatch = 0;
                JMFUtils.gm.audioScript.playSound(PlayFx.NOMOREMOVES);
                JMFUtils.gm.animScript.doAnim(animType.DOUBLETIME);
                SceneProperties.isBoostTime = true;
                StartCoroutine(runDoubleTime());
            }
        }
    }

    IEnumerator runDoubleTime()
    {

        // The drain starts from the bar's current height and moves t by 0.05 every 0.1 s, so it
        // takes about 20 steps, or roughly two seconds.
        float currentScaleY = doubleTimeBar.scale.y;

        float t = 0;
        while (t < 1f)
        {
            t += 0.1f / 2;
            Vector2 currentScaleBar = doubleTimeBar.scale;
            float percentage = Mathf.Lerp(currentScaleY, 0, t);
            currentScaleBar.y = percentage;
            doubleTimeBar.scale = currentScaleBar;

            Color currentColor = Color.Lerp(toColor, fromColor, 1 - percentage);
            doubleTimeBar.color = currentColor;

            yield return new WaitForSeconds(0.1f);
        }

        SceneProperties.isBoostTime = false;
    }
}
