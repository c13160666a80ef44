/*
 * Keeps one visibility flag per sign field for the UI, and every flag is true on a freshly
 * constructed instance. Each public bool property reads its private [DataMember] field. Its setter
 * writes that field and raises PropertyChanged with the property name, but only when the value
 * actually changes. Some properties use names different from their fields, such as DirectionFaces
 * over _DirFaces and InventoryNumber over _UserInvNo, so events carry one name and saved data
 * another. OriginalDateInstalled is stored as a nullable flag that reads as visible when absent
 * from saved data; any other flag whose member is missing loads as false.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Helper class to manage runtime visibility of fields in the UI. Default governs initial value when creating new (not previously saved) user data.
    /// </summary>
    [DataContract]
    public partial class SignFieldVisibilitySettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Each [DataMember] field is saved under its own field name, not under the property name.
        /// Renaming a field such as _UserInvNo or _DirFaces drops that saved choice. The class name
        /// and the namespace VELVATEC.Roadsoft.LDC.Core also form the contract, so moving or
        /// renaming the class stops saved data from matching.
        /// </summary>
        [DataMember]
        private bool _UserInvNo = true;
        /// <summary>
        /// Like every bool flag here, its true initializer is not run by DataContractSerializer, so
        /// loading data without _DirFaces leaves it false.
        /// </summary>
        [DataMember]
        private bool _DirFaces = true;
        [DataMember]
        private bool _BottomHeight = true;
        [DataMember]
        private bool _SubstrateMaterial = true;
        [DataMember]
        private bool _Description = true;
        [DataMember]
        private bool _SightDistance = true;
        [DataMember]
        private bool _Memo = true;
        [DataMember]
        private bool _PayCode = true;
        [DataMember]
        private bool _Height = true;
        [DataMember]
        private bool _Width = true;
        [DataMember]
        private bool _BackgroundRetroType = true;
        [DataMember]
        private bool _BackgroundRetroProduct = true;
        [DataMember]
        private bool _BackgroundLotNumber = true;
        [DataMember]
        private bool _LegendRetroType = true;
        [DataMember]
        private bool _LegendRetroProduct = true;
        [DataMember]
        private bool _LegendLotNumber = true;
        [DataMember]
        private bool _DateInstalled = true;
        /// <summary>
        /// _OriginalDateInstalled is bool? so that data saved without this member loads as null.
        /// The OriginalDateInstalled getter then reports null as true rather than hiding the field.
        /// </summary>
        [DataMember]
        private bool? _OriginalDateInstalled = true;


        /// <summary>
        /// The setter compares before writing, so assigning the current value raises no
        /// PropertyChanged, and listeners react only to real toggles.
        /// </summary>
        public bool BackgroundLotNumber
        {
            get
            {
                return _BackgroundLotNumber;
            }
            set
            {
                if (_BackgroundLotNumber != value)
                {
                    _BackgroundLotNumber = value;
                    OnPropertyChanged("BackgroundLotNumber");
                }
            }
        }

        public bool BackgroundRetroProduct
        {
            get
            {
                return _BackgroundRetroProduct;
            }
            set
            {
                if (_BackgroundRetroProduct != value)
                {
                    _BackgroundRetroProduct = value;
                    OnPropertyChanged("BackgroundRetroProduct");
                }
            }
        }

        public bool BackgroundRetroType
        {
            get
            {
                return _BackgroundRetroType;
            }
            set
            {
                if (_BackgroundRetroType != value)
                {
                    _BackgroundRetroType = value;
                    OnPropertyChanged("BackgroundRetroType");
                }
            }
        }

        public bool LegendLotNumber
        {
            get
            {
                return _LegendLotNumber;
            }
            set
            {
                if (_LegendLotNumber != value)
                {
                    _LegendLotNumber = value;
                    OnPropertyChanged("LegendLotNumber");
                }
            }
        }

        public bool LegendRetroProduct
        {
            get
            {
                return _LegendRetroProduct;
            }
            set
            {
                if (_LegendRetroProduct != value)
                {
                    _LegendRetroProduct = value;
                    OnPropertyChanged("LegendRetroProduct");
                }
            }
        }

        public bool LegendRetroType
        {
            get
            {
                return _LegendRetroType;
            }
            set
            {
                if (_LegendRetroType != value)
                {
                    _LegendRetroType = value;
                    OnPropertyChanged("LegendRetroType");
                }
            }
        }

        public bool Width
        {
            get
            {
                return _Width;
            }
            set
            {
                if (_Width != value)
                {
                    _Width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        /// <summary>
        /// Here Height returns its stored _Height, so a saved false does hide the sign's height
        /// field.
        /// </summary>
        public bool Height
        {
            get
            {
                return _Height;
            }
            set
            {
                if (_Height != value)
                {
                    _Height = value;
                    OnPropertyChanged("Height");
                }
            }
        }

        public bool PayCode
        {
            get
            {
                return _PayCode;
            }
            set
            {
                if (_PayCode != value)
                {
                    _PayCode = value;
                    OnPropertyChanged("PayCode");
                }
            }
        }

        public bool Memo
        {
            get
            {
                return _Memo;
            }
            set
            {
                if (_Memo != value)
                {
                    _Memo = value;
                    OnPropertyChanged("Memo");
                }
            }
        }

        public bool SightDistance
        {
            get
            {
                return _SightDistance;
            }
            set
            {
                if (_SightDistance != value)
                {
                    _SightDistance = value;
                    OnPropertyChanged("SightDistance");
                }
            }
        }

        public bool DateInstalled
        {
            get
            {
                return _DateInstalled;
            }
            set
            {
                if (_DateInstalled != value)
                {
                    _DateInstalled = value;
                    OnPropertyChanged("DateInstalled");
                }
            }
        }

        public bool Description
        {
            get
            {
                return _Description;
            }
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        public bool SubstrateMaterial
        {
            get
            {
                return _SubstrateMaterial;
            }
            set
            {
                if (_SubstrateMaterial != value)
                {
                    _SubstrateMaterial = value;
                    OnPropertyChanged("SubstrateMaterial");
                }
            }
        }

        public bool BottomHeight
        {
            get
            {
                return _BottomHeight;
            }
            set
            {
                if (_BottomHeight != value)
                {
                    _BottomHeight = value;
                    OnPropertyChanged("BottomHeight");
                }
            }
        }

        /// <summary>
        /// The event name is "DirectionFaces", matching the property that listeners bind to, while
        /// the saved member is named _DirFaces.
        /// </summary>
        public bool DirectionFaces
        {
            get
            {
                return _DirFaces;
            }
            set
            {
                if (_DirFaces != value)
                {
                    _DirFaces = value;
                    OnPropertyChanged("DirectionFaces");
                }
            }
        }

        /// <summary>
        /// InventoryNumber reads and writes _UserInvNo. Notifications use "InventoryNumber", so a
        /// listener filtering on the field name would never see a change.
        /// </summary>
        public bool InventoryNumber
        {
            get
            {
                return _UserInvNo;
            }
            set
            {
                if (_UserInvNo != value)
                {
                    _UserInvNo = value;
                    OnPropertyChanged("InventoryNumber");
                }
            }
        }
        /// <summary>
        /// Wraps the nullable _OriginalDateInstalled, so its result can differ from the raw stored
        /// value when that value is null.
        /// </summary>
        public bool OriginalDateInstalled
        {
            get
            {
                // Null means visible: null gives true, true gives true, false gives false.
                return !_OriginalDateInstalled.HasValue || _OriginalDateInstalled.Value;
            }
            set
            {
                // The comparison is between bool? and bool, so from a null field any assignment
                // counts as a change. Setting true stores true and fires PropertyChanged even
                // though the getter already returned true.
                if (_OriginalDateInstalled != value)
                {
                    _OriginalDateInstalled = value;
                    OnPropertyChanged("OriginalDateInstalled");
                }
            }
        }

        /// <summary>
        /// Subscribers are not part of the data contract, so a deserialized instance has no
        /// handlers until the UI subscribes again.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called by each setter after its field is written, so handlers see the updated property
        /// value. It is virtual so a derived class can change how notifications are raised.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy guards against the last handler being removed between the null check
            // and the call. With no handlers, nothing is raised.
            PropertyChangedEventHandler tmp = PropertyChanged;
            if (tmp != null)
            {
                tmp(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
