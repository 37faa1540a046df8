/*
 * Checks the trigger and collision relays by stepping a simulated physics world frame by frame.
 * Boxes are moved into and out of overlap with a sensor or action object. The results come from a
 * Handler that logs each relayed message in order, from counters hung on UnityEvent listeners, and
 * from the other object's tag, active flag and collider. Engine.exceptions must stay empty. Each
 * setup steps a frame before the first overlap.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class TriggerTests : Scene
{
    /// <summary>The handler that the Inspector names on an ancestor: it notes each message.</summary>
    class Handler : MonoBehaviour
    {
        /// <summary>
        /// Entries are "verb name" strings in arrival order, so comparing the whole list checks
        /// both which messages arrived and their order.
        /// </summary>
        public readonly List<string> got = new List<string>();
        void OnHit(GameObject g) => got.Add("hit " + g.name);
        void OnStay(GameObject g) => got.Add("stay " + g.name);
        void OnLeave(GameObject g) => got.Add("leave " + g.name);
        void OnFire(GameObject g) => got.Add("fire " + g.name);
    }

    /// <summary>A body with a trigger child that relays to the body's Handler.</summary>
    static (Handler, SendMsgToParent) Rig()
    {
        // Unity reports trigger contacts only when one of the pair has a Rigidbody; the moved
        // boxes have none, so the root carries it while the trigger is its child.
        var handler = Obj("Rig", null, true, typeof(Rigidbody)).AddComponent<Handler>();
        var relay = Box("Sensor", Vector3.zero, parent: handler.transform).AddComponent<SendMsgToParent>();
        relay.GetComponent<BoxCollider>().isTrigger = true;
        relay.parentFnOnTriggerEnter = "OnHit";
        relay.prntFnOnTrgStay = "OnStay";
        relay.parentFnOnTriggerExit = "OnLeave";
        relay.parentFnOnParticleCol = "OnFire";
        Frames(1);
        return (handler, relay);
    }

    static readonly Vector3 Far = new Vector3(9, 0, 0);

    /// <summary>Moves a box onto a point for n frames, then away for one.</summary>
    static void Touch(GameObject other, int n, Vector3 at = default)
    {
        // With the untagged action, n = 3 yields one enter, two stays and one exit.
        other.transform.position = at;
        Frames(n);
        other.transform.position = Far;
        Frames(1);
    }

    /// <summary>Counts of On_Trigger, On_Trigger_Stay and On_Trigger_Exit.</summary>
    static int[] Counts(OnTriggerAction a)
    {
        // Index 0 counts enters, 1 stays and 2 exits; the listeners fill the array in place, so it
        // is read after the frames have run.
        var n = new int[3];
        a.On_Trigger.AddListener(() => n[0]++);
        a.On_Trigger_Stay.AddListener(() => n[1]++);
        a.On_Trigger_Exit.AddListener(() => n[2]++);
        return n;
    }

    [Fact]
    public void SendMsgToParent_RelaysTriggersAndParticleHitsByTag()
    {
        var (handler, relay) = Rig();
        // Snow held for two frames relays only its stay and exit, while PickMe for one frame
        // relays only an enter; the particle hit is sent straight to the relay.
        Touch(Box("Snow", Far, "Snow"), 2);
        Touch(Box("Pick", Far, "PickMe"), 1);
        var fire = Obj("Fire");
        fire.tag = "Fire";
        relay.gameObject.SendMessage("OnParticleCollision", fire);
        Assert.Equal(new[] { "stay Snow", "leave Snow", "hit Pick", "fire Fire" }, handler.got);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void SendMsgToParent_PlaceHereSendsItselfAndHidesTheOther_OtherTagsAreIgnored()
    {
        var (handler, relay) = Rig();
        var spot = Box("Spot", Far, "PlaceHere");
        // A PlaceHere contact sends the Sensor itself, not the other box, and deactivates that
        // box; a Player held for two frames sends nothing.
        Touch(spot, 1);
        Touch(Box("Player", Far, "Player"), 2);
        Assert.Equal(new[] { "hit Sensor" }, handler.got);
        Assert.False(spot.activeSelf);
    }

    [Fact]
    public void TriggerAndCollisionActions_HangTheLoadAndEndTheGameOnAHit()
    {
        var gm = Session();
        var hook = Add<OnTriggerAction>("Hook");
        hook.transform.position = new Vector3(0, 5, 0);
        hook.useTag = true;
        hook.otherTags = new[] { "Load" };
        hook.onHook = hook.activeMesh = hook.deactiveOtherColl = hook.deActiveFirstChild = true;
        int fired = 0;
        hook.On_Trigger.AddListener(() => fired++);
        // The load starts half a unit above the hook, already overlapping it on the first frame.
        var load = Box("Load", new Vector3(0, 5.5f, 0), "Load");
        var mesh = load.AddComponent<MeshRenderer>();
        mesh.enabled = false;
        var label = Obj("Label", load.transform);
        // Across three frames On_Trigger fires just once.
        Frames(3);
        Assert.Equal(1, fired);
        Assert.Same(hook.transform, load.transform.parent);
        Assert.Equal(hook.transform.position, load.transform.position);
        Assert.True(mesh.enabled && !label.activeSelf);
        Assert.False(load.GetComponent<BoxCollider>().enabled);

        var truck = Obj("Truck", null, true, typeof(BoxCollider), typeof(OnCollisionAction)).GetComponent<OnCollisionAction>();
        // The listener turns a collision into OnLevelFail on the truck; the game-over panel is the
        // effect observed.
        truck.On_Collision.AddListener(() => truck.gameObject.SendMessage("OnLevelFail"));
        Frames(1);
        Assert.False(gm.pnGameOver.activeSelf);
        // The wall overlaps the truck at the origin, and one frame later the panel shows.
        Box("Wall", Vector3.zero);
        Frames(1);
        Assert.True(gm.pnGameOver.activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void OnTriggerAction_OptionsActOnListedTagsOnly()
    {
        var act = Add<OnTriggerAction>("Gate");
        act.useTag = true;
        act.otherTags = new[] { "Bin", "Crate" };
        act.playOtherTween = act.otherRdBody = act.switchChild = true;
        var crate = Box("Crate", Far, "Crate");
        var tween = crate.AddComponent<DOTweenAnimation>();
        var body = crate.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        var shut = Obj("Shut", crate.transform);
        var open = Obj("Open", crate.transform, false);
        var other = Box("Other", Far, "Player");
        Obj("Child", other.transform);
        Frames(1);
        // The test gave the gate no collider; after one frame it has a BoxCollider set as a
        // trigger.
        Assert.True(act.GetComponent<BoxCollider>().isTrigger);

        // The crate (listed tag) and the other box (Player) reach the gate together, but only the
        // crate is changed.
        other.transform.position = crate.transform.position = Vector3.zero;
        Frames(1);
        Assert.Equal("Untagged", crate.tag);
        Assert.True(!body.isKinematic && body.useGravity);
        Assert.True(!shut.activeSelf && open.activeSelf);
        other.transform.position = Far;
        Frames(10);
        // After the contact the crate's height ends above 0.01.
        Assert.True(crate.transform.position.y > 0.01f);
        Assert.Equal("Player", other.tag);
        Assert.True(other.transform.GetChild(0).gameObject.activeSelf);

        var bin = Add<OnTriggerAction>("Bin");
        bin.transform.position = new Vector3(0, 20, 0);
        bin.useTag = bin.destroyOther = true;
        bin.otherTags = new[] { "Bin" };
        var junk = Box("Junk", bin.transform.position, "Bin");
        Frames(1);
        // A destroyed Unity object compares as false, so this checks that the Bin-tagged box was
        // destroyed within one frame.
        Assert.False(junk);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void OnTriggerAction_WithTagsStayFiresOnce_WithoutTagsEveryContactFires()
    {
        var tagged = Add<OnTriggerAction>("Tagged");
        tagged.useTag = true;
        tagged.otherTags = new[] { "Snow" };
        var any = Add<OnTriggerAction>("Any");
        any.transform.position = new Vector3(0, 20, 0);
        int[] t = Counts(tagged), a = Counts(any);
        Frames(1);
        var snow = Box("Snow", Far, "Snow");
        Touch(snow, 3);
        Touch(snow, 3);
        Touch(Box("Rock", Far), 3);
        // Two 3-frame Snow contacts give two enters and two exits, with Rock adding none, but only
        // one stay in total.
        Assert.Equal(new[] { 2, 1, 2 }, t);
        Touch(snow, 3, any.transform.position);
        // The untagged action counts one 3-frame Snow contact as one enter, two stays and one
        // exit.
        Assert.Equal(new[] { 1, 2, 1 }, a);
    }

    [Fact]
    public void OnCollisionAction_FiresOncePerMatchingTagAndDestroysOnlyThose()
    {
        var act = Obj("Cart", null, true, typeof(BoxCollider), typeof(OnCollisionAction)).GetComponent<OnCollisionAction>();
        act.useTag = act.destroyOther = true;
        // Rock is listed twice, so one Rock contact fires the event twice, while an unlisted Tree
        // fires nothing and is kept.
        act.otherTags = new[] { "Rock", "Gem", "Rock" };
        int n = 0;
        act.On_Collision.AddListener(() => n++);
        var tree = Box("Tree", Vector3.zero, "Tree");
        Frames(3);
        Assert.Equal(0, n);
        Assert.True(tree);
        var rock = Box("Rock", Vector3.zero, "Rock");
        Frames(3);
        Assert.Equal(2, n);
        Assert.False(rock);
    }
}
