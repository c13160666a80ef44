using System;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.LDC.Guardrail;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Guardrail.OM;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    /// <summary>
    /// Data manager for the guardrail module: holds the selected guardrail, relays Ctrl shortcuts of the module's
    /// dock parent and exposes the guardrail and material defaults kept in the settings.
    /// </summary>
    public class GuardrailDataManager : IModuleDataManager
    {
        private readonly LDCManager _LDCManager;
        private readonly LDCPhotoStoreManager _FileManager;
        private VELVATEC.Roadsoft.Guardrail.OM.Guardrail _CurrentGuardrail;

        public GuardrailDataManager(LDCManager ldcManager)
        {
            _LDCManager = ldcManager;
            // Every manager built hears every shortcut. OnShortCutKeyEvent keeps only Ctrl keys
            // meant for the guardrail module.
            _LDCManager.ShortCutKeyPressed += OnShortCutKeyEvent;
            _FileManager = new LDCPhotoStoreManager(ldcManager);
        }

        #region Properties

        public LDCManager LDCManager
        {
            get { return _LDCManager; }
        }

        public LDCPhotoStoreManager FileManager
        {
            get { return _FileManager; }
        }

        public RoadsoftModuleType ModuleType
        {
            get { return RoadsoftModuleType.Guardrail; }
        }

        /// <summary>
        /// The ID of the current guardrail; check HasSelection first.
        /// </summary>
        public int CurrentData
        {
            get { return _CurrentGuardrail.ID; }
        }

        public VELVATEC.Roadsoft.Guardrail.OM.Guardrail CurrentGuardrail
        {
            get { return _CurrentGuardrail; }
            set
            {
                // Both events fire on every set, even when the same guardrail or null is set
                // again. CurrentDataChanged fires first.
                _CurrentGuardrail = value;
                CurrentDataChanged?.Invoke(this, EventArgs.Empty);
                GuardrailSelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The defaults objects write themselves to the settings (Save); the manager keeps the last ones handed in.
        /// </summary>
        public GuardrailDefaults DefaultGuardrail { get; set; }
        public GuardrailDefaults_Beam DefaultGuardrailBeam { get; set; }
        public GuardrailDefaults_Beam DefaultGuardrailBeam1 { get; set; }
        public GuardrailDefaults_Beam DefaultGuardrailBeam2 { get; set; }
        public GuardrailDefaults_Post DefaultGuardrailPost { get; set; }
        public GuardrailDefaults_Post DefaultGuardrailPost1 { get; set; }
        public GuardrailDefaults_Post DefaultGuardrailPost2 { get; set; }
        public GuardrailDefaults_Block DefaultGuardrailBlock { get; set; }
        public GuardrailDefaults_Block DefaultGuardrailBlock1 { get; set; }
        public GuardrailDefaults_Block DefaultGuardrailBlock2 { get; set; }

        public bool UseDefaults
        {
            // These flags live in the shared settings, not in the manager, so whatever reads those
            // settings sees a change at once.
            get { return _LDCManager.Settings.UseGuardrailDefaults; }
            set { _LDCManager.Settings.UseGuardrailDefaults = value; }
        }

        public bool UseBeamDefaults
        {
            get { return _LDCManager.Settings.UseGuardrailBeamDefaults; }
            set { _LDCManager.Settings.UseGuardrailBeamDefaults = value; }
        }

        public bool UsePostDefaults
        {
            get { return _LDCManager.Settings.UseGuardrailPostDefaults; }
            set { _LDCManager.Settings.UseGuardrailPostDefaults = value; }
        }

        public bool UseBlockDefaults
        {
            get { return _LDCManager.Settings.UseGuardrailBlockDefaults; }
            set { _LDCManager.Settings.UseGuardrailBlockDefaults = value; }
        }

        #endregion Properties

        #region Events

        public event EventHandler CurrentDataChanged;
        public event EventHandler GuardrailSelectionChanged;
        public event EventHandler InspectionChanged;
        public event EventHandler MaintenanceChanged;

        /// <summary>
        /// Raised by Ctrl+A in the guardrail module; the dock parent starts the add.
        /// </summary>
        public event EventHandler AddNewEvent;

        private void OnShortCutKeyEvent(object sender, ShortCutKeyEventArgs e)
        {
            // The module name must match the guardrail dock parent's Name, or no shortcut gets
            // through.
            if (!e.CurrentModule.Equals("GuardrailModuleDockParent") || !e.Control)
                return;

            switch (e.KeyCode)
            {
                // Ctrl+Enter saves the current guardrail. With nothing selected it does nothing.
                case Keys.Return:
                    if (_CurrentGuardrail != null)
                        _CurrentGuardrail.Save();
                    break;
                case Keys.A:
                    AddNewEvent?.Invoke(this, EventArgs.Empty);
                    break;
            }
        }

        #endregion Events

        #region Methods

        public bool HasSelection()
        {
            return _CurrentGuardrail != null;
        }

        /// <summary>
        /// Flags the current guardrail as changed (e.g. after a document was attached).
        /// </summary>
        public void UpdateFeature()
        {
            if (_CurrentGuardrail == null)
                return;
            // Writes straight to the Grail table. The loaded Guardrail object is not changed by
            // this.
            DALUtils.Inline.ExecuteNonQuery(VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL.ConnectionProvider,
                "UPDATE Grail SET IsUpdated=1 WHERE ID=@ID", "@ID", _CurrentGuardrail.ID);
        }

        /// <summary>
        /// The number of default beam sets in the settings that hold anything (description, size, quantity or type).
        /// </summary>
        public short GetBeamCount()
        {
            short count = 0;
            // The settings hold three sets per material, indexes 0 to 2, so the count is 0 to 3.
            // Example: set 0 has a description and set 2 has only quantity 4, which gives 2.
            for (int i = 0; i < 3; i++)
            {
                GuardrailDefaults_Beam set = new GuardrailDefaults_Beam(_LDCManager.Settings, i);
                // A set counts if any one field is filled. Null and empty text are both unset, and
                // a type counts only with an ID above 0.
                if (!set.BeamDescription.IsNullOrEmpty() || set.BeamQuantity > 0 || !set.BeamSize.IsNullOrEmpty() || (set.BeamType != null && set.BeamType.ID > 0))
                    count++;
            }
            return count;
        }

        public short GetPostCount()
        {
            // Same rule as GetBeamCount, applied to the three post sets.
            short count = 0;
            for (int i = 0; i < 3; i++)
            {
                GuardrailDefaults_Post set = new GuardrailDefaults_Post(_LDCManager.Settings, i);
                if (!set.PostDescription.IsNullOrEmpty() || set.PostQuantity > 0 || !set.PostSize.IsNullOrEmpty() || (set.PostType != null && set.PostType.ID > 0))
                    count++;
            }
            return count;
        }

        public short GetBlockCount()
        {
            // Same rule as GetBeamCount, applied to the three block sets.
            short count = 0;
            for (int i = 0; i < 3; i++)
            {
                GuardrailDefaults_Block set = new GuardrailDefaults_Block(_LDCManager.Settings, i);
                if (!set.BlockDescription.IsNullOrEmpty() || set.BlockQuantity > 0 || !set.BlockSize.IsNullOrEmpty() || (set.BlockType != null && set.BlockType.ID > 0))
                    count++;
            }
            return count;
        }

        #endregion Methods
    }
}
