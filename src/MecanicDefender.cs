/*
 * Repairs a castle over time. Setup stores the level data and the target castle, and only after
 * that does RunSchedule start a once-per-second loop that lasts until game over. AttackSpeed
 * serves as the repair interval in seconds and AttackPoint as the HP restored per repair, with the
 * health bar refreshed after each one.
 */
using UnityEngine;
using System.Collections;

public class MecanicDefender : MonoBehaviour {

    private BuildingAttributeController castleHero;
	public GameObject effectHit;
    public Vector2 offsetX = new Vector2(2,-2);
    public Vector2 offsetY = new Vector2(2,-2);
    private bool isSetup;

    private NaitoObject objectParam;
    private int RepairInSeconds = 999;
    private int counter;
    public PlayFx defenderSFX;

    public void Setup(NaitoObject data, BuildingAttributeController castleHeroParam){
        objectParam = data;
        RepairInSeconds = (int)objectParam.AttackSpeed;
        castleHero = castleHeroParam;
        isSetup = true;
	}

	public void RunSchedule() {
		if (isSetup) {
			StartCoroutine(AttackEnemyInArea());
		}
	}

    private IEnumerator AttackEnemyInArea() {
        while (!JMFUtils.gm.isGameOver) {
            counter++;

            // The counter keeps rising while the castle is at full health but is capped at the
            // interval below. A damaged castle is therefore repaired on the next tick. For
            // example, with an interval of 5 the counter holds at 5, and the first lost HP is
            // repaired within a second.
            if (counter >= RepairInSeconds && castleHero.CurrentHP < castleHero.HealthPoint) {
                Repair();
                counter = 0;
            }

            if (counter >= RepairInSeconds) {
                counter = RepairInSeconds;
            }

            yield return new WaitForSeconds(1);
        }
	}

    #region Batttle Function
    protected virtual void Repair() {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(defenderSFX);
        Vector3 startPos = transform.position;
        float x = Random.Range(offsetX.x + startPos.x, offsetX.y + startPos.x);
        float y = Random.Range(offsetY.x + startPos.y, offsetY.y + startPos.y);

        Vector3 start = new Vector3(x, y, transform.position.z);
        PathologicalGames.PoolManager.Pools["WarPooling"].Spawn(effectHit.transform, start, transform.rotation);
        castleHero.CurrentHP += objectParam.AttackPoint;
        castleHero.UpdateHealthBar();
    }
    #endregion
}
