/*
 * Holds the driveway currently selected in the driveway module and tells listeners when the
 * selection or the defaults setting changes. Assigning CurrentDriveway first offers to save
 * unsaved edits on the outgoing driveway, then swaps it and raises CurrentDataChanged,
 * CurrentDrivewayChanged and PropertyChanged in that order. The constructor subscribes to the LDC
 * manager's shortcut keys so that Ctrl+A in this module adds a driveway, reads the defaults
 * setting, and creates the photo store manager. UpdateFeature flags the selected row as updated
 * inside a transaction.
 */
using System;
using System.Data.Common;
using System.Diagnostics;

using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Driveway.OM;
using DALRINOR.Common.DB.PCL;
using System.ComponentModel;
using System.Windows.Forms;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Common.DB;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Driveway
{
    public partial class DrivewayDataManager : IModuleDataManager, INotifyPropertyChanged
    {
        internal const string NO_DRIVEWAY_SELECTED = "No Driveway Selected";
        internal const string NO_SEG_SELECTION = "No GPS specified segment selected";

        #region Member variables

        private VELVATEC.Roadsoft.Driveway.OM.Driveway _CurrentDriveway;
        private LDCManager _LDCManager;
        private DrivewayDefault _DrivewayDefault;
        private LDCPhotoStoreManager _FileManager;
        #endregion


        #region Events

        public event EventHandler CurrentDrivewayChanged;
        public event EventHandler CurrentDataChanged;

        /// <summary>
        /// The attribute applies to the compiler-generated backing field of the event, so
        /// subscribers are left out when the manager is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local before the null check means a subscriber leaving
            // between the check and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }


        private void OnCurrentDrivewayChanged()
        {
            // CurrentDataChanged is raised before CurrentDrivewayChanged, and both carry
            // EventArgs.Empty.
            var handler = this.CurrentDataChanged;
            if (handler != null) { handler(this, EventArgs.Empty); }

            handler = this.CurrentDrivewayChanged;
            if (handler != null) { handler(this, EventArgs.Empty); }
        }

        #endregion
       
        #region Constructor, Public Properties, and Methods

        public DrivewayDataManager(LDCManager ldcManager)
        {
            if (ldcManager == null)
                throw new ArgumentNullException("ldcManager", "Parameter 'ldcManager' can not be null.");

            this._LDCManager = ldcManager;

            this._LDCManager.ShortCutKeyPressed += new ShortCutKeyEventHandler(_LDCManager_OnShortCutKeyEvent);

            // The setter compares against _LDCManager.UseDrivewayDefaults and writes to it only
            // when the value differs. Because the current value is passed in, PropertyChanged is
            // raised here only if the two differ.
            this.UseDefaults = _LDCManager.Settings.UseDrivewayDefaults;
            _FileManager = new LDCPhotoStoreManager(ldcManager);
        }


        public LDCPhotoStoreManager FileManager
        {
            get { return _FileManager; }
        }

        public DrivewayDefault DefaultDriveway
        {
            [DebuggerStepThrough]
            get { return this._DrivewayDefault; }
            // Assigning the value already held raises no notification.
            set
            {
                if (this._DrivewayDefault != value)
                {
                    this._DrivewayDefault = value;
                    OnPropertyChanged("UseDefaults");
                }
            }
        }

        public bool UseDefaults
        {
            [DebuggerStepThrough]
            get { return _LDCManager.Settings.UseDrivewayDefaults; }
            set
            {
                if (_LDCManager.UseDrivewayDefaults !=
                    value)
                {
                    this._LDCManager.UseDrivewayDefaults = value;
                    OnPropertyChanged("UseDefaults");
                }
            }
        }

        public VELVATEC.Roadsoft.Driveway.OM.Driveway CurrentDriveway
        {
            [DebuggerStepThrough]
            get { return _CurrentDriveway; }
            // CheckForChanges runs before the field is replaced, so any save prompt is about the
            // outgoing driveway. There is no equality check, so assigning the same driveway again
            // still prompts and raises all the events.
            set
            {
                CheckForChanges();
                this._CurrentDriveway = value;
                OnCurrentDrivewayChanged();
                OnPropertyChanged("CurrentDriveway");
            }
        }


        public LDCManager LDCManager
        {
            [DebuggerStepThrough]
            get { return _LDCManager; }
            set
            {
                if (this._LDCManager != value)
                    this._LDCManager = value;
            }
        }

        #endregion


        #region IModuleDataManager Implementation

        public RoadsoftModuleType ModuleType
        {
            get { return RoadsoftModuleType.Driveway; }
        }

        /// <summary>
        /// CurrentData reads CurrentDriveway.ID directly, so with nothing selected it throws.
        /// Callers should check HasSelection first.
        /// </summary>
        public int CurrentData
        {
            get { return this.CurrentDriveway.ID; }
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// The handler acts only when the current module is "DrivewayModuleDockParent" and Control
        /// is held. Ctrl+A calls AddNewDriveway, and all other keys are ignored.
        /// </summary>
        private void _LDCManager_OnShortCutKeyEvent(object sender, ShortCutKeyEventArgs e)
        {
            if (e.CurrentModule.Equals("DrivewayModuleDockParent"))
            {
                if (e.Control)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.A: this.AddNewDriveway(); break;
                    }
                }
            }
        }

        #endregion


        #region Menu Commands

        /// <summary>
        /// Without a selection this returns without touching the database. Otherwise the single
        /// UPDATE runs in its own transaction. On failure the transaction is rolled back and the
        /// error is rethrown as a DrivewayOMException that keeps the original exception as its
        /// inner exception.
        /// </summary>
        internal void UpdateFeature()
        {
            if (this.CurrentDriveway == null) return;

            using (DbConnection conn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                conn.Open();

                using (DbTransaction sqlTran = conn.BeginTransaction())
                {
                    try
                    {
                        DALUtils.Inline.ExecuteNonQuery(sqlTran, "UPDATE Driveway SET IsUpdated=1 WHERE ID=@ID", new object[] { "@ID", CurrentDriveway.ID });
                        sqlTran.Commit();
                    }
                    catch (Exception ex)
                    {
                        sqlTran.Rollback();
                        throw new DrivewayOMException("Error saving Driveway Update.", ex);
                    }

                    // Close is reached only on success. When an exception is thrown, the using
                    // blocks still dispose the transaction and the connection.
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// The explicit interface member forwards to the internal method, so calls through
        /// IModuleDataManager and calls inside the assembly share one path.
        /// </summary>
        void IModuleDataManager.UpdateFeature()
        {
            this.UpdateFeature();
        }

        #endregion

        private void CheckForChanges()
        {
            // The prompt appears only when a driveway is held and its DataChanged is true. Yes
            // calls Save on it. No saves nothing, and the edited object is dropped when the caller
            // replaces it.
            if (this._CurrentDriveway != null && this._CurrentDriveway.DataChanged)
                if (MessageBox.Show( "Save changes?  (If you say no, changes will be discarded.)",
                    "Unsaved Changes",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                    this._CurrentDriveway.Save();
        }

        public bool HasSelection()
        {
            return this._CurrentDriveway != null;
        }
    }
}
