/*
 * Enum of buy button kinds; NONE, value zero, is the default.
 */
using Facebook.Unity;
using UnityEngine;

public enum Buy_Type
{
    NONE,
    BUTTON_BUY,
    BUTTON_UNLOCK,
    BUTTON_PICK,
    BUTTON_BUY_PICK,
    BUTTON_UNLOCK_PICK
}
