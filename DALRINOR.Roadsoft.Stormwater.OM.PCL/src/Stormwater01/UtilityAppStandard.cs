/*
 * Standard app services: the connection comes from the shared OM data layer afresh on each read,
 * the language service is fixed at construction, and the power-user flag fires its event on every
 * set.
 */
using System;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    public class UtilityAppStandard : IUtilityApp
    {
        private bool _IsPowerUser;


        public UtilityAppStandard(ISQLLanguageService languageService)
        {
            LanguageService = languageService;
        }


        public IDBConnectionProvider ConnectionProvider => SharedDAL.OM.ConnectionProvider;
        public ISQLLanguageService LanguageService { get; }

        public bool IsPowerUser
        {
            get => _IsPowerUser;
            // Raises PowerUserStatusChanged even if the value is the same, so setting true twice
            // notifies twice.
            set
            {
                _IsPowerUser = value;
                OnPowerStatusChanged();
            }
        }

        private void OnPowerStatusChanged()
        {
            PowerUserStatusChanged?.Invoke(this, EventArgs.Empty);
        }


        public event EventHandler PowerUserStatusChanged;
    }
}
