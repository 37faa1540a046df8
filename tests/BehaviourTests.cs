/*
 * Exercises small gameplay behaviours in a simulated scene: trigger pads that react only to the
 * player, timers that hide or destroy their object, animator parameter setters, a drag reset, pose
 * copying, texture scrolling and waypoint listing. Each test builds its objects, advances time
 * with Frames or Run, then checks active state, animator values or positions, and most also
 * require Engine.exceptions to stay empty.
 */
using UnityEngine;
using Xunit;

public class BehaviourTests : Scene
{
    /// <summary>A trigger box that the player's body can walk into.</summary>
    static GameObject Pad(string name, Vector3 at)
    {
        var pad = Box(name, at);
        // Marking the box collider as a trigger lets a rigidbody walk into it, so the pad's
        // trigger callbacks run without the body being pushed back.
        pad.GetComponent<BoxCollider>().isTrigger = true;
        return pad;
    }

    [Fact]
    public void HideAndDestroy_PlayerTouchHides_TimersHideAndDestroy_DisableRaisesTheEvent()
    {
        var gate = Pad("Gate", new Vector3(0, 0, 5));
        gate.AddComponent<GamePlayOnTrigger>();
        var sign = Pad("Sign", new Vector3(0, 0, 10));
        sign.AddComponent<SetFalseOnTrigger>();
        int disabled = 0;
        sign.AddComponent<OnDisableEvent>().onDisAble.AddListener(() => disabled++);
        var player = Box("Player", Vector3.zero, "Player");
        player.AddComponent<Rigidbody>();
        var enemy = Box("Enemy", new Vector3(0, 9, 0), "Enemy");
        enemy.AddComponent<Rigidbody>();
        var banner = Obj("Banner");
        banner.AddComponent<SetFalseMe>().time = 1;
        var smoke = Obj("Smoke");
        smoke.AddComponent<destroyMeAfter>().time = 1;
        Frames(1);

        // The enemy enters the gate first, and the gate must stay active, so only the player's
        // body hides it.
        enemy.transform.position = gate.transform.position;
        Frames(1);
        Assert.True(gate.activeSelf);
        player.transform.position = gate.transform.position;
        Frames(1);
        Assert.False(gate.activeSelf);
        player.transform.position = sign.transform.position;
        Frames(1);
        Assert.False(sign.activeSelf);
        // Deactivating the sign must raise onDisAble exactly once; a second call would make the
        // count 2.
        Assert.Equal(1, disabled);
        // A destroyed Unity object converts to false, so smoke passing this check means it still
        // exists before its one-second timer runs.
        Assert.True(banner.activeSelf && smoke);
        // One second matches the time of 1 given to both SetFalseMe and destroyMeAfter, so both
        // have fired when it ends.
        Run(1);
        Assert.False(banner.activeSelf);
        Assert.False(smoke);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AnimationParameters_SpeedForwardPickThrowAndDragReset()
    {
        var rider = Obj("Rider", null, true, typeof(Animator), typeof(SetMyAnim), typeof(SetAnimator), typeof(ThrowAnim), typeof(Rigidbody), typeof(SettingDrag));
        var anim = rider.GetComponent<Animator>();
        rider.GetComponent<SetMyAnim>().animString = "Speed";
        var thrower = rider.GetComponent<ThrowAnim>();
        thrower.anm = anim;
        var body = rider.GetComponent<Rigidbody>();
        body.drag = 5;
        Frames(1);

        rider.GetComponent<SetMyAnim>().SetMySpeed();
        Assert.Equal(1f, anim.GetFloat("Speed"));
        // Holding W for two frames must leave Forward at 0.5, and one frame after release it must
        // be back at 0.
        Engine.KeyDown(KeyCode.W);
        Frames(2);
        Assert.Equal(0.5f, anim.GetFloat("Forward"));
        Engine.KeyUp(KeyCode.W);
        Frames(1);
        Assert.Equal(0f, anim.GetFloat("Forward"));
        // Picking sets the integer Abc to 1 and throwing sets it to 2, on the same animator the
        // thrower was given.
        thrower.OnPickAnim();
        Assert.Equal(1, anim.GetInteger("Abc"));
        thrower.OnThrowAnimSwitch();
        Assert.Equal(2, anim.GetInteger("Abc"));

        rider.GetComponent<SettingDrag>().OnDragProperty();
        // Drag must still be 5 after 0.9 s and 0 after 1.1 s, so the reset lands between those two
        // times after OnDragProperty.
        Run(0.9f);
        Assert.Equal(5f, body.drag);
        Run(0.2f);
        Assert.Equal(0f, body.drag);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void FollowScrollPath_CopiesThePoseScrollsWithTimeListsTheChildren()
    {
        var player = Obj("Player");
        var shadow = Add<GetTransfer>("Shadow");
        shadow.player = player.transform;
        var river = Obj("River", null, true, typeof(MeshRenderer), typeof(MovingEnvTexture));
        river.GetComponent<MovingEnvTexture>().scrollSpeedY = 0.25f;
        var path = Add<WayPoints>("Path");
        var a = Obj("A", path.transform);
        var b = Obj("B", path.transform);
        var c = Obj("C", a.transform);
        Obj("Hidden", path.transform, false);
        Frames(1);

        player.transform.position = new Vector3(1, 2, 3);
        player.transform.eulerAngles = new Vector3(0, 90, 0);
        // The shadow must copy the player's position and its 90 degree yaw within these frames,
        // while the river's offset grows with time.
        Frames(49);
        Assert.Equal(player.transform.position, shadow.transform.position);
        Assert.Equal(90f, shadow.transform.eulerAngles.y, 3);
        var offset = river.GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex");
        Assert.Equal(0.5f, offset.x, 4);
        // With scrollSpeedY 0.25 the y offset is expected to be 0.25 after the fifty frames run so
        // far.
        Assert.Equal(0.25f, offset.y, 4);

        path.gameObject.SendMessage("OnDrawGizmos");
        // The list is built depth first: A, then its child C, then B; the child created with false
        // is left out.
        Assert.Equal(new[] { a.transform, c.transform, b.transform }, path.paht_objs);
        Assert.Empty(Engine.exceptions);
    }
}
