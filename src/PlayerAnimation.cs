/*
 * Reacts to player state changes by switching between a normal skeleton animation and a climbing
 * one, setting the matching animation and playing sound effects through AudioManager. Notify is
 * the observer entry point. The isClimb flag decides whether idle shows the normal skeleton or
 * freezes the climb one in place.
 */
using UnityEngine;

public class PlayerAnimation : IStateObserver
{
    private SkeletonAnimation climbSkeleton;
    private SkeletonAnimation normalSkeleton;

    private bool isDead;
    private bool isClimb;

    public PlayerAnimation(SkeletonAnimation normalAnim, SkeletonAnimation climbAnim)
    {
        normalSkeleton = normalAnim;
        climbSkeleton = climbAnim;
    }

    public void Notify(PlayerState playerState)
    {
        // Stopped on every state change, so footsteps keep playing only in Walk and Climb, which
        // restart them.
        AudioManager.inst.StopSFX(AudioType.FootSteps);

        switch (playerState)
        {
            case PlayerState.None:
                isClimb = false;
                PlayIdleAnim();
                break;
            case PlayerState.Walk:
                isClimb = false;
                PlayRunAnim();
                AudioManager.inst.Play(AudioType.FootSteps);
                break;
            case PlayerState.Jump:
                isClimb = false;
                PlayJumpAnim();
                AudioManager.inst.Play(AudioType.Jump);
                break;
            // Die changes no animation and leaves whichever skeleton was showing.
            case PlayerState.Die:
                isClimb = false;
                AudioManager.inst.Play(AudioType.Dead);
                isDead = true;
                break;
            case PlayerState.Fall:
                AudioManager.inst.Play(AudioType.Jump);
                isClimb = false;
                PlayJumpAnim();
                break;
            case PlayerState.Climb:
                // Turned back on here because idling while climbing disables this component.
                climbSkeleton.enabled = true;
                isClimb = true;
                PlayClimbAnim();

                if (isDead)
                {
                    isDead = false;
                }

                AudioManager.inst.Play(AudioType.FootSteps);
                break;
            // Idle keeps isClimb as it was, so idling on a climb disables the climb skeleton
            // instead of switching back. None clears the flag first and so always shows the normal
            // idle.
            case PlayerState.Idle:
                PlayIdleAnim();
                if (isDead)
                {
                    isDead = false;
                }
                break;
        }
    }

    private void PlayIdleAnim()
    {
        if(!isClimb)
        {
            normalSkeleton.gameObject.SetActive(true);
            climbSkeleton.gameObject.SetActive(false);

            normalSkeleton.state.SetAnimation(0, "Hero@Idle", true);

            // Resets the bones to their setup pose so leftovers from the previous animation are
            // cleared.
            normalSkeleton.skeleton.SetToSetupPose();
        }
        else
        {
            climbSkeleton.enabled = false;
        }
    }

    private void PlayJumpAnim()
    {
        normalSkeleton.gameObject.SetActive(true);
        climbSkeleton.gameObject.SetActive(false);

        // Played once rather than looped, unlike idle, run and climb.
        normalSkeleton.state.SetAnimation(0, "Hero@Jump", false);

        normalSkeleton.skeleton.SetToSetupPose();
    }

    private void PlayRunAnim()
    {
        normalSkeleton.gameObject.SetActive(true);
        climbSkeleton.gameObject.SetActive(false);

        normalSkeleton.state.SetAnimation(0, "Hero@Run", true);

        normalSkeleton.skeleton.SetToSetupPose();
    }

    private void PlayClimbAnim()
    {
        normalSkeleton.gameObject.SetActive(false);
        climbSkeleton.gameObject.SetActive(true);

        climbSkeleton.state.SetAnimation(0, "Hero@Climb", true);

        climbSkeleton.skeleton.SetToSetupPose();
    }

    /// <summary>
    /// Clears climb mode first so PlayIdleAnim takes the normal-skeleton branch.
    /// </summary>
    public void Reset()
    {
        isClimb = false;
        PlayIdleAnim();
    }
}
