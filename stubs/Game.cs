// Stand-in for the game's own classes that the mod uses: a body's update runs its hooks, then moves
// each chunk by gravity and velocity. No terrain and no death. The real game replaces it.
using UnityEngine;

public class RainWorld
{
}

public class RainWorldGame
{
    public bool IsArenaSession;
    public ArenaGameSession GetArenaGameSession;
}

public class ArenaGameSession
{
    public ArenaMeta chMeta;

    public class ArenaMeta
    {
        public bool oobProtect;
    }
}

public class Room
{
    /// <summary>
    /// This stub fixes the width at 1000, whereas the game's Room derives it from the loaded
    /// level's size.
    /// </summary>
    public float PixelWidth = 1000f;
    public bool water;
    public bool waterInverted;
    public float defaultWaterLevel;
    public RainWorldGame game;
    public float gravity = 1f;
}

public class BodyChunk
{
    public Vector2 pos;
    public Vector2 vel;
    public float restrictInRoomRange = 1000f;
    public float defaultRestrictInRoomRange = 1000f;
}

public class PhysicalObject
{
    public Room room;
    public BodyChunk[] bodyChunks = { new BodyChunk() };

    public virtual void Update(bool eu) => On.PhysicalObject.Call((self, _) => self.Move(), this, eu);

    private void Move()
    {
        foreach (BodyChunk chunk in bodyChunks)
        {
            chunk.vel.y -= room.gravity;
            chunk.pos.x += chunk.vel.x;
            chunk.pos.y += chunk.vel.y;
        }
    }
}

public class Creature : PhysicalObject
{
}

public class Player : Creature
{
    public bool isSlugpup;
    public BodyModeIndex bodyMode = BodyModeIndex.Default;
    public InputPackage[] input = { new InputPackage() };

    public override void Update(bool eu) => On.Player.Call((_, e) => base.Update(e), this, eu);

    public enum BodyModeIndex
    {
        Default,
        WallClimb
    }

    public struct InputPackage
    {
        public int y;
    }
}

public class Lizard : Creature
{
    public LizardAI AI = new LizardAI();

    public override void Update(bool eu) => On.Lizard.Call((_, e) => base.Update(e), this, eu);
}

public class LizardAI
{
    public FriendTracker friendTracker = new FriendTracker();
}

public class FriendTracker
{
    public Creature friend;
}

public class DataPearl : PhysicalObject
{
    public AbstractDataPearl AbstractPearl = new AbstractDataPearl();

    public class AbstractDataPearl
    {
        public DataPearlType dataPearlType;

        public enum DataPearlType
        {
            Misc,
            Other
        }
    }
}

public class NSHSwarmer : PhysicalObject
{
}

public class SSOracleSwarmer : PhysicalObject
{
}

namespace MoreSlugcats
{
    public class EnergyCell : PhysicalObject
    {
    }

    public class SpearMasterPearl : PhysicalObject
    {
    }

    public class MoonCloak : PhysicalObject
    {
    }
}
