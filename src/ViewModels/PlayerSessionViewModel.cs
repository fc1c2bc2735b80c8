using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.ViewModels
{
    public class PlayerSessionViewModel : INotifyPropertyChanged
    {
        public PlayerSession Session { get; }

        public PlayerSessionViewModel(PlayerSession session)
        {
            Session = session;
            // A per-minute session with no timed start shows "Pending". The hh format drops whole
            // days, so 25 hours shows as 01:00:00.
            if (Session.BillingMode != TableBillingMode.PerMinute || Session.TimedSessionStartTime.HasValue)
                _timePlayed = Session.Duration.ToString(@"hh\:mm\:ss");
            else
                _timePlayed = "Pending";
            // Computed once here. Later cart changes appear only when CanteenCost is set again.
            _canteenCost = Session.CanteenItems.Sum(i => i.Price * i.Quantity);
        }

        public string PlayerName => Session.PlayerName;

        private string _timePlayed;
        public string TimePlayed
        {
            get => _timePlayed;
            set => SetField(ref _timePlayed, value);
        }

        private decimal _canteenCost;
        public decimal CanteenCost
        {
            get => _canteenCost;
            set => SetField(ref _canteenCost, value);
        }

        /// <summary>
        /// These read the session live and raise no change notifications.
        /// </summary>
        public bool IsPaused => Session.IsPaused;
        public int FramesLost6Red => Session.FramesLost6Red;
        public int FramesLost10Red => Session.FramesLost10Red;
        public int FramesLost15Red => Session.FramesLost15Red;
        public int BilliardGamesPlayed => Session.BilliardGamesPlayed;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Setting an equal value raises no PropertyChanged event and returns false.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
