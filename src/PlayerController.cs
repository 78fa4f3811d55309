/*
 * Drives the hero from taps. A tap starts it running in the direction its x scale points. Update
 * then moves it each frame by state: walking, climbing a ladder, or flying under gravity while
 * jumping or falling. Trigger contacts with ladders, checkpoints, enemies and the door change its
 * state. A death hides the object and waits for a tap that respawns at the last checkpoint.
 * Reaching the door unlocks the next level and opens the level complete screen. The state goes
 * through player, which passes each change to the animation registered in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Moves the hero: a tap sends it running in the direction of its x scale; it jumps, falls, climbs
/// ladders, remembers checkpoints, dies on enemies and completes the level at the door.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Set by the last PlayerController to wake.
    /// </summary>
    public static PlayerController inst;

    public bool activated;
    /// <summary>
    /// True while the hero is placed but stopped, until a tap calls Go.
    /// </summary>
    public bool waitForTap;
    /// <summary>
    /// Checkpoints in the order reached; the last is where the hero respawns.
    /// </summary>
    public List<Transform> checkPoints = new List<Transform>();
    public Player player = new Player();

    [SerializeField]
    private SkeletonAnimation normalSkeleton;
    [SerializeField]
    private SkeletonAnimation climbSkeleton;
    [SerializeField]
    private CheckContact feet;
    [SerializeField]
    private float runSpeed = 4f;
    [SerializeField]
    private float climbSpeed = 3f;
    [SerializeField]
    private float jumpSpeed = 10f;
    [SerializeField]
    private float gravity = 25f;

    private PlayerAnimation playerAnimation;
    /// <summary>
    /// The running time at the moment each checkpoint was first reached.
    /// </summary>
    private Dictionary<Transform, float> checkPointTimes = new Dictionary<Transform, float>();
    private float velocityY;
    private bool onLadder;
    /// <summary>
    /// Set when a left tap stops a walk or climb; the next tap up resumes it.
    /// </summary>
    private bool holding;
    /// <summary>
    /// Set only after a checkpoint respawn, so Go resumes that checkpoint's time instead of
    /// starting from zero.
    /// </summary>
    private bool fromCheckPoint;

    void Awake()
    {
        inst = this;
        playerAnimation = new PlayerAnimation(normalSkeleton, climbSkeleton);
        // Registering here means every State assignment below also reaches the animation.
        player.Register(playerAnimation);
    }

    public void InitiateLevel()
    {
        activated = true;
        waitForTap = true;
        holding = false;
        fromCheckPoint = false;
        velocityY = 0f;
        player.State = PlayerState.Idle;
        // Runs on every start and respawn, after the state is set to Idle.
        playerAnimation.Reset();
    }

    void Update()
    {
        if (!activated || waitForTap)
            return;

        Vector3 position = transform.position;
        // The sign of the x scale gives the direction. With runSpeed 4 and a 1/60 s frame the hero
        // moves about 0.067 per frame, leftward when the scale is negative.
        float run = Mathf.Sign(transform.localScale.x) * runSpeed * Time.deltaTime;
        switch (player.State)
        {
            case PlayerState.Walk:
                // A ladder takes priority over walking on.
                if (onLadder)
                    player.State = PlayerState.Climb;
                else if (!feet.isContact)
                    Fall();
                else
                    position.x += run;
                break;
            case PlayerState.Climb:
                if (onLadder)
                    position.y += climbSpeed * Time.deltaTime;
                else if (feet.isContact)
                    player.State = PlayerState.Walk;
                else
                    Fall();
                break;
            case PlayerState.Jump:
            case PlayerState.Fall:
                // With jumpSpeed 10 and gravity 25 the rise lasts 0.4 s and peaks 2 units up.
                velocityY -= gravity * Time.deltaTime;
                position.x += run;
                position.y += velocityY * Time.deltaTime;
                // Lands only on the way down, on a ladder or on the ground.
                if (velocityY <= 0f && onLadder)
                    player.State = PlayerState.Climb;
                else if (velocityY <= 0f && feet.isContact)
                    player.State = PlayerState.Walk;
                break;
        }
        // Idle and Die have no case, so in those states the hero doesn't move.
        transform.position = position;
    }

    // A hero that leaves play, hidden or with its level, stays still until InitiateLevel.
    void OnDisable()
    {
        // Also runs when Die hides the hero, so triggers are ignored until InitiateLevel sets
        // activated again.
        activated = false;
    }

    private void Fall()
    {
        velocityY = 0f;
        player.State = PlayerState.Fall;
    }

    public void OnTapLeftDown()
    {
        // Only a moving hero can be stopped; one in the air keeps flying.
        if (!waitForTap && (player.State == PlayerState.Walk || player.State == PlayerState.Climb))
        {
            holding = true;
            player.State = PlayerState.Idle;
        }
    }

    public void OnTapRightDown()
    {
        // While dead, any right tap respawns first; a second tap is then needed to start.
        if (!gameObject.activeSelf)
        {
            Respawn();
        }
        else if (waitForTap)
        {
            Go();
        }
        else if (player.State == PlayerState.Walk || player.State == PlayerState.Climb || player.State == PlayerState.Idle)
        {
            holding = false;
            velocityY = jumpSpeed;
            player.State = PlayerState.Jump;
        }
    }

    public void OnTapUp()
    {
        if (!gameObject.activeSelf)
        {
            Respawn();
        }
        else if (waitForTap)
        {
            Go();
        }
        else if (holding)
        {
            holding = false;
            // Resumes climbing if still on a ladder, otherwise walking.
            player.State = onLadder ? PlayerState.Climb : PlayerState.Walk;
        }
    }

    /// <summary>
    /// Brings back a hero hidden by a death at once; the pause screen calls it on resume.
    /// </summary>
    public void CheckInvisibility()
    {
        if (!gameObject.activeSelf)
            Respawn();
    }

    private void Go()
    {
        waitForTap = false;
        player.State = PlayerState.Walk;
        // A fresh start begins the timer, while after a checkpoint respawn it continues from the
        // time stored for that checkpoint.
        if (fromCheckPoint)
            GameManager.inst.RestartTimerForCheckpoint(checkPointTimes[checkPoints[checkPoints.Count - 1]]);
        else
            GameManager.inst.StartTime();
    }

    private void Respawn()
    {
        // With no checkpoint the level and its time are reset instead of moving the hero.
        bool atCheckPoint = checkPoints.Count > 0;
        if (atCheckPoint)
        {
            transform.position = checkPoints[checkPoints.Count - 1].position;
            gameObject.SetActive(true);
        }
        else
        {
            EventManager.OnResetLevel();
            GameManager.inst.ResetTime();
        }
        InitiateLevel();
        // Set after InitiateLevel, which clears it.
        fromCheckPoint = atCheckPoint;
    }

    private void OnTriggerEnter2D(Collider2D hit)
    {
        // An inactive hero, dead or finished, reacts to nothing.
        if (!activated)
            return;

        switch (hit.tag)
        {
            case "Ladder":
                onLadder = true;
                break;
            case "CheckPoint":
                // Each checkpoint counts and sounds once; later touches are ignored.
                if (!checkPoints.Contains(hit.transform))
                {
                    checkPoints.Add(hit.transform);
                    checkPointTimes[hit.transform] = GameManager.inst.RunningTime;
                    AudioManager.inst.Play(AudioType.CheckPoint);
                }
                break;
            case "Enemy":
                Die();
                break;
            case "Door":
                CompleteLevel();
                break;
        }
    }

    private void OnTriggerExit2D(Collider2D hit)
    {
        if (hit.tag == "Ladder")
            onLadder = false;
    }

    private void Die()
    {
        player.State = PlayerState.Die;
        GameManager.inst.stopTimeRoutine();
        // The hero is hidden and waits, so the next tap goes to Respawn.
        waitForTap = true;
        gameObject.SetActive(false);
        // Counts the floor heights at or below the hero. With floors 0, 4 and 8 and the hero at y
        // 5, PlayerDied gets 2.
        GameManager.inst.PlayerDied(GameManager.inst.levelLoader.floorData.Count(floor => floor <= transform.position.y));
    }

    private void CompleteLevel()
    {
        // Cleared first so later trigger contacts, such as an enemy, do nothing.
        activated = false;
        GameManager.inst.stopTimeRoutine();
        player.State = PlayerState.Idle;
        AudioManager.inst.Play(AudioType.LevelComplete);
        // Cleared so the next level starts without a respawn point.
        checkPoints.Clear();
        // Only raises the count: finishing level 2 with 2 unlocked gives 3, while replaying level
        // 1 leaves it as it is.
        if (GameManager.inst.LevelsUnlocked < GameManager.inst.Level + 1)
            GameManager.inst.LevelsUnlocked = GameManager.inst.Level + 1;
        GameManager.inst.CompleteGame();
        UIManager.Activate("LevelCompleteScreen", false);
    }
}
