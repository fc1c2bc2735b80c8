/*
 * Defines how the controllers talk to their screens. Each view interface offers a Notify call plus
 * prompts or confirmations specific to one flow. Each outcome enum reports to the caller what, if
 * anything, changed. Prompts with nullable results, and enums with a Cancel member, give the
 * controller a way to stop a flow partway. The cost-method enum lists three ways a canteen
 * purchase cost can be chosen.
 */
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;
using System;
using System.Collections.Generic;

namespace Snooker_Manager_POS.Logic.Controllers
{
    public interface IMemberSettingsView
    {
        void Notify(string title, string message, NotificationType type);
        bool PromptAndOpenCreditManagement(string memberName, decimal balance);
        bool ConfirmPermanentDelete(string memberName);
        bool ConfirmArchive(string memberName);
    }

    /// <summary>
    /// NoChange lets the caller skip reloading when the operator backed out or nothing was saved.
    /// </summary>
    public enum MemberSettingsOutcome { NoChange, MemberAdded, MemberUpdated, MemberRemoved }

    public interface ITableSettingsView
    {
        void Notify(string title, string message, NotificationType type);
        bool ConfirmRemoveDespiteReservations(string tableName);
        bool ConfirmPermanentDelete(string tableName);
        bool ConfirmArchive(string tableName);
    }

    public enum TableSettingsOutcome { NoChange, TableAdded, TableUpdated, TableRemoved }

    public interface ICanteenSettingsView
    {
        void Notify(string title, string message, NotificationType type);
        bool ConfirmRemove(string itemName);
    }

    public enum CanteenSettingsOutcome { NoChange, ItemAdded, ItemUpdated, ItemRemoved }

    /// <summary>
    /// WeightedAverageCost and LastPurchaseCost derive the cost from recorded purchases, while
    /// ManualOverride takes an entered value.
    /// </summary>
    public enum CanteenPurchaseCostMethod
    {
        WeightedAverageCost,
        LastPurchaseCost,
        ManualOverride
    }

    public interface IUserSettingsView
    {
        void Notify(string title, string message, NotificationType type);
        bool ConfirmDelete(string username);
    }

    public enum UserSettingsOutcome { NoChange, UserAdded, UserUpdated, UserDeleted }

    public interface IAddPlayerView
    {
        void Notify(string title, string message, NotificationType type);
        bool ConfirmNewMember(string playerName);
    }

    public interface IHoldSessionView
    {
        Member? SelectPlayerToHold(IReadOnlyList<Member> candidates);
        void Notify(string title, string message, NotificationType type);
    }

    /// <summary>
    /// CloseForm and Refresh tell the session screen whether to shut or reload after a controller
    /// action.
    /// </summary>
    public enum SessionControllerOutcome { NoChange, Refresh, CloseForm }

    public interface ITimedSessionView
    {
        EndSessionScope PromptEndScope();
        EndTimeChoice PromptEndTimeChoice();
        DateTime? PromptPastEndTime();
        Member? SelectPayer(IReadOnlyList<Member> candidates);
        /// <summary>
        /// Unlike SelectPayer, this accepts a null candidate list.
        /// </summary>
        Member? SelectPlayerToEnd(IReadOnlyList<Member>? candidates);
        EndPayerChoice PromptChargeOrFree(string playerName, decimal chargeAmount);
        bool ConfirmEndForPeer(string confirmationMessage);
        void Notify(string title, string message, NotificationType type);
    }

    /// <summary>
    /// These three enums each end in Cancel, which is the backed-out result of the matching prompt
    /// on ITimedSessionView.
    /// </summary>
    public enum EndSessionScope { All, Selected, Cancel }
    public enum EndTimeChoice { Now, Past, Cancel }
    public enum EndPayerChoice { Charge, Free, Cancel }

    public interface IAdvancedSessionView
    {
        bool ConfirmCancelSeries();
        (int NewFrames, SnookerFrameGameType NewGameType)? PromptChangeStakes(Member player1);
        bool ShowEndMatchDialog(SnookerTable? table);
        void Notify(string title, string message, NotificationType type);
        /// <summary>
        /// A paired call that lets the controller suspend running sessions while a dialog is open
        /// and restart them afterwards.
        /// </summary>
        void PauseSessions();
        void ResumeSessions();
    }

    public interface IPerFrameSessionView
    {
        SnookerFrameGameType? PromptNumberOfReds();
        void Notify(string title, string message, NotificationType type);
    }

    /// <summary>
    /// The session screen's Move prompts: the target table, the end of a running timed round
    /// (PromptTimedRoundEnd) and, in ask mode, a cross-game move's game type and billing mode.
    /// Each returns null (or Cancel) when the operator backs out.
    /// </summary>
    public interface IMoveSessionView : Advanced.IAdvancedFlowPrompts
    {
        SnookerTable? SelectTargetTable(IReadOnlyList<SnookerTable> tables);
        (SnookerFrameGameType? FrameType, BilliardGameType? BilliardGameType, TableBillingMode Mode)? PromptCrossGameType(SnookerTable target);
        void Notify(string title, string message, NotificationType type);
    }

}
