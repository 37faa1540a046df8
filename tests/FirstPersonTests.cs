/*
 * Tests for first-person pick and place: CrossHairRay and FPCSeeding look out from the camera on
 * the player and show the pick button when aiming at an S1 source and the place button at an S2
 * spot. Picking loads a count shown in the Count text, and each placement uses one of it up;
 * running out shows needMore, and enough placements complete the session. Each test gets fresh UI
 * objects from the constructor, a player with a child camera from Player, and moves it with Aim
 * between checks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FirstPersonTests : Scene
{
    GameObject player, pick, place, needMore, count;

    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts with its own hidden buttons,
    /// needMore marker and count text.
    /// </summary>
    public FirstPersonTests() =>
        (pick, place, needMore, count) = (Obj("Pick", null, false, typeof(Button)), Obj("Place", null, false, typeof(Button)), Obj("More", null, false), Obj("Count", null, false, typeof(Text)));

    /// <summary>
    /// Place can be active but not interactable, so a button only counts as shown when both are
    /// true.
    /// </summary>
    bool Shown(GameObject button) => button.activeSelf && button.GetComponent<Button>().interactable;
    string Text => count.GetComponent<Text>().text;

    // A frame looking where the player did, then a step to x, looking along +z.
    void Aim(float x) { Frames(1); player.transform.position = new Vector3(x, 0, 0); Frames(1); }

    /// <summary>
    /// Boxes sit 1.5 units ahead of the player unless z is given, and take the tag as both name and
    /// tag.
    /// </summary>
    static GameObject At(float x, string tag, float z = 1.5f, int layer = 0, Transform parent = null)
    {
        var g = Box(tag, new Vector3(x, 0, z), tag, parent);
        g.layer = layer;
        return g;
    }

    T Player<T>() where T : Component
    {
        player = Obj("Player");
        // The camera is a child of the player at its origin, so moving the player moves where it
        // looks.
        MainCamera(Vector3.zero, player.transform);
        return player.AddComponent<T>();
    }

    CrossHairRay Hands(int addIn)
    {
        var stars = Add<StarsAndCoins>("StarsAndCoins");
        stars.object_1 = Obj("Star", null, true, typeof(RectTransform), typeof(Image));
        stars.object_2 = Obj("Coin", null, true, typeof(RectTransform), typeof(Image));
        (stars.destination1, stars.destination2) = (Obj("Stars"), Obj("Coins"));
        var cr = Player<CrossHairRay>();
        (cr.addIn, cr.btn_Pick, cr.btn_Place, cr.needMore, cr.pickNumTxt, cr.mat) = (addIn, pick, place, needMore, count, new Material());
        return cr;
    }

    static GameObject Crop(float x)
    {
        var s1 = At(x, "S1");
        s1.AddComponent<DetectRayCast>();
        s1.AddComponent<DOTweenAnimation>();
        return s1;
    }

    [Fact]
    public void Crops_AskForMoreUntil14PlantingsComplete()
    {
        var gm = Session();
        var cr = Hands(7);
        Crop(-2); Crop(-4);
        // An extra spot at x = 30 is aimed at after the first placement, and the count text must
        // not change.
        At(30, "S2");
        for (int i = 0; i < 14; i++)
        {
            if (i % 7 == 0)
            {
                // Batch one is picked from the crop at -2 and batch two from the one at -4.
                Aim(-2 - i / 7 * 2);
                Assert.True(Shown(pick));
                cr.OnPickBtn();
            }
            var spot = At(i * 2, "S2");
            spot.AddComponent<MeshRenderer>();
            Aim(i * 2);
            Assert.True(Shown(place));
            cr.OnPlaceBtn();
            if (i == 0) Aim(30);
            Assert.Equal((6 - i % 7) + " / 7", Text);
            Run(0.5f);
            // Half a second after placing, the spot's material has been replaced by cr.mat.
            Assert.Equal(cr.mat, spot.GetComponent<MeshRenderer>().material);
            // needMore shows only after the seventh placement; after the fourteenth the session
            // completes instead.
            Assert.Equal(i == 6, needMore.activeSelf);
        }
        Run(3f);
        Assert.True(Completed(gm));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void CrossHair_AimStatesAndTheCountOf30()
    {
        var gm = Session();
        var cr = Hands(5);
        // An S1 three units ahead must not show pick, unlike the crops at 1.5.
        At(0, "S1", 3f);
        At(2, "Untagged");
        var crop = Crop(4);
        var spot = At(6, "S2");
        Obj("Seedling", spot.transform);
        Obj("Crop", spot.transform, false);
        Aim(0);
        Assert.False(pick.activeSelf);
        Aim(4);
        Frames(25);
        // While aimed, the crop rises above y = 0.05 and rewindAnim stays off; looking at the
        // untagged box hides pick, rewinds and puts it back at 0.
        Assert.True(Shown(pick) && !CrossHairRay.rewindAnim && crop.transform.position.y > 0.05f);
        Aim(2);
        Assert.True(!pick.activeSelf && CrossHairRay.rewindAnim && crop.transform.position.y == 0);

        Aim(4);
        cr.OnPickBtn();
        Aim(6);
        Assert.True(Shown(place) && !pick.activeSelf);
        Aim(2);
        // Aiming away from the spot leaves place visible but no longer interactable.
        Assert.True(place.activeSelf && !Shown(place));

        // The fruit and crop plantings complete on the 30th, whatever the hand holds.
        for (int i = 0; i < 29; i++) cr.OnPlaceBtnFrt();
        Run(3f);
        Assert.False(Completed(gm));
        cr.OnPlaceBtnCrop();
        // The crop planting hides the Seedling child and shows the Crop child.
        Assert.True(!spot.transform.GetChild(0).gameObject.activeSelf && spot.transform.GetChild(1).gameObject.activeSelf);
        Run(3f);
        Assert.True(Completed(gm));
    }

    [Fact]
    public void SeedRows_OpenAt10And20And30Complete()
    {
        var gm = Session();
        var fp = Player<FPCSeeding>();
        (fp.btn_Pick, fp.btn_Place, fp.needMore, fp.pickNumTxt) = (pick, place, needMore, count);
        // The particle source sits under a parent created with false.
        fp.particles = Obj("Particles", Obj("Prefabs", null, false).transform, true, typeof(ParticleSystem));
        var rows = new GameObject[3];
        var seeds = new GameObject[3];
        for (int r = 0; r < 3; r++)
        {
            // Later seeds and rows start on layer 2, which rays ignore, until their row opens.
            seeds[r] = At(-2 - r * 2, "S1", 2.5f, r == 0 ? 0 : 2);
            rows[r] = Obj("Row");
            for (int i = 0; i < 10; i++) At(r * 20 + i * 2, "S2", 2.5f, r == 0 ? 0 : 2, rows[r].transform);
        }
        (fp.seed_1, fp.seed_2, fp.seed_3, fp.row1, fp.row2, fp.row3) = (seeds[0], seeds[1], seeds[2], rows[0], rows[1], rows[2]);
        (fp.mst_2, fp.mst_3) = (Obj("mst_2", null, false), Obj("mst_3", null, false));

        for (int r = 0; r < 3; r++)
        {
            Aim(-2 - r * 2);
            Assert.True(Shown(pick));
            fp.OnPickBtn();
            // Each seed pick loads 10.
            Assert.Equal("10", Text);
            for (int i = 0; i < 10; i++)
            {
                Aim(r * 20 + i * 2);
                Assert.True(Shown(place));
                fp.OnPlaceBtn();
                // A planted spot loses its S2 tag, so it cannot be planted again.
                Assert.Equal("Untagged", rows[r].transform.GetChild(i).tag);
            }
            Assert.Equal(r < 2, needMore.activeSelf);
            // Finishing row one or two shows mst_2 or mst_3 and leaves the row's last spot on
            // layer 3.
            if (r < 2) Assert.True((r == 0 ? fp.mst_2 : fp.mst_3).activeSelf && rows[r].transform.GetChild(9).gameObject.layer == 3);
        }
        var puff = Object.FindObjectOfType<ParticleSystem>().transform;
        // The puff is expected 0.5 above the first spot of row one.
        Assert.True(puff.position == rows[0].transform.GetChild(0).position + new Vector3(0, 0.5f, 0));
        Run(3f);
        Assert.True(Completed(gm));
        Assert.Empty(Engine.exceptions);
    }
}
