/*
 * Celebration effect. ShowStar schedules two fireworks per star at fixed intervals, alternating
 * sides, then plays a star particle burst and destroys the object two seconds later.
 */
using UnityEngine;

public class OpenStarAnimation : MonoBehaviour {
    private ParticleSystem starSpread;
    public FireworkAnimation animationFirework;
    private bool isLeft = false;

    public float timeDelayFirework = 0.5f;

    public ParticleSystem StarSpread {
        get {
            if (starSpread == null) {
                starSpread = this.GetComponent<ParticleSystem>();
            }
            return starSpread;
        }
    }

    public void ShowStar(int totalStar) {
        // The burst emits at most one particle per star.
        this.StarSpread.GetComponent<ParticleSystem>().maxParticles = totalStar;
        int theSecond = 0;
        for (int i = 0; i < totalStar * 2; i++) {
            Invoke("CreateFirework", i * timeDelayFirework);
            theSecond++;
        }

        // With 3 stars and a 0.5 second delay, fireworks fire at 0, 0.5 and on up to 2.5 seconds,
        // and the burst plays at CeilToInt(6 × 0.5) = 3 seconds.
        Invoke("PlayStarSpread", Mathf.CeilToInt(theSecond * timeDelayFirework));
    }

    void CreateFirework() {
        FireworkAnimation newFireWork = (FireworkAnimation)Instantiate(animationFirework);
        newFireWork.transform.position = this.transform.position;
        newFireWork.PlayAnimation(isLeft);
        isLeft = !isLeft;
    }

    void PlayStarSpread() {

        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.SPREAD_STAR);
        // Uses the field that the StarSpread getter filled during ShowStar.
        starSpread.Play();
        Invoke("DestroyMe", 2.0f);
    }

    void DestroyMe() {
        Destroy(this.gameObject);
    }
} //end class
