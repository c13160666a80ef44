/*
 * Holds the default settings stored for one MUTCD code and loads, saves and deletes them through
 * the SignDefault base at the code level of the default hierarchy. Load fills the code,
 * description and UseDefaults flag that Save and Delete then send back.
 */
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public class SignCodeDefault : SignDefault
    {
        #region Members
        string _MUTCDdescription;
        /// <summary>
        /// Public field, so writes through it skip the description update and notification done by
        /// the MUTCDCode setter.
        /// </summary>
        public MUTCD _MUTCDCode;
        protected bool _UseDefaults;
        #endregion //Members

        #region Properties

        /// <summary>
        /// Gets or sets the sign MUTCD info.
        /// </summary>
        /// <value>The sign MUTCD code.</value>
        [Category("Details"), DisplayName("MUTCD Code"),
        Description("Manual Uniform Traffic Control Device Code")]
        public virtual MUTCD MUTCDCode
        {
            get { return _MUTCDCode; }
            set
            {
                if (_MUTCDCode != value)
                {
                    _MUTCDCode = value;
                    // A new code also replaces the description with the code's own, without
                    // raising a MUTCDDescription notification.
                    _MUTCDdescription = value.Description;
                    OnPropertyChanged("MUTCDCode");
                }
            }
        }

        /// <summary>
        /// Gets or sets the sign MUTCD description.
        /// </summary>
        /// <value>The sign MUTCD description.</value>
        [Category("Information"), DisplayName("MUTCD Description")]
        public string MUTCDDescription
        {
            get { return _MUTCDdescription; }
            set
            {
                if (_MUTCDdescription != value)
                {
                    _MUTCDdescription = value;
                    OnPropertyChanged("MUTCDDescription");
                }
            }
        }

        [Category("Default Sign"), DisplayName("Default as New Sign?"), Browsable(true)]
        public override bool UseDefaults
        {
            get { return _UseDefaults; }
            set { if (_UseDefaults != value) { _UseDefaults = value; OnPropertyChanged("UseDefaults"); } }
        }
        #endregion //Properties

        #region Methods

        /// <summary>
        /// Fills the fields directly, so no notifications are raised, then loads the base defaults
        /// for this code.
        /// </summary>
        public void Load(MUTCD mutcd)
        {
            _MUTCDCode = mutcd;
            _MUTCDdescription = mutcd.Description;

            Load(SignType.Unspecified, _MUTCDCode);

            // Read after the base load so it takes the UseDefaults value that load left on the
            // base.
            _UseDefaults = base.UseDefaults;
        }

        public void Save()
        {
            // Save and Delete both pass the code hierarchy level with WarningSignGeneric as the
            // sign type, keyed by the current code.
            Save(SignDefaultHierarchy.Code, (SignType)SignType.WarningSignGeneric, _MUTCDCode, _UseDefaults);
        }

        public void Delete()
        {
            Delete(SignDefaultHierarchy.Code, (SignType)SignType.WarningSignGeneric, _MUTCDCode);
        }

        #endregion //Methods

    }
}
