/*
 * Pooled floating text. ShowDamage or ShowNotification sets the text, tweens the object up to
 * moveY and fades every child text mesh. Each fade despawns the object back into the "WarPooling"
 * pool when it finishes.
 */
using UnityEngine;
using PathologicalGames;

public class NotificationMessage : MonoBehaviour {
    private tk2dTextMesh textMesh;
    public LeanTweenType tweenType;
    public float moveY = 10f;
    public float durationTime = 2.0f;

    void Awake() {
        textMesh = this.GetComponent<tk2dTextMesh>();
    }

    void OnSpawned() {
        // A pooled instance may still carry tweens from its last use, so each spawn cancels them
        // and makes the text visible again.
        LeanTween.cancel(this.gameObject);
        textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 255);
    }

    public void ShowDamage(int damage) {
        // Zero damage shows "Miss", and 25 shows "-25".
        if (damage == 0) {
            textMesh.text = "Miss";	
        } else {
            textMesh.text = "-" + damage;
        }
        
		LeanTween.moveY(this.gameObject, moveY, durationTime).setEase(tweenType);
        var textMeshes = GetComponentsInChildren<tk2dTextMesh>();
        foreach (var item in textMeshes) {
            StartCoroutine(ZenvirixScreenTools.OpaqueScreenText(item, durationTime, true, Color.white, delegate() {
                PoolManager.Pools["WarPooling"].Despawn(this.transform);
            }));
        }
    }

    public void ShowNotification(string message) {
        textMesh.text = message;
        // Movement and fading start one second after the text is set.
        Invoke("InvokeShowNotification", 1.0f);
    }

    private void InvokeShowNotification() {
        LeanTween.moveY(this.gameObject, moveY, durationTime).setEase(tweenType);
        var textMeshes = GetComponentsInChildren<tk2dTextMesh>();
        foreach (var item in textMeshes) {
            // With the default durationTime of 2, the red fade lasts 1 second and starts after the
            // 1 second delay.
            StartCoroutine(ZenvirixScreenTools.OpaqueScreenText(item, durationTime - 1, true, Color.red, delegate() {
                PoolManager.Pools["WarPooling"].Despawn(this.transform);
            }));
        }
    }
} //end class
