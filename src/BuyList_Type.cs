/*
 * Enum of two buy-list kinds; BUYCOINS has value zero.
 */
using Facebook.Unity;
using UnityEngine;

public enum BuyList_Type
{
    BUYCOINS,
    BUYGEMS,
}
