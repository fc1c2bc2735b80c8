/*
 * Declares the enumerations used across the models. Two billing enums sit in the global namespace,
 * and the rest are in Snooker_Manager_POS.Models. Members take the values 0, 1, 2 and so on in
 * declaration order, so anything storing them as integers depends on that order. By default
 * Json.NET also writes enums as integers.
 */
using Newtonsoft.Json;

/// <summary>
/// Declared outside any namespace, so this enum resolves from any file without a using directive.
/// </summary>
public enum TableBillingMode
{
    PerFrame,
    PerMinute,
    Advanced
}

public enum TimedBillingRule
{
    EachPlayerFullTime,
    OnePlayerPays,
    SplitBill
}

namespace Snooker_Manager_POS.Models
{
    public enum ReservationStatus
    {
        Pending,
        Confirmed,
        Cancelled,
        Completed,
        NoShow
    }

    /// <summary>
    /// Unlike ReservationChargeBasis, this enum has a None member, so a reservation can be taken
    /// with no deposit.
    /// </summary>
    public enum ReservationDepositMode
    {
        None,
        Fixed,
        PerHour
    }

    public enum ReservationChargeBasis
    {
        Fixed,
        PerHour
    }

    public enum ReservationNoShowPolicy
    {
        Forfeit,
        Refund
    }

    /// <summary>
    /// Off, Advise and Auto form three levels, for which DueActionType lists the actions involved.
    /// </summary>
    public enum ReservationAutomationLevel
    {
        Off,
        Advise,
        Auto
    }

    public enum ReservationFixedEarlyEndPolicy
    {
        FullCharge,
        ProRata
    }

    public enum ReservationOvertimePolicy
    {
        GraceThenPerMinute,
        WarnOnly
    }

    /// <summary>
    /// BankIn and BankOut sit beside In and Out as two further kinds of cash flow.
    /// </summary>
    public enum CashFlowType
    {
        In,
        Out,
        BankIn,
        BankOut
    }

    public enum SnookerTableStatus
    {
        Available,
        InUse,
        Reserved
    }

    public enum SnookerFrameGameType
    {
        SixRed,
        TenRed,
        FifteenRed
    }

    public enum BilliardGameType
    {
        EightBall,
        NineBall,
        TenBall,
        StraightPool,
        OnePocket,
        BankPool,
        Cutthroat,
        EnglishPool
    }

    public enum TableGameCategory
    {
        Snooker,
        Billiards
    }

    public enum TransactionType
    {
        Credit,
        Payment,
        Bank,
        WaiveOff
    }

    public enum UserRole
    {
        Admin,
        Manager,
        Cashier
    }
}
