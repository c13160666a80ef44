using System;
using System.Linq;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using System.ComponentModel.DataAnnotations;


namespace VELVATEC.Roadsoft.Guardrail.OM {
	/// <summary>
	/// Model of one material used on a guardrail. Unlike Maintenance, it has no edit session, so
	/// changes go straight into the fields.
	/// </summary>
	public class Material : INotifyPropertyChanged {
		/// <summary>
		/// Initializes a new instance of the <see cref="Material"/> class.
		/// </summary>
		public Material() {
		}

		/// <summary>
		/// Initialize an instance of <see cref="Material"/> with all parameters.
		/// </summary>
		public Material(int id, int guardrailID, string description, MaterialType materialType, short quantity, string size) {
			// Fields are set directly, so construction raises no PropertyChanged and IsDirty
			// starts false.
			_ID = id;
			_GuardrailID = guardrailID;
			_Description = description;
			_MaterialType = materialType;
			_Quantity = quantity;
			_Size = size;
		}

		#region Instance Variables

		private int _GuardrailID;
		/// <summary>
		/// -1 marks a record that is not yet stored. The parameterless constructor keeps this
		/// value.
		/// </summary>
		private int _ID = -1;
		private bool _IsNew;
		private string _Description;
		private MaterialType _MaterialType;
		private short _Quantity;
		private string _Size;
		private bool _IsDirty;

		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the m description.
		/// </summary>
		/// <value>The m description.</value>	
		[DisplayName("Description")]
		[View(ViewType.MultiText, PropertyGridAppendRule.Last, 1.5)]
		[StringLength(50)]
		[Display(Order = 4)]
		public string Description {
			[DebuggerStepThrough]
			get {
				return _Description;
			}
			set {
				if (_Description != value) {
					_Description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}

		/// <summary>
		/// Gets the Guardrail ID.
		/// </summary>
		[Browsable(false)]
		public int GuardrailID {
			[DebuggerStepThrough]
			get {
				return _GuardrailID;
			}
		}

		/// <summary>
		/// Gets the ID.
		/// </summary>
		[Browsable(false)]
		public int ID {
			[DebuggerStepThrough]
			get {
				return _ID;
			}
		}

		/// <summary>
		/// Gets or sets the Material Type.
		/// </summary>
		[Browsable(false)]
		public MaterialType MaterialType {
			[DebuggerStepThrough]
			get {
				return _MaterialType;
			}
			set {
				if (_MaterialType != value) {
					_MaterialType = value;
					this.OnPropertyChanged("MaterialType");
				}
			}
		}

		/// <summary>
		/// Gets or sets the quantity.
		/// </summary>
		/// <value>The quantity.</value>
		[DisplayName("Quantity")]
		[View(ViewType.Text, PropertyGridAppendRule.Last, 3)]
		[Range(0, 9999999)]
		[Display(Order = 2)]
		public short Quantity {
			[DebuggerStepThrough]
			get {
				return _Quantity;
			}
			set {
				if (_Quantity != value) {
					_Quantity = value;
					this.OnPropertyChanged("Quantity");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Quantity as a string object.
		/// </summary>
		[Browsable(false)]
		public String QuantityString {
			[DebuggerStepThrough]
            get { return Quantity.ToString(); }
            set
            {
                // Text that is not a whole number within short's range, such as "abc", "40000" or
                // null, leaves Quantity unchanged instead of setting it to 0.
                short tempValue = 0;
                if (short.TryParse(value, out tempValue))
                {
                    Quantity = tempValue;
                }
            }
        }

        /// <summary>
        /// Gets the label for this amount of quantity
        /// </summary>
        [Browsable(false)]
        public string QuantityLabel
        {
            // Example: a Quantity of 12 gives "Quantity: 12".
            get { return "Quantity: " + QuantityString.ToString(); }
        }

		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		/// <value>The size.</value>
		[DisplayName("Size")]
		[View(ViewType.Text, PropertyGridAppendRule.Last, 3)]
		[StringLength(50)]
		[Display(Order = 3)]
		public string Size {
			[DebuggerStepThrough]
			get {
				return _Size;
			}
			set {
				if (_Size != value) {
					_Size = value;
					this.OnPropertyChanged("Size");
				}
			}
		}

		/// <summary>
		/// Gets or sets the IsDirty flag.
		/// </summary>
		/// <value>The IsDirty flag.</value>
		[Browsable(false)]
		public virtual bool IsDirty {
			get {
				return _IsDirty;
			}
			// Unlike in Maintenance, this setter is public, so callers can clear or set the flag
			// themselves.
			set {
				if (_IsDirty != value) {
					_IsDirty = value;
					this.OnPropertyChanged("IsDirty");
				}
			}
		}

		#endregion

		public void Delete() {
			DAL.OMDAL.Material.Delete(this);
			// The flag is cleared only after the data layer returns without throwing.
			this.IsDirty = false;
		}

		public void Save(int type) {
			// type is passed to the data layer unchanged.
			DAL.OMDAL.Material.Save(this, type);
			this.IsDirty = false;
		}

		public void Create(int type) {
			// Unlike Save and Delete, Create leaves IsDirty as it is.
			DAL.OMDAL.Material.Create(this, type);
		}

        #region INotifyPropertyChanged Members

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
			// As in Maintenance, the IsDirty name is excluded because clearing the flag would
			// otherwise raise a change notice and set it straight back to true.
			if (propertyName != "IsDirty") {
				this.IsDirty = true;
			}
			if (this.PropertyChanged != null) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

	}
}
