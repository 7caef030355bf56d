/*
 * Routes every game sound through one AudioSource, player. playSound maps each PlayFx value to one
 * clip assigned in the inspector and plays it with PlayOneShot. It skips clips left empty, and it
 * skips everything while enableSoundFX is false. A few panel-hit and start cues are throttled by
 * small customBool flags, whose coolDown coroutine holds the flag set for a short wait. Setup must
 * run first: it finds the source if none is assigned, sets the volume to maxVolume, copies the
 * music and effect switches from the data manager, and calls loadBGM to pick the music for the
 * current screen. RemoveSound and LoudSound are coroutines that fade the shared volume down or up,
 * and RestoreSound snaps it back at once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Derives from MonoBehaviour so it can run the cooldown and fade coroutines on itself. Music and
/// one-shot effects go through the same player source, so any volume change made here affects both
/// together.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// The single source used for effects and music. Setup looks it up by GameObject name only
    /// while this is still null, so a source assigned in the inspector takes precedence over the
    /// lookup.
    /// </summary>
    public AudioSource player;

    /// <summary>
    /// Setup overwrites both switches with the values stored in the data manager. These inspector
    /// defaults therefore hold only before Setup runs, or when Setup finds no source.
    /// </summary>
    public bool enableMusic = true;
    /// <summary>
    /// Read at the top of every playSound call. While it is false, no clip plays and no cooldown
    /// starts, UI cues included. It does not cut off one-shots that are already sounding.
    /// </summary>
    public bool enableSoundFX = true;
    /// <summary>
    /// loadBGM picks one of these three clips by screen: PUZZLE gets the first, WAR the second, and
    /// every other screen the menu clip. An empty slot means that screen gets no music, because
    /// loadBGM plays only when a clip is set.
    /// </summary>
    public AudioClip bgmPuzzleGame;
    public AudioClip bgmWarGame;
    public AudioClip bgmMenuGame;

    /// <summary>
    /// Match-three cues. Every case tests its clip for null before PlayOneShot, so leaving any of
    /// these slots empty silences that cue without affecting the others.
    /// </summary>
    public AudioClip winSoundFx;
    public AudioClip loseSoundFx;
    public AudioClip switchSoundFx;
    public AudioClip DropSoundFx;
    public AudioClip matchSoundFx;
    public AudioClip specialMatchSoundFx;
    public AudioClip badMoveSoundFx;
    public AudioClip arrowSoundFx;
    public AudioClip starSoundFx;
    public AudioClip rainbowSoundFx;
    /// <summary>
    /// The rock, shaded, ice and locked hit clips are each gated by their own cooldown flag below.
    /// Many hits of one kind in the same instant give one sound, while hits of different kinds can
    /// still sound together.
    /// </summary>
    public AudioClip rockPanelHitFx;
    public AudioClip shadedPanelHitFx;
    public AudioClip icePanelHitFx;
    public AudioClip lockedPanelHitFx;
    public AudioClip cagePanelHitSoundFx;
    public AudioClip cavePanelHitSoundFx;
    public AudioClip convertingSpecialFx;
    public AudioClip treasureCollectedFx;

    /// <summary>
    /// Makes Setup a one-time step for this component. It is set to true even when no source was
    /// found, so the lookup is not retried by a later Setup call.
    /// </summary>
    private bool init;

    /// <summary>
    /// Clips for monster attacks in battle. The ATTACK_MONSTER_GORGON and DEAD_MONSTER_GORGON
    /// values are played with the Wizard fields of this group and the dead group; no field carries
    /// the GORGON name.
    /// </summary>
    public AudioClip attackMonsterBeastFx;
    public AudioClip attackMonsterBombFx;
    public AudioClip attackMonsterBuletFx;
    public AudioClip attackMonsterCrabFx;
    public AudioClip attackMonsterKampretFx;
    public AudioClip attackMonsterPalangFx;
    public AudioClip attackMonsterSnakeFx;
    public AudioClip attackMonsterTombakFx;
    public AudioClip attackMonsterUFOFx;
    public AudioClip attackMonsterWizardFx;


    /// <summary>
    /// Hero attack clips. Each numbered variant has its own field and its own case, so an empty
    /// variant slot leaves only that variant silent and does not fall back to the base hero's clip.
    /// </summary>
    public AudioClip attackHeroArcherFx;
    public AudioClip attackHeroArcher2Fx;
    public AudioClip attackHeroBaseballFx;
    public AudioClip attackHeroBaseball2Fx;
    public AudioClip attackHeroBazookaFx;
    public AudioClip attackHeroBoxerFx;
    public AudioClip attackHeroCatFx;
    public AudioClip attackHeroCat2Fx;
    public AudioClip attackHeroGranadeFx;
    public AudioClip attackHeroHelicopterFx;
    public AudioClip attackHeroIndianFx;
    public AudioClip attackHeroKnightFx;
    public AudioClip attackHeroNinjaFx;
    public AudioClip attackHeroRiffleFx;
    public AudioClip attackHeroShieldFx;
    public AudioClip attackHeroShield2Fx;
    public AudioClip attackHeroSingerFx;
    public AudioClip attackHeroSinger2Fx;
    public AudioClip attackHeroSwordmanFx;
    public AudioClip attackHeroSwordman2Fx;
    public AudioClip attackHeroWizardFx;


    /// <summary>
    /// Monster death clips, matched one to one with the attack group above and played by the
    /// DEAD_MONSTER cases.
    /// </summary>
    public AudioClip deadMonsterBeastFx;
    public AudioClip deadMonsterBombFx;
    public AudioClip deadMonsterBuletFx;
    public AudioClip deadMonsterCrabFx;
    public AudioClip deadMonsterKampretFx;
    public AudioClip deadMonsterPalangFx;
    public AudioClip deadMonsterSnakeFx;
    public AudioClip deadMonsterTombakFx;
    public AudioClip deadMonsterUFOFx;
    public AudioClip deadMonsterWizardFx;


    /// <summary>
    /// Hero death clips, paired name for name with the hero attack group, including the numbered
    /// variants.
    /// </summary>
    public AudioClip deadHeroArcherFx;
    public AudioClip deadHeroArcher2Fx;
    public AudioClip deadHeroBaseballFx;
    public AudioClip deadHeroBaseball2Fx;
    public AudioClip deadHeroBazookaFx;
    public AudioClip deadHeroBoxerFx;
    public AudioClip deadHeroCatFx;
    public AudioClip deadHeroCat2Fx;
    public AudioClip deadHeroGranadeFx;
    public AudioClip deadHeroHelicopterFx;
    public AudioClip deadHeroIndianFx;
    public AudioClip deadHeroKnightFx;
    public AudioClip deadHeroNinjaFx;
    public AudioClip deadHeroRiffleFx;
    public AudioClip deadHeroShieldFx;
    public AudioClip deadHeroShield2Fx;
    public AudioClip deadHeroSingerFx;
    public AudioClip deadHeroSinger2Fx;
    public AudioClip deadHeroSwordmanFx;
    public AudioClip deadHeroSwordman2Fx;
    public AudioClip deadHeroWizardFx;

    /// <summary>
    /// General battle effect clips for the FX_ cases. Like the unit clips, these start a spriteFXCD
    /// cooldown after playing.
    /// </summary>
    public AudioClip hitFx;
    public AudioClip fireFx;
    public AudioClip poofFx;
    public AudioClip explosionFx;
    public AudioClip explosionAFx;
    public AudioClip explosionBFx;
    public AudioClip explosionCFx;
    public AudioClip hitSoundwavesFx;

    /// <summary>
    /// Skill clips. SKILL_SoundWave plays soundwavesFx, which is a different field from
    /// hitSoundwavesFx, the clip used by FX_HitSoundWaves.
    /// </summary>
    public AudioClip slashFx;
    public AudioClip kickFx;
    public AudioClip punchFx;
    public AudioClip pushFx;
    public AudioClip stabFx;
    public AudioClip axeFx;
    public AudioClip shitFx;
    public AudioClip bombFx;
    public AudioClip granadeFx;
    public AudioClip smokeFx;
    public AudioClip melodyFx;
    public AudioClip soundwavesFx;
    public AudioClip ballFx;
    public AudioClip windFx;
    public AudioClip inkBallFx;
    public AudioClip atomicFx;
    public AudioClip arrowFx;
    public AudioClip firearrowFx;
    public AudioClip bazookaFx;
    public AudioClip bullet1Fx;
    public AudioClip bullet2Fx;
    public AudioClip bullet3Fx;
    public AudioClip lightingFx;
    public AudioClip iceblastFx;

    /// <summary>
    /// Summon and castle clips. In playSound they share the battle pattern: play, then start a
    /// coolDown on spriteFXCD.
    /// </summary>
    public AudioClip summonHeroFx;
    public AudioClip destroyCastleFx;
    public AudioClip hitCastleFx;

    /// <summary>
    /// Interface and flow cues. Most of these play with no cooldown at all. The exceptions are
    /// playReadyFx and playGoFx, which are gated by rewardCD and horeCD.
    /// </summary>
    public AudioClip strictFx;
    public AudioClip clickFx;
    public AudioClip authFailedFx;
    public AudioClip authSuccesstFx;
    public AudioClip countdownFx;
    public AudioClip buySuccessFx;
    public AudioClip notEnoughFx;
    public AudioClip actionPickFx;
    public AudioClip clickAttackFx;
    public AudioClip fireworks1Fx;
    public AudioClip fireworks2Fx;
    public AudioClip spreadStarFx;
    public AudioClip lockClickFx;
    public AudioClip deleteDataFx;
    public AudioClip horeRewardFx;
    public AudioClip getRewardFx;
    public AudioClip playGoFx;
    public AudioClip playReadyFx;
    public AudioClip morningFx;
    public AudioClip nightFx;

    /// <summary>
    /// Attack and death clips for further heroes and variants. Their cases sit after the main
    /// dead-hero block but follow the same battle pattern.
    /// </summary>
    public AudioClip attackHeroBoxer2Fx;
    public AudioClip deadHeroBoxer2Fx;
    public AudioClip attackHeroCarpenterFx;
    public AudioClip deadHeroCarpenterFx;
    public AudioClip attackHeroHelicopter2Fx;
    public AudioClip deadHeroHelicopter2Fx;
    public AudioClip attackHeroMonkFx;
    public AudioClip deadHeroMonkFx;
    public AudioClip attackHeroKnight2Fx;
    public AudioClip deadHeroKnight2Fx;
    public AudioClip attackHeroFirefighterFx;
    public AudioClip deadHeroFirefighterFx;

    /// <summary>
    /// The octopus pair uses the battle cooldown. The three cues after it play plainly, with no
    /// flag.
    /// </summary>
    public AudioClip attackMonsterOctopusFx;
    public AudioClip deadMonsterOctopusFx;
    public AudioClip loseRewardFx;
    public AudioClip nomoremovesFx;
    public AudioClip coinFeverFx;

    /// <summary>
    /// Second-variant attack and death pairs for more heroes. Each pair has a pair of cases that
    /// follows the spriteFXCD pattern.
    /// </summary>
    public AudioClip attackHeroBazooka2Fx;
    public AudioClip deadHeroBazooka2Fx;
    public AudioClip attackHeroCarpenter2Fx;
    public AudioClip deadHeroCarpenter2Fx;
    public AudioClip attackHeroFirefighter2Fx;
    public AudioClip deadHeroFirefighter2Fx;
    public AudioClip attackHeroFishermanFx;
    public AudioClip deadHeroFishermanFx;
    public AudioClip attackHeroFisherman2Fx;
    public AudioClip deadHeroFisherman2Fx;
    public AudioClip attackHeroGranade2Fx;
    public AudioClip deadHeroGranade2Fx;
    public AudioClip attackHeroIndian2Fx;
    public AudioClip deadHeroIndian2Fx;
    public AudioClip attackHeroMoleFx;
    public AudioClip deadHeroMoleFx;
    public AudioClip attackHeroMole2Fx;
    public AudioClip deadHeroMole2Fx;
    public AudioClip attackHeroMonk2Fx;
    public AudioClip deadHeroMonk2Fx;
    public AudioClip attackHeroNinja2Fx;
    public AudioClip deadHeroNinja2Fx;
    public AudioClip attackHeroPirateFx;
    public AudioClip deadHeroPirateFx;
    public AudioClip attackHeroPirate2Fx;
    public AudioClip deadHeroPirate2Fx;
    public AudioClip attackHeroRiffle2Fx;
    public AudioClip deadHeroRiffle2Fx;
    public AudioClip attackHeroWizard2Fx;
    public AudioClip deadHeroWizard2Fx;

    /// <summary>
    /// The king and tank pairs use the battle pattern. The harpoon and chain-saw clips play with no
    /// cooldown, even though their enum names start with FX_.
    /// </summary>
    public AudioClip attackMonsterKingFx;
    public AudioClip deadMonsterKingFx;
    public AudioClip attackMonsterTankFx;
    public AudioClip deadMonsterTankFx;
    public AudioClip harpoonFx;
    public AudioClip chainSawFx;

    /// <summary>
    /// Defender cues; they play plainly on each request.
    /// </summary>
    public AudioClip defenderLunaFx;
    public AudioClip defenderArcherFx;
    public AudioClip defenderMecanicFx;

    public AudioClip portalFx;


    /// <summary>
    /// Length in seconds of the spriteFXCD cooldown that each battle, effect and skill case starts
    /// after playing. It is public so the inspector can tune it. At the default 0.02 and 60 frames
    /// per second, that is a little over one frame.
    /// </summary>
    public float waitWarSFX = 0.02f;

    /// <summary>
    /// The level that Setup, RestoreSound and both fades finish at. With the value 0.8, the source
    /// never runs at its full scale of 1 through this class's own code.
    /// </summary>
    private float maxVolume = 0.8f;
    /// <summary>
    /// One flag per throttled cue. A case skips its clip while its flag's state is true, and
    /// coolDown holds it true for 0.01 seconds. Separate flags keep a burst of one kind from
    /// blocking another: a drop and a rock hit in the same frame both sound.
    /// </summary>
    private customBool dropStatus = new customBool();
    private customBool rockHitCD = new customBool();
    private customBool lockHitCD = new customBool();
    private customBool iceHitCD = new customBool();
    private customBool shadeHitCD = new customBool();
    private customBool caveHitCD = new customBool();
    private customBool cageHitCD = new customBool();

    /// <summary>
    /// rewardCD gates PLAY_READY_FX and horeCD gates PLAY_GO_FX. The HORE_REWARD and GET_REWARD
    /// cases play without either flag.
    /// </summary>
    private customBool rewardCD= new customBool();
    private customBool horeCD= new customBool();

    /// <summary>
    /// Shared by every battle, effect and skill case, each of which starts a coolDown on it for
    /// waitWarSFX seconds right after playing.
    /// </summary>
    private customBool spriteFXCD = new customBool();

    /// <summary>
    /// Plays the clip mapped to thisFx once through player. A case first tests that its clip is
    /// assigned; for a gated cue it then tests the flag. It calls PlayOneShot, and for gated and
    /// battle cues it starts a coolDown coroutine on this component. A value with no case matches
    /// nothing and plays nothing. PlayOneShot lets clips overlap and does not replace player.clip,
    /// so the music keeps playing underneath.
    /// </summary>
    public void playSound(PlayFx thisFx)
    {
        // NONE returns before the switch is reached, so it is silent whatever the switches say.
        if (thisFx == PlayFx.NONE) return;
        // The switch is the whole body of this if. With effects off, nothing plays and no flag is
        // touched, so no stale cooldown waits when effects come back on.
        if (enableSoundFX)
            switch (thisFx)
            {
                //Win matches
                case PlayFx.WIN_PUZZLE:
                    // The plain pattern: test the slot for null, then play once. Calling both the
                    // win and lose cues in one frame would play both overlapping, because neither
                    // case checks any other state.
                    if (winSoundFx != null)
                        player.PlayOneShot(winSoundFx);
                    break;
                //Lose matches
                case PlayFx.LOSE_PUZZLE:
                    // Same plain pattern as the win cue, with no cooldown, so each call is heard.
                    if (loseSoundFx != null)
                        player.PlayOneShot(loseSoundFx);
                    break;
                //Panels on drop
                case PlayFx.DROPFX:
                    // Drop requests can arrive for many panels in one frame, and dropStatus lets
                    // only the first through. Example: ten DROPFX calls in a frame with the flag
                    // false give one sound. The flag then stays true for 0.01 seconds of scaled
                    // time, and the first request after that plays again.
                    if (DropSoundFx != null)
                    {
                        // state is false when idle and true while the coolDown wait runs.
                        if (!dropStatus.state)
                        {
                            // Playing before starting the cooldown means this call is heard and
                            // only the ones that follow it inside the window are dropped.
                            player.PlayOneShot(DropSoundFx);
                            // WaitForSeconds counts scaled time. While Time.timeScale is 0 the
                            // wait does not finish, the flag stays true, and further drop requests
                            // stay silent until time runs again.
                            StartCoroutine(dropStatus.coolDown(.01f));
                        }
                    }
                    break;
                //Panel match
                case PlayFx.MATCHFX:
                    // Not throttled: a cascade that reports many matches at once stacks one copy
                    // of the clip per call.
                    if (matchSoundFx != null)
                        player.PlayOneShot(matchSoundFx);
                    break;
                //Special Panel match
                case PlayFx.SPECIALMATCH:
                    // Special matches play each time they are requested, with no flag.
                    if (specialMatchSoundFx != null)
                        player.PlayOneShot(specialMatchSoundFx);
                    break;
                //Swap panel position
                case PlayFx.SWITCHFX:
                    // The swap cue plays on every request, with no flag.
                    if (switchSoundFx != null)
                        player.PlayOneShot(switchSoundFx);
                    break;
                //Invalid swap
                case PlayFx.BADMOVEFX:
                    // The rejected-swap cue is plain as well; repeated calls stack.
                    if (badMoveSoundFx != null)
                        player.PlayOneShot(badMoveSoundFx);
                    break;
                //Arrow match
                case PlayFx.ARROWFX:
                    // Arrow, star and rainbow matches each play on every call and share no state
                    // with one another.
                    if (arrowSoundFx != null)
                        player.PlayOneShot(arrowSoundFx);
                    break;
                //Star match
                case PlayFx.STAR:
                    // Plain cue, with no cooldown.
                    if (starSoundFx != null)
                        player.PlayOneShot(starSoundFx);
                    break;
                //rainbow match
                case PlayFx.RAINBOW:
                    // Plain cue, with no cooldown.
                    if (rainbowSoundFx != null)
                        player.PlayOneShot(rainbowSoundFx);
                    break;
                //Lock panel hit
                case PlayFx.LOCKP:
                    // Same gate as the drop cue, using the locked-panel flag: one sound per
                    // 0.01-second window however many locked panels are hit.
                    if (lockedPanelHitFx != null)
                    {
                        if (!lockHitCD.state)
                        {
                            // Reached only while lockHitCD is false; the coroutine on the next
                            // line sets it.
                            player.PlayOneShot(lockedPanelHitFx);
                            StartCoroutine(lockHitCD.coolDown(.01f));
                        }
                    }
                    break;
                //Rock panel hit
                case PlayFx.ROCKP:
                    // Rock hits use rockHitCD, so they throttle separately from locked, ice and
                    // shaded hits.
                    if (rockPanelHitFx != null)
                    {
                        if (!rockHitCD.state)
                        {
                            player.PlayOneShot(rockPanelHitFx);
                            StartCoroutine(rockHitCD.coolDown(.01f));
                        }
                    }
                    break;
				//Shaded Panel hit
				case PlayFx.SHADEDP:
					// Shaded hits use shadeHitCD with the same 0.01-second window.
					if (shadedPanelHitFx != null)
					{
						if (!shadeHitCD.state)
						{
							player.PlayOneShot(shadedPanelHitFx);
							StartCoroutine(shadeHitCD.coolDown(.01f));
						}
					}
					break;
				// Ice panel hit, gated by iceHitCD in the same way as the other panel hits.
				case PlayFx.ICEP:
					if (icePanelHitFx != null)
					{
						if (!iceHitCD.state)
						{
							// The order is play, then cooldown, as in the drop case, so the first
							// hit in a burst is the one heard.
							player.PlayOneShot(icePanelHitFx);
							StartCoroutine(iceHitCD.coolDown(.01f));
						}
					}
					break;
                //Converting Panel to special panel
                case PlayFx.CONVERTSPEC:
                    // Plays on every conversion request, with no flag.
                    if (convertingSpecialFx != null)
                        player.PlayOneShot(convertingSpecialFx);
                    break;
				//Trasure collected
				case PlayFx.TREASURECOLLECTED:
					// Plain cue; collecting several treasures in one frame plays one copy per
					// call.
					if (treasureCollectedFx != null)
						player.PlayOneShot(treasureCollectedFx);
					break;
                //Cage Panel hit
				case PlayFx.CAGEFX:
					// This case plays on each call. Unlike the rock, shaded, ice and lock cases,
					// it does not read a flag before PlayOneShot; it only starts a coolDown on
					// cageHitCD afterwards.
					if (cagePanelHitSoundFx != null)
					{
						player.PlayOneShot(cagePanelHitSoundFx);
						StartCoroutine(cageHitCD.coolDown(.01f));
					}
					break;
				//Cave Panel hit
				case PlayFx.CAVEFX:
					// Same structure as the cage case, using caveHitCD.
					if (cavePanelHitSoundFx != null)
					{
						player.PlayOneShot(cavePanelHitSoundFx);
						StartCoroutine(caveHitCD.coolDown(.01f));
					}
					break;
                // From here to HIT_CASTLE, each case plays its clip and then starts a coolDown on
                // the shared spriteFXCD for waitWarSFX seconds. Each call starts its own coroutine
                // on this component.
                case PlayFx.ATTACK_MONSTER_BEAST:
                    if (attackMonsterBeastFx!= null)
                    {
                        player.PlayOneShot(attackMonsterBeastFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // Monster cases are keyed one enum value per field, so adding a monster needs an
                // enum value, a field and a case.
                case PlayFx.ATTACK_MONSTER_BOMB:
                    if (attackMonsterBombFx != null)
                    {
                        player.PlayOneShot(attackMonsterBombFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The enum value and the field share the BULET spelling, so a search for the usual
                // spelling of that word will miss them.
                case PlayFx.ATTACK_MONSTER_BULET:
                    if (attackMonsterBuletFx != null)
                    {
                        player.PlayOneShot(attackMonsterBuletFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_MONSTER_CRAB:
                    if (attackMonsterCrabFx != null)
                    {
                        player.PlayOneShot(attackMonsterCrabFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // Same battle pattern as the cases around it; the clip field matches the enum
                // suffix.
                case PlayFx.ATTACK_MONSTER_KAMPRET:
                    if (attackMonsterKampretFx != null)
                    {
                        player.PlayOneShot(attackMonsterKampretFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_MONSTER_PALANG:
                    if (attackMonsterPalangFx != null)
                    {
                        player.PlayOneShot(attackMonsterPalangFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_MONSTER_SNAKE:
                    if (attackMonsterSnakeFx != null)
                    {
                        player.PlayOneShot(attackMonsterSnakeFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_MONSTER_TOMBAK:
                    if (attackMonsterTombakFx != null)
                    {
                        player.PlayOneShot(attackMonsterTombakFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_MONSTER_UFO:
                    if (attackMonsterUFOFx != null)
                    {
                        player.PlayOneShot(attackMonsterUFOFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // GORGON requests play attackMonsterWizardFx. Assigning a clip to a field named
                // after the enum value would have no effect, because no such field exists.
                case PlayFx.ATTACK_MONSTER_GORGON:
                    if (attackMonsterWizardFx != null)
                    {
                        player.PlayOneShot(attackMonsterWizardFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // Hero attack cases start here and run in the same order as the hero fields above.
                case PlayFx.ATTACK_HERO_ARCHER:
                    if (attackHeroArcherFx != null)
                    {
                        player.PlayOneShot(attackHeroArcherFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // A separate case for the second archer: an empty attackHeroArcher2Fx slot
                // silences only this variant.
                case PlayFx.ATTACK_HERO_ARCHER2:
                    if (attackHeroArcher2Fx != null)
                    {
                        player.PlayOneShot(attackHeroArcher2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_BASEBALL:
                    if (attackHeroBaseballFx != null)
                    {
                        player.PlayOneShot(attackHeroBaseballFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_BASEBALL2:
                    if (attackHeroBaseball2Fx != null)
                    {
                        player.PlayOneShot(attackHeroBaseball2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The first bazooka attack; its second variant is handled much further down, with
                // the later pairs.
                case PlayFx.ATTACK_HERO_BAZOOKA:
                    if (attackHeroBazookaFx != null)
                    {
                        player.PlayOneShot(attackHeroBazookaFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // Base boxer attack. BOXER2 has its own case in the later block.
                case PlayFx.ATTACK_HERO_BOXER:
                    if (attackHeroBoxerFx != null)
                    {
                        player.PlayOneShot(attackHeroBoxerFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_CAT:
                    if (attackHeroCatFx != null)
                    {
                        player.PlayOneShot(attackHeroCatFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_CAT2:
                    if (attackHeroCat2Fx != null)
                    {
                        player.PlayOneShot(attackHeroCat2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The GRANADE spelling is shared by the enum value and the field, and likewise by
                // the skill clip granadeFx.
                case PlayFx.ATTACK_HERO_GRANADE:
                    if (attackHeroGranadeFx != null)
                    {
                        player.PlayOneShot(attackHeroGranadeFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_HELICOPTER:
                    if (attackHeroHelicopterFx != null)
                    {
                        player.PlayOneShot(attackHeroHelicopterFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_INDIAN:
                    if (attackHeroIndianFx != null)
                    {
                        player.PlayOneShot(attackHeroIndianFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_KNIGHT:
                    if (attackHeroKnightFx != null)
                    {
                        player.PlayOneShot(attackHeroKnightFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_NINJA:
                    if (attackHeroNinjaFx != null)
                    {
                        player.PlayOneShot(attackHeroNinjaFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The RIFFLE spelling is used consistently across the enum value and the fields.
                case PlayFx.ATTACK_HERO_RIFFLE:
                    if (attackHeroRiffleFx != null)
                    {
                        player.PlayOneShot(attackHeroRiffleFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_SHIELD:
                    if (attackHeroShieldFx != null)
                    {
                        player.PlayOneShot(attackHeroShieldFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // Second shield variant, with its own clip and the same cooldown pattern.
                case PlayFx.ATTACK_HERO_SHIELD2:
                    if (attackHeroShield2Fx != null)
                    {
                        player.PlayOneShot(attackHeroShield2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_SINGER:
                    if (attackHeroSingerFx != null)
                    {
                        player.PlayOneShot(attackHeroSingerFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_SINGER2:
                    if (attackHeroSinger2Fx != null)
                    {
                        player.PlayOneShot(attackHeroSinger2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_SWORDMAN:
                    if (attackHeroSwordmanFx != null)
                    {
                        player.PlayOneShot(attackHeroSwordmanFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_SWORDMAN2:
                    if (attackHeroSwordman2Fx != null)
                    {
                        player.PlayOneShot(attackHeroSwordman2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The last hero attack in the first block. The dead-monster cases follow.
                case PlayFx.ATTACK_HERO_WIZARD:
                    if (attackHeroWizardFx != null)
                    {
                        player.PlayOneShot(attackHeroWizardFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // Death cues use the same battle pattern as attacks, so an attack and a death in
                // the same frame both sound and each starts its own coroutine on spriteFXCD.
                case PlayFx.DEAD_MONSTER_BEAST:
                    if (deadMonsterBeastFx != null)
                    {
                        player.PlayOneShot(deadMonsterBeastFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_MONSTER_BOMB:
                    if (deadMonsterBombFx != null)
                    {
                        player.PlayOneShot(deadMonsterBombFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_MONSTER_BULET:
                    if (deadMonsterBuletFx != null)
                    {
                        player.PlayOneShot(deadMonsterBuletFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_MONSTER_CRAB:
                    if (deadMonsterCrabFx != null)
                    {
                        player.PlayOneShot(deadMonsterCrabFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_MONSTER_KAMPRET:
                    if (deadMonsterKampretFx != null)
                    {
                        player.PlayOneShot(deadMonsterKampretFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_MONSTER_PALANG:
                    if (deadMonsterPalangFx != null)
                    {
                        player.PlayOneShot(deadMonsterPalangFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_MONSTER_SNAKE:
                    if (deadMonsterSnakeFx != null)
                    {
                        player.PlayOneShot(deadMonsterSnakeFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_MONSTER_TOMBAK:
                    if (deadMonsterTombakFx != null)
                    {
                        player.PlayOneShot(deadMonsterTombakFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_MONSTER_UFO:
                    if (deadMonsterUFOFx != null)
                    {
                        player.PlayOneShot(deadMonsterUFOFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // Like the attack case, DEAD_MONSTER_GORGON plays the Wizard-named field,
                // deadMonsterWizardFx.
                case PlayFx.DEAD_MONSTER_GORGON:
                    if (deadMonsterWizardFx != null)
                    {
                        player.PlayOneShot(deadMonsterWizardFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // Hero death cases, in the same order as the hero death fields.
                case PlayFx.DEAD_HERO_ARCHER:
                    if (deadHeroArcherFx != null)
                    {
                        player.PlayOneShot(deadHeroArcherFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_ARCHER2:
                    if (deadHeroArcher2Fx != null)
                    {
                        player.PlayOneShot(deadHeroArcher2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_BASEBALL:
                    if (deadHeroBaseballFx != null)
                    {
                        player.PlayOneShot(deadHeroBaseballFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_BASEBALL2:
                    if (deadHeroBaseball2Fx != null)
                    {
                        player.PlayOneShot(deadHeroBaseball2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_BAZOOKA:
                    if (deadHeroBazookaFx != null)
                    {
                        player.PlayOneShot(deadHeroBazookaFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_BOXER:
                    if (deadHeroBoxerFx != null)
                    {
                        player.PlayOneShot(deadHeroBoxerFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_CAT:
                    if (deadHeroCatFx != null)
                    {
                        player.PlayOneShot(deadHeroCatFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_CAT2:
                    if (deadHeroCat2Fx != null)
                    {
                        player.PlayOneShot(deadHeroCat2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_GRANADE:
                    if (deadHeroGranadeFx != null)
                    {
                        player.PlayOneShot(deadHeroGranadeFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_HELICOPTER:
                    if (deadHeroHelicopterFx != null)
                    {
                        player.PlayOneShot(deadHeroHelicopterFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_INDIAN:
                    if (deadHeroIndianFx != null)
                    {
                        player.PlayOneShot(deadHeroIndianFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_KNIGHT:
                    if (deadHeroKnightFx != null)
                    {
                        player.PlayOneShot(deadHeroKnightFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_NINJA:
                    if (deadHeroNinjaFx != null)
                    {
                        player.PlayOneShot(deadHeroNinjaFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_RIFFLE:
                    if (deadHeroRiffleFx != null)
                    {
                        player.PlayOneShot(deadHeroRiffleFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_SHIELD:
                    if (deadHeroShieldFx != null)
                    {
                        player.PlayOneShot(deadHeroShieldFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // Second shield variant death, with its own clip slot.
                case PlayFx.DEAD_HERO_SHIELD2:
                    if (deadHeroShield2Fx != null)
                    {
                        player.PlayOneShot(deadHeroShield2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_SINGER:
                    if (deadHeroSingerFx != null)
                    {
                        player.PlayOneShot(deadHeroSingerFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_SINGER2:
                    if (deadHeroSinger2Fx != null)
                    {
                        player.PlayOneShot(deadHeroSinger2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_SWORDMAN:
                    if (deadHeroSwordmanFx != null)
                    {
                        player.PlayOneShot(deadHeroSwordmanFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_SWORDMAN2:
                    if (deadHeroSwordman2Fx != null)
                    {
                        player.PlayOneShot(deadHeroSwordman2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The last case of the original dead-hero block.
                case PlayFx.DEAD_HERO_WIZARD:
                    if (deadHeroWizardFx != null)
                    {
                        player.PlayOneShot(deadHeroWizardFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // From here on, attack and death cases for the newer heroes alternate pair by
                // pair. Order in a switch does not affect which case runs.
                case PlayFx.ATTACK_HERO_BOXER2:
                    if (attackHeroBoxer2Fx != null)
                    {
                        player.PlayOneShot(attackHeroBoxer2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_BOXER2:
                    if (deadHeroBoxer2Fx != null)
                    {
                        player.PlayOneShot(deadHeroBoxer2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_CARPENTER:
                    if (attackHeroCarpenterFx != null)
                    {
                        player.PlayOneShot(attackHeroCarpenterFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_CARPENTER:
                    if (deadHeroCarpenterFx != null)
                    {
                        player.PlayOneShot(deadHeroCarpenterFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The monk pair; MONK2 has its own pair later.
                case PlayFx.ATTACK_HERO_MONK:
                    if (attackHeroMonkFx != null)
                    {
                        player.PlayOneShot(attackHeroMonkFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_MONK:
                    if (deadHeroMonkFx != null)
                    {
                        player.PlayOneShot(deadHeroMonkFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // Second knight variant. The base KNIGHT cases are in the earlier blocks.
                case PlayFx.ATTACK_HERO_KNIGHT2:
                    if (attackHeroKnight2Fx != null)
                    {
                        player.PlayOneShot(attackHeroKnight2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_KNIGHT2:
                    if (deadHeroKnight2Fx != null)
                    {
                        player.PlayOneShot(deadHeroKnight2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_FIREFIGHTER:
                    if (attackHeroFirefighterFx != null)
                    {
                        player.PlayOneShot(attackHeroFirefighterFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_FIREFIGHTER:
                    if (deadHeroFirefighterFx != null)
                    {
                        player.PlayOneShot(deadHeroFirefighterFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // Second helicopter variant pair.
                case PlayFx.ATTACK_HERO_HELICOPTER2:
                    if (attackHeroHelicopter2Fx != null)
                    {
                        player.PlayOneShot(attackHeroHelicopter2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_HELICOPTER2:
                    if (deadHeroHelicopter2Fx != null)
                    {
                        player.PlayOneShot(deadHeroHelicopter2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The octopus monster sits among the hero pairs but uses the same battle pattern.
                case PlayFx.ATTACK_MONSTER_OCTOPUS:
                    if (attackMonsterOctopusFx != null)
                    {
                        player.PlayOneShot(attackMonsterOctopusFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_MONSTER_OCTOPUS:
                    if (deadMonsterOctopusFx != null)
                    {
                        player.PlayOneShot(deadMonsterOctopusFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The second-variant pairs start here and follow the field block at the top that
                // holds the same names.
                case PlayFx.ATTACK_HERO_BAZOOKA2:
                    if (attackHeroBazooka2Fx != null)
                    {
                        player.PlayOneShot(attackHeroBazooka2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_BAZOOKA2:
                    if (deadHeroBazooka2Fx != null)
                    {
                        player.PlayOneShot(deadHeroBazooka2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_CARPENTER2:
                    if (attackHeroCarpenter2Fx != null)
                    {
                        player.PlayOneShot(attackHeroCarpenter2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_CARPENTER2:
                    if (deadHeroCarpenter2Fx != null)
                    {
                        player.PlayOneShot(deadHeroCarpenter2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_FIREFIGHTER2:
                    if (attackHeroFirefighter2Fx != null)
                    {
                        player.PlayOneShot(attackHeroFirefighter2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_FIREFIGHTER2:
                    if (deadHeroFirefighter2Fx != null)
                    {
                        player.PlayOneShot(deadHeroFirefighter2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The fisherman has no case in the earlier blocks; both its variants are handled
                // here.
                case PlayFx.ATTACK_HERO_FISHERMAN:
                    if (attackHeroFishermanFx != null)
                    {
                        player.PlayOneShot(attackHeroFishermanFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_FISHERMAN:
                    if (deadHeroFishermanFx != null)
                    {
                        player.PlayOneShot(deadHeroFishermanFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_FISHERMAN2:
                    if (attackHeroFisherman2Fx != null)
                    {
                        player.PlayOneShot(attackHeroFisherman2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_FISHERMAN2:
                    if (deadHeroFisherman2Fx != null)
                    {
                        player.PlayOneShot(deadHeroFisherman2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_GRANADE2:
                    if (attackHeroGranade2Fx != null)
                    {
                        player.PlayOneShot(attackHeroGranade2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_GRANADE2:
                    if (deadHeroGranade2Fx != null)
                    {
                        player.PlayOneShot(deadHeroGranade2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_INDIAN2:
                    if (attackHeroIndian2Fx != null)
                    {
                        player.PlayOneShot(attackHeroIndian2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_INDIAN2:
                    if (deadHeroIndian2Fx != null)
                    {
                        player.PlayOneShot(deadHeroIndian2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The mole pairs, base and second variant, exist only in this block.
                case PlayFx.ATTACK_HERO_MOLE:
                    if (attackHeroMoleFx != null)
                    {
                        player.PlayOneShot(attackHeroMoleFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_MOLE:
                    if (deadHeroMoleFx != null)
                    {
                        player.PlayOneShot(deadHeroMoleFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_MOLE2:
                    if (attackHeroMole2Fx != null)
                    {
                        player.PlayOneShot(attackHeroMole2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_MOLE2:
                    if (deadHeroMole2Fx != null)
                    {
                        player.PlayOneShot(deadHeroMole2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_MONK2:
                    if (attackHeroMonk2Fx != null)
                    {
                        player.PlayOneShot(attackHeroMonk2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_MONK2:
                    if (deadHeroMonk2Fx != null)
                    {
                        player.PlayOneShot(deadHeroMonk2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_NINJA2:
                    if (attackHeroNinja2Fx != null)
                    {
                        player.PlayOneShot(attackHeroNinja2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_NINJA2:
                    if (deadHeroNinja2Fx != null)
                    {
                        player.PlayOneShot(deadHeroNinja2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // Pirate pairs, both variants, also only in this block.
                case PlayFx.ATTACK_HERO_PIRATE:
                    if (attackHeroPirateFx != null)
                    {
                        player.PlayOneShot(attackHeroPirateFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_PIRATE:
                    if (deadHeroPirateFx != null)
                    {
                        player.PlayOneShot(deadHeroPirateFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_PIRATE2:
                    if (attackHeroPirate2Fx != null)
                    {
                        player.PlayOneShot(attackHeroPirate2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_PIRATE2:
                    if (deadHeroPirate2Fx != null)
                    {
                        player.PlayOneShot(deadHeroPirate2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.ATTACK_HERO_RIFFLE2:
                    if (attackHeroRiffle2Fx != null)
                    {
                        player.PlayOneShot(attackHeroRiffle2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_RIFFLE2:
                    if (deadHeroRiffle2Fx != null)
                    {
                        player.PlayOneShot(deadHeroRiffle2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The last hero pair. The king and tank monsters follow.
                case PlayFx.ATTACK_HERO_WIZARD2:
                    if (attackHeroWizard2Fx != null)
                    {
                        player.PlayOneShot(attackHeroWizard2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_HERO_WIZARD2:
                    if (deadHeroWizard2Fx != null)
                    {
                        player.PlayOneShot(deadHeroWizard2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The king monster pair, with the battle cooldown.
                case PlayFx.ATTACK_MONSTER_KING:
                    if (attackMonsterKingFx != null)
                    {
                        player.PlayOneShot(attackMonsterKingFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_MONSTER_KING:
                    if (deadMonsterKingFx != null)
                    {
                        player.PlayOneShot(deadMonsterKingFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                // The tank monster pair, with the battle cooldown.
                case PlayFx.ATTACK_MONSTER_TANK:
                    if (attackMonsterTankFx != null)
                    {
                        player.PlayOneShot(attackMonsterTankFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                case PlayFx.DEAD_MONSTER_TANK:
                    if (deadMonsterTankFx != null)
                    {
                        player.PlayOneShot(deadMonsterTankFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Fx Hit
                case PlayFx.FX_Hit:
                    // Generic battle effects. These FX_ cases start a spriteFXCD cooldown; the FX_
                    // cases near the end of the switch do not.
                    if (hitFx != null)
                    {
                        player.PlayOneShot(hitFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Fx Fire
                case PlayFx.FX_Fire:
                    if (fireFx != null)
                    {
                        player.PlayOneShot(fireFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Fx Poof
                case PlayFx.FX_Poof:
                    if (poofFx != null)
                    {
                        player.PlayOneShot(poofFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Fx Explosion
                case PlayFx.FX_Explosion:
                    // The plain explosion and the A, B and C explosions are separate cases and
                    // separate clips. A caller picks one; nothing is chosen at random.
                    if (explosionFx != null)
                    {
                        player.PlayOneShot(explosionFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Fx ExplosionA
                case PlayFx.FX_ExplosionA:
                    if (explosionAFx != null)
                    {
                        player.PlayOneShot(explosionAFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Fx ExplosionB
                case PlayFx.FX_ExplosionB:
                    if (explosionBFx != null)
                    {
                        player.PlayOneShot(explosionBFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Fx ExplosionC
                case PlayFx.FX_ExplosionC:
                    if (explosionCFx != null)
                    {
                        player.PlayOneShot(explosionCFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Fx HitSoundWaves
                case PlayFx.FX_HitSoundWaves:
                    // Plays hitSoundwavesFx. SKILL_SoundWave, further down, plays soundwavesFx.
                    if (hitSoundwavesFx != null)
                    {
                        player.PlayOneShot(hitSoundwavesFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Slash
                case PlayFx.SKILL_Slash:
                    // Skill cases start here. Each plays its clip and starts the shared battle
                    // cooldown.
                    if (slashFx != null)
                    {
                        player.PlayOneShot(slashFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Kick
                case PlayFx.SKILL_Kick:
                    if (kickFx != null)
                    {
                        player.PlayOneShot(kickFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Punch
                case PlayFx.SKILL_Punch:
                    if (punchFx != null)
                    {
                        player.PlayOneShot(punchFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Push
                case PlayFx.SKILL_Push:
                    if (pushFx != null)
                    {
                        player.PlayOneShot(pushFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Stab
                case PlayFx.SKILL_Stab:
                    if (stabFx != null)
                    {
                        player.PlayOneShot(stabFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Axe
                case PlayFx.SKILL_Axe:
                    if (axeFx != null)
                    {
                        player.PlayOneShot(axeFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Shit
                case PlayFx.SKILL_Shit:
                    if (shitFx != null)
                    {
                        player.PlayOneShot(shitFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Bomb
                case PlayFx.SKILL_Bomb:
                    if (bombFx != null)
                    {
                        player.PlayOneShot(bombFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Granade
                case PlayFx.SKILL_Granade:
                    // Plays granadeFx, the skill clip, not the hero grenade attack clips.
                    if (granadeFx != null)
                    {
                        player.PlayOneShot(granadeFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Smoke
                case PlayFx.SKILL_Smoke:
                    if (smokeFx != null)
                    {
                        player.PlayOneShot(smokeFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Melody
                case PlayFx.SKILL_Melody:
                    if (melodyFx != null)
                    {
                        player.PlayOneShot(melodyFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill SoundWave
                case PlayFx.SKILL_SoundWave:
                    // Uses soundwavesFx, the non-hit wave clip.
                    if (soundwavesFx != null)
                    {
                        player.PlayOneShot(soundwavesFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Ball
                case PlayFx.SKILL_Ball:
                    if (ballFx != null)
                    {
                        player.PlayOneShot(ballFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Wind
                case PlayFx.SKILL_Wind:
                    if (windFx != null)
                    {
                        player.PlayOneShot(windFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill InkBall
                case PlayFx.SKILL_InkBall:
                    if (inkBallFx != null)
                    {
                        player.PlayOneShot(inkBallFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Atomic
                case PlayFx.SKILL_Atomic:
                    if (atomicFx != null)
                    {
                        player.PlayOneShot(atomicFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Arrow
                case PlayFx.SKILL_Arrow:
                    // The skill arrow clip arrowFx is distinct from arrowSoundFx, which the
                    // ARROWFX match case plays.
                    if (arrowFx != null)
                    {
                        player.PlayOneShot(arrowFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill FireArrow
                case PlayFx.SKILL_FireArrow:
                    if (firearrowFx != null)
                    {
                        player.PlayOneShot(firearrowFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Bazooka
                case PlayFx.SKILL_Bazooka:
                    if (bazookaFx != null)
                    {
                        player.PlayOneShot(bazookaFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Bullet1
                case PlayFx.SKILL_Bullet1:
                    // Three bullet skill cases, each with its own clip slot.
                    if (bullet1Fx != null)
                    {
                        player.PlayOneShot(bullet1Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Bullet2
                case PlayFx.SKILL_Bullet2:
                    if (bullet2Fx != null)
                    {
                        player.PlayOneShot(bullet2Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Bullet3
                case PlayFx.SKILL_Bullet3:
                    if (bullet3Fx != null)
                    {
                        player.PlayOneShot(bullet3Fx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill Lighting
                case PlayFx.SKILL_Lighting:
                    if (lightingFx != null)
                    {
                        player.PlayOneShot(lightingFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Skill IceBlast
                case PlayFx.SKILL_IceBlast:
                    if (iceblastFx != null)
                    {
                        player.PlayOneShot(iceblastFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //SUMMON_HERO
                case PlayFx.SUMMON_HERO:
                    // Summoning uses the battle pattern and starts a spriteFXCD cooldown.
                    if (summonHeroFx != null)
                    {
                        player.PlayOneShot(summonHeroFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //DESTROY CAstle
                case PlayFx.DESTROY_CASTLE:
                    if (destroyCastleFx != null)
                    {
                        player.PlayOneShot(destroyCastleFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Hit
                case PlayFx.HIT_CASTLE:
                    // The last case that touches spriteFXCD.
                    if (hitCastleFx != null)
                    {
                        player.PlayOneShot(hitCastleFx);
                        StartCoroutine(spriteFXCD.coolDown(waitWarSFX));
                    }
                    break;
                //Strict
                case PlayFx.STRICT:
                    // From STRICT on, the UI and flow cues start no coroutine. Only PLAY_READY_FX
                    // and PLAY_GO_FX read a flag, so fast repeated clicks stack their sounds.
                    if (strictFx != null)
                    {
                        player.PlayOneShot(strictFx);
                    }
                    break;
                //Click
                case PlayFx.CLICK:
                    // The click cue plays once per call.
                    if (clickFx != null)
                    {
                        player.PlayOneShot(clickFx);
                    }
                    break;
                //AUTH_FAILED
                case PlayFx.AUTH_FAILED:
                    if (authFailedFx != null)
                    {
                        player.PlayOneShot(authFailedFx);
                    }
                    break;
                //AUTH_SUCCESS
                case PlayFx.AUTH_SUCCESS:
                    // The clip field is spelled authSuccesstFx; the enum value is AUTH_SUCCESS.
                    if (authSuccesstFx != null)
                    {
                        player.PlayOneShot(authSuccesstFx);
                    }
                    break;
                //COUNTDOWN
                case PlayFx.COUNTDOWN:
                    // One call plays the clip once; a counted sequence needs one call per count.
                    if (countdownFx != null)
                    {
                        player.PlayOneShot(countdownFx);
                    }
                    break;
                //BUY_SUCCESS
                case PlayFx.BUY_SUCCESS:
                    // Plays once per call, with no flag.
                    if (buySuccessFx != null)
                    {
                        player.PlayOneShot(buySuccessFx);
                    }
                    break;
                //NOT_ENOUGH_MONEY
                case PlayFx.NOT_ENOUGH_MONEY:
                    // Played once per call, like the purchase cue.
                    if (notEnoughFx != null)
                    {
                        player.PlayOneShot(notEnoughFx);
                    }
                    break;
                //ACTION_PICK
                case PlayFx.ACTION_PICK:
                    if (actionPickFx != null)
                    {
                        player.PlayOneShot(actionPickFx);
                    }
                    break;
                //CLICK_ATTACK
                case PlayFx.CLICK_ATTACK:
                    if (clickAttackFx != null)
                    {
                        player.PlayOneShot(clickAttackFx);
                    }
                    break;
                //FIREWORKS_1
                case PlayFx.FIREWORKS_1:
                    if (fireworks1Fx != null)
                    {
                        player.PlayOneShot(fireworks1Fx);
                    }
                    break;
                //FIREWORKS_2
                case PlayFx.FIREWORKS_2:
                    if (fireworks2Fx != null)
                    {
                        player.PlayOneShot(fireworks2Fx);
                    }
                    break;
                //SPREAD_STAR
                case PlayFx.SPREAD_STAR:
                    if (spreadStarFx != null)
                    {
                        player.PlayOneShot(spreadStarFx);
                    }
                    break;
                //LOCK_CLICK
                case PlayFx.LOCK_CLICK:
                    if (lockClickFx != null)
                    {
                        player.PlayOneShot(lockClickFx);
                    }
                    break;
                // Plays without a flag. The horeCD field is used by PLAY_GO_FX, not by this case.
                case PlayFx.HORE_REWARD:
                    if (horeRewardFx != null)
                    {
                        player.PlayOneShot(horeRewardFx);
                    }
                    break;
                // Plays without a flag. The rewardCD field is used by PLAY_READY_FX, not by this
                // case.
                case PlayFx.GET_REWARD:
                    if (getRewardFx != null)
                    {
                        player.PlayOneShot(getRewardFx);
                    }
                    break;
                // Plain cue for the delete action.
                case PlayFx.DELETE_DATA:
                    if (deleteDataFx != null)
                    {
                        player.PlayOneShot(deleteDataFx);
                    }
                    break;
                case PlayFx.PLAY_READY_FX:
                    // Gated by rewardCD: a second ready request within 0.01 seconds of the first
                    // is dropped.
                    if (playReadyFx != null)
                    {
                        if (!rewardCD.state)
                        {
                            player.PlayOneShot(playReadyFx);
                            StartCoroutine(rewardCD.coolDown(.01f));
                        }
                    }
                    break;
                case PlayFx.PLAY_GO_FX:
                    // Gated by horeCD with the same 0.01-second window.
                    if (playGoFx != null)
                    {
                        if (!horeCD.state)
                        {
                            player.PlayOneShot(playGoFx);
                            StartCoroutine(horeCD.coolDown(.01f));
                        }
                    }
                    break;

                // The morning and night cues are plain and play on every call.
                case PlayFx.MORNING_FX:
                    if (morningFx != null)
                    {
                        player.PlayOneShot(morningFx);
                    }
                    break;
                case PlayFx.NIGHT_FX:
                    if (nightFx != null)
                    {
                        player.PlayOneShot(nightFx);
                    }
                    break;
                // Plays without a flag.
                case PlayFx.LOSE_REWARD:
                    if (loseRewardFx != null)
                    {
                        player.PlayOneShot(loseRewardFx);
                    }
                    break;
                case PlayFx.NOMOREMOVES:
                    if (nomoremovesFx != null)
                    {
                        player.PlayOneShot(nomoremovesFx);
                    }
                    break;
                // Plays without a flag.
                case PlayFx.COINFEVER:
                    if (coinFeverFx != null)
                    {
                        player.PlayOneShot(coinFeverFx);
                    }
                    break;
                // Despite the FX_ prefix, this case and the harpoon case start no spriteFXCD
                // cooldown.
                case PlayFx.FX_ChainSaw:
                    if (chainSawFx != null)
                    {
                        player.PlayOneShot(chainSawFx);
                    }
                    break;
                case PlayFx.FX_Harpoon:
                    if (harpoonFx != null)
                    {
                        player.PlayOneShot(harpoonFx);
                    }
                    break;
                // The three defender cues are plain one-shots.
                case PlayFx.FX_DEFENDER_LUNA:
                    if (defenderLunaFx != null)
                    {
                        player.PlayOneShot(defenderLunaFx);
                    }
                    break;
                case PlayFx.FX_DEFENDER_ARCHER:
                    if (defenderArcherFx != null)
                    {
                        player.PlayOneShot(defenderArcherFx);
                    }
                    break;
                case PlayFx.FX_DEFENDER_MECANIC:
                    if (defenderMecanicFx != null)
                    {
                        player.PlayOneShot(defenderMecanicFx);
                    }
                    break;
                // The last case. Any PlayFx value not listed in the switch plays nothing.
                case PlayFx.PORTALFX:
                    if (portalFx != null)
                    {
                        player.PlayOneShot(portalFx);
                    }
                    break;
            }
    }

    /// <summary>
    /// Sets the music clip for the current screen, then either starts it from the beginning or
    /// pauses it. Example: on WAR with music on and bgmWarGame set, the source gets that clip and
    /// Play runs. With music off, the clip is still switched, and Pause runs only if the source is
    /// playing.
    /// </summary>
    void loadBGM()
    {
        // Reads the screen from the manager's Instance, which must exist when this runs.
        // GetComponent looks up an AudioSource on player's GameObject.
        if (ZenvirixNaitoManager.Instance.CurrentScreen == Sys_ActiveScreen.PUZZLE)
            player.GetComponent<AudioSource>().clip = bgmPuzzleGame;
        else if (ZenvirixNaitoManager.Instance.CurrentScreen == Sys_ActiveScreen.WAR)
            player.GetComponent<AudioSource>().clip = bgmWarGame;
        else 
            player.GetComponent<AudioSource>().clip = bgmMenuGame;

        // Music starts only when the switch is on and a clip is set. With the switch on but no
        // clip for this screen, control goes to the else branch, where the clip test stops Pause
        // from running.
        if (enableMusic && player.GetComponent<AudioSource>().clip != null)
        {
            player.GetComponent<AudioSource>().Play();
        }
        else
        {
            // Pause leaves the clip assigned and keeps its position; the isPlaying test makes this
            // a no-op when nothing is sounding.
            if (player.GetComponent<AudioSource>().clip != null && player.GetComponent<AudioSource>().isPlaying)
            {
                player.GetComponent<AudioSource>().Pause();
            }
        }
    }

    /// <summary>
    /// Flips the music setting, then restarts the track for the current screen or pauses it. The
    /// saved setting is not written here.
    /// </summary>
    public void toggleBGM()
    {
        // Flipped before loadBGM so that loadBGM reads the new value.
        enableMusic = !enableMusic;
        loadBGM();
    }

    /// <summary>
    /// Waits one second, then fades the volume to zero over about aTime seconds. It then stops the
    /// source, clears the clip if it is still playing, and sets the volume back to maxVolume so the
    /// next sound is audible. Start it on this component with StartCoroutine.
    /// </summary>
    public IEnumerator RemoveSound(float aTime)
    {
        // This fixed one-second delay comes before any fading and does not depend on aTime.
        yield return new WaitForSeconds(1f);

        float t = 0;
        // t reaches 1 after about aTime seconds of the tk2d UI clock. Lerp starts from the current
        // volume each frame, so the fall speeds up. Example: aTime 1 at 60 fps moves 0.8 to about
        // 0.787 on the first frame, and the frame where t passes 1 lands on 0, since Lerp clamps
        // t.
        while (t < 1)
        {
            t += tk2dUITime.deltaTime / aTime;
            player.volume = Mathf.Lerp(player.volume, 0, t);
            yield return null;
        }
        
        // Sets the volume to 0, then stops the source.
        ResetSound();
        if (player.isPlaying) player.Stop();

        // If the looked-up AudioSource is still playing, it is stopped and its music clip cleared.
        // loadBGM assigns a clip again the next time it runs.
        if (player.GetComponent<AudioSource>().isPlaying)
        {
            player.GetComponent<AudioSource>().Stop();
            player.GetComponent<AudioSource>().clip = null;
        }

        // Done after stopping, so the next one-shot or loadBGM plays at maxVolume straight away,
        // with no fade-in.
        player.volume = maxVolume;

        yield return null;
    }

    /// <summary>
    /// After a one-second wait, raises the volume toward maxVolume over about aTime seconds, then
    /// sets it to exactly maxVolume. Each frame closes the fraction aTime times frame time of the
    /// remaining gap. Example: aTime 2 at 60 fps runs about 120 frames, each closing about 3.3
    /// percent, so the volume reaches about 0.79 from 0 before the final line sets 0.8.
    /// </summary>
    public IEnumerator LoudSound(float aTime)
    {
        // The test compares against 1, not maxVolume. A source already at 0.8 still runs the wait
        // and the loop, and ends at 0.8.
        if (player.volume < 1)
        {
            yield return new WaitForSeconds(1f);

            float t = 0;
            while (t < 1)
            {
                t += tk2dUITime.deltaTime / aTime;
                player.volume = Mathf.Lerp(player.volume, maxVolume, aTime * tk2dUITime.deltaTime);
                yield return null;
            }

            // Sets exactly maxVolume, whatever the loop left.
            player.volume = maxVolume;
        }

        yield return null;
    }

    /// <summary>
    /// The immediate version of LoudSound. It does not stop a fade coroutine that is running, so
    /// such a fade keeps changing the volume on later frames.
    /// </summary>
    public void RestoreSound()
    {
        // print is MonoBehaviour's shortcut to Debug.Log.
        print("::: Restore Sound");
        player.volume = maxVolume;
    }

    /// <summary>
    /// Called only at the end of RemoveSound. It silences the source by volume alone and does not
    /// stop it.
    /// </summary>
    void ResetSound()
    {
        player.volume = 0;
    }

    /// <summary>
    /// playSound reads enableSoundFX on every call, so a flip affects the next request.
    /// </summary>
    private void toggleFX()
    {
        enableSoundFX = !enableSoundFX;
    }

    /// <summary>
    /// One-time startup. It finds the source, sets its volume, loads both switches from saved data,
    /// and starts the music for the current screen. playSound, the fades and loadBGM use player
    /// without checking for null, so this must run first and must find a source.
    /// </summary>
    public void Setup()
    {
        if (!init)
        {
            // GameObject.Find finds only active objects with that exact name. With an
            // inspector-assigned player, the lookup is skipped.
            if (player == null && GameObject.Find("Option - AudioSource") != null)
            {
                player = GameObject.Find("Option - AudioSource").GetComponent<AudioSource>();
            }

            // With no source found, the volume, the switches and the music are all left untouched,
            // and init still becomes true below.
            if (player != null)
            {
                // Sets the starting level before any music plays.
                player.volume = maxVolume;

                // Both switches come from the data manager and replace the inspector values. They
                // are set before loadBGM because loadBGM reads enableMusic.
                enableSoundFX = ZenvirixNaitoManager.Instance.dataManager.SoundEffectActive;
                enableMusic = ZenvirixNaitoManager.Instance.dataManager.MusicActive;

                loadBGM();
            }

            // Set whether or not a source was found, so later Setup calls return at once.
            init = true;
        }
    }

    /// <summary>
    /// A flag with a timed reset, used to throttle repeated cues. coolDown is a coroutine: the
    /// caller runs it with StartCoroutine on a MonoBehaviour. Starting from false, state reads true
    /// for the wait and false afterwards.
    /// </summary>
    class customBool
    {
        /// <summary>
        /// Starts false, so a gated cue plays on its first request.
        /// </summary>
        public bool state = false;
        public IEnumerator coolDown(float timer)
        {
            // Flips state rather than setting it, so each coroutine undoes exactly the change it
            // made.
            state = !state;
            // Waits in scaled time. A timer of 0.01 seconds usually covers the frame the cue was
            // requested in.
            yield return new WaitForSeconds(timer);
            // The second flip returns state to its value before this coroutine started.
            state = !state;
        }
    }
    
}
