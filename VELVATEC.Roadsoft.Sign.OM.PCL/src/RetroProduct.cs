/*
 * Represents a retro product as a lookup value whose base text joins manufacturer and series
 * number, loaded from the data layer and saved back after edits. A static list, filled on first
 * use, caches every product returned by GetRetroProducts. GetRetroProduct and GetRetroProducts map
 * DataTable rows to instances and resolve the RetroType column through Lookups.RetroTypeLookup.
 * Editable fields sit in one struct that BeginEdit, CancelEdit and EndEdit snapshot, restore or
 * persist, and setters raise PropertyChanged only on real changes. Equals compares the short ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public class RetroProduct : LookupValue, INotifyPropertyChanged, IEditableObject
    {
        /// <summary>
        /// Filled on the first read of RetroProducts; nothing in this class clears it, so rows
        /// added or changed in the store after that read are not reloaded.
        /// </summary>
        private static IEnumerable<RetroProduct> _RetroProducts;

        public static IEnumerable<RetroProduct> RetroProducts
        {
            // The ?? assignment runs the full load only while the field is null; an empty list is
            // not null, so it stays cached too.
            get { return _RetroProducts ?? (_RetroProducts = GetRetroProducts()); }
        }

        private struct RetroProductData
        {
            internal string BrandName;
            internal string CurrentLotNumber;
            internal string Manufacturer;
            internal string Memo;
            internal RetroTypeLookupValue RetroType;
            internal string SeriesNumber;
            internal short Warranty;
        }

        /// <summary>
        /// Short key, kept apart from the data struct so that edits and undo never touch it.
        /// </summary>
        private short _ID;
        private RetroProductData _RetroProductData;
        private RetroProductData _UndoData;
        private bool _Inedit;

        /// <summary>
        /// Returns null when no row comes back; with several rows the last one wins. The direct
        /// string casts on Manufacturer, BrandName and SeriesNumber throw InvalidCastException on
        /// DBNull, while Memo reads as null and CurrentLotNumber goes through ToString.
        /// </summary>
        public static RetroProduct GetRetroProduct(short retroProductID)
        {
            RetroProduct retroProduct = null;

            using (var dtRetroProduct = DAL.OMDAL.RetroProduct.GetRetroProduct(retroProductID))
            {
                foreach (DataRow dr in dtRetroProduct.Rows)
                {
                    // Unboxing requires the column to hold a short exactly; the value is then
                    // widened to int for the lookup.
                    var retroType = (short)dr["RetroType"];
                    var type = Lookups.RetroTypeLookup.GetByID((int)retroType);
                    var manufacturer = (string)dr["Manufacturer"];
                    var brandName = (string)dr["BrandName"];
                    var seriesNumber = (string)dr["SeriesNumber"];
                    var warranty = (short)dr["Warranty"];
                    var currentLotNumer = dr["CurrentLotNumber"].ToString();
                    var memo = dr["Memo"] as string;

                    retroProduct = new RetroProduct(retroProductID, type, manufacturer, brandName, seriesNumber, warranty, currentLotNumer, memo);
                }
            }
            return retroProduct;
        }

        public static List<RetroProduct> GetRetroProducts()
        {
            var retroProducts = new List<RetroProduct>();

            using (var dtRetroProducts = DAL.OMDAL.RetroProduct.GetRetroProducts())
            {
                foreach (DataRow dr in dtRetroProducts.Rows)
                {
                    // ID and RetroType must both be stored as shorts; unboxing to any other type
                    // throws InvalidCastException.
                    var retroProductID = (short)dr["ID"];
                    var retroType = (short)dr["RetroType"];
                    var type = Lookups.RetroTypeLookup.GetByID(retroType);
                    var manufacturer = (string)dr["Manufacturer"];
                    var brandName = (string)dr["BrandName"];
                    // Here a DBNull series number becomes null, and ToString then drops it
                    // together with its comma.
                    var seriesNumber = dr["SeriesNumber"] as string;
                    var warranty = (short)dr["Warranty"];
                    var currentLotNumer = dr["CurrentLotNumber"].ToString();
                    var memo = dr["Memo"] as string;

                    retroProducts.Add(new RetroProduct(retroProductID, type, manufacturer, brandName, seriesNumber, warranty, currentLotNumer, memo));
                }
            }
            return retroProducts;
        }

        /// <summary>
        /// The base text always joins the two parts with a comma, so a null series still leaves a
        /// trailing comma, unlike ToString.
        /// </summary>
        public RetroProduct(short id, RetroTypeLookupValue retroType, string manufacturer, string brandName, string seriesNumber, short warranty, string currentLotNumber, string memo)
            : base(id, String.Format("{0},{1}", manufacturer, seriesNumber))
        {
            _ID = id;
            _RetroProductData.RetroType = retroType;
            _RetroProductData.Manufacturer = manufacturer;
            _RetroProductData.BrandName = brandName;
            _RetroProductData.SeriesNumber = seriesNumber;
            _RetroProductData.Warranty = warranty;
            _RetroProductData.CurrentLotNumber = currentLotNumber;
            _RetroProductData.Memo = memo;
        }

        [DisplayName("Brand Name")]
        public string BrandName
        {
            get { return _RetroProductData.BrandName; }
            set
            {
                if (_RetroProductData.BrandName != value)
                {
                    _RetroProductData.BrandName = value;
                    OnPropertyChanged("BrandName");
                }
            }
        }

        [DisplayName("Current Lot Number")]
        public string CurrentLotNumber
        {
            get { return _RetroProductData.CurrentLotNumber; }
            set
            {
                if (_RetroProductData.CurrentLotNumber != value)
                {
                    _RetroProductData.CurrentLotNumber = value;
                    OnPropertyChanged("CurrentLotNumber");
                }
            }
        }

        [Browsable(false)]
        public short ID
        {
            get { return _ID; }
        }

        public string Manufacturer
        {
            get { return _RetroProductData.Manufacturer; }
            set
            {
                if (_RetroProductData.Manufacturer != value)
                {
                    _RetroProductData.Manufacturer = value;
                    OnPropertyChanged("Manufacturer");
                }
            }
        }

        public string Memo
        {
            get { return _RetroProductData.Memo; }
            set
            {
                if (_RetroProductData.Memo != value)
                {
                    _RetroProductData.Memo = value;
                    OnPropertyChanged("Memo");
                }
            }
        }

        /// <summary>
        /// Reads Description through the EnhancedLookupValue cast; a null RetroType throws
        /// NullReferenceException.
        /// </summary>
        public string RetroTypeString
        {
            get { return ((EnhancedLookupValue)RetroType).Description; }
        }

        [DisplayName("ASTM Type")]
        public RetroTypeLookupValue RetroType
        {
            get { return _RetroProductData.RetroType; }
            set
            {
                // Both sides are cast to EnhancedLookupValue, and operators are picked by static
                // type, so this comparison uses the == defined for that type rather than one for
                // RetroTypeLookupValue.
                if ((EnhancedLookupValue)_RetroProductData.RetroType != (EnhancedLookupValue)value)
                {
                    _RetroProductData.RetroType = value;
                    OnPropertyChanged("RetroType");
                }
            }
        }

        [DisplayName("Series Number")]
        public string SeriesNumber
        {
            get { return _RetroProductData.SeriesNumber; }
            set
            {
                if (_RetroProductData.SeriesNumber != value)
                {
                    _RetroProductData.SeriesNumber = value;
                    OnPropertyChanged("SeriesNumber");
                }
            }
        }

        public short Warranty
        {
            get { return _RetroProductData.Warranty; }
            set
            {
                if (_RetroProductData.Warranty != value)
                {
                    _RetroProductData.Warranty = value;
                    OnPropertyChanged("Warranty");
                }
            }
        }

        private void Save()
        {
            DAL.OMDAL.RetroProduct.Save(this);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RetroProduct);
        }

        public bool Equals(RetroProduct other)
        {
            return (other != null) && (_ID == other._ID);
        }

        /// <summary>
        /// Compares the short ID widened to int; an int needs no null check.
        /// </summary>
        public bool Equals(int other)
        {
            return _ID == other;
        }

        /// <summary>
        /// A null left side equals only a null right side; otherwise Equals(RetroProduct) decides
        /// by ID.
        /// </summary>
        public static bool operator ==(RetroProduct lhs, RetroProduct rhs)
        {
            // Check for null on left side.
            if (Object.ReferenceEquals(lhs, null))
            {
                if (Object.ReferenceEquals(rhs, null))
                {
                    // null == null = true.
                    return true;
                }
                // Only the left side is null.
                return false;
            }
            return lhs.Equals(rhs);
        }

        public static bool operator !=(RetroProduct lhs, RetroProduct rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Example: manufacturer M with series S gives M,S, and with a null or empty series it
            // gives just M.
            return String.Format("{0}{1}", _RetroProductData.Manufacturer, String.IsNullOrEmpty(_RetroProductData.SeriesNumber) ? "" : "," + _RetroProductData.SeriesNumber);
        }

        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reads the event into a local once, so an unsubscribe between the check and the call
        /// cannot cause a NullReferenceException.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IEditableObject Members

        /// <summary>
        /// A repeated call while editing keeps the first snapshot, so CancelEdit goes back to the
        /// state before the first BeginEdit.
        /// </summary>
        public void BeginEdit()
        {
            if (!_Inedit)
            {
                _UndoData = _RetroProductData;
                _Inedit = true;
            }
        }

        /// <summary>
        /// Restores every data field in one copy without raising PropertyChanged; _ID and the base
        /// lookup text are not affected.
        /// </summary>
        public void CancelEdit()
        {
            if (_Inedit)
            {
                _RetroProductData = _UndoData;
                _Inedit = false;
            }
        }

        /// <summary>
        /// Saves first. If Save throws, edit mode and the snapshot remain, so CancelEdit can still
        /// roll back. After success, the snapshot is reset to default values.
        /// </summary>
        public void EndEdit()
        {
            if (_Inedit)
            {
                Save();
                _UndoData = new RetroProductData();
                _Inedit = false;
            }
        }
        #endregion
    }
}
