/*
 * Gives each player, lizard and physical object its own Ft countdown, kept in three weak tables
 * keyed by the instance and created on first lookup, so it is released along with its owner.
 */
using System.Runtime.CompilerServices;

namespace NOFALLTODIE;

public static class Nofallclass
{
    public static Ft Gettimer(this Player player)
    {
        return CWT.GetValue(player, (Player _) => new Ft());
    }
    private static readonly ConditionalWeakTable<Player, Ft> CWT = new ConditionalWeakTable<Player, Ft>();

    public static Ft Gettimer_lz(this Lizard lizard)
    {
        return CWT_lz.GetValue(lizard, (Lizard _) => new Ft());
    }
    private static readonly ConditionalWeakTable<Lizard, Ft> CWT_lz = new ConditionalWeakTable<Lizard, Ft>();
    public static Ft Gettimer_obj(this PhysicalObject physicalObject)
    {
        return CWT_obj.GetValue(physicalObject, (PhysicalObject _) => new Ft());
    }
    private static readonly ConditionalWeakTable<PhysicalObject, Ft> CWT_obj = new ConditionalWeakTable<PhysicalObject, Ft>();

    public class Ft
    {
        public int ftimer;

        public Ft()
        {
            // Starts at -1, which Plugin treats as inactive, since lift applies only while the
            // value is 0 or more.
            ftimer = -1;
        }
    }




}
