/*
 * Wraps the project's Settings.Default in static properties for the linear mark module. Each
 * getter reads straight from the settings object. Each setter writes a value and raises the
 * matching change notification, but only when the new value differs from the stored one. Linear
 * mark type visibility is kept in settings as a "key,value:key,value" string, which is parsed on
 * first use into a cached dictionary. Values stay in memory until Save is called.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using VELVATEC.PavementMark.Shared.Properties;

namespace VELVATEC.PavementMark.Shared.Linear
{
    public static class LinearMarkSettings
    {
        /// <summary>
        /// Captured once, so every property reads and writes the same settings instance.
        /// </summary>
        static readonly Settings _Settings = Properties.Settings.Default;

        /// <summary>
        /// These are public delegate fields, not events. Any code can invoke them, and assigning
        /// with = instead of += replaces every handler already attached.
        /// </summary>
        public static EventHandler DockPanelStateXMLChanged;
        public static EventHandler SyncWithMapChanged;
        public static EventHandler ReferenceIsFeetChanged;
        public static EventHandler ReferenceMilepointChanged;
        public static EventHandler ShowInspectionHistoryChanged;
        public static EventHandler ShowMaintenanceHistoryChanged;
        public static EventHandler ShowWorkOrderHistoryChanged;
        public static EventHandler ShowDataCollectedHistoryChanged;
        public static EventHandler ShowPropertyGridChanged;
        public static EventHandler ShowGridViewChanged;
        public static EventHandler TotalUserLengthUnitChanged;
        public static EventHandler TotalCalculatedLengthUnitChanged;





        /// <summary>
        /// Compared as ordinal string equality, so assigning identical XML raises no notification.
        /// </summary>
        public static string DockPanelStateXML
        {
            get { return _Settings.DockPanelStateXML; }
            set
            {
                if (_Settings.DockPanelStateXML != value)
                {
                    _Settings.DockPanelStateXML = value;
                    OnDockPanelStateXMLChanged();
                }
            }
        }
        /// <summary>
        /// The null check skips the call when nothing is attached. The sender passed is whatever
        /// EventSender holds at the moment of raising.
        /// </summary>
        static void OnDockPanelStateXMLChanged()
        {
            if (DockPanelStateXMLChanged != null)
            {
                DockPanelStateXMLChanged(EventSender, EventArgs.Empty);
            }
        }

        public static string DefaultDockPanelStateXML
        {
            get { return _Settings.DefaultDockPanelStateXML; }
            set
            {
                if (_Settings.DefaultDockPanelStateXML != value)
                {
                    _Settings.DefaultDockPanelStateXML = value;
                    OnDefaultDockPanelStateXMLChanged();
                }
            }
        }
        public static event EventHandler DefaultDockPanelStateXMLChanged;

        static void OnDefaultDockPanelStateXMLChanged()
        {
            if (DefaultDockPanelStateXMLChanged != null)
            {
                DefaultDockPanelStateXMLChanged(EventSender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Null until the first read of LinearMarkTypeVisible. After that it is the cached parse of
        /// LinearMarkTypeDisplayString.
        /// </summary>
        static Dictionary<int, bool> _LinearMarkTypeVisibleDictionary;

        /// <summary>
        /// The getter parses the settings string only once, so later writes to the string that
        /// bypass this setter are not seen. The setter compares by reference: mutating the returned
        /// dictionary and assigning that same instance back changes nothing. The string and the
        /// event are updated only when a different dictionary object is assigned.
        /// </summary>
        public static Dictionary<int, bool> LinearMarkTypeVisible
        {
            get
            {
                if (_LinearMarkTypeVisibleDictionary == null)
                {
                    _LinearMarkTypeVisibleDictionary = GetDictionaryFromString<int, bool>(_Settings.LinearMarkTypeDisplayString);
                }

                return _LinearMarkTypeVisibleDictionary;
            }

            set
            {
                if (_LinearMarkTypeVisibleDictionary != value)
                {
                    _LinearMarkTypeVisibleDictionary = value;
                    _Settings.LinearMarkTypeDisplayString = GetStringFromDictionary(value);
                    OnLinearMarkTypeVisibleString();
                }
            }
        }

        /// <summary>
        /// Pairs are joined as key,value and separated by colons, in dictionary enumeration order.
        /// For example, {3: true, 7: false} becomes "3,True:7,False".
        /// </summary>
        static string GetStringFromDictionary<T, T1>(Dictionary<T, T1> value)
        {
            return string.Join(":", value.Select(x => x.Key + "," + x.Value));
        }

        /// <summary>
        /// This is the inverse of GetStringFromDictionary. An empty string gives an empty
        /// dictionary. Empty pieces between colons are skipped, so "3,True::7,False:" still yields
        /// {3: true, 7: false}.
        /// </summary>
        static Dictionary<T, T1> GetDictionaryFromString<T, T1>(string str)
        {
            var resultDictionary = new Dictionary<T, T1>();
            if (str.Equals(string.Empty))
            {
                return resultDictionary;
            }

            foreach (var keyValStr in str.Split(new[] { ":" }, StringSplitOptions.None))
            {
                if (keyValStr.Equals(string.Empty))
                {
                    continue;
                }

                var keyVal = keyValStr.Split(new[] { "," }, StringSplitOptions.None);
                // A piece without exactly one comma, such as "3" or "3,True,1", rejects the whole
                // string.
                if (keyVal.Count() != 2)
                {
                    throw new SettingsPropertyWrongTypeException();
                }
                // Each part is converted by TypeCode, so T and T1 must be types Convert.ChangeType
                // can reach that way, such as int and bool here. Text that does not parse makes
                // Convert throw.
                var key = (T)Convert.ChangeType(keyVal[0], Type.GetTypeCode(typeof(T)));
                var val = (T1)Convert.ChangeType(keyVal[1], Type.GetTypeCode(typeof(T1)));
                if (key != null)
                {
                    // A repeated key, as in "3,True:3,False", is treated as corrupt rather than
                    // overwritten.
                    if (resultDictionary.ContainsKey(key))
                    {
                        throw new SettingsPropertyWrongTypeException();
                    }
                    resultDictionary.Add(key, val);
                }
            }


            return resultDictionary;
        }

        /// <summary>
        /// Unlike the other notifications, this one is declared as an event, and it is raised with
        /// a null sender instead of EventSender.
        /// </summary>
        public static event EventHandler LinearMarkTypeVisibleStringChanged;
        static void OnLinearMarkTypeVisibleString()
        {
            if (LinearMarkTypeVisibleStringChanged != null)
            {
                LinearMarkTypeVisibleStringChanged(null, EventArgs.Empty);
            }
        }


        /// <summary>
        /// The property name and its event name differ: changes raise SyncWithMapChanged.
        /// </summary>
        public static bool SyncMapWithModule
        {
            get { return _Settings.SyncMapWithModule; }
            set
            {
                if (_Settings.SyncMapWithModule != value)
                {
                    _Settings.SyncMapWithModule = value;
                    OnSyncMapWithModuleChanged();
                }
            }
        }
        static void OnSyncMapWithModuleChanged()
        {
            if (SyncWithMapChanged != null)
            {
                SyncWithMapChanged(EventSender, EventArgs.Empty);
            }
        }
        /// <summary>
        /// One shared sender for every notification except LinearMarkTypeVisibleStringChanged. It
        /// is null until assigned, and whichever caller set it last is reported as the sender.
        /// </summary>
        public static object EventSender { get; set; }

        public static bool ReferenceIsFeet
        {
            get { return _Settings.ReferenceIsFeet; }
            set
            {
                if (_Settings.ReferenceIsFeet != value)
                {
                    _Settings.ReferenceIsFeet = value;
                    OnReferenceIsFeetChanged();
                }
            }
        }
        static void OnReferenceIsFeetChanged()
        {
            if (ReferenceIsFeetChanged != null)
            {
                ReferenceIsFeetChanged(EventSender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The double values are compared exactly, so any change in value, however small, raises
        /// ReferenceMilepointChanged.
        /// </summary>
        public static double ReferenceMilepoint
        {
            get { return _Settings.ReferenceMilepoint; }
            set
            {
                if (_Settings.ReferenceMilepoint != value)
                {
                    _Settings.ReferenceMilepoint = value;
                    OnReferenceMilepointChanged();
                }
            }
        }
        static void OnReferenceMilepointChanged()
        {
            if (ReferenceMilepointChanged != null)
            {
                ReferenceMilepointChanged(EventSender, EventArgs.Empty);
            }
        }

        public static bool ShowInspectionHistory
        {
            get { return _Settings.ShowInspection; }
            set
            {
                if (_Settings.ShowInspection != value)
                {
                    _Settings.ShowInspection = value;
                    OnShowInspectionHistoryChanged();
                }
            }
        }
        static void OnShowInspectionHistoryChanged()
        {
            if (ShowInspectionHistoryChanged != null)
            {
                ShowInspectionHistoryChanged(EventSender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Backed by the ShowMaintenance setting, and it raises ShowMaintenanceHistoryChanged.
        /// </summary>
        public static bool ShowProjectHistory
        {
            get { return _Settings.ShowMaintenance; }
            set
            {
                if (_Settings.ShowMaintenance != value)
                {
                    _Settings.ShowMaintenance = value;
                    OnShowMaintenanceHistoryChanged();
                }
            }
        }
        static void OnShowMaintenanceHistoryChanged()
        {
            if (ShowMaintenanceHistoryChanged != null)
            {
                ShowMaintenanceHistoryChanged(EventSender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises ShowWorkOrderHistoryChanged.
        /// </summary>
        public static bool ShowWorkOrder
        {
            get { return _Settings.ShowWorkOrder; }
            set
            {
                if (_Settings.ShowWorkOrder != value)
                {
                    _Settings.ShowWorkOrder = value;
                    OnShowWorkOrderHistoryChanged();
                }
            }
        }
        static void OnShowWorkOrderHistoryChanged()
        {
            if (ShowWorkOrderHistoryChanged != null)
            {
                ShowWorkOrderHistoryChanged(EventSender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Backed by ShowDataCollected, and it raises ShowDataCollectedHistoryChanged.
        /// </summary>
        public static bool ShowDataCollectHistory
        {
            get { return _Settings.ShowDataCollected; }
            set
            {
                if (_Settings.ShowDataCollected != value)
                {
                    _Settings.ShowDataCollected = value;
                    OnShowDataCollectHistoryChanged();
                }
            }
        }
        static void OnShowDataCollectHistoryChanged()
        {
            if (ShowDataCollectedHistoryChanged != null)
            {
                ShowDataCollectedHistoryChanged(EventSender, EventArgs.Empty);
            }
        }

        public static bool ShowPropertyGrid
        {
            get { return _Settings.ShowPropertyGrid; }
            set
            {
                if (_Settings.ShowPropertyGrid != value)
                {
                    _Settings.ShowPropertyGrid = value;
                    OnShowPropertyGridChanged();
                }
            }
        }
        static void OnShowPropertyGridChanged()
        {
            if (ShowPropertyGridChanged != null)
            {
                ShowPropertyGridChanged(EventSender, EventArgs.Empty);
            }
        }
        public static bool ShowGridView
        {
            get { return _Settings.ShowGridView; }
            set
            {
                if (_Settings.ShowGridView != value)
                {
                    _Settings.ShowGridView = value;
                    OnShowGridViewChanged();
                }
            }
        }
        static void OnShowGridViewChanged()
        {
            if (ShowGridViewChanged != null)
            {
                ShowGridViewChanged(EventSender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stored as a plain int. The caller decides which unit each number means.
        /// </summary>
        public static int TotalUserLengthUnit
        {
            get { return _Settings.TotalUserLengthUnit; }
            set
            {
                if (_Settings.TotalUserLengthUnit != value)
                {
                    _Settings.TotalUserLengthUnit = value;
                    OnTotalUserLengthUnitChanged();
                }
            }
        }
        static void OnTotalUserLengthUnitChanged()
        {
            if (TotalUserLengthUnitChanged != null)
            {
                TotalUserLengthUnitChanged(EventSender, EventArgs.Empty);
            }
        }

        public static int TotalCalculatedLengthUnit
        {
            get { return _Settings.TotalCalculatedLengthUnit; }
            set
            {
                if (_Settings.TotalCalculatedLengthUnit != value)
                {
                    _Settings.TotalCalculatedLengthUnit = value;
                    OnTotalCalculatedLengthUnitChanged();
                }
            }
        }
        static void OnTotalCalculatedLengthUnitChanged()
        {
            if (TotalCalculatedLengthUnitChanged != null)
            {
                TotalCalculatedLengthUnitChanged(EventSender, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Persists every value written through the setters. Until this is called, changes exist
        /// only in the in-memory settings object.
        /// </summary>
        public static void Save()
        {
            _Settings.Save();
        }
    }
}
