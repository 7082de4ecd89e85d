/*
 * xUnit tests of movement and contact in the simulated 2D physics: walking, jumping, ceilings,
 * elevators and switches, pickups, the exit, hidden platforms and enemies. Most start from Stage,
 * a floor with player 0 on it, then step frames while holding keys through Input. Positions are
 * checked against the geometry of the boxes placed.
 */
using UnityEngine;
using Xunit;

public class PhysicsTests
{
    /// <summary>A fresh scene with a floor whose top is at y 0, and player 0 standing on it at x.</summary>
    static PlayerScript2 Stage(float x = 0)
    {
        Play.Fresh();
        Level.Ground(0, -0.5f, 40, 1);
        return Level.Player(0, x, KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.S).GetComponent<PlayerScript2>();
    }

    /// <summary>
    /// Returns the highest y the transform reaches over the given frames, counting its y before the
    /// first frame.
    /// </summary>
    static float Peak(Transform t, int frames)
    {
        float peak = t.position.y;
        for (int i = 0; i < frames; i++)
        {
            Play.Frames(1);
            peak = Mathf.Max(peak, t.position.y);
        }
        return peak;
    }

    [Fact]
    public void PlayerStandsThenWalksWithARampUntilAWallStopsIt()
    {
        Transform player = Stage().transform;
        // A wall 1 wide and 4 tall at x 3.5 spans x 3 to 4. The player stops at 2.75, a quarter
        // unit left of the wall's face, which fits a player half a unit wide.
        Level.Ground(3.5f, 2, 1, 4);
        Play.Frames(50);
        Assert.Equal(new Vector3(0, 0.45f, 0), player.position);
        Input.Hold(KeyCode.D);
        // Speed ramps up: the player is at about 0.2 after 16 frames, then covers a steady 0.5 per
        // 10 frames at full speed, when the animator's xSpeed reads 5.
        Play.Frames(16);
        Assert.InRange(player.position.x, 0.15f, 0.25f);
        Play.Frames(20);
        float x = player.position.x;
        Play.Frames(10);
        Assert.Equal(x + 0.5f, player.position.x, 3);
        Assert.Equal(5, player.GetComponentsInChildren<Animator>()[0].GetFloat("xSpeed"));
        Play.Frames(100);
        Assert.Equal(new Vector3(2.75f, 0.45f, 0), player.position);
    }

    [Fact]
    public void PlayerJumpsLowerWhenReleasedEarlyAndLands()
    {
        Transform player = Stage().transform;
        Animator animator = player.GetComponentsInChildren<Animator>()[0];
        Play.Frames(10);
        Input.Hold(KeyCode.W);
        // After five frames with W held the player is airborne with ySpeed 1. Letting go early
        // caps the peak at 0.8 to 1 and turns ySpeed negative, and the player then lands back at
        // 0.45.
        Play.Frames(5);
        Assert.True(animator.GetBool("inAir"));
        Assert.Equal(1, animator.GetFloat("ySpeed"));
        Input.Release(KeyCode.W);
        Assert.InRange(Peak(player, 10), 0.8f, 1);
        Assert.True(animator.GetFloat("ySpeed") < 0);
        Play.Frames(50);
        Assert.Equal(0.45f, player.position.y);
        Assert.False(animator.GetBool("inAir"));

        // Holding W through the whole jump gives the full height, peaking at 2.2 to 2.4.
        Input.Hold(KeyCode.W);
        Assert.InRange(Peak(player, 40), 2.2f, 2.4f);
        Play.Frames(60);
        Assert.Equal(0.45f, player.position.y);
    }

    [Fact]
    public void PlayerJumpEndsUnderACeiling()
    {
        Transform player = Stage().transform;
        // The ceiling, 4 wide and 0.5 tall at y 1.65, has its underside at 1.4. The peak of 0.95
        // is where the top of a 0.9-tall player, centred at 0.45 on the floor, meets it.
        Level.Ground(0, 1.65f, 4, 0.5f);
        Play.Frames(10);
        Input.Hold(KeyCode.W);
        Assert.Equal(0.95f, Peak(player, 40), 3);
        Play.Frames(40);
        Assert.Equal(0.45f, player.position.y);
    }

    [Fact]
    public void CircleKeyTogglesTheRadiusAndTheLevelEndStopsThePlayer()
    {
        PlayerScript2 player = Stage();
        ShowerScript shower = player.GetComponent<ShowerScript>();
        // S switches the radius between 2 and 4; a radius of 3, being neither, stays as set.
        Play.Tap(KeyCode.S);
        Assert.Equal(4, shower.myRadius);
        Play.Tap(KeyCode.S);
        Assert.Equal(2, shower.myRadius);
        shower.myRadius = 3;
        Play.Tap(KeyCode.S);
        Assert.Equal(3, shower.myRadius);

        // After LevelEnded, holding D and W for 30 frames must not move the player at all.
        player.LevelEnded();
        Input.Hold(KeyCode.D);
        Input.Hold(KeyCode.W);
        Play.Frames(30);
        Assert.Equal(new Vector3(0, 0.45f, 0), player.transform.position);
    }

    [Fact]
    public void PlayerRidesAMovingElevator()
    {
        Play.Fresh();
        // There is no floor here. The player, placed on the elevator at y 0.7, must keep that
        // height and follow the elevator's x to one decimal while it moves from 2 toward 6.
        GameObject elevator = Level.Elevator(2, 0, new Vector3(6, 0));
        elevator.GetComponent<ElevatorScript>().enab = true;
        Transform player = Level.Player(0, 2, KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.S).transform;
        player.position = new Vector3(2, 0.7f, 0);
        Play.Frames(100);
        Assert.InRange(elevator.transform.position.x, 3.5f, 4.5f);
        Assert.Equal(elevator.transform.position.x, player.position.x, 1);
        Assert.Equal(0.7f, player.position.y, 3);
    }

    [Fact]
    public void SwitchStartsElevatorsThatGoToAndFroAndPauseAtWaypoints()
    {
        PlayerScript2 player = Stage();
        GameObject movingElevator = Level.Elevator(10, 3, new Vector3(12, 3));
        GameObject pausingElevator = Level.Elevator(10, 6, new Vector3(12, 6));
        pausingElevator.GetComponent<ElevatorScript>().delayBeforeMove = 1;
        // The switch sits at x 1 in player 0's path, so walking right for 30 frames presses it.
        // With delayBeforeMove 1, the second elevator waits at its start and at the far waypoint.
        GameObject button = Level.Switch(1, 0.25f, movingElevator, pausingElevator);
        Play.Frames(50);
        Assert.Equal(10, movingElevator.transform.position.x);
        Input.Hold(KeyCode.D);
        Play.Frames(30);
        Assert.Equal("pressed", button.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(pausingElevator.GetComponent<ElevatorScript>().enab);
        float[] moving = new float[300], pausing = new float[300];
        for (int i = 0; i < 300; i++)
        {
            Play.Frames(1);
            moving[i] = movingElevator.transform.position.x;
            pausing[i] = pausingElevator.transform.position.x;
        }
        // The moving elevator is near 12 by frame 90, back near 10 by 185 and past 11 again by
        // 240. The pausing one has not left 10 at frame 40, holds still beyond 11.8 from frame 150
        // to 190, and is back below 11 by 250.
        Assert.True(moving[90] > 11.8f && moving[185] < 10.1f && moving[240] > 11);
        Assert.Equal(10, pausing[40]);
        Assert.True(pausing[150] > 11.8f && pausing[150] == pausing[190] && pausing[250] < 11);
    }

    [Fact]
    public void OnePlayerControllerWalksJumpsAndFalls()
    {
        Play.Fresh();
        // The floor is 10 wide around x 0, so it ends at x 5; the one-player controller is set up
        // by hand with keys A, D and W.
        Level.Ground(0, -0.5f, 10, 1);
        GameObject o = Level.Make("Player", 0, 0.45f);
        o.AddComponent<Rigidbody2D>();
        Level.Box(o, 0.5f, 0.9f);
        o.AddComponent<PlayerScript>().keys = new[] { KeyCode.A, KeyCode.D, KeyCode.W };
        Play.Frames(10);
        Assert.Equal(0.45f, o.transform.position.y, 3);
        Input.Hold(KeyCode.W);
        Play.Frames(10);
        // While W is held, gravityScale is 0 and the player rises above 1. Within 5 frames of
        // release gravity is 1 again, and the player lands back at 0.45 in 60 frames.
        Assert.Equal(0, o.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(o.transform.position.y > 1);
        Input.Release(KeyCode.W);
        Play.Frames(5);
        Assert.Equal(1, o.GetComponent<Rigidbody2D>().gravityScale);
        Play.Frames(60);
        Assert.Equal(0.45f, o.transform.position.y, 3);

        Input.Hold(KeyCode.D);
        Play.Frames(60);
        // Sixty frames of D reach about x 3, and 100 more carry the player past the floor's edge
        // at 5, where it falls below 0.
        Assert.InRange(o.transform.position.x, 2.9f, 3.1f);
        Assert.Equal(0.45f, o.transform.position.y, 3);
        Play.Frames(100);
        Assert.True(o.transform.position.y < 0);
    }

    [Fact]
    public void OrbIsTakenByAPlayerOnly()
    {
        Transform player = Stage().transform;
        GameObject orb = Level.Orb(1, 0.5f);
        // The crate's box overlaps the orb from the start, with no body. After 5 frames the orb
        // must still be tagged Collectable, so only the player's touch takes it, which clears the
        // tag and hides the orb's sprite and its first child's sprite.
        Level.Box(Level.Make("Crate", 1.2f, 0.5f), 0.5f, 0.5f);
        Play.Frames(5);
        Assert.Equal("Collectable", orb.tag);
        Input.Hold(KeyCode.D);
        Play.Frames(30);
        Assert.Equal("Untagged", orb.tag);
        Assert.False(orb.GetComponent<SpriteRenderer>().enabled);
        Assert.False(orb.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void CirclePickupGrowsTheRadiusAndGoes()
    {
        Transform player = Stage().transform;
        GameObject pickup = Level.Pickup(1, 0.5f);
        Input.Hold(KeyCode.D);
        // Walking into the pickup must leave myRadius at 2.3 and destroy the pickup, whose
        // reference then converts to false.
        Play.Frames(30);
        Assert.Equal(2.3f, player.GetComponent<ShowerScript>().myRadius, 4);
        Assert.False(pickup);
    }

    [Fact]
    public void ExitOpensWithNoOrbLeftAndEndsOnceWithBothPlayersInside()
    {
        PlayerScript2 first = Stage(2.5f);
        Transform second = Level.Player(1, 3.5f, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow).transform;
        Level.CameraRig();
        GameObject orb = Level.Orb(-3, 0.5f);
        EndScript end = Level.Exit(3, 0.75f).GetComponent<EndScript>();
        // Player 0 walks left, away from the exit, with A, which player 1 ignores. The orb is then
        // moved onto player 1, so taking it opens the exit while only one player is inside.
        // finished stays false until player 0 walks back.
        Play.Frames(10);
        Assert.False(end.GetComponent<SpriteRenderer>().enabled);
        Assert.False(end.finished);
        Input.Hold(KeyCode.A);
        Play.Frames(40);
        Input.Release(KeyCode.A);
        orb.transform.position = second.position;
        Play.Frames(2);
        Assert.True(end.GetComponent<SpriteRenderer>().enabled);
        Assert.True(end.GetComponent<Animator>().GetBool("open"));
        Assert.False(end.finished);
        Input.Hold(KeyCode.D);
        Play.Frames(40);
        Assert.True(end.finished);
        float finishedat = end.finishedat;
        Vector3 at = first.transform.position;
        // Ten more frames must change neither finishedat nor player 0's position, so the end fires
        // once and the player stays frozen.
        Play.Frames(10);
        Assert.Equal(finishedat, end.finishedat);
        Assert.Equal(at, first.transform.position);
    }

    [Fact]
    public void HiddenPlatformFadesInInsideACircleAndOutAfter()
    {
        ShowerScript shower = Stage().GetComponent<ShowerScript>();
        GameObject platform = Level.Hidden(6, 2, 2, 0.5f).transform.GetChild(0).gameObject;
        SpriteRenderer sprite = platform.GetComponent<SpriteRenderer>();
        Collider2D box = platform.GetComponent<Collider2D>();
        Play.Frames(10);
        Assert.False(box.enabled);
        shower.myRadius = 8;
        // With radius 8 the platform's collider turns on after exactly 20 frames, when alpha is
        // full and the circle child's scale is 3.2.
        Play.Frames(19);
        Assert.False(box.enabled);
        Play.Frames(1);
        Assert.True(box.enabled);
        Assert.Equal(1, sprite.color.a);
        Assert.Equal(new Vector3(3.2f, 3.2f, 1), shower.transform.GetChild(0).localScale);
        shower.myRadius = 2;
        // Back at radius 2 the platform fades out: it is still solid with alpha 0.3 to 0.6 after
        // 40 frames, and off with alpha 0 after 80.
        Play.Frames(40);
        Assert.True(box.enabled);
        Assert.InRange(sprite.color.a, 0.3f, 0.6f);
        Play.Frames(40);
        Assert.False(box.enabled);
        Assert.Equal(0, sprite.color.a);
    }

    [Fact]
    public void EnemyInACircleChasesTheNearestPlayerFacingItsWayFor3s()
    {
        ShowerScript near = Stage().GetComponent<ShowerScript>();
        // Player 1 at x 5 has a tiny circle, so only player 0's circle can wake the enemy at
        // (3,5). Yet player 1 is nearer, about 4.97 away against about 5.45 for player 0, so the
        // chase goes right, with positive velocity and scale x -1.
        Level.Player(1, 5, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow).GetComponent<ShowerScript>().myRadius = 0.1f;
        GameObject enemy = Level.Enemy(3, 5);
        Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
        Play.Frames(10);
        Assert.Equal(0, body.gravityScale);
        near.myRadius = 6;
        Play.Frames(10);
        Assert.Equal(1, body.gravityScale);
        Assert.True(body.velocity.x > 0.2f);
        Assert.Equal(-1, enemy.transform.localScale.x);
        Play.Frames(1);
        Assert.Equal(-1, enemy.transform.localScale.x);
        near.myRadius = 0.1f;
        // After the circle shrinks, the enemy stays activ for 140 frames and is no longer activ 20
        // frames later.
        Play.Frames(140);
        Assert.True(enemy.GetComponent<VihuScript>().activ);
        Play.Frames(20);
        Assert.False(enemy.GetComponent<VihuScript>().activ);
    }
}
