using System;
using System.ComponentModel;

namespace DALRINOR.Common.PCL.Security
{
    /// <summary>
    /// A user signing in to a program: name, password and the session ID of the user on this machine. Subclasses read and
    /// write the user in their store and check the credentials there.
    /// </summary>
    public abstract class UserInfo : INotifyPropertyChanged
    {
        private int _ID;
        private string _UserName;
        private string _Password;

        /// <summary>Sets the fields directly: overridden setters must not run before the subclass is built.</summary>
        protected UserInfo(string userName, string password)
        {
            _UserName = userName;
            _Password = password;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int ID
        {
            get { return _ID; }
            set
            {
                if (_ID == value)
                    return;
                _ID = value;
                OnPropertyChanged(nameof(ID));
            }
        }

        public virtual string UserName
        {
            get { return _UserName; }
            set
            {
                if (_UserName == value)
                    return;
                _UserName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        public string Password
        {
            get { return _Password; }
            set
            {
                if (_Password == value)
                    return;
                _Password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public Guid SessionID { get; set; }

        /// <summary>The session ID of the current user on this machine.</summary>
        protected abstract Guid GetSessionID();

        public abstract bool Load();

        public abstract bool Save();

        public abstract bool ValidateCredentials();

        /// <summary>Whether <paramref name="password"/> may become the password of <paramref name="username"/>; <paramref name="error"/> says why not.</summary>
        public abstract bool ValidateNewCredential(string username, string password, out string error);

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
