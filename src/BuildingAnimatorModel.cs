/*
 * Gives buildings an animator model whose overrides of each animation hook have empty bodies,
 * leaving only the base class logic; Awake just sets firstLoad to true.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(tk2dSpriteAnimator))]
public class BuildingAnimatorModel : GeneralAnimatorModel
{
    void Awake()
    {
        firstLoad = true;
    }


    protected override void IdleAnimate()
    {
    }

    protected override void WalkAnimate()
    {
    }

    protected override void HurtAnimate()
    {
    }

    protected override void DieAnimate()
    {
    }

    protected override void InitAnimate()
    {
    }

    public override void BackToHomeAnimate()
    {
    }

    protected override void AttackAnimate()
    {
    }
}
