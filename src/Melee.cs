/*
 * Melee item that deals damage to its locked enemy immediately when its action runs, with no
 * travel.
 */
using UnityEngine;

public class Melee : AbstractItems {

#region implemented abstract members of AbstractItems
	
	protected override void SpecificSetup ()
	{

	}
	protected override void ExecuteAction (Transform body) {

		TakeDamage(lockedEnemy);

	}
#endregion
}
