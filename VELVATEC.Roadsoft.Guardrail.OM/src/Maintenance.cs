using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL; 

namespace VELVATEC.Roadsoft.Guardrail.OM {
	/// <summary>
	/// Model of one maintenance record for a guardrail. The editable values live in a
	/// MaintenanceData struct, so an edit session can copy and restore them with one assignment.
	/// </summary>
	public class Maintenance : INotifyPropertyChanged, IAssociatedModel<Maintenance>, IAssociatedModel {
		private int _ID;
		private int _GuardrailID;
		private bool _IsUpdated;
		private bool _IsNew;

		/// <summary>
		/// Builds a <see cref="T:VELVATEC.Roadsoft.Guardrail.OM.Maintenance"></see> object from the database data.
		/// </summary>
		/// <param name="maintID">An <see cref="T:System.Int32"></see> equal to -1 for a new maintenance item or otherwise matching the database key.</param>
		/// <param name="guardrailID">An <see cref="T:System.Int32"></see> for the GuardrailID of the maintenance item's association.</param>
		/// <returns>A <see cref="Maintenance"></see> model object.</returns>
		public static Maintenance GetMaintenance(int maintID, int guardrailID) {
			// Stays null when the data layer returns no rows, so callers get null rather than an
			// empty record.
			Maintenance ret = null;
			using (DataTable dt = DAL.OMDAL.Maintenance.GetMaintenance(maintID, guardrailID)) {
				// If several rows come back, each one replaces ret, so the last row wins.
				foreach (DataRow r in dt.Rows) {
					byte tinyint;
					// The cast throws if WorkDate is DBNull or not a date, so the column must
					// always hold a date.
					DateTime workday = (DateTime)r["WorkDate"];
					string crew = r["Crew"].ToString();
					Lookup<WorkTypeLookupValue> WorkTypeLookup = Lookups.WorkTypeLookup;
					// TryParse sets tinyint to 0 when the text is empty (DBNull gives an empty
					// string), not a number, or outside 0 to 255. The lookup is then asked for ID
					// 0, the same value a new record starts with.
					byte.TryParse(r["WorkType"].ToString(), out tinyint);
					WorkTypeLookupValue wrkType = WorkTypeLookup.GetByID(tinyint);
					Lookup<WorkReasonLookupValue> WorkReasonLookup = Lookups.WorkReasonLookup;
					byte.TryParse(r["WorkReason"].ToString(), out tinyint);
					WorkReasonLookupValue wrkReason = WorkReasonLookup.GetByID(tinyint);
					Lookup<WorkAuthorizationLookupValue> WorkAuthorizationLookup = Lookups.WorkAuthorizationLookup;
					byte.TryParse(r["WorkAuth"].ToString(), out tinyint);
					WorkAuthorizationLookupValue authType = WorkAuthorizationLookup.GetByID(tinyint);
					string memo = r["Memo"].ToString();
					bool newMaint = false;
					// The IsNew column is optional. Without it the record is treated as existing.
					if (r.Table.Columns.Contains("IsNew")) {
						newMaint = (bool)r["IsNew"];
					}
					// The record keeps the maintID that was passed in, not an ID read from the
					// row.
					ret = new Maintenance(maintID, guardrailID, workday, crew, wrkType, wrkReason, authType, memo, newMaint);
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns the list of existing maintenance items for the given guardrailID.
		/// </summary>
		/// <param name="guardrailID">An <see cref="T:System.Int32"></see> for the Guardrail.Guardrail_FID.</param>
		/// <returns>A list of maintenance items that belong to the guardrail.</returns>
		public static IList<Maintenance> GetMaintenanceList(int guardrailID) {
			// Returns an empty list, never null, when the guardrail has no records.
			List<Maintenance> ret = new List<Maintenance>();
			using (DataTable dt = DAL.OMDAL.Maintenance.GetMaintenanceList(guardrailID)) {
				foreach (DataRow r in dt.Rows) {
					// Unlike GetMaintenance, the ID comes from each row. The cast throws if the
					// column is not an int.
					int maintID = (int)r["ID"];
					byte tinyint;
					DateTime workday = (DateTime)r["WorkDate"];
					string crew = r["Crew"].ToString();
					Lookup<WorkTypeLookupValue> WorkTypeLookup = Lookups.WorkTypeLookup;
					byte.TryParse(r["WorkType"].ToString(), out tinyint);
					WorkTypeLookupValue wrkType = WorkTypeLookup.GetByID(tinyint);
					Lookup<WorkReasonLookupValue> WorkReasonLookup = Lookups.WorkReasonLookup;
					byte.TryParse(r["WorkReason"].ToString(), out tinyint);
					WorkReasonLookupValue wrkReason = WorkReasonLookup.GetByID(tinyint);
					Lookup<WorkAuthorizationLookupValue> WorkAuthorizationLookup = Lookups.WorkAuthorizationLookup;
					byte.TryParse(r["WorkAuth"].ToString(), out tinyint);
					WorkAuthorizationLookupValue authType = WorkAuthorizationLookup.GetByID(tinyint);
					string memo = r["Memo"].ToString();
					bool newMaint = false;
					if (r.Table.Columns.Contains("IsNew")) {
						newMaint = (bool)r["IsNew"];
					}
					ret.Add(new Maintenance(maintID, guardrailID, workday, crew, wrkType, wrkReason, authType, memo, newMaint));
				}
			}
			return ret;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="T:VELVATEC.Roadsoft.Guardrail.OM.Maintenance"></see> for existing maintenace items.
		/// </summary>
		/// <param name="id">An <see cref="T:System.Int32"></see> equal to -1 for a new maintenance item or otherwise matching the database key.</param>
		/// <param name="guardrailID">An <see cref="T:System.Int32"></see> representing the Guardrail.Guardrail_FID.</param>
		/// <param name="wrkDate">A <see cref="T:System.DateTime"></see> for the date of maintenance.</param>
		/// <param name="crew">A <see cref="T:System.String"></see> for the names of the working crew.</param>
		/// <param name="wrkType">A <see cref="T:WorkTypeLookupValue"></see> for the type of maintenance.</param>
		/// <param name="wrkReason">A <see cref="T:WorkReasonLookupValue"></see> for the reason of maintenance.</param>
		/// <param name="wrkAuth">A <see cref="T:WorkAuthorizationLookupValue"></see> for authorization item of maintenance.</param>
		/// <param name="memo">A <see cref="T:System.String"></see> for the maintenance notes.</param>
		/// <param name="isNew">A <see cref="T:System.Boolean"></see> stating whether the maintenance item is brand new or not.</param>
		public Maintenance(int id, int guardrailID, DateTime wrkDate, string crew, WorkTypeLookupValue wrkType, WorkReasonLookupValue wrkReason, WorkAuthorizationLookupValue wrkAuth, string memo, bool isNew) {
			Load(id, guardrailID, wrkDate, crew, wrkType, wrkReason, wrkAuth, memo, isNew);
		}

		/// <summary>
		/// Initialize a new instance of <see cref="T:VELVATEC.Roadsoft.Guardrail.OM.Maintenance"></see> for new maintenance items with default values.
		/// </summary>
		/// <param name="guardrailID">An <see cref="T:System.Int32"></see> representing the Guardrail.Guardrail_FID.</param>
		public Maintenance(int guardrailID) {
			// -1 marks a record that is not yet stored. _IsNew stays false here, because only Load
			// sets it.
			_ID = -1;
			_GuardrailID = guardrailID;
			_MaintData.Crew = string.Empty;
			// Today's date with the time part cleared.
			_MaintData.WorkDate = DateTime.Now.Date;
			// ID 0 is the entry that UndefinedWorkTypeLookupValue reports as undefined, so
			// WorkType starts on the choice named by its InvalidLookupSelection rule.
			_MaintData.WorkType = (WorkTypeLookupValue)Lookups.WorkTypeLookup.GetByID(0);
			_MaintData.WorkReason = (WorkReasonLookupValue)Lookups.WorkReasonLookup.GetByID(0);
			_MaintData.WorkAuth = (WorkAuthorizationLookupValue)Lookups.WorkAuthorizationLookup.GetByID(0);
			_MaintData.Memo = string.Empty;
		}

		/// <summary>
		/// Initializes an empty instance of <see cref="T:VELVATEC.Roadsoft.Guardrail.OM.Maintenance"></see>.
		/// </summary>
		public Maintenance() {
		}

		/// <summary>
		/// Gets the ID.
		/// </summary>
		/// <value>An <see cref="T:System.Int32"></see> object.</value>
		[Browsable(false)]
		public int ID {
			get {
				return _ID;
			}
		}

		/// <summary>
		/// Gets or sets the IsDirty flag.
		/// </summary>
		/// <value>A <see cref="T:System.Boolean"></see> object telling whether object has been updated without save.</value>
		[Browsable(false)]
		public virtual bool IsDirty {
			// Only code inside the class sets this. Any property change sets it to true, and Save
			// and BeginEdit set it back to false.
			get {
				return _IsUpdated;
			}
			protected set {
				if (_IsUpdated != value) {
					_IsUpdated = value;
					OnPropertyChanged("IsDirty");
				}
			}
		}

		public event EventHandler IsDirtyChanged;
		protected virtual void OnIsDirtyChanged() {
			if (this.IsDirtyChanged != null) {
				this.IsDirtyChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the IsNew flag.
		/// </summary>
		/// <value>The IsNew flag.</value>
		[Browsable(false)]
		public bool IsNew {
			[DebuggerStepThrough]
			get {
				return _IsNew;
			}
		}

		/// <summary>
		/// Gets the GuardrailID.
		/// </summary>
		[Browsable(false)]
		public int GuardrailID {
			get {
				return _GuardrailID;
			}
		}

		/// <summary>
		/// Gets or sets the WorkDate.
		/// </summary>
		/// <value>A <see cref="T:System.DateTime"></see> for the maintenance item work date.</value>
		[View(ViewType.Date, PropertyGridAppendRule.Last, 3)]
		[DisplayName("Work Date")]
		[Description("Date of work.")]
		[Range(typeof(DateTime), "1/1/1900", "12/31/2999")]
		[Display(Order = 1)]
		public DateTime WorkDate {
			get {
				return _MaintData.WorkDate;
			}
			set {
				if (_MaintData.WorkDate != value) {
					_MaintData.WorkDate = value;
					OnPropertyChanged("WorkDate");
				}
			}
		}

		/// <summary>
		/// Gets the DateString.
		/// </summary>
		/// <value>A <see cref="T:System.String"></see> for the maintenance item work date.</value>
		[Browsable(false)]
		public string DateString {
			get {
				// "d" is the short date pattern of the current culture, so the text differs
				// between locales.
				return WorkDate.ToString("d");
			}
		}

		/// <summary>
		/// Gets or sets the Crew.
		/// </summary>
		/// <value>A <see cref="T:System.String"></see> for the working crew.</value>
		[View(ViewType.Text, PropertyGridAppendRule.Last, 3)]
		[DisplayName("Crew")]
		[Description("The names in the working crew.")]
		[StringLength(50)]
		[Display(Order = 2)]
		public string Crew {
			get {
				return _MaintData.Crew;
			}
			set {
				if (_MaintData.Crew != value) {
					_MaintData.Crew = value;
					OnPropertyChanged("Crew");
				}
			}
		}

		/// <summary>
		/// Gets or sets the WorkType.
		/// </summary>
		/// <value>A <see cref="T:WorkTypeLookupValue"></see> for the type of maintenance item performed.</value>
		[View(ViewType.LookupList, PropertyGridAppendRule.Last, 3)]
		[LookupProperty("WorkTypeLookup", true)]
		[InvalidLookupSelection("UndefinedWorkTypeLookupValue", "Please select a work type for the maintenance.")]
		[DisplayName("Work Type")]
		[Description("Type of maintenance needed.")]
		[Required]
		[Display(Order = 3)]
		public WorkTypeLookupValue WorkType {
			get {
				return _MaintData.WorkType;
			}
			set {
				if (_MaintData.WorkType != value) {
					_MaintData.WorkType = value;
					OnPropertyChanged("WorkType");
				}
			}
		}

		/// <summary>
		/// Get the list of maintenance types.
		/// </summary>
		[Browsable(false)]
		public IEnumerable<LookupValue> WorkTypeLookup {
			get {
				return Lookups.WorkTypeLookup;
			}
		}

		/// <summary>
		/// Gets the value for an empty work type.
		/// </summary>
		[Browsable(false)]
		public IEnumerable<LookupValue> UndefinedWorkTypeLookupValue {
			// Yields a single item: the ID 0 entry, which the InvalidLookupSelection attribute on
			// WorkType refers to by this property's name.
			get {
				// Tell the lookup list control that the 'null' type is undefined
				yield return Lookups.WorkTypeLookup.GetByID(0);
			}
		}

		/// <summary>
		/// Gets or sets the WorkReason.
		/// </summary>
		/// <value>A <see cref="T:WorkReasonLookupValue"></see> for reason for maintenance item.</value>
		[View(ViewType.LookupList, PropertyGridAppendRule.Last, 3)]
		[LookupProperty("WorkReasonLookup", true)]
		[DisplayName("Work Reason")]
		[Description("Reason for maintenance.")]
		[Display(Order = 4)]
		public WorkReasonLookupValue WorkReason {
			get {
				return _MaintData.WorkReason;
			}
			set {
				if (_MaintData.WorkReason != value) {
					_MaintData.WorkReason = value;
					OnPropertyChanged("WorkReason");
				}
			}
		}

		/// <summary>
		/// Gets the list of work reasons.
		/// </summary>
		[Browsable(false)]
		public IEnumerable<LookupValue> WorkReasonLookup {
			get {
				return Lookups.WorkReasonLookup;
			}
		}

		/// <summary>
		/// Gets or sets the WorkAuth.
		/// </summary>
		/// <value>A <see cref="T:WorkAuthorizationLookupValue"></see> for the authorization source of the work.</value>
		[View(ViewType.LookupList, PropertyGridAppendRule.Last, 3)]
		[LookupProperty("WorkAuthorizationLookup", true)]
		[DisplayName("Work Authorization")]
		[Description("Authorization source of the maintenance.")]
		[Display(Order = 5)]
		public WorkAuthorizationLookupValue WorkAuth {
			get {
				return _MaintData.WorkAuth;
			}
			set {
				if (_MaintData.WorkAuth != value) {
					_MaintData.WorkAuth = value;
					OnPropertyChanged("WorkAuth");
				}
			}
		}

		/// <summary>
		/// Gets the list of work authorizations.
		/// </summary>
		[Browsable(false)]
		public IEnumerable<LookupValue> WorkAuthorizationLookup {
			get {
				return Lookups.WorkAuthorizationLookup;
			}
		}
		
		/// <summary>
		/// Gets or sets the Memo.
		/// </summary>
		/// <value>A <see cref="T:System.String"></see> for the user notes to the maintenance item.</value>
		[View(ViewType.MultiText, PropertyGridAppendRule.Last, 3, HeightMultiplier = 3)]
		[Description("Additional information for this maintenance item.")]
		[Display(Order = 100)]
		[DisplayName("Memo")]
		public string Memo {
			get {
				return _MaintData.Memo;
			}
			set {
				if (_MaintData.Memo != value) {
					_MaintData.Memo = value;
					OnPropertyChanged("Memo");
				}
			}
		}

		/// <summary>
		/// Gets the IsUpdated flag.
		/// </summary>
		/// <value>The IsUpdated flag.</value>
		[Browsable(false)]
		public bool IsUpdated {
			[DebuggerStepThrough]
			get {
				return _IsUpdated;
			}
		}

		/// <summary>
		/// The create method calls DAL function to add this object to the database.
		/// </summary>
		public void Create() {
			DAL.OMDAL.Maintenance.Create(this);
		}

		/// <summary>
		/// Builds a new object. It's set to some default object values.
		/// </summary>
		/// <param name="assetID">The new object's parent Asset ID</param>
		/// <returns>A new instance of the object.</returns>
		public object DefaultModel(int assetID) {
			return new Maintenance(assetID);
		}

		/// <summary>
		/// Explicit implementation for the generic interface. It builds the same default record as
		/// DefaultModel(int), and the int is the guardrail ID.
		/// </summary>
		Maintenance IAssociatedModel<Maintenance>.DefaultModel(int assocationID) {
			return new Maintenance(assocationID);
		}

		/// <summary>
		/// Sorts items by date.
		/// </summary>
		/// <param name="enumerable">An enumerable of maintenance items.</param>
		/// <returns>An ordered enumerable based on the WorkDate property.</returns>
		public IEnumerable<Maintenance> DefaultOrder(IEnumerable<Maintenance> enumerable) {
			// Newest work comes first. Records with equal dates keep their input order.
			return enumerable.OrderByDescending(c => c.WorkDate);
		}

		/// <summary>
		/// Checks to make sure the maintenance item is valid.
		/// </summary>
		/// <param name="reason">Output <see cref="T:System.String"></see>, empty if valid.</param>
		/// <returns>A <see cref="T:System.Boolean"></see> telling whether object is valid.</returns>
		public bool IsValid(out string reason) {
			// Every record passes and the reason is always empty.
			reason = string.Empty;
			return true;
		}

		/// <summary>
		/// Writes the fields directly instead of going through the setters, so loading raises no
		/// PropertyChanged and leaves IsDirty false.
		/// </summary>
		private void Load(int id, int guardrailID, DateTime wrkDate, string crew, WorkTypeLookupValue wrkType, WorkReasonLookupValue wrkReason, WorkAuthorizationLookupValue wrkAuth, string memo, bool isNew) {
			_ID = id;
			_GuardrailID = guardrailID;
			_MaintData.WorkDate = wrkDate;
			_MaintData.Crew = crew;
			_MaintData.WorkType = wrkType;
			_MaintData.WorkReason = wrkReason;
			_MaintData.WorkAuth = wrkAuth;
			_MaintData.Memo = memo;
			_IsNew = isNew;
		}

		/// <summary>
		/// The delete method calls DAL function to remove this object from the database.
		/// </summary>
		public void Delete() {
			DAL.OMDAL.Maintenance.Delete(this);
		}

		/// <summary>
		/// The save method calls DAL function to update this object in the database.
		/// </summary>
		public void Save() {
			// IsDirty is cleared only after the data layer returns. If Save throws, the record
			// stays dirty.
			DAL.OMDAL.Maintenance.Save(this);
			IsDirty = false;
		}

		/// <summary>
		/// A value type, so assigning it copies all six fields at once. The strings and lookup
		/// values inside are references, but the setters replace them rather than change them, so a
		/// snapshot keeps the old objects.
		/// </summary>
		struct MaintenanceData {
			internal DateTime WorkDate;
			internal String Crew;
			internal WorkTypeLookupValue WorkType;
			internal WorkReasonLookupValue WorkReason;
			internal WorkAuthorizationLookupValue WorkAuth;
			internal String Memo;
		}

		#region Undo support
		private MaintenanceData _MaintData;
		private MaintenanceData _UndoData;
		private bool _inedit;
		#endregion

		/// <summary>
		/// Starts an edit session in the object. In this session, all changes are cached
		/// in an undo variable so that the changes can be cancelled out.  When the data
		/// gets bound, the data binding calls this function and will allow the data to be edited.
		/// <para>In the summary maintenance list controls, this method gets called as a part
		/// of the detail view opening.</para>
		/// </summary>
		public void BeginEdit() {
			// Nested calls are ignored, so the snapshot from the first call is kept. Clearing
			// IsDirty means the flag then tracks only changes made during this session.
			if (!_inedit) {
				_UndoData = _MaintData;
				_inedit = true;
				IsDirty = false;
			}
		}

		/// <summary>
		/// Cancels the edit session.  All changes are reverted to the initial state
		/// when the BeginEdit function was called.
		/// </summary>
		public void CancelEdit() {
			if (_inedit) {
				// Restores the values without raising PropertyChanged and leaves IsDirty as it is.
				// Outside a session, the call does nothing.
				_MaintData = _UndoData;
				_inedit = false;
			}
		}

		/// <summary>
		/// Ends the edit session and returns all new data to caller without canceling anything.
		/// </summary>
		public void EndEdit() {
			if (_inedit) {
				// Ending a session writes to the database through Save. If Save throws, _inedit
				// stays true and the snapshot is kept.
				Save();
				// The snapshot is not read again until the next BeginEdit overwrites it.
				_UndoData = new MaintenanceData();
				_inedit = false;
			}
		}

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Puts NonSerialized on the event's delegate field, so subscribers are not serialized
		/// along with the model.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
			// Without this check, clearing IsDirty would raise its own change notice, and this
			// line would set it straight back to true.
			if (propertyName != "IsDirty") {
				IsDirty = true;
			}
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
