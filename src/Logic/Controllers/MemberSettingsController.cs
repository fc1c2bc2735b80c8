/*
 * Validates and applies member add, edit and removal requests, reporting each rejection through
 * the IMemberSettingsView and returning a MemberSettingsOutcome the caller reacts to. Add and
 * update both trim the name, reject it when empty or when InputValidators.IsAlphaAndSpaces fails,
 * and look it up with GetByName to block duplicates before writing. Removal runs its guards in a
 * fixed order: active session, then unsettled balance, then a permanent delete or an archive
 * depending on HasHistory, each after a view confirmation. Only AddMember catches exceptions, and
 * only around building and inserting the member.
 */
using System;
using System.Linq;
using Snooker_Manager_POS.Logic.Helper;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Controllers;

/// <summary>
/// Presentation-free flow for adding, updating, and removing members from the system.
/// No WinForms/UserControl dependencies - all database access through repositories.
/// </summary>
public sealed class MemberSettingsController
{
    private readonly IMemberRepository _members;
    private readonly ISessionRepository _sessions;

    public MemberSettingsController(IMemberRepository members, ISessionRepository sessions)
    {
        _members = members ?? throw new ArgumentNullException(nameof(members));
        _sessions = sessions ?? throw new ArgumentNullException(nameof(sessions));
    }

    /// <summary>
    /// Adds a new member to the system if the name passes validation and is unique.
    /// </summary>
    public MemberSettingsOutcome AddMember(
        string rawName,
        string? phone,
        int frames6Red,
        int frames10Red,
        int frames15Red,
        IMemberSettingsView view)
    {
        ArgumentNullException.ThrowIfNull(view);

        // A null name becomes empty, so the next check rejects it instead of throwing.
        var memberName = rawName?.Trim() ?? string.Empty;

        if (string.IsNullOrWhiteSpace(memberName))
        {
            view.Notify("Input Error", "Member name cannot be empty.", NotificationType.Warning);
            return MemberSettingsOutcome.NoChange;
        }

        if (!InputValidators.IsAlphaAndSpaces(memberName))
        {
            view.Notify("Invalid Name", "Member name may only contain letters and spaces.", NotificationType.Warning);
            return MemberSettingsOutcome.NoChange;
        }

        // Uniqueness rests on this lookup happening before the insert.
        if (_members.GetByName(memberName) is not null)
        {
            view.Notify("Duplicate Member", "A member with this name already exists.", NotificationType.Warning);
            return MemberSettingsOutcome.NoChange;
        }

        // GenerateNextMembershipId is inside the try, so a failure there is also reported as a
        // database error rather than thrown.
        try
        {
            // New members always start with a zero balance; the three frame counts are stored
            // exactly as given, with no range check here.
            var newMember = new Member
            {
                MembershipId = _members.GenerateNextMembershipId(),
                Name = memberName,
                PhoneNumber = phone?.Trim(),
                Balance = 0m,
                AdvancedFrames6Red = frames6Red,
                AdvancedFrames10Red = frames10Red,
                AdvancedFrames15Red = frames15Red,
            };

            _members.Insert(newMember);
            return MemberSettingsOutcome.MemberAdded;
        }
        catch (Exception ex)
        {
            view.Notify("Database Error", $"Error adding member: {ex.Message}", NotificationType.Error);
            return MemberSettingsOutcome.NoChange;
        }
    }

    /// <summary>
    /// Updates an existing member's details if the new name passes validation and doesn't conflict.
    /// </summary>
    public MemberSettingsOutcome UpdateMember(
        Member? selectedMember,
        string rawName,
        string? phone,
        int frames6Red,
        int frames10Red,
        int frames15Red,
        IMemberSettingsView view)
    {
        ArgumentNullException.ThrowIfNull(view);

        if (selectedMember is null)
        {
            view.Notify("No Member Selected", "Please select a member to update.", NotificationType.Information);
            return MemberSettingsOutcome.NoChange;
        }

        var memberName = rawName?.Trim() ?? string.Empty;

        if (string.IsNullOrWhiteSpace(memberName))
        {
            view.Notify("Input Error", "Member name cannot be empty.", NotificationType.Warning);
            return MemberSettingsOutcome.NoChange;
        }

        if (!InputValidators.IsAlphaAndSpaces(memberName))
        {
            view.Notify("Invalid Name", "Member name may only contain letters and spaces.", NotificationType.Warning);
            return MemberSettingsOutcome.NoChange;
        }

        // A name match is a conflict only when it belongs to a different member, so saving a
        // member under their own current name passes.
        if (_members.GetByName(memberName) is { } existing && existing.Id != selectedMember.Id)
        {
            view.Notify("Duplicate Name", "Another member with this name already exists.", NotificationType.Warning);
            return MemberSettingsOutcome.NoChange;
        }

        // These assignments change the caller's object before the repository write.
        selectedMember.Name = memberName;
        selectedMember.PhoneNumber = phone?.Trim();
        selectedMember.AdvancedFrames6Red = frames6Red;
        selectedMember.AdvancedFrames10Red = frames10Red;
        selectedMember.AdvancedFrames15Red = frames15Red;

        // Update is not wrapped in a try, so a repository exception propagates to the caller.
        _members.Update(selectedMember);

        view.Notify("Success", "Member details updated successfully.", NotificationType.Information);
        return MemberSettingsOutcome.MemberUpdated;
    }

    /// <summary>
    /// Removes a member from the system with appropriate safeguards.
    /// Validates: no active session, balance is settled.
    /// If no session history: prompts permanent delete.
    /// If has history: prompts archive.
    /// </summary>
    public MemberSettingsOutcome RemoveMember(
        Member? memberToRemove,
        IMemberSettingsView view)
    {
        ArgumentNullException.ThrowIfNull(view);

        if (memberToRemove is null)
        {
            view.Notify("Selection Needed", "Please select a member to remove.", NotificationType.Information);
            return MemberSettingsOutcome.NoChange;
        }

        // Rule 1: Check for active session
        if (_sessions.IsPlayerActive(memberToRemove.Name))
        {
            view.Notify(
                "Active Session",
                $"'{memberToRemove.Name}' is currently in an active session and cannot be removed or archived.\n\nPlease end their session first.",
                NotificationType.Warning);
            return MemberSettingsOutcome.NoChange;
        }

        // Rule 2: Check for unsettled balance
        if (Math.Abs(memberToRemove.Balance) > 0.009m)
        {
            view.PromptAndOpenCreditManagement(memberToRemove.Name, memberToRemove.Balance);
            return MemberSettingsOutcome.NoChange;
        }

        // Rule 3: Permanent delete if no history
        if (!_members.HasHistory(memberToRemove.Id))
        {
            if (!view.ConfirmPermanentDelete(memberToRemove.Name))
            {
                return MemberSettingsOutcome.NoChange;
            }

            _members.Delete(memberToRemove.Id);
            return MemberSettingsOutcome.MemberRemoved;
        }

        // Rule 4: Archive if has history
        if (!view.ConfirmArchive(memberToRemove.Name))
        {
            return MemberSettingsOutcome.NoChange;
        }

        // Archiving keeps the member's history. The message tells the user the name can be reused,
        // which depends on how GetByName treats archived members.
        _members.Archive(memberToRemove.Id);
        view.Notify("Archived", $"'{memberToRemove.Name}' has been archived and their name is now available for reuse.", NotificationType.Information);
        return MemberSettingsOutcome.MemberRemoved;
    }
}
