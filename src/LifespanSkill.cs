/*
 * Particle effect that removes itself after startLifetime plus duration seconds. It is despawned
 * to "WarPooling" when pooling is on and destroyed otherwise.
 */
using UnityEngine;

public class LifespanSkill : MonoBehaviour {

    void OnEnable() {
        ParticleSystem particle = GetComponent<ParticleSystem>();
        if (JMFUtils.isPooling) {
            PathologicalGames.PoolManager.Pools["WarPooling"].Despawn(gameObject.transform, particle.startLifetime+particle.duration);
        } else {
            Destroy(gameObject, particle.startLifetime + particle.duration);
        }
    }

    void OnDespawned() {
        gameObject.SetActive(false);
        StopAllCoroutines();
    }
}
