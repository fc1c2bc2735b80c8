using BCrypt.Net;
using Snooker_Manager_POS.Logic.Helper;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Controllers;

/// <summary>
/// Add/update/delete users on the User Settings page.
/// <para>
/// The form edits the users collection, but persistence
/// goes through this controller first and the collection is mutated only once the controller
/// returns a non-<see cref="UserSettingsOutcome.NoChange"/> outcome.
/// </para>
/// </summary>
public sealed class UserSettingsController
{
    private readonly IUserRepository _users;

    public UserSettingsController(IUserRepository users)
    {
        _users = users ?? throw new ArgumentNullException(nameof(users));
    }

    /// <summary>
    /// Add a new user. <paramref name="rawUsername"/> may include surrounding whitespace; the password
    /// is plain text from the UI and is BCrypt-hashed here.
    /// </summary>
    /// <returns>Whether the user was added or nothing changed (validation failure or DB error was reported through <paramref name="view"/>).</returns>
    public UserSettingsOutcome AddUser(
        string? rawUsername,
        string? password,
        UserRole role,
        IUserSettingsView view)
    {
        if (view is null) throw new ArgumentNullException(nameof(view));

        // A null username becomes empty and is rejected by the emptiness check below.
        string newUsername = rawUsername?.Trim() ?? string.Empty;

        // A password made only of whitespace is rejected here. Leading and trailing spaces are
        // kept, because the password is not trimmed before hashing.
        if (string.IsNullOrWhiteSpace(newUsername) || string.IsNullOrWhiteSpace(password))
        {
            view.Notify("Input Error", "Username and password cannot be empty.", NotificationType.Warning);
            return UserSettingsOutcome.NoChange;
        }

        if (!InputValidators.IsAlphaAndSpaces(newUsername))
        {
            view.Notify("Invalid Username", "Username may only contain letters, digits, hyphens, parentheses and spaces (no quotes).", NotificationType.Warning);
            return UserSettingsOutcome.NoChange;
        }

        // The length is counted on the untrimmed password, so a value such as "  abcd" passes the
        // six-character minimum.
        if (password!.Length < 6)
        {
            view.Notify("Input Error", "Password must be at least 6 characters long.", NotificationType.Warning);
            return UserSettingsOutcome.NoChange;
        }

        // Duplicate check at the DB level.
        if (_users.GetByUsername(newUsername) is not null)
        {
            view.Notify("Error", "A user with this username already exists.", NotificationType.Error);
            return UserSettingsOutcome.NoChange;
        }

        try
        {
            var newUser = new User
            {
                Username = newUsername,
                PasswordHash = BCrypt.Net.BCrypt.HashPassword(password),
                Role = role
            };
            _users.Insert(newUser, transaction: null);
            return UserSettingsOutcome.UserAdded;
        }
        catch (Exception ex)
        {
            view.Notify("Database Error", $"Error adding user: {ex.Message}", NotificationType.Error);
            return UserSettingsOutcome.NoChange;
        }
    }

    /// <summary>
    /// Update the selected user's username, password (if non-empty), and role.
    /// </summary>
    /// <remarks>
    /// A username owned by another user (different id) is rejected; keeping one's own username is allowed.
    /// </remarks>
    public UserSettingsOutcome UpdateUser(
        User? selectedUser,
        string? rawNewUsername,
        string? newPassword,
        UserRole role,
        IUserSettingsView view)
    {
        if (view is null) throw new ArgumentNullException(nameof(view));

        if (selectedUser is null)
        {
            view.Notify("No Selection", "Please select a user to update.", NotificationType.Information);
            return UserSettingsOutcome.NoChange;
        }

        string newUsername = rawNewUsername?.Trim() ?? string.Empty;

        // An empty username is not checked separately here. Whether it is accepted depends on
        // IsAlphaAndSpaces.
        if (!InputValidators.IsAlphaAndSpaces(newUsername))
        {
            view.Notify("Invalid Username", "Username may only contain letters, digits, hyphens, parentheses and spaces (no quotes).", NotificationType.Warning);
            return UserSettingsOutcome.NoChange;
        }

        // Dup check: any other user owns this username (different id).
        User? existing = _users.GetByUsername(newUsername);
        if (existing is not null && existing.Id != selectedUser.Id)
        {
            view.Notify("Error", "A user with this username already exists.", NotificationType.Error);
            return UserSettingsOutcome.NoChange;
        }

        // A blank new password keeps the current hash. A non-blank one must be at least 6
        // characters long.
        if (!string.IsNullOrWhiteSpace(newPassword) && newPassword.Length < 6)
        {
            view.Notify("Input Error", "Password must be at least 6 characters long.", NotificationType.Warning);
            return UserSettingsOutcome.NoChange;
        }

        try
        {
            // The user object is changed before Update runs. If the save fails, the in-memory user
            // keeps the new values while NoChange is returned.
            selectedUser.Username = newUsername;
            selectedUser.Role = role;
            if (!string.IsNullOrWhiteSpace(newPassword))
            {
                selectedUser.PasswordHash = BCrypt.Net.BCrypt.HashPassword(newPassword);
            }
            _users.Update(selectedUser, transaction: null);

            view.Notify("Success", "User updated successfully.", NotificationType.Information);
            return UserSettingsOutcome.UserUpdated;
        }
        catch (Exception ex)
        {
            view.Notify("Database Error", $"Error updating user: {ex.Message}", NotificationType.Error);
            return UserSettingsOutcome.NoChange;
        }
    }

    /// <summary>
    /// Delete the selected user. The Admin user cannot be deleted — the confirm prompt is shown only
    /// after the Admin guard passes.
    /// </summary>
    public UserSettingsOutcome DeleteUser(
        User? userToDelete,
        IUserSettingsView view)
    {
        if (view is null) throw new ArgumentNullException(nameof(view));

        if (userToDelete is null)
        {
            view.Notify("No Selection", "Please select a user to delete.", NotificationType.Information);
            return UserSettingsOutcome.NoChange;
        }

        // Every account with the Admin role is protected, not only one account. The check runs
        // before the confirm prompt so a denied user is never asked to confirm.
        if (userToDelete.Role == UserRole.Admin)
        {
            view.Notify("Action Denied", "The Admin account cannot be deleted.", NotificationType.Warning);
            return UserSettingsOutcome.NoChange;
        }

        if (!view.ConfirmDelete(userToDelete.Username ?? ""))
        {
            return UserSettingsOutcome.NoChange;
        }

        try
        {
            _users.Delete(userToDelete.Id, transaction: null);
            return UserSettingsOutcome.UserDeleted;
        }
        catch (Exception ex)
        {
            view.Notify("Database Error", $"Error deleting user: {ex.Message}", NotificationType.Error);
            return UserSettingsOutcome.NoChange;
        }
    }
}
