/*
 * Drives Level1 from the title screen and checks four of its behaviours: the fading platform, the
 * contact flag on the outer cube, the spinner column and the editor-time sizing of the platform.
 * Three tests use the base class's Enter, which waits out loading and the control delay. The
 * spinner and editor tests instead click Start and run single frames, so they can change fields
 * before those values are used. Placing the ball at x 16.5 puts it on the fading platform, and x
 * 10 moves it off.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void PlatformFadesUnderThePlayerVanishesAndReturns()
    {
        Enter();
        GameObject outer = GameObject.Find("OuterCube");
        Renderer innerRenderer = GameObject.Find("InnerCube").GetComponent<Renderer>();
        Material material = outer.GetComponent<Renderer>().material;
        // Place also runs one frame, so the contact is picked up before the fade clock starts.
        Place(16.5f, 0.45f);
        Seconds(1.5f);
        // At 1.5 s, both the alpha and the blue of the emission sit near half; by 3.1 s the
        // platform is gone.
        Assert.InRange(material.color.a, 0.45f, 0.55f);
        Assert.InRange(material.GetColor("_EmissionColor").b, 0.45f, 0.55f);
        Seconds(1.6f);
        Assert.False(outer.GetComponent<Collider>().enabled || outer.GetComponent<Renderer>().enabled || innerRenderer.enabled);
        Seconds(1f);
        // With the collider off, the ball falls through, and a second later it is below -1.
        Assert.True(Player.transform.position.y < -1f);
        Seconds(4.1f);
        // 4.1 s more, 8.2 s after landing, the collider and both renderers are back on.
        Assert.True(outer.GetComponent<Collider>().enabled && outer.GetComponent<Renderer>().enabled && innerRenderer.enabled);
        // Coming back restores full alpha and full emission blue rather than keeping the faded
        // values.
        Assert.Equal((1f, 1f), (material.color.a, material.GetColor("_EmissionColor").b));
    }

    [Fact]
    public void LeavingEarlyCancelsTheFadeButNotOnceThePlatformIsGone()
    {
        Enter();
        Collider outer = GameObject.Find("OuterCube").GetComponent<Collider>();
        Material material = outer.GetComponent<Renderer>().material;
        Place(16.5f, 0.45f);
        Seconds(1f);
        // Leaving after 1 s resets alpha to 1 within the single frame that Place runs.
        Place(10f, 0.5f);
        Assert.Equal(1f, material.color.a);
        Seconds(3f);
        // 4 s after landing, past the point where the fade would have ended, the collider is still
        // on, so the fade really stopped.
        Assert.True(outer.enabled);

        Place(16.5f, 0.45f);
        // Staying 4 s lets the platform vanish and drop the ball; once it is gone, leaving no
        // longer cancels anything, and the platform returns within 8.5 s of the landing.
        Seconds(4f);
        Assert.True(!outer.enabled && Player.transform.position.y < -1f);
        Seconds(4.5f);
        Assert.True(outer.enabled);
    }

    [Fact]
    public void InnerIsContactedWhileTheBallIsOnTheOuterCube()
    {
        Enter();
        Inner inner = GameObject.Find("OuterCube").GetComponent<Inner>();
        Assert.False(inner.contacted);
        Place(16.5f, 0.45f);
        // One frame of contact is enough to set the flag, and one frame away clears it.
        Assert.True(inner.contacted);
        Place(10f, 0.5f);
        Assert.False(inner.contacted);
    }

    [Fact]
    public void SpinnerBuildsItsColumnTurnsByItsOffsetAndSpins()
    {
        Click("Start");
        Engine.Frame();
        SpinnerControls spinner = GameObject.Find("Spinner").GetComponent<SpinnerControls>();
        // These fields are set one frame after Start is clicked, before the frame that builds the
        // column, which then holds three balls.
        spinner.numberOfBalls = 3;
        spinner.rotationOffset = 90f;
        Engine.Frame();
        Transform column = spinner.transform;
        // The three balls sit at 1.25, 2.00 and 2.75 along the column, 0.75 apart.
        Assert.Equal("1.25 2.00 2.75", string.Join(" ", column.children.Select(ball => ball.localPosition.y.ToString("F2"))));
        CapsuleCollider capsule = spinner.GetComponent<CapsuleCollider>();
        Assert.True(capsule.isTrigger);
        // The trigger capsule spans the column: height 3 centred at 1.5 covers 0 to 3, with radius
        // 0.25.
        Assert.Equal((0.25f, 3f, 1.5f), (capsule.radius, capsule.height, capsule.center.y));

        // This is the angle of the column's up vector from world up, in degrees counterclockwise;
        // right after the build it shows the 90-degree offset.
        float angle = MathF.Atan2(-column.up.x, column.up.y) * Mathf.Rad2Deg;
        Assert.InRange(angle, 90f, 91f);
        Seconds(1f);
        // One second of spinning adds about 30 degrees counterclockwise.
        Assert.InRange(MathF.Atan2(-column.up.x, column.up.y) * Mathf.Rad2Deg - angle, 29.9f, 30.1f);
        // Comparing the two-decimal strings keeps float rounding out of the check; the top ball
        // follows the rotated column, 2.75 up it.
        Assert.Equal((column.position + column.up * 2.75f).ToString(), column.children[2].position.ToString());
    }

    [Fact]
    public void EditorPassSizesThePlatformClampsFactorsAndDrawsTheSpinnerGizmo()
    {
        Click("Start");
        Engine.Frame();
        ScaleInner scaleInner = GameObject.Find("Platform").GetComponent<ScaleInner>();
        scaleInner.scaleXFactor = 2f;
        scaleInner.scaleYFactor = 1f;
        // Console output is captured around EditorPass to read the gizmo line it prints.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Engine.EditorPass();
        Console.SetOut(console);
        Assert.Contains("gizmo line (24.00, -0.10, 0.00) to (24.00, 4.15, 0.00)", output.ToString());
        Assert.Equal("(2.00, 1.00, 1.00)", scaleInner.childObject.localScale.ToString());
        // The outer cube is the inner scale plus 0.05 on each axis; the collider keeps the inner x
        // of 2 and is 1.2 on the other axes, 0.2 more than the inner scale.
        Assert.Equal("(2.05, 1.05, 1.05)", GameObject.Find("OuterCube").transform.localScale.ToString());
        Assert.Equal("(2.00, 1.20, 1.20)", GameObject.Find("Platform").GetComponent<BoxCollider>().size.ToString());

        scaleInner.scaleXFactor = 3f;
        // A normal frame does not resize anything: with the factor at 3, the outer cube keeps
        // 2.05, so the sizing shown here runs only in the editor pass.
        Engine.Frame();
        Assert.Equal("(2.05, 1.05, 1.05)", GameObject.Find("OuterCube").transform.localScale.ToString());

        scaleInner.scaleXFactor = -1f;
        Engine.EditorPass();
        // A negative factor is clamped to 0, and the child's x scale follows it.
        Assert.Equal((0f, 0f), (scaleInner.scaleXFactor, scaleInner.childObject.localScale.x));
    }
}
