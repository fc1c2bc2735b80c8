namespace Snooker_Manager_POS.Logic.Controllers;

/// <summary>
/// Outcome of pre-flight billing validation.
/// </summary>
public sealed record BillingValidationResult(
    bool IsValid,
    string? FailedFieldKey = null,
    string? Message = null)
{
    /// <summary>
    /// Shared instance for the passing case, so callers need not allocate one per check.
    /// </summary>
    public static readonly BillingValidationResult Valid = new(true);
}
