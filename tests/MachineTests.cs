/*
 * Tests for machines driven by ControlFreak2 axes: a tower crane and a mobile crane carry loads to
 * their spots, a pump fills and counts deliveries, a third-person player fills a bar, waters and
 * kicks, riders follow a car, and every turning or sliding part stops at its limits. Tower,
 * Mobile, Pump and Player fill each component's references; Load places loads and their spots on a
 * circle around the crane's foot with At. A test sets an axis with CF2Input.SetAxis, advances
 * time, then checks poses, parents and completion.
 */
using ControlFreak2;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MachineTests : Scene
{
    // A point r m out from the crane's foot, turned deg about y.
    static Vector3 At(float deg, float r = 5) => Quaternion.Euler(0, deg, 0) * new Vector3(0, 0, r);

    // A load of two pieces at deg; its spots at spotDeg, the first marking the drop.
    static (GameObject, GameObject[]) Load(float deg, float spotDeg)
    {
        var load = Box("Load", At(deg));
        // The load has a scale tween and two pieces at its centre.
        load.AddComponent<DOTweenAnimation>().scale = true;
        for (int i = 0; i < 2; i++) Obj("Piece", load.transform).transform.localPosition = Vector3.zero;
        var spots = new[] { Obj("Spot", null, true, typeof(DOTweenAnimation)), Obj("Spot") };
        spots[0].transform.position = At(spotDeg);
        // The first spot, 5 m out, has a tween; the second sits 1 m farther.
        spots[1].transform.position = At(spotDeg, 6);
        return (load, spots);
    }

    static CraneHandler Tower()
    {
        var crane = Add<CraneHandler>("Tower");
        crane.rotatPart = Obj("Jib", crane.transform).transform;
        crane.scrollPart = Obj("Trolley", crane.rotatPart).transform;
        var hook = Obj("Hook", crane.scrollPart, true, typeof(OnTriggerAction)).GetComponent<OnTriggerAction>();
        crane.scrollPart.localPosition = new Vector3(0, 0, 5);
        (hook.useTag, hook.onHook, hook.otherTags, crane.hook) = (true, true, new[] { "PickMe" }, hook.gameObject);
        (crane.rotationString, crane.trollyMoveString, crane.minRotatePart, crane.maxRotatePart, crane.minScroll, crane.maxScroll) = ("Turn", "Trolley", -30, 150, 4, 6);
        var (a, spotsA) = Load(0, 45);
        // A third piece on the first load, so the pieces do not match one to one with its two
        // spots.
        Obj("Piece", a.transform);
        var (b, spotsB) = Load(60, 120);
        crane.materials = new[] { a, b };
        crane.group = new[] { new CraneHandler.parent { PlacingPos = spotsA }, new CraneHandler.parent { PlacingPos = spotsB } };
        return crane;
    }

    static MobileCrane Mobile()
    {
        var crane = Add<MobileCrane>("Mobile");
        crane.body = Obj("Body", crane.transform).transform;
        crane.lBow = Obj("Boom", crane.body).transform;
        crane.ropeRotate = Obj("RopeTurn", crane.lBow).transform;
        crane.hook = Obj("Hook", crane.lBow, true, typeof(BoxCollider));
        crane.hook.transform.localPosition = new Vector3(0, 0, 5);
        (crane.trackPad, crane.controlsFreak, crane.bodycontroll, crane.LBowRotation) = (Obj("Pad", null, false), Obj("CF2", null, false), "Body", "Boom");
        (crane.placingDistance, crane.minBody, crane.maxBody, crane.minLBow, crane.maxLBow) = (2, -30, 90, -30, 30);
        var (load, spots) = Load(0, 45);
        crane.materials = new[] { load };
        crane.group = new[] { new MobileCrane.parent { PlacingPos = spots } };
        return crane;
    }

    static PumpFiller Pump()
    {
        var pump = Add<PumpFiller>("Pump");
        (pump.part6, pump.part5, pump.fillingParticles) = (Obj("part6"), Obj("part5"), Obj("Particles", null, false));
        pump.collectionDetector = Obj("Collector", null, true, typeof(BoxCollider));
        pump.collectionDetector.GetComponent<BoxCollider>().enabled = false;
        (pump.body, pump.cF2BodyString, pump.minBody, pump.maxBody) = (Obj("Body").transform, "Pump", -30, 30);
        return pump;
    }

    static myControls3rdPerson Player()
    {
        var p = Obj("Player", null, true, typeof(Animator), typeof(Rigidbody)).AddComponent<myControls3rdPerson>();
        (p.moveBtn, p.trackPad, p.cF, p.progressBar_UI) = (Obj("Move", null, false), Obj("Pad", null, false), Obj("CF2", null, false), Obj("Bar", null, false));
        (p.isTrackPad, p.isCf, p.isProgress, p.numberToPlant, p.progressBar) = (true, true, true, 4, Add<Image>("Fill"));
        (p.body, p.lBow, p.cF2BodyString, p.cF2StateLBow) = (Obj("Body").transform, Obj("Boom").transform, "Body3", "Boom3");
        (p.ActiveMoveControls, p.minBody, p.maxBody, p.minLBow, p.maxLBow) = (true, -30, 30, -30, 30);
        return p;
    }

    [Fact]
    public void TowerCrane_PlacesLoadsBroughtToTheirSpots()
    {
        var gm = Session();
        var crane = Tower();
        var piece = crane.materials[0].transform.GetChild(1);
        CF2Input.SetAxis("Turn", -1);
        Run(4f);
        // Turning at -1 for 4 s puts the first load's second piece on its second spot and hooks
        // the next load, without completing yet.
        Assert.True(piece.position == crane.group[0].PlacingPos[1].transform.position && !Completed(gm));
        Assert.Equal(crane.hook.transform, crane.materials[1].transform.parent);
        Run(5f);
        // Five more seconds carry the second load to its spots and complete the session.
        Assert.True(Completed(gm));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void MobileCrane_HooksAndPlacesTheLoad()
    {
        var gm = Session();
        var crane = Mobile();
        Frames(1);
        // Hooking is called directly; turning the body toward the spot at 45 degrees then places
        // the load.
        crane.OnHook(crane.materials[0]);
        CF2Input.SetAxis("Body", 1);
        Run(5f);
        // After placing, the trackpad and control objects are showing and the session is complete.
        Assert.True(crane.trackPad.activeSelf && crane.controlsFreak.activeSelf && Completed(gm));
        Assert.True(crane.childList[1].transform.position == crane.group[0].PlacingPos[1].transform.position);
    }

    [Fact]
    public void Pump_FillsAndCompletesOnTheThirdDelivery()
    {
        var gm = Session();
        var pump = Pump();
        var button = Obj("Fill");
        Frames(1);
        pump.StartFilling(button);
        Assert.False(button.activeSelf);
        Run(10.2f);
        // After 10.2 s the arm part6 must sit at 306 degrees, with particles on and the collector
        // still off.
        Assert.Equal(306f, pump.part6.transform.localEulerAngles.z, 0.1f);
        var collector = pump.collectionDetector.GetComponent<BoxCollider>();
        Assert.True(pump.fillingParticles.activeSelf && !collector.enabled);
        Run(2f);
        // The collector switches on within 2 s more.
        Assert.True(collector.enabled);
        pump.MissionDone();
        pump.MissionDone();
        Assert.False(Completed(gm));
        pump.MissionDone();
        // Only the third MissionDone completes.
        Assert.True(Completed(gm));
    }

    [Fact]
    public void ThirdPerson_FillsItsBarWatersKicksAndHides()
    {
        var gm = Session();
        var p = Player();
        var can = Obj("Can", p.transform, true, typeof(SendMsgToParent));
        can.GetComponent<SendMsgToParent>().parentFnOnParticleCol = "MsgFromParticleCol";
        var fire = Box("Fire", default, "Fire");
        void Hit() => can.SendMessage("OnParticleCollision", fire);
        (p.waterPrticl, p.waterBtn, p.waterOnSprt, p.waterOffSprt) = (Add<ParticleSystem>("Water"), Obj("Water", null, true, typeof(Image)), new Sprite(), new Sprite());
        (p.hitObjs, p.otherAnim) = (Obj("Ball", null, true, typeof(Rigidbody)), Add<Animator>("Other"));
        p.otherAnim.enabled = false;
        Frames(1);
        Assert.True(p.moveBtn.activeSelf && p.trackPad.activeSelf && p.cF.activeSelf && p.progressBar_UI.activeSelf && p.progressBar.fillAmount == 0);
        p.OnProgressBar(1);
        Hit();
        Hit();
        // numberToPlant is 4: the bar's 1 plus two hits make 3, a fill of 0.75, and the third hit
        // completes it.
        Assert.True(p.progressBar.fillAmount == 0.75f && !Completed(gm));
        Hit();
        Assert.True(Completed(gm));
        var (gm2, q) = (Session(), Player());
        Frames(1);
        q.OnProgressBar(4);
        // A progress of 4 at once completes a second session.
        Assert.True(Completed(gm2));

        var sprite = p.waterBtn.GetComponent<Image>();
        p.OnWaterBtn();
        Assert.True(p.waterPrticl.emission.enabled && sprite.sprite == p.waterOnSprt);
        p.OnWaterBtn();
        // Each water press toggles the particle emission and swaps the button sprite.
        Assert.True(!p.waterPrticl.emission.enabled && sprite.sprite == p.waterOffSprt);

        p.OnKickAnim();
        Run(1f);
        // One second after a kick, Kick is off again and the ball is moving along +z.
        Assert.True(!p.GetComponent<Animator>().GetBool("Kick") && p.hitObjs.GetComponent<Rigidbody>().velocity.z > 0);
        Assert.Equal(~RigidbodyConstraints.FreezePosition, p.GetComponent<Rigidbody>().constraints);
        p.OnPlaceAction();
        Assert.True(p.otherAnim.enabled);
        p.gameObject.SetActive(false);
        // Disabling the player hides its move button, trackpad and control objects; enabling it
        // shows them again.
        Assert.False(p.moveBtn.activeSelf || p.trackPad.activeSelf || p.cF.activeSelf);
        p.gameObject.SetActive(true);
        Assert.True(p.moveBtn.activeSelf && p.trackPad.activeSelf && p.cF.activeSelf);
    }

    [Fact]
    public void RidersAndGasFiller()
    {
        var car = Obj("Car", null, true, typeof(RCC_CarControllerV3), typeof(Car_Constrols), typeof(GasFilling));
        var riders = car.AddComponent<HumanCart>();
        (riders.char_1, riders.char_2, riders.AnimString) = (Add<Animator>("Driver"), Add<Animator>("Rider"), "State");
        Frames(1);
        // At rest the driver's State integer is 0 and the rider's State float is 7.
        Assert.True(riders.char_1.GetInteger("State") == 0 && riders.char_2.GetFloat("State") == 7f);
        car.GetComponent<RCC_CarControllerV3>().speed = 3;
        Frames(1);
        // At speed 3 the driver's State becomes 7.
        Assert.Equal(7, riders.char_1.GetInteger("State"));
        // GasFilling's vehicle is the Car_Constrols on the same car.
        Assert.Same(car.GetComponent<Car_Constrols>(), car.GetComponent<GasFilling>().veh);
    }

    // The tower maps angles above 260 below 0, the others those above 180: each stops at -30, then 30.
    [Fact]
    public void Axes_StopAtTheirLimitsAcrossTheWrap()
    {
        Session();
        var (tower, crane, pump, p) = (Tower(), Mobile(), Pump(), Player());
        (tower.maxRotatePart, crane.maxBody, tower.rope, tower.ropeString) = (30, 30, Obj("Rope", tower.scrollPart), "Rope");
        foreach (int up in new[] { -1, 1 })
        {
            // Each sign makes up = -1 drive its axis toward the minimum and up = 1 toward the
            // maximum.
            foreach (var (axis, sign) in new[] { ("Turn", -1), ("Trolley", 1), ("Rope", -1), ("Body", 1), ("Boom", 1), ("Pump", -1), ("Body3", 1), ("Boom3", 1) })
                CF2Input.SetAxis(axis, up * sign);
            Frames(200);
            foreach (var t in new[] { tower.rotatPart, crane.body, pump.body, p.body })
                Assert.InRange((t.localEulerAngles.y + 180) % 360 - 180, up * 30 - 0.41f, up * 30 + 0.41f);
            Assert.InRange((crane.lBow.localEulerAngles.x + 180) % 360 - 180, up * 30 - 0.41f, up * 30 + 0.41f);
            // The trolley ends one metre from its start of 5, at 4 or 6.
            Assert.InRange(tower.scrollPart.localPosition.z, 5 + up - 0.05f, 5 + up + 0.05f);
        }
        Assert.InRange(p.lBow.localEulerAngles.x, 30, 30.41f);
        // Running the Rope axis stretches the rope to a y scale above 7.
        Assert.True(tower.rope.transform.localScale.y > 7);
    }
}
