// Stand-in for the game's generated hook assembly (On.*) and the loader's detours: each handler
// added to an Update event wraps what was there before, the last added outermost, and the
// innermost orig is the game's own update. The real hook assembly replaces it in the game.
using System;

namespace On
{
    internal static class Detour
    {
        internal static TOrig Chain<THook, TOrig>(THook hooks, TOrig own, Func<THook, TOrig, TOrig> wrap)
            where THook : Delegate
        {
            foreach (THook hook in hooks?.GetInvocationList() ?? new Delegate[0])
            {
                own = wrap(hook, own);
            }
            return own;
        }
    }

    public static class PhysicalObject
    {
        public delegate void orig_Update(global::PhysicalObject self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::PhysicalObject self, bool eu);
        public static event hook_Update Update;

        internal static void Call(orig_Update own, global::PhysicalObject self, bool eu) =>
            Detour.Chain(Update, own, (hook, orig) => (s, e) => hook(orig, s, e))(self, eu);
    }

    public static class Player
    {
        public delegate void orig_Update(global::Player self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Player self, bool eu);
        public static event hook_Update Update;

        internal static void Call(orig_Update own, global::Player self, bool eu) =>
            Detour.Chain(Update, own, (hook, orig) => (s, e) => hook(orig, s, e))(self, eu);
    }

    public static class Lizard
    {
        public delegate void orig_Update(global::Lizard self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Lizard self, bool eu);
        public static event hook_Update Update;

        internal static void Call(orig_Update own, global::Lizard self, bool eu) =>
            Detour.Chain(Update, own, (hook, orig) => (s, e) => hook(orig, s, e))(self, eu);
    }

    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
    }
}
