/*
 * Declares two enums of attribute kinds, whose members take values from zero in the order they are
 * listed.
 */
using Facebook.Unity;
using System;
using UnityEngine;

#region Attribute Enums

public enum Attribute_Type
{
    GEMS,
    COINS,
    LIVES
}

public enum AttackAttribute_Type
{
    Armor,
    AttackPoint,
    AttackRange,
    AttackSpeed,
    HealthPoint,
    MoveSpeed,
    HurtForce
}
#endregion
