/*
 * Immutable value holders for starting an advanced game. AdvancedPlayerSlot records how one member
 * enters: as a new player, from an active, timed or held session on a source table, or blocked
 * with a reason. AdvancedStartOutcome reports either success with a game id or failure with a
 * reason. Private constructors force creation through the static factories, so each kind always
 * carries a consistent set of filled fields.
 */
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Advanced
{
    public sealed class AdvancedPlayerSlot
    {
        public AdvancedSlotKind Kind { get; }
        public Member Member { get; }

        /// <summary>
        /// Set only by Active, TimedActive and Held, together with SourceTable; NewPlayer and
        /// Blocked leave both null.
        /// </summary>
        public PlayerSession? ExistingSession { get; }

        public SnookerTable? SourceTable { get; }

        /// <summary>
        /// Non-null only for slots made by Blocked.
        /// </summary>
        public string? BlockReason { get; }

        AdvancedPlayerSlot(AdvancedSlotKind kind, Member member,
            PlayerSession? existing, SnookerTable? sourceTable, string? blockReason)
        {
            Kind = kind; Member = member; ExistingSession = existing;
            SourceTable = sourceTable; BlockReason = blockReason;
        }

        public static AdvancedPlayerSlot NewPlayer(Member m)
            => new(AdvancedSlotKind.NewPlayer, m, null, null, null);

        public static AdvancedPlayerSlot Active(Member m, PlayerSession s, SnookerTable src)
            => new(AdvancedSlotKind.ActiveSource, m, s, src, null);

        public static AdvancedPlayerSlot TimedActive(Member m, PlayerSession s, SnookerTable src)
            => new(AdvancedSlotKind.TimedActiveSource, m, s, src, null);

        public static AdvancedPlayerSlot Held(Member m, PlayerSession s, SnookerTable src)
            => new(AdvancedSlotKind.HeldSource, m, s, src, null);

        public static AdvancedPlayerSlot Blocked(Member m, string reason)
            => new(AdvancedSlotKind.Blocked, m, null, null, reason);
    }

    /// <summary>
    /// A default-constructed instance has IsOk false, BlockReason null and no id, so it reads as a
    /// failure with no reason.
    /// </summary>
    public readonly struct AdvancedStartOutcome
    {
        public bool IsOk { get; }
        public string? BlockReason { get; }
        /// <summary>
        /// Has a value exactly when IsOk is true; Blocked leaves it null.
        /// </summary>
        public System.Guid? AdvancedGameId { get; }

        AdvancedStartOutcome(bool ok, string? reason, System.Guid? id)
        { IsOk = ok; BlockReason = reason; AdvancedGameId = id; }

        public static AdvancedStartOutcome Ok(System.Guid id)
            => new(true, null, id);
        public static AdvancedStartOutcome Blocked(string reason)
            => new(false, reason, null);
    }
}
