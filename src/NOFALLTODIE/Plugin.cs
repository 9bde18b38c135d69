/*
 * Keeps players, lizards with a friend, and a fixed set of key items from being lost below a room.
 * Each hook runs before the game's own update, and when body chunk 0 sinks under a floor line
 * beneath the room it sets an upward velocity. It also starts a per-object countdown from
 * Nofallclass that keeps adding lift on later frames. Chunks beyond the room's left or right edge
 * are nudged back inward. The floor check applies only in rooms without water, with inverted
 * water, or with a default water level below -10.
 */
using BepInEx;
using static On.RainWorld;
using static NOFALLTODIE.Nofallclass;
using UnityEngine;
using System.Security.Permissions;
using System.Runtime.CompilerServices;

namespace NOFALLTODIE;

[BepInPlugin(MOD_ID, MOD_ID, "0.0.2")]
internal class Plugin : BaseUnityPlugin
{
    private const string MOD_ID = "LY_nofalltodie";

    public void OnEnable()
    {
        On.Player.Update += Player_Update;
        On.Lizard.Update += Lizard_Update;
        On.PhysicalObject.Update += PhysicalObject_Update;
    }
    private void PhysicalObject_Update(On.PhysicalObject.orig_Update orig, PhysicalObject self, bool eu)
    {
        bool isNonMiscDataPearl = false;
        if (self is DataPearl dataPearl)
        {
            // Data pearls count only when their type is not Misc.
            isNonMiscDataPearl = dataPearl.AbstractPearl.dataPearlType != DataPearl.AbstractDataPearl.DataPearlType.Misc;

        }
        if (self is MoreSlugcats.EnergyCell || self is NSHSwarmer
                || self is MoreSlugcats.SpearMasterPearl || self is SSOracleSwarmer || self is MoreSlugcats.MoonCloak || isNonMiscDataPearl)
        {
            Ft timer_obj = self.Gettimer_obj();

            BodyChunk bodyChunk = self.bodyChunks[0];


            // The floor sits 50 units above the lower bound -restrictInRoomRange; a range of 300
            // gives -250.
            float floorY = -self.bodyChunks[0].restrictInRoomRange + 50f;

            float rightWallX = self.room.PixelWidth;


            // Outside the horizontal span, velocity is pushed 1 per frame toward the room, then
            // clamped to ±3 either way: at x -20 with vel.x -5 it becomes -4 and is clamped to -3.
            if (bodyChunk.pos.x < 0)
            {
                bodyChunk.vel.x += 1;
                if (bodyChunk.vel.x > 3)
                {
                    bodyChunk.vel.x = 3;
                }
                else if (bodyChunk.vel.x < -3)
                {
                    bodyChunk.vel.x = -3;
                }
            }
            else if (bodyChunk.pos.x > rightWallX)
            {
                bodyChunk.vel.x -= 1;
                if (bodyChunk.vel.x > 3)
                {
                    bodyChunk.vel.x = 3;
                }
                else if (bodyChunk.vel.x < -3)
                {
                    bodyChunk.vel.x = -3;
                }
            }

            bool atDefaultRange = self != null && self.bodyChunks[0].restrictInRoomRange == self.bodyChunks[0].defaultRestrictInRoomRange;

            // At the default range the floor is raised to at least -100, so -250 becomes -100.
            if (atDefaultRange) floorY = Mathf.Max(floorY, -100f);

            // Countdown from an earlier trigger: set to 25, it adds 2 to vel.y on 26 more frames
            // (25 down to 0) unless retriggered.
            if (timer_obj.ftimer >= 0)
            {
                timer_obj.ftimer -= 1;
                bodyChunk.vel.y += 2;
            }
            // Fires on every frame the chunk is below the floor, so the countdown keeps restarting
            // until the chunk climbs out.
            if (self.bodyChunks[0].pos.y < floorY && (!self.room.water || self.room.waterInverted || self.room.defaultWaterLevel < -10) && (!(self == null && self.room.game.IsArenaSession && self.room.game.GetArenaGameSession.chMeta != null) || !self.room.game.GetArenaGameSession.chMeta.oobProtect))
            {
                timer_obj.ftimer = 25;
                // A falling chunk is set to rise at 2, a rising one gains 2, and either is capped
                // at 10.
                if (bodyChunk.vel.y < 0)
                {
                    bodyChunk.vel.y = 2;
                }
                else
                {
                    bodyChunk.vel.y += 2;
                }

                if (bodyChunk.vel.y > 10)
                {
                    bodyChunk.vel.y = 10;
                }

            }
        }

        // Runs after the adjustments, so the original update sees this frame's changed velocities.
        orig(self, eu);
    }

    private void Lizard_Update(On.Lizard.orig_Update orig, Lizard self, bool eu)
    {


        // Only lizards whose AI tracks a friend are caught.
        if (self.AI.friendTracker.friend != null)
        { //allied lizards
            Ft timer_lz = self.Gettimer_lz();

            BodyChunk bodyChunk = self.bodyChunks[0];

            float floorY = -self.bodyChunks[0].restrictInRoomRange + 50f;

            float rightWallX = self.room.PixelWidth;


            if (bodyChunk.pos.x < 0)
            {
                bodyChunk.vel.x += 1;
                if (bodyChunk.vel.x > 3)
                {
                    bodyChunk.vel.x = 3;
                }
                else if (bodyChunk.vel.x < -3)
                {
                    bodyChunk.vel.x = -3;
                }
            }
            else if (bodyChunk.pos.x > rightWallX)
            {
                bodyChunk.vel.x -= 1;
                if (bodyChunk.vel.x > 3)
                {
                    bodyChunk.vel.x = 3;
                }
                else if (bodyChunk.vel.x < -3)
                {
                    bodyChunk.vel.x = -3;
                }
            }

            bool atDefaultRange = self != null && self.bodyChunks[0].restrictInRoomRange == self.bodyChunks[0].defaultRestrictInRoomRange;

            if (atDefaultRange) floorY = Mathf.Max(floorY, -100f);

            // Lizards get stronger, longer lift: 3 per frame, and from 150 that lasts 151 frames.
            if (timer_lz.ftimer >= 0)
            {
                timer_lz.ftimer -= 1;
                bodyChunk.vel.y += 3;
            }
            if (self.bodyChunks[0].pos.y < floorY && (!self.room.water || self.room.waterInverted || self.room.defaultWaterLevel < -10) && (!(self == null && self.room.game.IsArenaSession && self.room.game.GetArenaGameSession.chMeta != null) || !self.room.game.GetArenaGameSession.chMeta.oobProtect))
            {
                timer_lz.ftimer = 150;
                if (bodyChunk.vel.y < 0)
                {
                    // Falling lizards restart upward at 5 rather than the items' 2.
                    bodyChunk.vel.y = 5;
                }
                else
                {
                    bodyChunk.vel.y += 2;
                }

                if (bodyChunk.vel.y > 10)
                {
                    bodyChunk.vel.y = 10;
                }


            }
        }
        orig(self, eu);
    }

    private void Player_Update(On.Player.orig_Update orig, Player self, bool eu)
    {
        Ft timer = self.Gettimer();

        BodyChunk bodyChunk = self.bodyChunks[0];

        float floorY = -self.bodyChunks[0].restrictInRoomRange + 50f;

        bool atDefaultRange = self != null && self.bodyChunks[0].restrictInRoomRange == self.bodyChunks[0].defaultRestrictInRoomRange;
        if (atDefaultRange)
        {
            // Same floor rule as the other hooks, but while wall climbing the default-range floor
            // is -80 instead of -100.
            if (self.bodyMode == Player.BodyModeIndex.WallClimb)
            {
                floorY = Mathf.Max(floorY, -80f);
            }
            else
            {
                floorY = Mathf.Max(floorY, -100f);
            }
        }


        // Holding down cancels any lift, and the trigger below also requires y >= 0, so a player
        // holding down keeps falling.
        if (self.input[0].y < 0)
        {
            timer.ftimer = -1;
        }


        // Player countdown falls by 2 per frame, or 1 while holding up: from 100 that is 51 lifted
        // frames, or 101 holding up.
        if (timer.ftimer >= 0)
        {
            timer.ftimer -= 2;
            bodyChunk.vel.y += 2;
            if (self.input[0].y > 0)
            {
                timer.ftimer += 1;
            }
        }
        if (self.input[0].y >= 0 && self.bodyChunks[0].pos.y < floorY && (!self.room.water || self.room.waterInverted || self.room.defaultWaterLevel < -10) && (!(self == null && self.room.game.IsArenaSession && self.room.game.GetArenaGameSession.chMeta != null) || !self.room.game.GetArenaGameSession.chMeta.oobProtect))
        {
            timer.ftimer = 100;
            // Slugpups start at 150, giving 76 frames at 2 per frame.
            if (self.isSlugpup) timer.ftimer += 50;
            if (bodyChunk.vel.y < 0)
            {
                bodyChunk.vel.y = 5;
            }
            else
            {
                bodyChunk.vel.y += 2;
            }

            if (bodyChunk.vel.y > 10)
            {
                bodyChunk.vel.y = 10;
            }


        }

        orig(self, eu);
    }
}
