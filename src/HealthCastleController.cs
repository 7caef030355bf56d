/*
 * Drives a clipped health bar from hit points. Setting CurrentHP does four things: it recolours
 * the bar and the status sprite, plays a punch-scale tween unless one is already running, moves
 * the clip rectangle, and rewrites the "current/max" label. Set MaxHealthPoint first, because its
 * setter only stores the value and does not refresh the display.
 */
using UnityEngine;

public class HealthCastleController : MonoBehaviour {

    public tk2dClippedSprite healthBar;
    public tk2dSprite healthStatus;
    public tk2dTextMesh textMesh;

    private int currentHP;
    private int maxHealthPoint;

    public int MaxHealthPoint {
        get { return maxHealthPoint; }
        set { maxHealthPoint = value; }
    }

    public int CurrentHP {
        get { return currentHP; }
        set { 
            currentHP = value; 
            calculate();
        }
    }

    private void calculate() {
        Rect newClipRect = healthBar.ClipRect;
        // The ratio is clamped to 0..1 so the colours and clip cannot overshoot. For example, 30
        // of 120 HP gives 0.25, so both colours sit 75% of the way toward red and the clip
        // rectangle starts at x = 0.75.
        float healthPercent = (float)CurrentHP / (float)MaxHealthPoint;
        healthPercent = Mathf.Clamp01(healthPercent);
        healthBar.color = Color.Lerp(Color.green, Color.red, 1.0f - healthPercent);
        healthStatus.color = Color.Lerp(Color.yellow, Color.red, 1.0f - healthPercent);
        if (!LeanTween.isTweening(gameObject)) {
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.0f), 1).setEase(LeanTweenType.punch);
        }
        newClipRect.x = 1.0f - healthPercent;
        healthBar.ClipRect = newClipRect;
        textMesh.text = CurrentHP.ToString() + "/" + MaxHealthPoint.ToString();
    }
}
