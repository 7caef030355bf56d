/*
 * Lists alert message kinds; NONE comes first, so it has value zero and is what an unassigned
 * field of this type holds.
 */
using Facebook.Unity;
using UnityEngine;

public enum Alert_MessageType
{
    NONE,
    CONFIRMATION,
	SHOWMISSION,
    CHECKCONNECTION,
    REWARD,
    CONTINUE,
    BUYWARNING,
    SELECTSLOT,
    UPGRADE,
    SETTINGS,
    BUYLIST,
    HOWTO,
    INFO,
    NOTENOUGH,
    OTHER,
    GENERALSETTINGS,
    NAITOPEDIA,
    HELPSETTINGS,
    DAILYREWARD,
    REDEEMVOUCHER,
    MISSIONFACEBOOOKLIST,
    MISSIONFACEBOOOK
}
