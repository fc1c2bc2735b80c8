using System;
using Snooker_Manager_POS.Logic.Helper;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Controllers
{
    /// <summary>
    /// Encapsulates the "Add Player" business logic: validation, member lookup,
    /// and new-member creation, with no dependency on Windows Forms.
    /// </summary>
    public sealed class AddPlayerController
    {
        private readonly IMemberRepository _members;

        public AddPlayerController(IMemberRepository members)
        {
            _members = members ?? throw new ArgumentNullException(nameof(members));
        }

        /// <summary>
        /// Resolves the entered text to an existing member, or creates a new one
        /// when <paramref name="isNewMember"/> is true.
        /// </summary>
        public Member? FindOrCreateMember(string rawName, bool isNewMember, IAddPlayerView view)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));

            // A display string such as "Ann Lee (M001)" is reduced to "Ann Lee" before validation.
            string name = ExtractMemberName(rawName?.Trim() ?? string.Empty);
            if (string.IsNullOrWhiteSpace(name))
            {
                view.Notify("Input Required", "Please enter a player name.", NotificationType.Warning);
                return null;
            }

            // The error message mentions only letters and spaces, but digits, hyphens and
            // parentheses also pass.
            if (!InputValidators.IsAlphaAndSpaces(name))
            {
                view.Notify("Invalid Name", "Name may only contain letters and spaces.", NotificationType.Warning);
                return null;
            }

            if (!isNewMember)
            {
                // The lookup uses the untrimmed-of-suffix text so a full "Name (Id)" entry can
                // match the display form exactly.
                var existing = FindMember(rawName?.Trim() ?? string.Empty);
                if (existing != null) return existing;

                // Declining the prompt creates nothing.
                if (!view.ConfirmNewMember(name))
                {
                    return null;
                }
            }

            // A failed insert is shown to the user and reported as null instead of throwing.
            try
            {
                return CreateNewMember(name);
            }
            catch (Exception ex)
            {
                view.Notify("Database Error", $"Error creating member: {ex.Message}", NotificationType.Error);
                return null;
            }
        }

        /// <summary>
        /// Attempts to find an existing member by its display text ("Name (Id)") or,
        /// failing that, by name/membership ID alone.
        /// </summary>
        private Member? FindMember(string nameOrId)
        {
            var all = _members.GetAll();
            // The display form is tried first so two members sharing a name are told apart by the
            // Id in brackets.
            var byDisplay = all.Find(m => m.IsArchived == 0 && ($"{m.Name} ({m.MembershipId})").Equals(nameOrId, StringComparison.OrdinalIgnoreCase));
            if (byDisplay != null) return byDisplay;

            // Falls back to the first active member whose name or membership ID matches, ignoring
            // case.
            return all.Find(m => m.IsArchived == 0 && (m.Name.Equals(nameOrId, StringComparison.OrdinalIgnoreCase) || m.MembershipId.Equals(nameOrId, StringComparison.OrdinalIgnoreCase)));
        }

        private Member CreateNewMember(string name)
        {
            string nextId = _members.GenerateNextMembershipId();
            var newMember = new Member
            {
                MembershipId = nextId,
                Name = name,
                PhoneNumber = "N/A"
            };
            // The returned member comes from the repository, not the object built here.
            return _members.Insert(newMember);
        }

        /// <summary>
        /// Pulls the plain name out of a display string like "Name (Id)".
        /// </summary>
        public static string ExtractMemberName(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw)) return string.Empty;
            // Only the last " (" counts and it must not be at index 0, so "A (B) (C)" gives "A
            // (B)" and "(X)" stays whole.
            int openParen = raw.LastIndexOf(" (", StringComparison.Ordinal);
            return openParen > 0 ? raw.Substring(0, openParen).Trim() : raw.Trim();
        }
    }
}
