/*
 * Background cloud that tweens along x toward toX over a randomly chosen duration. On reaching toX
 * it jumps back to fromX at a random height and starts again. Pause and resume notifications
 * cancel and restart the tween.
 */
using UnityEngine;

public class MovingCloud : MonoBehaviour {

    public float minSmoothSpeed, maxSmoothSpeed;
    private float smoothSpeed;

    public float fromX = 35f;
    public float toX = 35f;
    public float minSpawnY = 9f;
    public float maxSpawnY = 15f;

    void Awake() {
        NotificationCenter.DefaultCenter().AddObserver(this.gameObject, "PauseGameRoutine");
        NotificationCenter.DefaultCenter().AddObserver(this.gameObject, "ResumeGameRoutine");
    }

    void Start() {
        // Chosen once per cloud, so each cloud keeps its own duration for every pass.
        smoothSpeed = Random.Range(minSmoothSpeed, maxSmoothSpeed);
    }

    void resetCloud() {
        this.transform.localPosition = new Vector3(fromX, Random.Range(minSpawnY, maxSpawnY), 0);
        LeanTween.moveX(this.gameObject, toX, smoothSpeed);
    }

    void Update() {
        if (this.transform.localPosition.x >= toX) {
            LeanTween.cancel(this.gameObject);
            this.resetCloud();
        }
    }

    public void PauseGameRoutine() {
        LeanTween.cancel(this.gameObject);
    }

    public void ResumeGameRoutine() {
        // The restarted tween takes the full smoothSpeed duration for whatever distance remains.
        LeanTween.moveX(this.gameObject, toX, smoothSpeed).setUseEstimatedTime(true);
    }
} //end class
