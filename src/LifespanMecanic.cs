/*
 * Pooled effect that, on each spawn, resets its sprite to opaque white and builds it. It then
 * snaps to -90 degrees and tweens back to 0, totalAnimate times. Finally it runs the screen-tools
 * sprite routine for animateTime, whose callback despawns it to "WarPooling". Despawning stops its
 * coroutines, so a recycled instance starts over.
 */
using UnityEngine;
using System.Collections;

public class LifespanMecanic : MonoBehaviour {

   
    public int totalAnimate = 2;
    public float animateTime = 0.6f;

    private IEnumerator animateMecanic() {
        for (int i=0; i < totalAnimate; i++) {
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
            LeanTween.rotateZ(gameObject, 0, animateTime);

            yield return new WaitForSeconds(animateTime);
        }
        
        StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(GetComponent<tk2dSprite>(), animateTime, true, Color.white, delegate {
            PathologicalGames.PoolManager.Pools["WarPooling"].Despawn(gameObject.transform);
        }));
    }
    
    void OnSpawned() {
        gameObject.SetActive(true);
        GetComponent<tk2dSprite>().color = Color.white;
        GetComponent<tk2dSprite>().Build();
        StartCoroutine(animateMecanic());
    }

    void OnDespawned() {
        gameObject.SetActive(false);
        StopAllCoroutines();
    }
}
