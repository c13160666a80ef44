/*
 * Extends a Sign with the editable detail record of one sign on one support, which is read from
 * the database by sign ID and support ID. Most detail values live in a SignData struct. Each
 * property reads from that struct, and most setters write to it only when the value differs and
 * then call OnPropertyChanged, which raises PropertyChanged and sets the dirty flag. DataChanged
 * combines that flag with the custom-field add-on's own dirty state. Save writes the custom fields
 * and then the sign, and clears the flag; Undo clears the flag and reloads everything from the
 * database, which discards edits.
 */
using System;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    using System.Data;


    using System.ComponentModel;

    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Every constructor path ends in Load, so creating an instance reads the database.
    /// </summary>
    public class SignDetails : Sign, INotifyPropertyChanged
    {
        /// <summary>
        /// Loaded from the RSfaces column. Its setter raises no change notification, so changing it
        /// alone does not make DataChanged true.
        /// </summary>
        RSFaces _RSfaces;

        /// <summary>
        /// Kept outside SignData. Load fills it from the row, and the Mutcd setter replaces it with
        /// the new code's description.
        /// </summary>
        string _MUTCDdescription;
        /// <summary>
        /// Read-only text from the sSize column, held apart from the numeric Height, Width and unit
        /// values.
        /// </summary>
        string _Size;

        /// <summary>
        /// A value type. Setters assign its members in place through this field, which works
        /// because it is a field and not a property that would return a copy.
        /// </summary>
        SignData _SignData;
        /// <summary>
        /// Set by OnPropertyChanged and cleared by Save and Undo.
        /// </summary>
        bool _DataChanged;

        /// <summary>
        /// Null until Load assigns it or the CustomFields getter fetches it.
        /// </summary>
        SignCustomFieldsAddOn _CustomFields = null;

        #region Constructors
        public SignDetails(int supportid, int id, string mutcd, string description, byte[] image, SignType signType, FunctionalClass functionalClass, BackgroundColor backColor, LegendColor legColor, LegendColor auxColor1, LegendColor auxColor2, bool boldSymbol, SheetShape sheetShape, bool archiveInd, DateTime archiveDate, int ordering = 0)
            : base(supportid, id, mutcd, description, image, signType, functionalClass, backColor, legColor, auxColor1, auxColor2, boldSymbol, sheetShape, archiveInd, archiveDate, ordering)
        {
            // Runs after the base constructor, so every member starts at its default before Load
            // overwrites the ones present in the row.
            _SignData = new SignData();
            // The database read is synchronous and nothing here catches its exceptions, so a
            // failure escapes the constructor.
            this.Load(id, supportid);
        }

        /// <summary>
        /// Forwards to the full constructor with the archive flag set to false and the date set to
        /// UNSPECIFIED_ARCHIVE_DATE.
        /// </summary>
        public SignDetails(int supportid, int id, string mutcd, string description, byte[] image, SignType signType, FunctionalClass functionalClass, BackgroundColor backColor, LegendColor legColor, LegendColor auxColor1, LegendColor auxColor2, bool boldSymbol, SheetShape sheetShape, int ordering = 0)
            : this(supportid, id, mutcd, description, image, signType, functionalClass, backColor, legColor, auxColor1, auxColor2, boldSymbol, sheetShape, false, UNSPECIFIED_ARCHIVE_DATE, ordering) { }


        /// <summary>
        /// Keeps the source sign's Ordering, which Save writes back.
        /// </summary>
        public SignDetails(Sign sign) : this(sign.SupportID, sign.ID, sign.MUTCDCode, sign.MUTCDDescription, sign.Image, sign.Type, sign.FunctionalCategory, sign.BackgroundColor, sign.LegendColor, sign.AuxColor1, sign.AuxColor2, sign.BoldSymbol, sign.SheetShape, sign.ArchiveInd, sign.ArchiveDate, sign.Ordering) { }
        #endregion

        #region Properties

        public DateTime DateInstalled
        {
            get { return _SignData.DateInstalled; }
            set
            {
                // The comparison comes first so that assigning the current value neither raises
                // PropertyChanged nor marks the sign as changed. Most setters below follow the
                // same compare, store, notify pattern.
                if (_SignData.DateInstalled.Equals(value) == false)
                {
                    _SignData.DateInstalled = value;
                    this.OnPropertyChanged("DateInstalled");
                }
            }
        }

        public DateTime OriginalDateInstalled
        {
            get { return _SignData.OriginalDateInstalled; }
            set
            {
                if (_SignData.OriginalDateInstalled.Equals(value) == false)
                {
                    _SignData.OriginalDateInstalled = value;
                    this.OnPropertyChanged("OriginalDateInstalled");
                }
            }
        }

        public string BackgroundLotNumber
        {
            get { return _SignData.BackgroundLotNumber; }
            set
            {
                if (_SignData.BackgroundLotNumber != value)
                {
                    _SignData.BackgroundLotNumber = value;
                    OnPropertyChanged("BackgroundLotNumber");
                }
            }
        }

        public BackgroundMaterialLookupValue BackgroundMaterial
        {
            get { return _SignData.BackgroundMaterial; }
            set
            {
                // Both sides are cast to EnhancedLookupValue, so the equality operator chosen at
                // compile time is the one visible on that type and not one on the derived lookup
                // type. Every lookup-valued setter uses the same cast.
                if (((DALRINOR.Common.DB.PCL.EnhancedLookupValue)_SignData.BackgroundMaterial) != ((DALRINOR.Common.DB.PCL.EnhancedLookupValue)value))
                {
                    _SignData.BackgroundMaterial = value;
                    OnPropertyChanged("BackgroundMaterial");
                }
            }
        }

        /// <summary>
        /// ExpandableObjectConverter lets a property grid show the product's own properties as a
        /// nested, expandable node.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public RetroProduct BackgroundRetroProduct
        {
            get { return _SignData.BackgroundRetroProduct; }
            set
            {
                if (_SignData.BackgroundRetroProduct != value)
                {
                    _SignData.BackgroundRetroProduct = value;
                    OnPropertyChanged("BackgroundRetroProduct");
                }
            }
        }


        public RetroTypeLookupValue BackgroundRetroType
        {
            get { return _SignData.BackgroundRetroType; }
            set
            {
                if (((DALRINOR.Common.DB.PCL.EnhancedLookupValue)_SignData.BackgroundRetroType) != ((DALRINOR.Common.DB.PCL.EnhancedLookupValue)value))
                {
                    _SignData.BackgroundRetroType = value;
                    OnPropertyChanged("BackgroundRetroType");
                }
            }
        }

        public string BottomHeight
        {
            get { return _SignData.BottomHeight; }
            set
            {
                if (_SignData.BottomHeight != value)
                {
                    _SignData.BottomHeight = value;
                    OnPropertyChanged("BottomHeight");
                }
            }
        }

        /// <summary>
        /// Read-only. Load sets it only when the column is not null, so a null column leaves
        /// whatever value was held before.
        /// </summary>
        [Category("Information")]
        [DisplayName("City/Twp")]
        public string CityTwp
        {
            get { return _SignData.CityTwp; }
        }

        public bool DataChanged
        {
            // Reading this touches CustomFields, which fetches the add-on from the database if it
            // has not been loaded yet.
            get { return _DataChanged || CustomFields.CustomData.IsDirty; }
        }

        public string Description
        {
            get { return _SignData.Description; }
            set
            {
                if (_SignData.Description != value)
                {
                    _SignData.Description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        public DirectionFaces DirectionFaces
        {
            get { return _SignData.DirFaces; }
            set
            {
                if (_SignData.DirFaces != value)
                {
                    _SignData.DirFaces = value;
                    OnPropertyChanged("DirectionFaces");
                }
            }
        }

        /// <summary>
        /// Range and Required are metadata for validators and property grids. The setter itself
        /// stores any int, including negative values.
        /// </summary>
        [Range(0, 9999)]
        [Required]
        public Int32 Height
        {
            get { return _SignData.Height; }
            set
            {
                if (_SignData.Height != value)
                {
                    _SignData.Height = value;
                    OnPropertyChanged("Height");
                }
            }
        }

        public string HeightString
        {
            get
            {
                return Height.ToString();
            }
            set
            {
                int value2;

                // Unparseable text is ignored and Height keeps its value. For example, "72" sets
                // Height to 72 and raises Height's notification, while "7x2" changes nothing.
                if (!Int32.TryParse(value, out value2))
                    return;

                Height = value2;
            }
        }

        public Unit HeightUnit
        {
            get { return _SignData.HeightUnit; }
            set
            {
                if (_SignData.HeightUnit != value)
                {
                    _SignData.HeightUnit = value;
                    // Height and width always share one unit. Setting either property writes both
                    // fields, but only the name of the property that was set is raised.
                    _SignData.WidthUnit = value;
                    OnPropertyChanged("HeightUnit");
                }
            }
        }

        public string InventoryNumber
        {
            get { return _SignData.UserInvNo; }
            set
            {
                if (_SignData.UserInvNo != value)
                {
                    _SignData.UserInvNo = value;
                    OnPropertyChanged("InventoryNumber");
                }
            }
        }

        public string LegendLotNumber
        {
            get { return _SignData.LegendLotNumber; }
            set
            {
                if (_SignData.LegendLotNumber != value)
                {
                    _SignData.LegendLotNumber = value;
                    OnPropertyChanged("LegendLotNumber");
                }
            }
        }

        public LegendMaterialLookupValue LegendMaterial
        {
            get { return _SignData.LegendMaterial; }
            set
            {
                if (((DALRINOR.Common.DB.PCL.EnhancedLookupValue)_SignData.LegendMaterial) != ((DALRINOR.Common.DB.PCL.EnhancedLookupValue)value))
                {
                    _SignData.LegendMaterial = value;
                    OnPropertyChanged("LegendMaterial");
                }
            }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public RetroProduct LegendRetroProduct
        {
            get { return _SignData.LegendRetroProduct; }
            set
            {
                if (_SignData.LegendRetroProduct != value)
                {
                    _SignData.LegendRetroProduct = value;
                    OnPropertyChanged("LegendRetroProduct");
                }
            }
        }

        public RetroTypeLookupValue LegendRetroType
        {
            get { return _SignData.LegendRetroType; }
            set
            {
                if (((DALRINOR.Common.DB.PCL.EnhancedLookupValue)_SignData.LegendRetroType) != ((DALRINOR.Common.DB.PCL.EnhancedLookupValue)value))
                {
                    _SignData.LegendRetroType = value;
                    OnPropertyChanged("LegendRetroType");
                }
            }
        }

        public string Memo
        {
            get { return _SignData.Memo; }
            set
            {
                if (_SignData.Memo != value)
                {
                    _SignData.Memo = value;
                    OnPropertyChanged("Memo");
                }
            }
        }

        public MUTCD Mutcd
        {
            get { return _SignData.MUTCD; }
            set
            {
                if (_SignData.MUTCD != value)
                {
                    _SignData.MUTCD = value;
                    // This keeps the description in step with the code, yet only "Mutcd" is
                    // raised, so listeners on MUTCDDescription get no event. value.Description is
                    // read without a check, so a new value that differs from the current one must
                    // not be null.
                    _MUTCDdescription = value.Description;
                    OnPropertyChanged("Mutcd");
                }
            }
        }

        /// <summary>
        /// Overrides the base property so it uses the locally held description that Load and the
        /// Mutcd setter maintain.
        /// </summary>
        public override string MUTCDDescription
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

        public SignPayCode PayCode
        {
            get { return _SignData.PayCode; }
            set
            {
                if (_SignData.PayCode != value)
                {
                    _SignData.PayCode = value;
                    OnPropertyChanged("PayCode");
                }
            }
        }


        public Visibility RetroReflectivity
        {
            get { return _SignData.RetroReflectivity; }
            set
            {
                if (_SignData.RetroReflectivity != value)
                {
                    _SignData.RetroReflectivity = value;
                    OnPropertyChanged("RetroReflectivity");
                }
            }
        }

        public RSFaces RSfaces
        {
            get { return _RSfaces; }
            set
            {
                if (_RSfaces != value)
                {
                    _RSfaces = value;
                }
            }
        }

        public string SightDistance
        {
            get { return _SignData.SightDistance; }
            set
            {
                if (_SignData.SightDistance != value)
                {
                    _SignData.SightDistance = value;
                    OnPropertyChanged("SightDistance");
                }
            }
        }

        public string Size
        {
            get { return _Size; }
        }

        public SubstrateMaterialLookupValue SubstrateMaterial
        {
            get { return _SignData.SubstrateMaterial; }
            set
            {
                if (((DALRINOR.Common.DB.PCL.EnhancedLookupValue)_SignData.SubstrateMaterial) != ((DALRINOR.Common.DB.PCL.EnhancedLookupValue)value))
                {
                    _SignData.SubstrateMaterial = value;
                    OnPropertyChanged("SubstrateMaterial");
                }
            }
        }

        public string TCONumber
        {
            get { return _SignData.TCONumber; }
            set
            {
                if (_SignData.TCONumber != value)
                {
                    _SignData.TCONumber = value;
                    OnPropertyChanged("TCONumber");
                }
            }
        }

        public Unit WidthUnit
        {
            get { return _SignData.WidthUnit; }
            set
            {
                if (_SignData.WidthUnit != value)
                {
                    _SignData.WidthUnit = value;
                    // Mirrors HeightUnit, so both unit fields stay equal whichever property is
                    // set.
                    _SignData.HeightUnit = value;
                    OnPropertyChanged("WidthUnit");
                }
            }
        }

        [Range(0, 9999)]
        [Required]
        public Int32 Width
        {
            get { return _SignData.Width; }
            set
            {
                if (_SignData.Width != value)
                {
                    _SignData.Width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        public string WidthString
        {
            get
            {
                return Width.ToString();
            }
            set
            {
                int value2;

                if (!Int32.TryParse(value, out value2))
                    return;

                Width = value2;
            }
        }

        public SignCustomFieldsAddOn CustomFields
        {
            get
            {
                // On first read this fetches the add-on for this sign's ID and caches it.
                // Assigning null through the setter makes the next read fetch again.
                return (_CustomFields ??
                        (_CustomFields = SignCustomFieldsApp.DBContext.SignCustomFields.Retrieve(ID)));
            }
            set
            {
                _CustomFields = value;
            }
        }
        #endregion


        /// <summary>
        /// Copies the sign row straight into the backing fields, bypassing the setters, so it
        /// raises no PropertyChanged and leaves _DataChanged untouched. If there are several rows,
        /// the last one wins. If there are none, the fields keep their earlier values and only the
        /// custom fields are assigned again.
        /// </summary>
        private void Load(int signID, int supportID)
        {
            using (var dt = DAL.OMDAL.Sign.GetSign(signID, supportID))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    #region Properties
                    _MUTCDdescription = dr["MUTCDDescription"].ToString();

                    // Numeric columns are unboxed as short, so they must hold Int16 values;
                    // PayCode alone is read as int. A value of another type, or DBNull, makes the
                    // unboxing cast throw InvalidCastException.
                    _SignData.BackgroundMaterial = Lookups.BackgroundMaterialLookup.GetByID((short)dr["BackgrdMat"]);

                    _SignData.BottomHeight = dr["BottomHt"].ToString();
                    _SignData.Description = dr["sDesc"].ToString();
                    _SignData.DirFaces = (DirectionFaces)(short)dr["DirFaces"];
                    _SignData.Height = (short)dr["Height"];

                    _SignData.LegendMaterial = Lookups.LegendMaterialLookup.GetByID((short)dr["LegendMat"]);

                    _SignData.Memo = dr["Memo"].ToString();
                    _SignData.MUTCD = MUTCD.GetMUTCD(dr["MMUTCD"].ToString());
                    _SignData.PayCode = (SignPayCode)(int)dr["PayCode"];
                    _SignData.RetroReflectivity = (Visibility)(short)dr["RetReflect"];
                    _SignData.SightDistance = dr["SightDist"].ToString();
                    _Size = dr["sSize"].ToString();
                    // The single SizeUnit column feeds both unit fields, which matches the unit
                    // setters that keep the two equal.
                    _SignData.WidthUnit = (Unit)(short)dr["SizeUnit"];
                    _SignData.HeightUnit = (Unit)(short)dr["SizeUnit"];

                    _SignData.SubstrateMaterial = Lookups.SubstrateMaterialLookup.GetByID((short)dr["SubstrMat"]);

                    _SignData.UserInvNo = dr["UserInvNo"].ToString();
                    if (dr["CityTwp"] != DBNull.Value)
                    {
                        _SignData.CityTwp = dr["CityTwp"].ToString();
                    }
                    _SignData.Width = (short)dr["Width"];

                    _SignData.BackgroundRetroType = Lookups.RetroTypeLookup.GetByID((short)dr["BackgrdRetroType"]);

                    _SignData.BackgroundRetroProduct = RetroProduct.GetRetroProduct((short)dr["BackgrdProduct"]);

                    _SignData.BackgroundLotNumber = dr["BackgrdLotNo"].ToString();

                    _SignData.LegendRetroType = Lookups.RetroTypeLookup.GetByID((short)dr["LegendRetroType"]);

                    _SignData.LegendRetroProduct = RetroProduct.GetRetroProduct((short)dr["LegendProduct"]);

                    _SignData.LegendLotNumber = dr["LegendLotNo"].ToString();

                    _SignData.TCONumber = dr["TCONumber"].ToString();

                    // A null column becomes midnight on 1/1/1900. Save applies the same date to
                    // any date whose year is before 1900, so null and early dates end up with one
                    // value. Day and month are both 1, so month-day and day-month orders read the
                    // string the same way.
                    if (dr["DateInst"] != DBNull.Value)
                    {
                        _SignData.DateInstalled = (DateTime)dr["DateInst"];
                    }
                    else
                    {
                        _SignData.DateInstalled = DateTime.Parse("1/1/1900 12:00:00 AM");
                    }

                    if (dr["OriginalDateInst"] != DBNull.Value)
                    {
                        _SignData.OriginalDateInstalled = (DateTime)dr["OriginalDateInst"];
                    }
                    else
                    {
                        _SignData.OriginalDateInstalled = DateTime.Parse("1/1/1900 12:00:00 AM");
                    }

                    _RSfaces = (RSFaces)(short)dr["RSfaces"];

                    #endregion
                }

                // Assigns whatever Retrieve returns, replacing any add-on held before, so every
                // Load, Undo included, swaps in the add-on from the database.
                CustomFields = SignCustomFieldsApp.DBContext.SignCustomFields.Retrieve(this.ID);
            }
        }

        /// <summary>
        /// Normalizes both dates, then saves the custom fields before the sign row. If either save
        /// throws, _DataChanged stays true.
        /// </summary>
        public void Save()
        {
            DateTime tmp;
            // For example, a DateInstalled left at DateTime's default of 0001-01-01 has Year 1,
            // which is below 1900, so it is replaced with 1/1/1900 before saving.
            if ((!DateTime.TryParse(_SignData.DateInstalled.ToString(), out tmp)) || (_SignData.DateInstalled.Year < 1900))
            {
                _SignData.DateInstalled = DateTime.Parse("1/1/1900 12:00:00 AM");
            }

            if ((!DateTime.TryParse(_SignData.OriginalDateInstalled.ToString(), out tmp)) || (_SignData.OriginalDateInstalled.Year < 1900))
            {
                _SignData.OriginalDateInstalled = DateTime.Parse("1/1/1900 12:00:00 AM");
            }

            CustomFields.Save();
            DAL.OMDAL.SignDetails.Save(this);
            _DataChanged = false;
        }

        /// <summary>
        /// The flag is cleared first. Load then rewrites the fields without using the setters, so
        /// the flag stays false and no PropertyChanged is raised for the restored values.
        /// </summary>
        public void Undo()
        {
            _DataChanged = false;
            Load(this.ID, this.SupportID);
        }

        /// <summary>
        /// A plain bag of values behind the public properties. Its internal members let code in the
        /// same assembly read or write them without raising notifications.
        /// </summary>
        public struct SignData
        {
            internal MUTCD MUTCD;
            internal string UserInvNo;
            internal string CityTwp;
            internal DirectionFaces DirFaces;
            internal string BottomHeight;
            internal SubstrateMaterialLookupValue SubstrateMaterial;
            internal BackgroundMaterialLookupValue BackgroundMaterial;
            internal LegendMaterialLookupValue LegendMaterial;
            internal string Description;
            internal Visibility RetroReflectivity;
            internal string SightDistance;
            internal string Memo;
            internal SignPayCode PayCode;
            internal Int32 Height;
            internal Int32 Width;
            internal Unit WidthUnit;
            internal Unit HeightUnit;

            internal RetroTypeLookupValue BackgroundRetroType;
            internal RetroProduct BackgroundRetroProduct;
            internal string BackgroundLotNumber;

            internal RetroTypeLookupValue LegendRetroType;
            internal RetroProduct LegendRetroProduct;
            internal string LegendLotNumber;

            internal DateTime DateInstalled;
            internal DateTime OriginalDateInstalled;

            internal String TCONumber;
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The field target keeps subscribers out of serialized data.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The flag is set before the event fires, so handlers already see DataChanged as true.
            this._DataChanged = true;
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
