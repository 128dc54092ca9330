/*
 * Checks the ball inside Level1: rolling with D, jumping with W and its cooldown, spinner hits and
 * the invincibility window, the void, and the landing squash, trail and hit flash. It also checks
 * that the camera trails the ball. Each test enters through the base class's Enter, then moves the
 * ball with Place, which clears its velocity and runs one frame. Height 0.4 at x 24 is inside the
 * spinner, 0.5 at x 10 is away from it, and y -7 is the void.
 */
using UnityEngine;
using Xunit;
using State = GameStateMachine.GameState;

public class PlayerTests : Play
{
    [Fact]
    public void DAndWRollAndJumpTheBallWithDragOnlyOnTheGround()
    {
        Enter();
        PlayerMovement movement = Player.GetComponent<PlayerMovement>();
        Transform ball = Player.transform.Find("PlayerPivot/Player");
        Hold(KeyCode.D, 1f);
        Assert.True(Player.transform.position.x > 3f);
        // After 1 s of D, the speed has settled at moveSpeed and the ground drag applies.
        Assert.Equal(movement.moveSpeed, Body.velocity.x, 3);
        Assert.Equal(movement.groundDrag, Body.drag);
        Vector3 up = ball.up;
        Press(KeyCode.D);
        // The z of the cross product of the old and new up vectors is negative, which means a
        // clockwise turn.
        Assert.True(up.x * ball.up.y - up.y * ball.up.x < 0f, "the ball spins clockwise rolling right");

        Press(KeyCode.W);
        // One frame after W, the vertical speed equals jumpForce to three decimals.
        Assert.Equal(movement.jumpForce, Body.velocity.y, 3);
        Seconds(0.3f);
        Assert.True(Player.transform.position.y > 1f && !movement.isGrounded);
        // In the air, drag drops to 0.
        Assert.Equal(0f, Body.drag);
    }

    [Fact]
    public void NoSecondJumpDuringTheCooldown()
    {
        Enter();
        float jumpForce = Player.GetComponent<PlayerMovement>().jumpForce;
        Press(KeyCode.W);
        Press(KeyCode.W);
        // A second W inside the cooldown gives no new jump, so the speed keeps falling from
        // jumpForce.
        Assert.True(Body.velocity.y < jumpForce - 0.5f);
        Seconds(1f);
        Press(KeyCode.W);
        // After 1 s, landed and past the cooldown, W jumps again.
        Assert.Equal(jumpForce, Body.velocity.y, 3);
    }

    [Fact]
    public void SpinnerCostsOneLifePerInvincibilityWindowWhileInside()
    {
        Enter();
        Assert.Equal("Score: 300", Lives);
        Place(24f, 0.4f);
        // Entering the spinner costs one life at once.
        Assert.Equal("Score: 200", Lives);
        Place(10f, 0.5f);
        Place(24f, 0.4f);
        // Re-entering right away costs nothing; staying inside costs the next life once the window
        // from the first hit ends, between 0.4 and 0.6 s later.
        Seconds(0.4f);
        Assert.Equal("Score: 200", Lives);
        Seconds(0.2f);
        Assert.Equal("Score: 100", Lives);
        Place(10f, 0.5f);
        Seconds(1f);
        Assert.Equal("Score: 100", Lives);
        Place(24f, 0.4f);
        // With the window long over, the third hit takes the last life and ends the game.
        Assert.Equal(("Score: 0", State.GameOver), (Lives, State));
    }

    [Fact]
    public void VoidTakesAllLivesEvenWhileInvincible()
    {
        Enter();
        Place(24f, 0.4f);
        // The void ends the game one frame after a hit, while the invincibility window is still
        // open.
        Place(0f, -7f);
        Assert.Equal(("Score: 0", State.GameOver), (Lives, State));
    }

    [Fact]
    public void LandingSquashesThePivotTheTrailMovesAndAHitFlashes()
    {
        Enter();
        Transform pivot = Player.transform.Find("PlayerPivot");
        Transform ball = pivot.Find("Player");
        TrailRenderer trail = ball.GetComponent<TrailRenderer>();
        float middle = trail.widthCurve.keys[1].time;
        Press(KeyCode.W);
        // Jumping moves the middle key of the trail's width curve.
        Assert.NotEqual(middle, trail.widthCurve.keys[1].time);
        Seconds(0.3f);
        // Frames run until the pivot's y scale leaves 1, at most 100 of them, to catch the
        // landing.
        for (int frame = 0; frame < 100 && pivot.localScale.y == 1f; frame++)
        {
            Engine.Frame();
        }
        Assert.True(pivot.localScale.y < 1f && pivot.localScale.x > 1f);
        Seconds(0.5f);
        // Within 0.5 s the squash has settled back to 1.
        Assert.Equal("(1.00, 1.00, 1.00)", pivot.localScale.ToString());

        Material material = ball.GetComponent<Renderer>().material;
        Place(24f, 0.4f);
        Seconds(0.1f);
        // 0.1 s after a hit, the emission red is mid-flash; by 0.3 s it is back to 0.
        Assert.InRange(material.GetColor("_EmissionColor").r, 0.3f, 0.7f);
        Seconds(0.2f);
        Assert.Equal(0f, material.GetColor("_EmissionColor").r);
    }

    [Fact]
    public void CameraTrailsThePlayerAndKeepsItsStartingOffset()
    {
        Enter();
        Transform camera = GameObject.Find("Camera").transform;
        Hold(KeyCode.D, 0.5f);
        // While the player moves, the camera lags behind in x.
        Assert.True(Player.transform.position.x - camera.position.x > 0.1f);
        Seconds(3f);
        Vector3 offset = camera.position - Player.transform.position;
        // After 3 s with D released, the camera has caught up to its starting offset: 0 in x, 2.5
        // up and 10 back.
        Assert.Equal(0f, offset.x, 2);
        Assert.Equal(2.5f, offset.y, 2);
        Assert.Equal(-10f, offset.z, 2);
    }
}
