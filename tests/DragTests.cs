/*
 * Tests for touch and drag placement: ItemLoading flies its camera in, loads tapped items onto a
 * parent, then snaps dragged pieces into slots; Placing3DObjects and PlacingBricks snap dragged
 * objects into their slots in turn; DraggableB builds a model from sprites dropped on a DropZoneB.
 * The helpers Loader, Slots and Bricks fill each component's scene references, and the tests drive
 * them with Touch, Drag and Run before checking positions, slot visibility and whether the game
 * manager completed. The dragPhase field links Loader to the tests: activating it hands control to
 * the loader through OnActice.
 */
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class DragTests : TouchScene
{
    /// <summary>
    /// Created by Loader and activated by a test to start the loader's drag phase.
    /// </summary>
    GameObject dragPhase;

    /// <summary>Loading then dragging, seen by the main camera once it has flown in (5 s).</summary>
    ItemLoading Loader(int loads)
    {
        var il = Add<ItemLoading>("Loader");
        (il.isystem, il.button) = (Add<InteractionSystem>("Player"), Add<InteractionObject>("Button"));
        // The camera starts far back and must end at CamPos3_L1 once 5.2 s have passed, after
        // moving through the three positions.
        il.myCam = MainCamera(new Vector3(0, 30, -100)).gameObject;
        (il.CamPos1_L1, il.CamPos2_L1, il.CamPos3_L1) = (P(0, 20, -90), P(0, 10, -70), P(0, 0, -50));
        (il.tappingHands, il.dragHands, il.dragObject) = (Obj("Tap", null, false), Obj("Drag", null, false), Obj("Hint", null, false));
        il.driver = Obj("Driver", null, true, typeof(Animator));
        // Three stops for the driver; after the fifth load it must be standing at the middle one.
        il.driverPos = new[] { P(-15, 25), P(0, 25), P(15, 25) };
        (il.objToParent, il.defaultPos) = (P(0, 15), P(0, -10));
        (il.itemsToPick1, il.itemPos1) = (new GameObject[loads], new Transform[loads]);
        for (int i = 0; i < loads; i++)
            (il.itemsToPick1[i], il.itemPos1[i]) = (Anim(Box("Load", new Vector3(4 * i - 14, -20, 0))), il.objToParent);
        (il.itemsToPick2, il.itemPos2) = (new GameObject[2], new Transform[2]);
        for (int i = 0; i < 2; i++)
        {
            il.itemsToPick2[i] = Anim(Box("Piece", new Vector3(8 * i - 12, -25, 0)));
            il.itemsToPick2[i].GetComponent<BoxCollider>().enabled = false;
            // Each target slot lines up with its piece on x, 25 units above it.
            il.itemPos2[i] = Anim(P(8 * i - 12, 0).gameObject).transform;
        }
        dragPhase = Obj("DragPhase", null, false, typeof(OnActice));
        // OnActice is pointed at the loader, so activating dragPhase is what starts the dragging
        // step.
        dragPhase.GetComponent<OnActice>().oBjToCall = il.gameObject;
        return il;
    }

    static Placing3DObjects Slots()
    {
        var sl = Add<Placing3DObjects>("Slots");
        sl.objToPick = new[] { Box("Oil", new Vector3(0, -25, 0), "Oil"), Box("Oil", new Vector3(4, -25, 0), "Oil") };
        // Each slot sits 10 units above its Oil object.
        sl.placingPosition = new[] { Anim(P(0, -15).gameObject).transform, Anim(P(4, -15).gameObject).transform };
        return sl;
    }

    static PlacingBricks Bricks(int slots)
    {
        var pb = Add<PlacingBricks>("Bricks");
        pb.cementStack = Anim(Box("CementStack", new Vector3(8, -25, 0), "Cement"));
        pb.brickStack = Anim(Box("BrickStack", new Vector3(14, -25, 0), "Brick"));
        (pb.cementInstPos, pb.brickInstPos) = (pb.cementStack.transform, pb.brickStack.transform);
        (pb.cement, pb.brick, pb.mixturePos, pb.blocks) = (Obj("Cement"), Obj("Brick"), P(11, 20), Add<Animator>("Blocks"));
        pb.placingPosition = new Transform[slots];
        for (int i = 0; i < slots; i++)
            (pb.placingPosition[i] = P(11, 5 * i - 10)).gameObject.SetActive(false);
        return pb;
    }

    [Fact]
    public void ItemLoading_FliesInLoadsTappedItemsThenSnapsDraggedPieces()
    {
        var il = Loader(8);
        // 5.2 s covers the camera's flight, after which the tapping hints must be showing.
        Run(5.2f);
        Assert.Equal(il.CamPos3_L1.position, il.myCam.transform.position);
        Assert.True(il.tappingHands.activeSelf);
        for (int i = 0; i < 8; i++)
        {
            Touch(TouchPhase.Began, il.itemsToPick1[i].transform.position);
            // Six seconds let each tapped item travel to objToParent before the next tap.
            Run(6);
            Assert.Equal(il.objToParent, il.itemsToPick1[i].transform.parent);
            if (i == 4) Assert.Equal(il.driverPos[1].position, il.driver.transform.position);
        }
        Run(2);
        // After all eight loads both the driver and the tapping hints are hidden.
        Assert.False(il.driver.activeSelf || il.tappingHands.activeSelf);
        dragPhase.SetActive(true);
        Assert.True(il.dragHands.activeSelf);
        for (int i = 0; i < 2; i++)
        {
            Assert.True(il.itemPos2[i].gameObject.activeSelf);
            // A placed piece stays where it is.
            if (i == 1) Drag(il.itemsToPick2[0], il.itemPos2[1].position);
            Drag(il.itemsToPick2[i], il.itemPos2[i].position);
            Run(3.1f);
            // The first piece must still sit in its own slot, even after being dragged onto the
            // second.
            Assert.Equal(il.itemPos2[0].position, il.itemsToPick2[0].transform.position);
            Assert.Equal(il.itemPos2[i].position, il.itemsToPick2[i].transform.position);
            // A filled slot hides; once both are filled the drag hints hide as well.
            Assert.False(il.itemPos2[i].gameObject.activeSelf);
        }
        Assert.False(il.dragHands.activeSelf);
    }

    [Fact]
    public void Placing3DObjects_SnapsEachInItsSlotAndOpensTheNext()
    {
        Level();
        var sl = Slots();
        Frames(1);
        // Dropped away, the object goes back, and a later touch on nothing doesn't move it.
        Drag(sl.objToPick[0], new Vector3(0, 10, 0));
        Run(1.1f);
        Touch(TouchPhase.Began, new Vector3(20, 20, 0));
        Touch(TouchPhase.Moved, new Vector3(20, 10, 0));
        // After the failed drop and the stray touch the object is back at its starting point.
        Assert.Equal(new Vector3(0, -25, 0), sl.objToPick[0].transform.position);
        for (int i = 0; i < 2; i++)
        {
            Assert.True(sl.placingPosition[i].gameObject.activeSelf);
            Drag(sl.objToPick[i], sl.placingPosition[i].position);
            Run(2.1f);
            Assert.Equal(sl.placingPosition[i].position, sl.objToPick[i].transform.position);
            Assert.False(sl.placingPosition[i].gameObject.activeSelf);
        }
    }

    [Fact]
    public void PlacingBricks_ShowsEachSlotLaidThenCompletes()
    {
        var gm = Level();
        var pb = Bricks(2);
        Frames(1);
        Drag(pb.cementStack, pb.placingPosition[0].position);
        Drag(pb.brickStack, pb.placingPosition[1].position);
        // Both slots start hidden and are shown once a cement and a brick drag have been made.
        Assert.True(pb.placingPosition[0].gameObject.activeSelf && pb.placingPosition[1].gameObject.activeSelf);
        Drag(pb.brickStack, pb.placingPosition[1].position);
        // With two slots, the second brick drag plus 3.1 s is enough to complete the level.
        Run(3.1f);
        Assert.True(Completed(gm));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void Drops_SnapWithinReachAndGoBackFromFarther()
    {
        var il = Loader(0);
        var sl = Slots();
        // Slots use a reach of 5 here, the reach array's second entry.
        sl.dropDistance = 5;
        var pb = Bricks(1);
        Run(5.2f);
        dragPhase.SetActive(true);
        var from = new[] { il.itemsToPick2[0], sl.objToPick[0], pb.cementStack };
        var to = new[] { il.itemPos2[0], sl.placingPosition[0], pb.placingPosition[0] };
        // Reach per case: 18 for the loader, 5 for Placing3DObjects, 4 for the bricks.
        var reach = new[] { 18f, 5f, 4f };
        for (int i = 0; i < 3; i++)
        {
            bool shown = to[i].gameObject.activeSelf;
            // A drop 0.5 beyond reach, e.g. 18.5 below the loader slot, must leave the slot's
            // visibility unchanged.
            Drag(from[i], to[i].position - new Vector3(0, reach[i] + 0.5f, 0));
            Run(1.1f);
            Assert.Equal(shown, to[i].gameObject.activeSelf);
            // A drop 0.5 inside reach, e.g. 17.5 below, must flip the slot's visibility.
            Drag(from[i], to[i].position - new Vector3(0, reach[i] - 0.5f, 0));
            Run(1.1f);
            Assert.NotEqual(shown, to[i].gameObject.activeSelf);
        }
    }

    [Fact]
    public void PlacingBricks_AlternatesAndLevel3MakesBlocksOfPairs()
    {
        // Level 3 is where pairs of laid slots are expected to form blocks.
        Preferences.Instance.Level = 3;
        var gm = Level();
        var pb = Bricks(6);
        Frames(1);
        for (int i = 0; i < 6; i++)
        {
            // Even slots want cement and odd slots brick; the other stack is dragged first and
            // must not advance the counter.
            var (stack, other) = i % 2 == 0 ? (pb.cementStack, pb.brickStack) : (pb.brickStack, pb.cementStack);
            Drag(other, pb.placingPosition[i].position);
            Drag(stack, pb.placingPosition[i].position);
            // The stack touched again while the piece moves doesn't take its place.
            Touch(TouchPhase.Began, stack.transform.position);
            Touch(TouchPhase.Ended, stack.transform.position);
            // Odd slots wait 8.1 s, long enough for the BaseCreator block animation that follows
            // each pair.
            Run(i % 2 == 0 ? 2.1f : 8.1f);
            Assert.Equal(i + 1, pb.counter);
            Assert.Equal(i % 2 == 1 ? "BaseCreator" : null, pb.blocks.playing);
            // Clearing the recorded animation lets the next pass see only what it started itself.
            pb.blocks.playing = null;
        }
        Assert.True(Completed(gm));
    }

    /// <summary>A drag as the event system delivers it: over the zone, the drop comes before the end.</summary>
    static void DragSprite(DraggableB d, DropZoneB zone)
    {
        // The selected object is the sprite at spriteNum, the only one DraggableB treats as
        // draggable.
        var e = new PointerEventData { position = new Vector2(540, 1500), selectedObject = d.draggableSprite[d.spriteNum] };
        d.OnBeginDrag(e);
        Assert.True(d.dropSprite.activeSelf);
        Frames(10);
        d.OnDrag(e);
        Frames(10);
        // A null zone makes the drag a miss, and OnDrop comes before OnEndDrag as the event system
        // sends them.
        zone?.OnDrop(e);
        d.OnEndDrag(e);
    }

    [Fact]
    public void DraggableB_BuildsInOrderAndSendsAMissBack()
    {
        var gm = Session();
        var d = Add<DraggableB>("Builder");
        (d.UseDiffCamPos, d.camMoveSpeed, d.mainCam, d.dropSprite) = (true, 1, Obj("Cam"), Obj("Drop", null, false));
        d.CamPos = new[] { P(0, 0), P(5, 5, -20) };
        (d.draggableSprite, d.fbx_3DModel_org, d.fbx_3DModel_trans) = (new GameObject[2], new GameObject[2], new GameObject[2]);
        for (int i = 0; i < 2; i++)
        {
            d.draggableSprite[i] = Obj("Sprite", null, true, typeof(RectTransform), typeof(Button));
            d.draggableSprite[i].transform.position = new Vector3(0, -300 * i - 300, 0);
            (d.fbx_3DModel_org[i], d.fbx_3DModel_trans[i]) = (Obj("Part", null, false), Obj("Ghost", null, false));
        }
        var zone = Add<DropZoneB>("Zone");
        Run(0.2f);
        // The second sprite stays unusable until the first has been placed.
        Assert.False(d.draggableSprite[1].GetComponent<Button>().interactable);
        // A drag from a sprite that is not selected shows no drop zone.
        d.OnBeginDrag(new PointerEventData());
        Assert.False(d.dropSprite.activeSelf);
        d.OnEndDrag(new PointerEventData());
        DragSprite(d, null);
        Run(0.6f);
        // A miss sends the sprite back to its start within 0.6 s and shows neither the part nor
        // its ghost.
        Assert.Equal(new Vector3(0, -300, 0), d.draggableSprite[0].transform.position);
        Assert.False(d.fbx_3DModel_trans[0].activeSelf || d.fbx_3DModel_org[0].activeSelf);
        DragSprite(d, zone);
        // A hit shows the first part and the ghost of the second, and unlocks the second sprite.
        Assert.True(d.fbx_3DModel_org[0].activeSelf && d.fbx_3DModel_trans[1].activeSelf);
        Assert.True(d.draggableSprite[1].GetComponent<Button>().interactable);
        Run(1.1f);
        // At a camMoveSpeed of 1 the camera reaches CamPos[1] within 1.1 s.
        Assert.Equal(d.CamPos[1].position, d.mainCam.transform.position);
        DragSprite(d, null);
        Run(0.6f);
        Assert.Equal(new Vector3(0, -400, 0), d.draggableSprite[1].transform.position);
        DragSprite(d, zone);
        Assert.True(d.fbx_3DModel_org[1].activeSelf);
        // Placing the last part completes the session within 3.1 s.
        Run(3.1f);
        Assert.True(Completed(gm));
    }
}
