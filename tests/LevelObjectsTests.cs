using System.Linq;
using UnityEngine;
using Xunit;

// The level objects of the Level scene (stage 1-2), then the rules they rest on.
public class LevelObjectsTests
{
    // Frames to play: 0 leaves what Create made, 1 runs each Start, -1 plays the countdown (swipes count).
    static void Load(int frames = 1)
    {
        Play.Start("Level_1-2");
        if (frames >= 0) Play.Frames(frames);
        else for (int i = 0; i < 200 && !GameManager.started; i++) Play.Frames(1);
    }

    static Transform T(string path) => Play.Find(path).transform;
    static Transform[] Kids(string path) => T(path).Cast<Transform>().ToArray();
    static string S(Transform t) => t.GetComponent<SpriteRenderer>().sprite.name;
    static string S(string path) => S(T(path));
    static void Swipe(float x1, float y1, float x2, float y2) => Host.Swipe(new Vector2(x1, y1), new Vector2(x2, y2));
    static Transform Hero => T("Character");
    static void Place(float x, float y) => Hero.position = new Vector3(x, y, 0);
    static bool Lost => Play.Find("GameManager/UI Root/LoseBoard").activeSelf;

    // Block 3x2.
    [Fact]
    public void BlockHidesItsTilesUnderOneSizedSprite()
    {
        Load();
        var kids = Kids("Block");
        Assert.All(kids.Take(6), t => Assert.False(t.GetComponent<SpriteRenderer>().enabled));
        Assert.Equal((new Vector3(2.5f, -1.5f, 0), "block3x2", new Vector3(1.5f, -1, 0)), (kids[5].localPosition, S(kids[6]), kids[6].localPosition));
    }

    // Box size 2, mass 3, erasable, with a Stack; a NONE_ERASE box looks static.
    [Fact]
    public void BoxScalesWeighsAndHingesItsStack()
    {
        Load(0);
        var tile = T("Box/Box(Clone)");
        Assert.Equal((new Vector3(2, 2, 1), 3f), (tile.localScale, tile.GetComponent<Rigidbody2D>().mass));
        Assert.Equal(new Vector3(0, 0.9f, 0), T("Box/Stack").localPosition);
        Assert.Same(tile.GetComponent<Rigidbody2D>(), Play.Get<HingeJoint2D>("Box/Stack").connectedBody);
        var plain = new GameObject().AddComponent<Box>();
        plain.size = 1;
        plain.Create();
        Play.Frames(1);
        Assert.Equal((true, "Hop", new Vector3(0.5f, 0.5f, 1)), (tile.GetComponent<ErasableObject>().enabled, S("Box/Box(Clone)/visual"), T("Box/Box(Clone)/visual").localScale));
        Assert.Equal((false, "hop_static"), (plain.GetComponentInChildren<ErasableObject>().enabled, plain.GetComponentInChildren<SpriteRenderer>().sprite.name));
    }

    // Bomb: the only ErasableObject is on a trigger child; a NONE_ERASE bomb has none.
    [Fact]
    public void BombMovesItsErasableToATriggerChild()
    {
        Load(0);
        var plain = new GameObject().AddComponent<Bomb>();
        plain.material = MaterialType.NONE_ERASE;
        plain.Create();
        Play.Frames(1);
        Assert.Empty(plain.GetComponentsInChildren<ErasableObject>());
        Assert.Equal(("boom", "kip_no"), (S("Bomb/BombPref(Clone)/square0x0"), S("Bomb/BombPref(Clone)/square0x0/kipno_visual")));
        var erasable = Play.Find("Bomb").GetComponentsInChildren<ErasableObject>().Single();
        Assert.Equal(("bomb_col2D", true), (erasable.name, erasable.GetComponent<CircleCollider2D>().isTrigger));
    }

    // CucTa: its sprite; its rope hides when nothing hangs.
    [Fact]
    public void WeightShowsItsSpriteAndHidesTheUnusedRope()
    {
        Load();
        Assert.Equal("CucTa_TreoDay", S("CucTa/CucTa(Clone)/visual"));
        var day = Play.Get<SpriteRenderer>("CucTa/CucTa(Clone)/day");
        Assert.False(day.enabled || day.GetComponent<FixedRotateObject>().enabled);
    }

    // ConLan size 3, force 5, fixed.
    [Fact]
    public void ConveyorDressesItsRollers()
    {
        Load();
        var tiles = Kids("ConLan");
        Assert.Equal(new[] { "bangtruyen_L", "bangtruyen_Main", "bangtruyen_R" }, tiles.Select(t => S(t.Find("bangchuyen_visual"))));
        var tween = tiles[0].Find("square0x0").GetComponent<TweenRotation>();
        Assert.Equal((Vector3.zero, new Vector3(0, 0, -359), 4f), (tween.from, tween.to, tween.duration));
    }

    // ThanhNgang: an erasable row; the non-erasable one as one body.
    [Fact]
    public void PlatformBuildsAnErasableRowOrOneStaticBody()
    {
        Load();
        var row = Kids("ThanhNgang/Thanh1");
        Assert.Equal(new[] { "L", "Main", "Main", "R" }.Select(s => "Platform_" + s), row.Select(t => S(t.GetChild(0))));
        Assert.All(row, t => Assert.True(t.GetComponent<ErasableObject>().enabled));
        var body = Kids("ThanhNgangStatic").Single();
        var col = body.GetComponent<BoxCollider2D>();
        Assert.Equal((new Vector2(3, 1), new Vector2(1.5f, 0)), (col.size, col.offset));
        Assert.False(body.GetComponent<ErasableObject>().enabled || !body.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(new[] { "L", "Main", "R" }.Select(s => "Platform_Sat_" + s), body.Cast<Transform>().Select(S));
    }

    // ThanhBanLe both sides: side pieces on the end tiles, kinematic holders.
    [Fact]
    public void HingedPlankGetsSidePiecesAndHolders()
    {
        Load();
        var row = Kids("ThanhBanLe/Thanh1");
        Assert.Equal(new[] { "BanLe", "Platform_Main", "BanLe" }, row.Select(t => S(t.GetChild(0))));
        foreach (var (name, tile, x) in new[] { ("Trai", 0, -2.28f), ("Phai", 2, 2.28f) })
        {
            var joint = Play.Get<HingeJoint2D>("ThanhBanLe/" + name);
            Assert.True(joint.GetComponent<Rigidbody2D>().isKinematic);
            Assert.Equal((row[tile].GetComponent<Rigidbody2D>(), new Vector2(x, 0.02f)), (joint.connectedBody, joint.anchor));
        }
    }

    // BapBenh, and its rule: size 6 is made 7 so that the pivot hinges to the exact middle tile;
    // plank sprites, two jump boxes.
    [Fact]
    public void SeesawMakesItsEvenSizeOddAndBuildsPivotAndJumpBoxes()
    {
        Load();
        var row = Kids("BapBenh/ThanhNgang/Thanh1");
        Assert.Equal(7, Play.Get<BapBenh>("BapBenh").sizeThanhNgang);
        Assert.Equal("L Main Main Main Main Main R".Split(' ').Select(s => "Bap_benh_" + s), row.Select(t => S(t.GetChild(0))));
        var pivot = T("BapBenh/KimTuThap(Clone)");
        Assert.Equal(("KimTuThap", 3.5f), (S(pivot), pivot.localPosition.x));
        Assert.Contains(row[3].GetComponents<HingeJoint2D>(), j => j.connectedBody == pivot.GetComponent<Rigidbody2D>());
        Assert.Equal(new[] { row[0], row[6] }, Play.Find("BapBenh").GetComponentsInChildren<JumpTriggerBox>().Select(b => b.transform.parent));
    }

    // Explosion: within 2 the erasable are erased, the character dies, the rest goes; Block, finish, floor stay.
    [Fact]
    public void BombExplosionErasesKillsAndDestroys()
    {
        Load(-1);
        Place(15.2f, -0.3f);
        Swipe(16.4f, 0.6f, 16.4f, -1.2f);
        Play.Frames(30);
        Assert.Equal((0, 1, 0, 7), (Kids("Bomb").Length, Kids("ThanhBanLe/Thanh1").Length, Kids("CucTa").Length, Kids("Block").Length));
        Assert.True(Play.Find("FinishPosition").activeSelf && Play.Find("Bottom").activeSelf && Lost);
    }

    // BongBay: it rises by negative gravity and is removed above y 20.
    [Fact]
    public void BalloonRisesAndIsRemovedAboveY20()
    {
        Load();
        var balloon = Play.Get<BongBayPref>("BongBay/BongBayPref(Clone)");
        Assert.Equal((-0.5f, "bongbay"), (balloon.GetComponent<Rigidbody2D>().gravityScale, S(balloon.transform)));
        float removedAt = 0;
        balloon.OnDestroyAction = () => removedAt = balloon.transform.position.y;
        for (int i = 0; i < 300 && balloon != null; i++) Play.Frames(1);
        Assert.InRange(removedAt, 20, 20.5f);
    }

    // ConLan, and the under-roller rule: the box on top is pushed on, a body under a roller back.
    [Fact]
    public void ConveyorPushesOnTopForwardAndUnderneathBack()
    {
        Load();
        var under = new GameObject("body").AddComponent<Rigidbody2D>();
        under.gravityScale = 0;
        under.gameObject.AddComponent<BoxCollider2D>().transform.position = new Vector3(-8.5f, -3.05f, 0);
        Play.Frames(10);
        Assert.InRange(Play.Get<Rigidbody2D>("Box/Box(Clone)").velocity.x, 0.5f, 2);
        Assert.InRange(under.velocity.x, -2, -0.5f);
    }

    // BapBenh: walking into the seesaw end launches; with the middle tile erased it no longer does.
    [Fact]
    public void SeesawLaunchesUntilItsMiddleIsErased()
    {
        Load(-1);
        Place(1.1f, -0.3f);
        Play.Frames(10);
        Assert.InRange(Hero.position.y, 0.5f, 1.5f);
        Swipe(5, 0.5f, 5, -1.2f);
        Place(1.1f, -0.3f);
        Play.Frames(10);
        Assert.Equal(-0.3f, Hero.position.y, 3);
    }

    // ThangMayObject: the lift waits, then rises its distance once touched (whatever its direction), removing
    // the arrows it passes.
    [Fact]
    public void LiftRisesWhenTouchedAndClearsItsArrows()
    {
        Load(50);
        int Arrows() => Object.FindObjectsOfType<ThangMayArrow>().Sum(a => a.transform.childCount);
        var lift = T("ThangMay");
        lift.GetComponent<ThangMayObject>().direction = -1;
        Assert.Equal((-2.8f, 8), (lift.position.y, Arrows()));
        Place(10.5f, -0.3f);
        Play.Frames(100);
        Assert.InRange(Arrows(), 2, 6);
        Play.Frames(150);
        Assert.Equal((1.2, 0), (System.Math.Round(lift.position.y, 1), Arrows()));
    }

    // RopeObject: a line per link; erasing one frees the link below, which is pushed aside.
    [Fact]
    public void RopeDrawsLinksAndACutLinkSwingsFree()
    {
        Load(-1);
        var links = Kids("Rope").Where(t => t.name == "RopeTile(Clone)").ToArray();
        var line = links[2].GetComponent<LineRenderer>();
        Assert.Equal(new[] { links[2].position, links[1].position }, line.positions);
        Swipe(-9.4f, 3.75f, -8.6f, 3.75f);
        Play.Frames(2);
        Assert.True(links[1] == null && links[2].GetComponent<HingeJoint2D>() == null && links[3].GetComponent<HingeJoint2D>() != null);
        Assert.True(links[2].GetComponent<Rigidbody2D>().velocity.x > 0 && line.positions[0] == line.positions[1]);
    }

    // ThanhChuyenDong: three hinges a neighbour; erasing the middle tile drops the hinges to it.
    [Fact]
    public void BarDropsTheHingesOfAnErasedTile()
    {
        Load(-1);
        var tile3 = T("Bar/tile3");
        Assert.Equal(new[] { 0.5f, 0.12f, 0.3f }, tile3.GetComponents<HingeJoint2D>().Select(j => j.anchor.y));
        Swipe(-8.5f, -2.9f, -8.5f, -3.7f);
        Play.Frames(2);
        Assert.Equal(new[] { "tile1", "tile3" }, Kids("Bar").Select(t => t.name));
        Assert.Empty(tile3.GetComponents<HingeJoint2D>().Concat(Play.Get<ThanhChuyenDong>("Bar").joints));
    }

    // ThanhCoDinhErasable and BoxObject (the seesaw's ceiling) erase by swipe; then the
    // thrown character dies on the TamChong plate.
    [Fact]
    public void ColliderHelpersEraseAndKill()
    {
        Load(-1);
        Swipe(-2, 2.3f, -2, 1.7f);
        Swipe(0.8f, 1.75f, 3.2f, 1.75f);
        Assert.Equal(new[] { "c1", "c3" }, Kids("FixedBar").Select(t => t.name));
        Assert.Null(GameObject.Find("Ceiling"));
        Place(1.1f, -0.3f);
        Play.Frames(50);
        Assert.True(Lost);
    }

    // Shaker, fixed rotation, background gears, SpriteTiling's removal, LevelStarConfig.
    [Fact]
    public void SmallBehaviours()
    {
        Load();
        var shaker = T("Shaker");
        var origin = shaker.position;
        bool shook = false;
        for (int i = 0; i < 175; i++)
        {
            Play.Frames(1);
            var d = shaker.position - origin;
            Assert.True(d.x >= 0 && d.x < 0.1f && d.y >= 0 && d.y < 0.1f && (i > 140 || d == Vector3.zero));
            shook |= d != Vector3.zero;
            if (i == 140) Assert.NotNull(GameObject.Find("Cloud"));
        }
        Assert.True(shook && shaker.position == origin && GameObject.Find("Cloud") == null);
        Assert.Equal((true, 0), (T("Wheel").eulerAngles.z > 1, System.Math.Round(T("Wheel/arm").eulerAngles.z, 3)));
        Assert.Equal(4, Kids("GameManager/EnvVisual").Count(g => g.name.StartsWith("BanhRang_") && g.GetComponent<TweenRotation>().enabled));
        Assert.Equal(Play.Get<LevelStarConfig>("LevelStarConfig").MinEraseCount, GameManager.instance.minEraserCount);
    }

    // Rules: the bomb spares named colliders and a FollowerPen, and sets off bombs in reach (the third
    // only in the second's).
    [Fact]
    public void BombSparesTheExceptionsAndChainsToAnotherBomb()
    {
        Load(-1);
        var bombs = new Bomb[3];
        var names = new[] { "Stack1", "Stack2", "thanh_ngang", "a star", "zombie", "pen", "rock" };
        var things = names.Select(n => new GameObject(n)).ToArray();
        foreach (var g in things) g.AddComponent<BoxCollider2D>().transform.position = new Vector3(29, 10, 0);
        things[5].AddComponent<FollowerPen>();
        for (int i = 0; i < 3; i++)
        {
            var b = bombs[i] = new GameObject().AddComponent<Bomb>();
            b.material = MaterialType.ERASABLE;
            b.transform.position = new Vector3(30 + 1.5f * i, 10, 0);
            b.Create();
        }
        Play.Frames(1);
        Swipe(30, 10.6f, 30, 9.4f);
        Play.Frames(1);
        Assert.All(bombs, b => Assert.Equal(0, b.transform.childCount));
        Assert.Equal(names.Take(6), things.Where(g => g != null).Select(g => g.name));
    }

    // Rule: a row is re-hinged after each tile; Start keeps one hinge per body and anchors and snaps
    // them to y -0.199, 0, 0.199.
    [Fact]
    public void PlatformDropsRepeatedHingesAndSnapsAnchors()
    {
        Load(0);
        var row = Kids("ThanhNgang/Thanh1");
        Assert.Equal(new[] { 0, 9, 6, 3 }, row.Select(t => t.GetComponents<HingeJoint2D>().Length));
        Play.Frames(1);
        var ys = new[] { -0.199f, 0, 0.199f };
        for (int i = 1; i < 4; i++)
        {
            var joints = row[i].GetComponents<HingeJoint2D>();
            Assert.All(joints, j => Assert.True(j.connectedBody == row[i - 1].GetComponent<Rigidbody2D>() && !j.autoConfigureConnectedAnchor));
            Assert.Equal(ys.Select(y => (new Vector2(-0.5f, y), new Vector2(0.5f, y))), joints.Select(j => (j.anchor, j.connectedAnchor)));
        }
    }
}
