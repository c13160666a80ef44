/*
 * Holds one dated inspection of a framework segment (condition, inspector, night flag, work
 * priority and memo) and exposes it as change-notifying properties for a property grid. Each
 * setter acts only when the value differs: it stores the value, looks up the property's grid name
 * through SharedUtils.SmartPropertyGridInformation on the first change, and raises PropertyChanged
 * with that cached name. Work priority is tied to the condition's multiplier, so changing
 * Condition rescales it, and SetHighestPriorityLinearMark recomputes it from a mark. Creating,
 * retrieving, updating and deleting inspections go through DAL.OMDAL.Inspection.
 */
namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
   using System;
   using System.ComponentModel;
   using System.Linq;
   using DALRINOR.Common.WinForms.BindingLists;
   using VELVATEC.Roadsoft.Shared.OM;

   /// <summary>
   /// Represents a specific, timed, inspection of a framework segment
   /// </summary>
   [DisplayName("Inspection")]
   [Description("Inspection information for a framework segment.")]
   public class Inspection : INotifyPropertyChanged, IHistoricalItem
   {
      /// <summary>
      /// ID given by the segment-only constructor, before the DAL has created the row.
      /// </summary>
      private const int _DEFAULT_ID = -1;

      #region Fields (9) 

      private readonly int _ID;

      private ConditionLookupValue _Condition;

      /// <summary>
      /// Each of these name fields stays null until its property first changes, then holds the name
      /// passed to OnPropertyChanged.
      /// </summary>
      private string _ConditionName;

      private DateTime _Date;

      private string _DateName;

      private IFrameworkSegment _FrameworkSegment;

      /// <summary>
      /// Supplies the safety multiplier for UpdateWorkPriority(); only SetHighestPriorityLinearMark
      /// assigns it.
      /// </summary>
      private LinearMark _HighestPriorityMark;

      private string _Inspector;

      private string _InspectorName;

      private string _Memo;
      private string _MemoName;
      private bool _NightInspection;
      private string _NightInspectionName;
      private int _WorkPriority;
      private string _WorkPriorityName;

      #endregion Fields 

      #region Properties (9) 

      /// <summary>
      /// Returns the same value as Inspector, read-only and without notification.
      /// </summary>
      public string Agent
      {
         get { return _Inspector; }
      }

      [DisplayName("Condition")]
      [Description("Condition of the linear marks on a framework segment")]
      public ConditionLookupValue Condition
      {
         get { return _Condition; }
         set
         {
            if (value != _Condition)
            {
               // Must run before _Condition is replaced, because the rescale needs both the old
               // and the new multiplier.
               UpdateWorkPriority(_Condition, value);
               _Condition = value;

               // The name lookup runs once, on the first change; later changes reuse the cached
               // string.
               if (_ConditionName == null)
               {
                  string memberName;
                  Shared.SharedUtils.SmartPropertyGridInformation(out memberName, out _ConditionName, () => Condition);
               }
               OnPropertyChanged(_ConditionName);
            }
         }
      }

      [DisplayName("Date")]
      [Description("Date of the inspection")]
      public DateTime Date
      {
         get { return _Date; }
         set
         {
            if (value != _Date)
            {
               _Date = value;

               if (_DateName == null)
               {
                  string memberName;
                  Shared.SharedUtils.SmartPropertyGridInformation(out memberName, out _DateName, () => Date);
               }
               OnPropertyChanged(_DateName);
            }
         }
      }

      /// <summary>
      /// Read-only copy of Date; it raises no notification.
      /// </summary>
      public DateTime DateOrder
      {
         get { return _Date; }
      }

      public int DefaultID
      {
         get { return _DEFAULT_ID; }
      }

      [DisplayName("FWSegID")]
      [Description("FWSegID")]
      public int FWSegID
      {
         // Read through the segment given to the constructor, so it reflects that object's current
         // ID.
         get { return _FrameworkSegment.FWSegID; }
      }

      [DisplayName("ID")]
      [Description("ID")]
      public int ID
      {
         get { return _ID; }
      }

      [DisplayName("Inspector")]
      [Description("Individual who performed the inspection")]
      public string Inspector
      {
         get { return _Inspector; }
         set
         {
            if (value != _Inspector)
            {
               _Inspector = value;

               if (_InspectorName == null)
               {
                  string memberName;
                  Shared.SharedUtils.SmartPropertyGridInformation(out memberName, out _InspectorName, () => Inspector);
               }
               OnPropertyChanged(_InspectorName);
            }
         }
      }

      [DisplayName("Memo")]
      [Description("Additional information about this inspection")]
      [Editor(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
      public string Memo
      {
         get { return _Memo; }
         set
         {
            if (value != _Memo)
            {
               _Memo = value;

               if (_MemoName == null)
               {
                  string memberName;
                  Shared.SharedUtils.SmartPropertyGridInformation(out memberName, out _MemoName, () => Memo);
               }
               OnPropertyChanged(_MemoName);
            }
         }
      }

      [DisplayName("Night Inspection")]
      [Description("Whether the mark was inspected at night or not.")]
      [VisualHint.SmartPropertyGrid.PropertyValueDisplayedAs(new[] { "Yes", "No" })]
      public bool NightInspection
      {
         get { return _NightInspection; }
         set
         {
            if (value != _NightInspection)
            {
               _NightInspection = value;

               if (_NightInspectionName == null)
               {
                  string memberName;
                  Shared.SharedUtils.SmartPropertyGridInformation(out memberName, out _NightInspectionName, () => NightInspection);
               }
               OnPropertyChanged(_NightInspectionName);
            }
         }
      }

      /// <summary>
      /// nameof yields the literal "Inspection".
      /// </summary>
      public string TypeName
      {
         get { return nameof(Inspection); }
      }

      [DisplayName("Work Priority")]
      [Description("The work priority, based on the Safety priority and the Legal priority of the mark type")]
      public int WorkPriority
      {
         get { return _WorkPriority; }
         set
         {
            if (value != _WorkPriority)
            {
               _WorkPriority = value;

               if (_WorkPriorityName == null)
               {
                  string memberName;
                  Shared.SharedUtils.SmartPropertyGridInformation(out memberName, out _WorkPriorityName, () => WorkPriority);
               }
               OnPropertyChanged(_WorkPriorityName);
            }
         }
      }

      #endregion Properties 

      #region Constructors (2) 

      /// <summary>
      /// Copies every value straight into the fields: no PropertyChanged is raised and work
      /// priority is not recalculated.
      /// </summary>
      public Inspection(int id, DateTime date, IFrameworkSegment fwSegID, ConditionLookupValue condition, string inspector, bool nightInspection, int workPriority, string memo)
      {
         _ID = id;
         _Date = date;
         _FrameworkSegment = fwSegID;
         _Condition = condition;
         _Inspector = inspector;
         _NightInspection = nightInspection;
         _WorkPriority = workPriority;
         _Memo = memo;
      }

      /// <summary>
      /// Defaults are today's date with the time dropped, the condition with lookup ID 0, empty
      /// strings, and a work priority of -1 until a mark or condition sets it.
      /// </summary>
      public Inspection(IFrameworkSegment fwSeg)
      {
         _ID = DefaultID;
         _Date = DateTime.Now.Date;
         _FrameworkSegment = fwSeg;
         _Condition = Lookups.ConditionLookup.GetByID(0);
         _Inspector = "";
         _NightInspection = false;
         _WorkPriority = -1;
         _Memo = "";
      }

      #endregion Constructors 

      #region Methods (7) 

      /// <summary>
      /// Sends the field values to the DAL, but not the ID, so the DAL returns a new instance. The
      /// caller's variable is then replaced by it, and the same object is returned.
      /// </summary>
      public static Inspection Create(ref Inspection i)
      {
         var newInspection = DAL.OMDAL.Inspection.Create(i.Date, i._FrameworkSegment, i.Condition, i.Inspector,
            i.NightInspection, i.WorkPriority, i.Memo);
         i = newInspection;
         return newInspection;
      }

      public void Delete()
      {
         DAL.OMDAL.Inspection.Delete(this);
      }

      /// <summary>
      /// Ignores this instance and returns every inspection the DAL holds.
      /// </summary>
      public SortableBindingList<Inspection> Retrieve()
      {
         return DAL.OMDAL.Inspection.Retrieve();
      }

      public static SortableBindingList<Inspection> Retrieve(ConditionLookupValue condition)
      {
         return DAL.OMDAL.Inspection.Retrieve(condition);
      }

      public static SortableBindingList<Inspection> Retrieve(Shared.OM.FrameworkSegment frameworkSegment)
      {
         return DAL.OMDAL.Inspection.Retrieve(frameworkSegment);
      }

      public static SortableBindingList<Inspection> Retrieve(Segment segment)
      {
         return DAL.OMDAL.Inspection.Retrieve(segment);
      }

      public void SetHighestPriorityLinearMark(LinearMark mark)
      {
         // A null mark is replaced with LinearMark.Default(), so UpdateWorkPriority() always has a
         // mark to read.
         _HighestPriorityMark = mark ?? LinearMark.Default();
         UpdateWorkPriority();
      }

      /// <summary>
      /// Runs the nested round-trip test against the live DAL.OMDAL.Inspection.
      /// </summary>
      public static void TestDAL(Shared.OM.FrameworkSegment seg, Segment segment)
      {
         InspectionDALTest.Test(segment, seg, DAL.OMDAL.Inspection);
      }

      public void Update()
      {
         DAL.OMDAL.Inspection.Update(this);
      }

      #region ProperyChangedEvent

      public event PropertyChangedEventHandler PropertyChanged;

      [Annotations.NotifyPropertyChangedInvocator]
      protected virtual void OnPropertyChanged(string propertyName)
      {
         // Copying the handler to a local first means an unsubscribe between the null check and
         // the call cannot leave a null delegate.
         var handler = PropertyChanged;
         if (handler != null)
            handler(this, new PropertyChangedEventArgs(propertyName));
      }

      #endregion

      private static Inspection Create(DateTime date, IFrameworkSegment fwSegID, ConditionLookupValue condition,
         string inspector, bool nightInspection, int workPriority, string memo)
      {
         return DAL.OMDAL.Inspection.Create(date, fwSegID, condition, inspector, nightInspection, workPriority, memo);
      }

      private void UpdateWorkPriority()
      {
         // Product of the mark's safety multiplier and the condition multiplier; for example, 3
         // and 4 give 12. The field is written directly, so no PropertyChanged is raised.
         _WorkPriority = _HighestPriorityMark.MarkType.SafetyPriority.Multiplier * _Condition.Multiplier;
      }

      private void UpdateWorkPriority(Shared.EnhancedLookup.MultiplierLookupValue oldC, Shared.EnhancedLookup.MultiplierLookupValue newC)
      {
         // Divides out the old condition multiplier, then applies the new one, using integer
         // arithmetic. Example: 12 with old 3 and new 2 gives 12/3=4, then 4*2=8. With 10 instead,
         // 10/3 truncates to 3, giving 6.
         var oldWP = _WorkPriority;
         oldWP /= oldC.Multiplier;
         _WorkPriority = oldWP * newC.Multiplier;
      }

      // Testing DAL

      private static class InspectionDALTest
      {
         /// <summary>
         /// Test the DAL.
         /// </summary>
         [Localizable(false)]
         public static void Test(Segment segment, Shared.OM.FrameworkSegment seg, IInspectionDAL dal)
         {
            // Add a new instance to the DB.
            var condition = Lookups.ConditionLookup.First();
            // The test row uses fixed values: today's date, the first condition, work priority 10
            // and a marker memo.
            var inspector = "Undefined";
            // Uses the created instance returned by the DAL, so the later Update and Delete act on
            // a stored row.
            var i = dal.Create(DateTime.Now.Date, seg, condition, inspector, false, 10, "Test Inspection");

            // Retrieve instances from database.
            dal.Retrieve(Lookups.ConditionLookup.First());
            // The results of these retrieval calls are discarded; the calls only exercise each
            // query path.
            dal.Retrieve(seg);
            dal.Retrieve(segment);
            // The full list is fetched before the delete, so it still holds the test row
            // afterwards.
            var ic = dal.Retrieve();

            // updating instance in the database.
            i.Update();

            // deleting instance from database.
            i.Delete();
            // Takes the first inspection from the list fetched before the delete; the variable is
            // not used after this.
            i = ic.First();
         }
      }

      #endregion Methods 
   }
}
