using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// The per-user settings of the LDC: the open database, crews, recent folders, map layers and legends, module
    /// field visibility and the defaults new assets start from. Saved as a data contract (see <see cref="Save"/>).
    /// Deserialization runs no constructor or initializer, so every sub-object and list is created on first read.
    /// </summary>
    [DataContract]
    public class LDCSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Cap for the lists kept by Remember. With 10 entries, adding an eleventh distinct one
        /// gives a count of 11, and RemoveRange(10, 1) drops the oldest.
        /// </summary>
        private const int MaxRecentItems = 10;

        /// <summary>
        /// Data member names are the field names. Renaming a field makes files saved earlier load
        /// without it, leaving null, 0 or false.
        /// </summary>
        [DataMember] private string _DBPath;
        [DataMember] private string _WorkCrew;
        [DataMember] private string _RegionCrew;
        [DataMember] private string _JALLETECCrew;
        [DataMember] private List<string> _PreviousWorkCrews;
        [DataMember] private List<string> _PreviousRegionCrews;
        [DataMember] private List<string> _PreviousJALLETECCrews;
        [DataMember] private string _LastLDCCloudDownloadPath;
        [DataMember] private List<string> _RecentBackupPaths;
        [DataMember] private List<string> _RecentExportPaths;
        [DataMember] private Dictionary<string, string> _ExternalLayers;
        [DataMember] private Dictionary<string, bool> _LayerVisibility;
        [DataMember] private Dictionary<string, string> _MapLegends;
        [DataMember] private Dictionary<string, string> _LayerStyles;
        [DataMember] private string _SignLegend;
        [DataMember] private bool _RetroLegend;
        [DataMember] private bool? _DockLockState;
        [DataMember] private bool? _AutoZoomToSelection;
        [DataMember] private bool _SubmitInventoryChangesImmediately;
        [DataMember] private bool _IBRMode;
        [DataMember] private bool _DoNotUpdateShortFlankingSegments;
        [DataMember] private bool _UseDrivewayDefaults;
        [DataMember] private bool _UseGuardrailDefaults;
        [DataMember] private bool _UseGuardrailPostDefaults;
        [DataMember] private bool _UseGuardrailBeamDefaults;
        [DataMember] private bool _UseGuardrailBlockDefaults;

        [DataMember] private CulvertFieldVisibilitySettings _CulvertFields;
        [DataMember] private DrivewayFieldVisibilitySettings _DrivewayFields;
        [DataMember] private GuardrailFieldVisibilitySettings _GuardrailFields;
        [DataMember] private PointMarkFieldVisibilitySettings _PointMarkFields;
        [DataMember] private SignFieldVisibilitySettings _SignFields;
        [DataMember] private SupportFieldVisibilitySettings _SupportFields;
        [DataMember] private SmartSelectSettings _SmartSelectSettings;
        [DataMember] private EntityMirrorSettings _DrainageStructureSettings;
        [DataMember] private LDCGPSSettings _GPS;
        [DataMember] private RetroSettings _Retro;
        [DataMember] private DrivewayDefaultSettings _DrivewayDefault;
        [DataMember] private PointMarkDefaultSettings _PointMarkDefault;
        [DataMember] private GuardrailDefaultSettings _GuardrailDefault;
        [DataMember] private GuardrailPostDefaultSettings _GuardrailPostDefault;
        [DataMember] private GuardrailPostDefaultSettings _GuardrailPostDefault1;
        [DataMember] private GuardrailPostDefaultSettings _GuardrailPostDefault2;
        [DataMember] private GuardrailBeamDefaultSettings _GuardrailBeamDefault;
        [DataMember] private GuardrailBeamDefaultSettings _GuardrailBeamDefault1;
        [DataMember] private GuardrailBeamDefaultSettings _GuardrailBeamDefault2;
        [DataMember] private GuardrailBlockDefaultSettings _GuardrailBlockDefault;
        [DataMember] private GuardrailBlockDefaultSettings _GuardrailBlockDefault1;
        [DataMember] private GuardrailBlockDefaultSettings _GuardrailBlockDefault2;

        #region Loading and saving

        /// <summary>
        /// Creates a new serializer on each use. It writes only DataMember fields, so properties
        /// and the event are not saved.
        /// </summary>
        private static DataContractSerializer Serializer => new DataContractSerializer(typeof(LDCSettings));

        /// <summary>The settings saved at <paramref name="path"/>, or new settings when the file does not exist.</summary>
        public static LDCSettings Load(string path)
        {
            // A missing file is not an error: the first run gets fresh settings whose getters fill
            // in every default. A file that exists but cannot be read or parsed throws to the
            // caller.
            if (!File.Exists(path))
                return new LDCSettings();
            using (var stream = File.OpenRead(path))
            using (var reader = XmlDictionaryReader.CreateTextReader(stream, new XmlDictionaryReaderQuotas()))
                return (LDCSettings)Serializer.ReadObject(reader);
        }

        /// <summary>Writes the settings to <paramref name="path"/> through a temporary file, so a failed write keeps the old file.</summary>
        public void Save(string path)
        {
            // GetDirectoryName is empty for a bare file name, and CreateDirectory would throw on
            // it. An existing folder is left as it is.
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            // A leftover .tmp from an earlier failed save is overwritten by XmlWriter.Create.
            string temp = path + ".tmp";
            using (var writer = XmlWriter.Create(temp, new XmlWriterSettings { Indent = true }))
                Serializer.WriteObject(writer, this);
            // File.Move throws when the target exists, so the old file is removed first.
            if (File.Exists(path))
                File.Delete(path);
            File.Move(temp, path);
        }

        #endregion

        #region Database and crews

        /// <summary>Path of the open LDC database.</summary>
        public string DBPath
        {
            get { return _DBPath; }
            set { Set(ref _DBPath, value); }
        }

        /// <summary>The crew collecting data; each new value is remembered in <see cref="PreviousWorkCrews"/>.</summary>
        public string WorkCrew
        {
            get { return _WorkCrew; }
            set
            {
                // Set reports whether the value changed, so reassigning the current crew does not
                // reorder the history. The field keeps the value as typed; only the remembered
                // copy is trimmed.
                if (Set(ref _WorkCrew, value))
                    Remember(PreviousWorkCrews, value, nameof(PreviousWorkCrews));
            }
        }

        public string RegionCrew
        {
            get { return _RegionCrew; }
            set
            {
                if (Set(ref _RegionCrew, value))
                    Remember(PreviousRegionCrews, value, nameof(PreviousRegionCrews));
            }
        }

        public string JALLETECCrew
        {
            get { return _JALLETECCrew; }
            set
            {
                if (Set(ref _JALLETECCrew, value))
                    Remember(PreviousJALLETECCrews, value, nameof(PreviousJALLETECCrews));
            }
        }

        /// <summary>
        /// Created on first read because a loaded file may lack the list, so callers never get
        /// null.
        /// </summary>
        public List<string> PreviousWorkCrews => _PreviousWorkCrews ?? (_PreviousWorkCrews = new List<string>());
        public List<string> PreviousRegionCrews => _PreviousRegionCrews ?? (_PreviousRegionCrews = new List<string>());
        public List<string> PreviousJALLETECCrews => _PreviousJALLETECCrews ?? (_PreviousJALLETECCrews = new List<string>());

        public string LastLDCCloudDownloadPath
        {
            get { return _LastLDCCloudDownloadPath; }
            set { Set(ref _LastLDCCloudDownloadPath, value); }
        }

        /// <summary>Folders backups were written to, most recent first.</summary>
        public List<string> RecentBackupPaths => _RecentBackupPaths ?? (_RecentBackupPaths = new List<string>());

        /// <summary>Folders exports were written to, most recent first.</summary>
        public List<string> RecentExportPaths => _RecentExportPaths ?? (_RecentExportPaths = new List<string>());

        /// <summary>
        /// Unlike the crew setters, this always moves the path to the front, even when it is
        /// already there.
        /// </summary>
        public void AddRecentBackupPath(string path)
        {
            Remember(RecentBackupPaths, path, nameof(RecentBackupPaths));
        }

        public void AddRecentExportPath(string path)
        {
            Remember(RecentExportPaths, path, nameof(RecentExportPaths));
        }

        /// <summary>Puts <paramref name="value"/> first in <paramref name="list"/> (once, ignoring case) and keeps the list short.</summary>
        private void Remember(List<string> list, string value, string propertyName)
        {
            // Null, empty or whitespace values are never remembered, and the list is left
            // unchanged.
            if (string.IsNullOrWhiteSpace(value))
                return;
            value = value.Trim();
            // The match ignores case, so "C:\Backup" and "c:\backup " collapse to one entry
            // holding the latest trimmed spelling.
            list.RemoveAll(item => string.Equals(item, value, StringComparison.OrdinalIgnoreCase));
            list.Insert(0, value);
            if (list.Count > MaxRecentItems)
                list.RemoveRange(MaxRecentItems, list.Count - MaxRecentItems);
            // Changing a list's contents raises nothing by itself, so the list property is
            // announced by name.
            OnPropertyChanged(propertyName);
        }

        #endregion

        #region Map

        /// <summary>External file layers added to the map: display name to file path.</summary>
        public Dictionary<string, string> ExternalLayers => _ExternalLayers ?? (_ExternalLayers = new Dictionary<string, string>());

        /// <summary>Visibility of map layers by layer name.</summary>
        public Dictionary<string, bool> LayerVisibility => _LayerVisibility ?? (_LayerVisibility = new Dictionary<string, bool>());

        /// <summary>Legend files chosen for map layers: layer name to legend file path.</summary>
        public Dictionary<string, string> MapLegends => _MapLegends ?? (_MapLegends = new Dictionary<string, string>());

        /// <summary>Point, line, polygon and label settings set on map layers: layer name to the settings as text.</summary>
        public Dictionary<string, string> LayerStyles => _LayerStyles ?? (_LayerStyles = new Dictionary<string, string>());

        /// <summary>Name of the renderer the sign layer is drawn with.</summary>
        public string SignLegend
        {
            get { return _SignLegend; }
            set { Set(ref _SignLegend, value); }
        }

        public bool RetroLegend
        {
            get { return _RetroLegend; }
            set { Set(ref _RetroLegend, value); }
        }

        /// <summary>Whether module panes may be dragged to other dock positions (true unless the user locked them).</summary>
        public bool DockLockState
        {
            // Stored as bool? so that a file without this member reads null and the getter yields
            // true. A plain bool would come back false.
            get { return _DockLockState ?? true; }
            set { SetNullable(ref _DockLockState, value); }
        }

        public bool AutoZoomToSelection
        {
            get { return _AutoZoomToSelection ?? true; }
            // Uses the same nullable storage, so a file without this member means true.
            set { SetNullable(ref _AutoZoomToSelection, value); }
        }

        #endregion

        #region Collection behaviour

        public bool SubmitInventoryChangesImmediately
        {
            get { return _SubmitInventoryChangesImmediately; }
            set { Set(ref _SubmitInventoryChangesImmediately, value); }
        }

        public bool IBRMode
        {
            get { return _IBRMode; }
            set { Set(ref _IBRMode, value); }
        }

        public bool DoNotUpdateShortFlankingSegments
        {
            get { return _DoNotUpdateShortFlankingSegments; }
            set { Set(ref _DoNotUpdateShortFlankingSegments, value); }
        }

        public bool UseDrivewayDefaults
        {
            get { return _UseDrivewayDefaults; }
            set { Set(ref _UseDrivewayDefaults, value); }
        }

        public bool UseGuardrailDefaults
        {
            get { return _UseGuardrailDefaults; }
            set { Set(ref _UseGuardrailDefaults, value); }
        }

        public bool UseGuardrailPostDefaults
        {
            get { return _UseGuardrailPostDefaults; }
            set { Set(ref _UseGuardrailPostDefaults, value); }
        }

        public bool UseGuardrailBeamDefaults
        {
            get { return _UseGuardrailBeamDefaults; }
            set { Set(ref _UseGuardrailBeamDefaults, value); }
        }

        public bool UseGuardrailBlockDefaults
        {
            get { return _UseGuardrailBlockDefaults; }
            set { Set(ref _UseGuardrailBlockDefaults, value); }
        }

        #endregion

        #region Sub-settings

        public CulvertFieldVisibilitySettings CulvertFields => _CulvertFields ?? (_CulvertFields = new CulvertFieldVisibilitySettings());
        public DrivewayFieldVisibilitySettings DrivewayFields => _DrivewayFields ?? (_DrivewayFields = new DrivewayFieldVisibilitySettings());
        public GuardrailFieldVisibilitySettings GuardrailFields => _GuardrailFields ?? (_GuardrailFields = new GuardrailFieldVisibilitySettings());
        public PointMarkFieldVisibilitySettings PointMarkFields => _PointMarkFields ?? (_PointMarkFields = new PointMarkFieldVisibilitySettings());
        public SignFieldVisibilitySettings SignFields => _SignFields ?? (_SignFields = new SignFieldVisibilitySettings());
        public SupportFieldVisibilitySettings SupportFields => _SupportFields ?? (_SupportFields = new SupportFieldVisibilitySettings());
        public SmartSelectSettings SmartSelectSettings => _SmartSelectSettings ?? (_SmartSelectSettings = new SmartSelectSettings());
        public EntityMirrorSettings DrainageStructureSettings => _DrainageStructureSettings ?? (_DrainageStructureSettings = new EntityMirrorSettings());
        /// <summary>
        /// A group created here runs its own SetDefaults through its constructor. A group read from
        /// a file ran it in OnDeserializing.
        /// </summary>
        public LDCGPSSettings GPS => _GPS ?? (_GPS = new LDCGPSSettings());
        public RetroSettings Retro => _Retro ?? (_Retro = new RetroSettings());
        public DrivewayDefaultSettings DrivewayDefault => _DrivewayDefault ?? (_DrivewayDefault = new DrivewayDefaultSettings());
        public PointMarkDefaultSettings PointMarkDefault => _PointMarkDefault ?? (_PointMarkDefault = new PointMarkDefaultSettings());
        public GuardrailDefaultSettings GuardrailDefault => _GuardrailDefault ?? (_GuardrailDefault = new GuardrailDefaultSettings());
        /// <summary>
        /// Post, beam and block each have three independent slots, each saved under its own member
        /// name.
        /// </summary>
        public GuardrailPostDefaultSettings GuardrailPostDefault => _GuardrailPostDefault ?? (_GuardrailPostDefault = new GuardrailPostDefaultSettings());
        public GuardrailPostDefaultSettings GuardrailPostDefault1 => _GuardrailPostDefault1 ?? (_GuardrailPostDefault1 = new GuardrailPostDefaultSettings());
        public GuardrailPostDefaultSettings GuardrailPostDefault2 => _GuardrailPostDefault2 ?? (_GuardrailPostDefault2 = new GuardrailPostDefaultSettings());
        public GuardrailBeamDefaultSettings GuardrailBeamDefault => _GuardrailBeamDefault ?? (_GuardrailBeamDefault = new GuardrailBeamDefaultSettings());
        public GuardrailBeamDefaultSettings GuardrailBeamDefault1 => _GuardrailBeamDefault1 ?? (_GuardrailBeamDefault1 = new GuardrailBeamDefaultSettings());
        public GuardrailBeamDefaultSettings GuardrailBeamDefault2 => _GuardrailBeamDefault2 ?? (_GuardrailBeamDefault2 = new GuardrailBeamDefaultSettings());
        public GuardrailBlockDefaultSettings GuardrailBlockDefault => _GuardrailBlockDefault ?? (_GuardrailBlockDefault = new GuardrailBlockDefaultSettings());
        public GuardrailBlockDefaultSettings GuardrailBlockDefault1 => _GuardrailBlockDefault1 ?? (_GuardrailBlockDefault1 = new GuardrailBlockDefaultSettings());
        public GuardrailBlockDefaultSettings GuardrailBlockDefault2 => _GuardrailBlockDefault2 ?? (_GuardrailBlockDefault2 = new GuardrailBlockDefaultSettings());

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual so that a subclass sees every change, including the list announcements made by
        /// Remember.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns true only when it assigned, so callers run follow-up work such as Remember only
        /// on real changes.
        /// </summary>
        private bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        private void SetNullable(ref bool? field, bool value, [CallerMemberName] string propertyName = null)
        {
            // Compares the nullable field with a plain bool. Null differs from true, so the first
            // set to true stores it and raises PropertyChanged even though the getter already
            // returned true.
            if (field == value)
                return;
            field = value;
            OnPropertyChanged(propertyName);
        }

        #endregion
    }
}
