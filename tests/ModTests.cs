/*
 * These tests run the plug-in against the stub game and check how bodies that fall below the room
 * are treated. The static constructor enables the plug-in once, before the first test, so its
 * effects apply to every test. Fall places a body, then steps it through frames. The assertions
 * read its velocity and the timer from the mod's Gettimer accessors. One test checks how the
 * loader finds the plug-in, and another checks WrapInit's call order and error logging.
 */
using System.Reflection;
using BepInEx;
using NOFALLTODIE;
using Xunit;

public class ModTests
{
    static ModTests() => new Plugin().OnEnable();

    // Puts the body in a room at x, y with velocity vx, vy and runs the game's frames.
    private static T Fall<T>(T body, float y, float vy = -5, int frames = 1, float x = 100, float vx = 0, Room room = null)
        where T : PhysicalObject
    {
        // Unless a room is passed, each call gets a fresh default Room: gravity 1, width 1000, no
        // water.
        body.room = room ?? new Room();
        body.bodyChunks[0].pos = new UnityEngine.Vector2 { x = x, y = y };
        body.bodyChunks[0].vel = new UnityEngine.Vector2 { x = vx, y = vy };
        // Each Update runs the hook chain and then the stub's Move, which subtracts 1 from vy
        // before adding the velocity to the position.
        for (int i = 0; i < frames; i++) body.Update(false);
        return body;
    }

    private static Player P(int input = 0, bool pup = false, bool climb = false)
    {
        var player = new Player { isSlugpup = pup, bodyMode = climb ? Player.BodyModeIndex.WallClimb : Player.BodyModeIndex.Default };
        player.input[0].y = input;
        return player;
    }

    /// <summary>
    /// A body counts as lifted when its timer reaches at least 100 after the frames run.
    /// </summary>
    private static bool Lifted(Player player) => player.Gettimer().ftimer >= 100;

    [Fact]
    public void LoaderFindsThePlugin()
    {
        Type type = typeof(Nofallclass).Assembly.GetTypes()
            .Single(t => t.IsSubclassOf(typeof(BaseUnityPlugin)) && t.GetCustomAttribute<BepInPlugin>() != null);
        Assert.Equal(typeof(Plugin), type);
        Assert.Equal("LY_nofalltodie", type.GetCustomAttribute<BepInPlugin>().GUID);
    }

    [Fact]
    public void FallingPlayerIsLifted()
    {
        // Starting at y -101, two frames leave the timer at 98 and vy at 5 - 1 + 2 - 1 = 5. A fall
        // at vy 20 ends one frame at 9, and at y -99 there is no lift.
        Player player = Fall(P(), -101, frames: 2);
        Assert.Equal(98, player.Gettimer().ftimer);
        Assert.Equal(5 - 1 + 2 - 1, player.bodyChunks[0].vel.y);
        Assert.Equal(10 - 1, Fall(P(), -101, vy: 20).bodyChunks[0].vel.y);
        Assert.False(Lifted(Fall(P(), -99)));
    }

    [Fact]
    public void PlayerLiftDependsOnKindInputAndMode()
    {
        // A slugpup's timer reads 150, holding up gives 99 after two frames, and holding down
        // gives no lift: timer -1 and plain gravity to vy -6. Wall climbing moves the cut-off to
        // between -81 (lifted) and -79 (not lifted).
        Assert.Equal(150, Fall(P(pup: true), -101).Gettimer().ftimer);
        Assert.Equal(99, Fall(P(input: 1), -101, frames: 2).Gettimer().ftimer);
        Player down = Fall(P(input: -1), -101);
        Assert.Equal(-1, down.Gettimer().ftimer);
        Assert.Equal(-6, down.bodyChunks[0].vel.y);
        Assert.True(Lifted(Fall(P(climb: true), -81)));
        Assert.False(Lifted(Fall(P(climb: true), -79)));
    }

    [Fact]
    public void PlayerFloorDependsOnRoom()
    {
        // With water, a level of -10 prevents the lift from y -101, while -11 allows it. A
        // restrictInRoomRange of 200 moves the cut-off to between -149 and -151.
        Assert.False(Lifted(Fall(P(), -101, room: new Room { water = true, defaultWaterLevel = -10 })));
        Assert.True(Lifted(Fall(P(), -101, room: new Room { water = true, defaultWaterLevel = -11 })));
        Player narrow = P();
        narrow.bodyChunks[0].restrictInRoomRange = 200;
        Assert.False(Lifted(Fall(narrow, -149)));
        Assert.True(Lifted(Fall(narrow, -151)));
    }

    [Fact]
    public void LizardWithFriendIsLifted()
    {
        // A lizard with a friend reads 149 after two frames, with vy 5 - 1 + 3 - 1 = 6. A lizard
        // without a friend just falls to vy -6.
        Lizard friendly = Fall(new Lizard { AI = { friendTracker = { friend = P() } } }, -101, frames: 2);
        Assert.Equal(149, friendly.Gettimer_lz().ftimer);
        Assert.Equal(5 - 1 + 3 - 1, friendly.bodyChunks[0].vel.y);
        Assert.Equal(-6, Fall(new Lizard(), -101).bodyChunks[0].vel.y);
    }

    [Theory]
    [InlineData(typeof(MoreSlugcats.EnergyCell))]
    [InlineData(typeof(NSHSwarmer))]
    [InlineData(typeof(MoreSlugcats.SpearMasterPearl))]
    [InlineData(typeof(SSOracleSwarmer))]
    [InlineData(typeof(MoreSlugcats.MoonCloak))]
    [InlineData(typeof(DataPearl))]
    public void KeyItemIsLiftedAndNudgedInside(Type type)
    {
        var item = (PhysicalObject)Activator.CreateInstance(type);
        // Pearls are set to Other because the default Misc pearl is left alone, as the next test
        // shows.
        if (item is DataPearl pearl) pearl.AbstractPearl.dataPearlType = DataPearl.AbstractDataPearl.DataPearlType.Other;
        // From x -10 and y -101, one frame gives timer 25, vy 1 and vx 1, a push back toward the
        // room.
        Fall(item, -101, x: -10);
        Assert.Equal(25, item.Gettimer_obj().ftimer);
        Assert.Equal(2 - 1, item.bodyChunks[0].vel.y);
        Assert.Equal(1, item.bodyChunks[0].vel.x);
    }

    [Fact]
    public void KeyItemNudgeIsClampedAndMiscPearlIsLeft()
    {
        // The push is limited to 3 either way: from x 1010 with vx -10 it gives -3, and from x -10
        // with vx 10 it gives 3.
        Assert.Equal(-3, Fall(new NSHSwarmer(), 0, x: 1010, vx: -10).bodyChunks[0].vel.x);
        Assert.Equal(3, Fall(new NSHSwarmer(), 0, x: -10, vx: 10).bodyChunks[0].vel.x);
        DataPearl misc = Fall(new DataPearl(), -101, x: -10);
        Assert.Equal(-6, misc.bodyChunks[0].vel.y);
        Assert.Equal(0, misc.bodyChunks[0].vel.x);
    }

    [Fact]
    public void WrapInitLoadsOnceAfterOrigAndLogsFailure()
    {
        var calls = new List<string>();
        var log = new StringWriter();
        // The stub's Debug.LogException writes to Console.Error, so redirecting it captures the
        // logged exception.
        Console.SetError(log);
        On.RainWorld.hook_OnModsInit hook = Extras.WrapInit(_ =>
        {
            calls.Add("load");
            throw new InvalidOperationException("no resources");
        });
        // The second call runs only orig, and the loader's exception is logged rather than thrown,
        // so the hook call itself does not fail.
        hook(_ => calls.Add("orig"), new RainWorld());
        hook(_ => calls.Add("orig"), new RainWorld());
        Assert.Equal(new[] { "orig", "load", "orig" }, calls);
        Assert.Contains("no resources", log.ToString());
    }
}
