// Does the loader's and the game's part: loads the plug-in as the loader does, then runs one body
// in one room through the game's frames, printing each frame.
using System.Globalization;
using System.Reflection;
using BepInEx;
using NOFALLTODIE;

// The first argument picks the body, and any other name or a missing argument gives null, which
// leads to the usage text. "friendlizard" sets a Player as the lizard's friend, "datapearl" is
// typed Other, and "miscpearl" keeps the enum's first value, Misc.
PhysicalObject body = args.FirstOrDefault() switch
{
    "player" => new Player(),
    "slugpup" => new Player { isSlugpup = true },
    "lizard" => new Lizard(),
    "friendlizard" => new Lizard { AI = { friendTracker = { friend = new Player() } } },
    "datapearl" => new DataPearl { AbstractPearl = { dataPearlType = DataPearl.AbstractDataPearl.DataPearlType.Other } },
    "miscpearl" => new DataPearl(),
    "energycell" => new MoreSlugcats.EnergyCell(),
    "nshswarmer" => new NSHSwarmer(),
    "spearmasterpearl" => new MoreSlugcats.SpearMasterPearl(),
    "oracleswarmer" => new SSOracleSwarmer(),
    "mooncloak" => new MoreSlugcats.MoonCloak(),
    _ => null
};
// These are the defaults for the key=value settings. Only these keys are accepted, and every value
// is stored as a float.
var values = new Dictionary<string, float>
{
    ["x"] = 100, ["y"] = 0, ["vx"] = 0, ["vy"] = 0, ["frames"] = 60, ["input"] = 0, ["climb"] = 0, ["water"] = 0
};
// Split with a limit of 2 puts everything after the first '=' into the value, so "x=1=2" gives the
// value "1=2", which then fails to parse.
foreach (string[] pair in args.Skip(1).Select(arg => arg.Split('=', 2)))
{
    // A missing '=', an unknown key or an unparsable number sets body to null, so bad settings
    // reach the same usage path as a bad body name.
    if (body == null || pair.Length < 2 || !values.ContainsKey(pair[0])
        || !float.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
    {
        body = null;
        break;
    }
    values[pair[0]] = value;
}
if (body == null)
{
    Console.WriteLine("usage: example player|slugpup|lizard|friendlizard|datapearl|miscpearl|energycell|nshswarmer|spearmasterpearl|oracleswarmer|mooncloak"
        + " [x= y= vx= vy= frames= input= climb=1 water=1]");
    // Bad usage exits with 2, and a full run exits with 0.
    return 2;
}

// First throws if the mod's assembly holds no such type. The tests use Single on the same query,
// which also fails if there is more than one.
Type pluginType = typeof(Nofallclass).Assembly.GetTypes()
    .First(t => t.IsSubclassOf(typeof(BaseUnityPlugin)) && t.GetCustomAttribute<BepInPlugin>() != null);
BepInPlugin info = pluginType.GetCustomAttribute<BepInPlugin>();
object plugin = Activator.CreateInstance(pluginType, nonPublic: true);
// This must run before any Update, so that whatever the plug-in attaches is in place for the first
// frame.
pluginType.GetMethod("OnEnable").Invoke(plugin, null);
Console.WriteLine($"loaded {info.GUID} {info.Version}");

// Only the water flag is set, so defaultWaterLevel stays 0.
body.room = new Room { water = values["water"] != 0 };
BodyChunk chunk = body.bodyChunks[0];
chunk.pos = new UnityEngine.Vector2 { x = values["x"], y = values["y"] };
chunk.vel = new UnityEngine.Vector2 { x = values["vx"], y = values["vy"] };
if (body is Player player)
{
    // The cast truncates toward zero, so input=-1.5 becomes -1.
    player.input[0].y = (int)values["input"];
    player.bodyMode = values["climb"] != 0 ? Player.BodyModeIndex.WallClimb : Player.BodyModeIndex.Default;
}
// The timer accessor is chosen once for the body's kind and is read after every frame.
Func<int> timer = body switch
{
    Player p => () => p.Gettimer().ftimer,
    Lizard l => () => l.Gettimer_lz().ftimer,
    _ => () => body.Gettimer_obj().ftimer
};
string F(float v) => v.ToString("F1", CultureInfo.InvariantCulture);
// The float comparison means frames=0 prints nothing and frames=2.5 runs two frames.
for (int frame = 1; frame <= values["frames"]; frame++)
{
    body.Update(false);
    // Each line gives the frame number, the position, the velocity (one decimal, invariant
    // culture) and the mod's timer.
    Console.WriteLine($"{frame} {F(chunk.pos.x)} {F(chunk.pos.y)} {F(chunk.vel.x)} {F(chunk.vel.y)} {timer()}");
}
return 0;
