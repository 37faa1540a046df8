/*
 * Drives touch-based level scripts through a simulated engine and checks when the GameManager's
 * level-complete panel shows. TouchScene turns a world point into the screen pixel where the main
 * camera sees it, hands that to Engine.Touch and steps one frame, so each touch is handled before
 * the next line runs. Each test builds its props as boxes and steps one frame before any input. It
 * then advances by taps, drags, animation events sent by SendMessage, direct calls or seconds of
 * Run time.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Touches at world points that the main camera, looking along +z, sees.</summary>
public abstract class TouchScene : Scene
{
    protected static GameManager Level()
    {
        // Touch reads Camera.main, so any test that touches needs this camera, 50 units in front
        // of the z = 0 plane the props use.
        MainCamera(new Vector3(0, 0, -50));
        return Session();
    }

    protected static Transform P(float x, float y, float z = 0)
    {
        var t = Obj("Point").transform;
        t.position = new Vector3(x, y, z);
        return t;
    }

    /// <summary>Adds the hint tween, standing still so that the geometry stays exact.</summary>
    protected static GameObject Anim(GameObject g)
    {
        g.AddComponent<DOTweenAnimation>().endValueV3 = Vector3.zero;
        return g;
    }

    /// <summary>
    /// The world offset from the camera is divided by h, which grows with depth, and then scaled
    /// around Centre; x is also divided by 0.5625. Example: camera (0,0,-50) and world (0,0,0) give
    /// h = 28.87 and pixel (540, 960); world (0, 28.87, 0) gives y = 1920.
    /// </summary>
    protected static void Touch(TouchPhase phase, Vector3 world)
    {
        var c = Camera.main.transform.position;
        float h = (world.z - c.z) * 0.57735f;
        Engine.Touch(phase, new Vector2(((world.x - c.x) / h / 0.5625f + 1) * 540, ((world.y - c.y) / h + 1) * 960));
        Frames(1);
    }

    /// <summary>
    /// Each of the three touches is followed by its own frame: press at the object, then move and
    /// lift at the target.
    /// </summary>
    protected static void Drag(GameObject from, Vector3 to)
    {
        Touch(TouchPhase.Began, from.transform.position);
        Touch(TouchPhase.Moved, to);
        Touch(TouchPhase.Ended, to);
    }
}

public class TouchTests : TouchScene
{
    GameManager gm;
    GameObject[] p;

    /// <summary>The refinery, and its four props one behind another in the middle of the screen.</summary>
    T Refinery<T>() where T : Component
    {
        gm = Level();
        // The props sit at z 0, 1, 2 and 3, so the camera's central ray through the origin passes
        // through all four.
        p = Enumerable.Range(0, 4).Select(z => Anim(Box("Prop", new Vector3(0, 0, z), "PickMe"))).ToArray();
        return Obj("Refinery", null, true, typeof(Animator)).AddComponent<T>();
    }

    static void Tap() => Touch(TouchPhase.Began, Vector3.zero);

    [Fact]
    public void OilRefining_StagesWaitForTapsThenTheFillButton()
    {
        var rf = Refinery<OilRefiningProcess>();
        (rf.filler1, rf.filler2, rf.needle, rf.filler3) = (p[0], p[1], p[2], p[3]);
        rf.fillerButton = Obj("FillButton", null, false);
        rf.soapParticles_1 = Add<ParticleSystem>("Soap");
        var anim = rf.GetComponent<Animator>();
        Frames(1);
        // Each event pauses the animator. The first four stages are resumed by a tap; from the
        // fifth (i = 4) the fill button shows and OnFillBtn resumes instead, at speed 0.1.
        for (int i = 0; i < 6; i++)
        {
            rf.gameObject.SendMessage("OnAnimationEvent");
            Assert.Equal(0f, anim.speed);
            Assert.Equal(i >= 4, rf.fillerButton.activeSelf);
            if (i < 4) Tap();
            else rf.OnFillBtn();
            Assert.Equal(0.1f, anim.speed);
        }
        Assert.False(Completed(gm));
        // Only a seventh event, after all six stages, completes the level.
        rf.gameObject.SendMessage("OnAnimationEvent");
        Assert.True(Completed(gm));
    }

    [Fact]
    public void OilRefiningL10_OneTapAStageAfterItsEventThenTheHandle()
    {
        var rf = Refinery<OilRefiningProcessL10>();
        (rf.filler1, rf.filler2, rf.needle, rf.filler3) = (p[0], p[1], p[2], p[3]);
        // The handle stands at z -1, in front of every prop, with its collider off.
        rf.fillHandle = Anim(Box("Handle", new Vector3(0, 0, -1), "PickMe"));
        rf.fillHandle.GetComponent<BoxCollider>().enabled = false;
        Frames(1);
        Tap();
        Assert.Equal(0, rf.counter);
        for (int i = 1; i <= 6; i++)
        {
            rf.gameObject.SendMessage("OnAnimationEvent");
            // Two taps after each event raise counter by only one, so after event i it equals i.
            Tap();
            Tap();
            Assert.Equal(i, rf.counter);
        }
        Assert.False(Completed(gm));
        rf.gameObject.SendMessage("OnAnimationEvent");
        Assert.True(Completed(gm));
    }

    [Fact]
    public void PlacingObjects_SendsEachGroupToItsSpots()
    {
        var gm = Session();
        var po = Add<PlacingObjects>("Placer");
        po.materials = new[] { Obj("Group0"), Obj("Group1") };
        po.group = new PlacingObjects.parent[2];
        // k / 3 puts pieces 0–2 under Group0 and pieces 3–4 under Group1, so the first group has
        // three pieces but only two spots.
        for (int k = 0; k < 5; k++) Obj("Piece", po.materials[k / 3].transform);
        for (int g = 0; g < 2; g++) po.group[g].PlacingPos = new[] { P(g, 0).gameObject, P(g, 1).gameObject };
        Frames(1);
        for (int g = 0; g < 2; g++)
        {
            // Each call handles the next group; 2.5 s later that group is inactive and the first
            // two childList entries sit on its spots.
            po.OnPlacingPosition();
            Run(2.5f);
            Assert.False(po.materials[g].activeSelf);
            for (int i = 0; i < 2; i++)
                Assert.Equal(po.group[g].PlacingPos[i].transform.position, po.childList[i].transform.position);
        }
        Assert.False(Completed(gm));
        Run(5);
        Assert.True(Completed(gm));
    }

    [Fact]
    public void PlaceObjOnOtherPos_SendsEachMaterialToItsPosition()
    {
        var gm = Session();
        var pl = Add<PlaceObjOnOtherPos>("Placer");
        pl.materials = new[] { Obj("M0", pl.transform), Obj("M1", pl.transform) };
        pl.positions = new[] { P(0, 5), P(3, 5) };
        Frames(1);
        for (int i = 0; i < 2; i++)
        {
            // Each call takes the next material, which after 1.6 s has left the placer and stands
            // on the matching position.
            pl.OnPlacingObj();
            Run(1.6f);
            Assert.Null(pl.materials[i].transform.parent);
            Assert.Equal(pl.positions[i].position, pl.materials[i].transform.position);
        }
        Assert.False(Completed(gm));
        Run(3);
        Assert.True(Completed(gm));
    }

    [Fact]
    public void WallPaint_MovingTouchCollectsAndFills()
    {
        var gm = Level();
        var wp = Add<WallPaint>("Wall");
        (wp.activeTouch, wp.numToPick, wp.progressFiller) = (true, 3, Add<Image>("Filler"));
        var spots = Enumerable.Range(0, 3).Select(i => Box("Paint", new Vector3(5 * i, 0, 0), "PickMe")).ToArray();
        Frames(1);
        // Pressing over the first spot does not collect it; only moving touches do.
        Touch(TouchPhase.Began, Vector3.zero);
        Assert.True(spots[0].activeSelf);
        for (int i = 0; i < 3; i++)
        {
            Touch(TouchPhase.Moved, spots[i].transform.position);
            Assert.False(spots[i].activeSelf);
            // Fill goes 1/3, 2/3, 1 (checked to four places), and completion comes only with the
            // third spot, matching numToPick.
            Assert.Equal((i + 1) / 3f, wp.progressFiller.fillAmount, 4);
            Assert.Equal(i == 2, Completed(gm));
        }
    }
}
