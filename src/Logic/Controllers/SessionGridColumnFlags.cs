namespace Snooker_Manager_POS.Logic.Controllers;

/// <summary>
/// Column visibility flags for the dashboard session grid.
/// Immutable record with init accessors.
/// </summary>
public readonly record struct SessionGridColumnFlags(
    bool Col6Red,
    bool Col10Red,
    bool Col15Red,
    bool ColIncrement,
    bool ColDecrement,
    bool ColBilliardGames,
    bool ColAction);
