/*
 * Keeps the selection state for the linear marking screens in step with the linear mark layer. A
 * selection on the layer is turned into a Segment, and then that segment's marks, framework
 * segment, inspections and projects are loaded into bindable lists before SegmentSelectionChanged
 * is raised. Segments are cached twice: by PR in milepoint order, and by shape UID. Both caches
 * point to the same objects, so a click on the map gives the instance that the lists show. Calls
 * that change marks, inspections or projects first update the bound list and then raise the
 * matching change event.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DALRINOR.Common.WinForms.BindingLists;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Tatuk;
using DALUtils = VELVATEC.Common.DB.DALUtils;

namespace VELVATEC.PavementMark.Shared.Linear
{
    /// <summary>
    /// State shared by the linear marking screens: the segment selected on the linear mark layer, its marks,
    /// inspections and projects, and the segment lists of each PR.
    /// </summary>
    public abstract class LinearMarkDataManagerBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Records what last moved the current segment. The layer selection handler sets Map after
        /// each segment it selects.
        /// </summary>
        public enum SegmentChangeInitiatorEnum
        {
            Map,
            GPS
        }

        public enum SoftwareProductEnum
        {
            Roadsoft,
            Pathways,
            LDC
        }

        /// <summary>
        /// 0.002 mi is about 10.6 ft. A piece running from 1.000 to 1.002 is not too short, because
        /// the test is strictly less than.
        /// </summary>
        private const decimal _MIN_SPLIT_LENGTH_MILES = 0.002m;

        protected SegmentChangeInitiatorEnum _SegmentChangeInitiator = SegmentChangeInitiatorEnum.Map;

        private Segment _CurrentSegment;
        private LinearMark _CurrentLinearMark;
        /// <summary>
        /// LoadCurrentSegmentData replaces this list rather than clearing it, so a view bound to
        /// the old list keeps that list until it reads MarkList again.
        /// </summary>
        private SortableBindingList<LinearMark> _MarkList = new SortableBindingList<LinearMark>();
        private SortableBindingList<Inspection> _Inspections = new SortableBindingList<Inspection>();
        private SortableBindingList<Project> _Projects = new SortableBindingList<Project>();
        /// <summary>
        /// Loaded on first use by PRList and reset to null by Clear, so the next read queries
        /// again.
        /// </summary>
        private IList<PR> _PRs;
        /// <summary>
        /// If CurrentOrDefault returns null, this stays null and the next access of Collect asks
        /// again.
        /// </summary>
        private DataCollect _Collect;

        protected LinearMarkDataManagerBase(MapLayer linearMarkLayer, MapLayer frameworkSegmentMapLayer, SoftwareProductEnum softwareProduct)
        {
            LinearMarkLayer = linearMarkLayer;
            FrameworkSegmentMapLayer = frameworkSegmentMapLayer;
            SoftwareProduct = softwareProduct;
            // Every selection on the layer goes through LinearMarkLayer_SelectionChanged, which
            // maps the first selected UID to a segment.
            LinearMarkLayer.SelectionChanged += LinearMarkLayer_SelectionChanged;
        }

        public abstract event EventHandler<DirectionOfTravelEventArgs> DirectionOfTravelChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler SegmentSelectionChanged;

        public event EventHandler LinearMarkSelectionChanged;

        public event EventHandler InspectionDataChanged;

        public event EventHandler ProjectDataChanged;

        public SoftwareProductEnum SoftwareProduct { get; }

        public MapLayer LinearMarkLayer { get; }

        protected MapLayer FrameworkSegmentMapLayer { get; }

        protected static ILinearMarkOMDataAccessLayer OMDAL => DAL.OMDAL;

        /// <summary>
        /// Filled together with SegmentListDictionary by GetSegmentList and Refresh, so both caches
        /// hold the same Segment instances.
        /// </summary>
        protected ConcurrentDictionary<int, Segment> SegmentsByUID { get; } = new ConcurrentDictionary<int, Segment>();

        protected ConcurrentDictionary<PR, SortableBindingList<Segment>> SegmentListDictionary { get; } = new ConcurrentDictionary<PR, SortableBindingList<Segment>>();

        /// <summary>
        /// The mark lists handed out since the last Clear, by segment ID; each selection reads its segment's marks afresh.
        /// </summary>
        protected ConcurrentDictionary<int, SortableBindingList<LinearMark>> MarkListDictionary { get; } = new ConcurrentDictionary<int, SortableBindingList<LinearMark>>();

        /// <summary>
        /// The data-collection session new segments are recorded in.
        /// </summary>
        protected DataCollect Collect => _Collect ?? (_Collect = DataCollect.CurrentOrDefault());

        /// <summary>
        /// Empty string when there is no data-collection session.
        /// </summary>
        public string WorkCrew => Collect?.WorkCrew ?? string.Empty;

        /// <summary>
        /// The PRs that have linear mark segments.
        /// </summary>
        protected IList<PR> PRList => _PRs ?? (_PRs = OMDAL.LinearMarkDataManager.GetLinearMarkPRNoData());

        /// <summary>
        /// Null while no segment is selected.
        /// </summary>
        public PR CurrentPR => _CurrentSegment?.PR;

        public SortableBindingList<Segment> CurrentSegmentList { get; protected set; } = new SortableBindingList<Segment>();

        public FrameworkSegment CurrentFrameworkSegment { get; private set; }

        /// <summary>
        /// Setting a segment loads its data and raises SegmentSelectionChanged; setting null (a segment replaced by a
        /// split or merge) only forgets it until the layer selects the new one.
        /// </summary>
        public Segment CurrentSegment
        {
            get => _CurrentSegment;
            set
            {
                // This must be assigned before loading, because LoadCurrentSegmentData reads the
                // field.
                _CurrentSegment = value;
                // Loading runs before the event, so handlers already see the new MarkList,
                // Inspections and Projects. The setter has no equality check; the layer handler
                // does that check.
                LoadCurrentSegmentData();
                if (value != null)
                {
                    SegmentSelectionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public SortableBindingList<LinearMark> MarkList => _MarkList;

        public LinearMark CurrentLinearMark
        {
            get => _CurrentLinearMark;
            set
            {
                // The comparison is by reference, so assigning the same mark again, or null over
                // null, raises no event.
                if (!ReferenceEquals(_CurrentLinearMark, value))
                {
                    _CurrentLinearMark = value;
                    LinearMarkSelectionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public SortableBindingList<Inspection> Inspections => _Inspections;

        public SortableBindingList<Project> Projects => _Projects;

        /// <summary>
        /// The segments of a PR in milepoint order, loaded once and kept by PR and by shape UID.
        /// </summary>
        public SortableBindingList<Segment> GetSegmentList(PR pr)
        {
            // Only the first call for a PR reads the database. For example, pieces with BMP 2.5,
            // 0.0 and 1.2 are listed as 0.0, 1.2, 2.5, and each piece is also registered by its
            // UID.
            return SegmentListDictionary.GetOrAdd(pr, p =>
            {
                var list = new SortableBindingList<Segment>(Segment.RetrieveByPR(p).OrderBy(s => s.BMP).ToList());
                foreach (Segment s in list)
                {
                    SegmentsByUID[s.UID] = s;
                }
                return list;
            });
        }

        /// <summary>
        /// Drops the cached segments and marks and reloads the current segment's data from the database; the reloaded
        /// segment and its mark list are selected anew, so the views take them.
        /// </summary>
        public void Clear()
        {
            SegmentsByUID.Clear();
            SegmentListDictionary.Clear();
            MarkListDictionary.Clear();
            _PRs = null;
            // The caches are emptied first, so the assignment below reloads the PR's list from the
            // database through GetSegmentList. The reloaded segment is a new object.
            CurrentSegment = _CurrentSegment == null ? null : Segment.RetrieveByID(_CurrentSegment.ID);
        }

        public bool CurrentSegmentIsSplit()
        {
            // For example, if framework segment 40 has been cut into two pieces in the current
            // list, the count is 2 and the result is true.
            return _CurrentSegment != null && CurrentSegmentList.Count(s => s.FWSegID == _CurrentSegment.FWSegID) > 1;
        }

        /// <summary>
        /// A split leaves two pieces of at least a thousandth of a mile (the milepoints' precision, about five feet).
        /// </summary>
        public bool CurrentSegmentIsTooShortToSplit()
        {
            // No selection counts as too short. For example, BMP 3.141 to EMP 3.142 gives 0.001,
            // which is below 0.002, so the result is true.
            return _CurrentSegment == null || _CurrentSegment.EMP - _CurrentSegment.BMP < _MIN_SPLIT_LENGTH_MILES;
        }

        public void DeleteLinearMark(LinearMark mark)
        {
            // The row is deleted before the mark leaves the bound list.
            LinearMark.Delete(mark);
            _MarkList.Remove(mark);
            if (ReferenceEquals(_CurrentLinearMark, mark))
            {
                // This goes through the property so that LinearMarkSelectionChanged is raised.
                CurrentLinearMark = null;
            }
        }

        /// <summary>
        /// Redraws the linear mark layer after the marks of the current segment were saved or removed.
        /// </summary>
        public void LinearMarkDataUpdated()
        {
            LinearMarkLayer.Update();
        }

        /// <summary>
        /// The mark with the highest safety priority among the current marks of the framework segment's pieces.
        /// </summary>
        public LinearMark GetHighestPriorityLinearMark(IFrameworkSegment fwSeg)
        {
            if (fwSeg == null)
            {
                return null;
            }
            // Marks without a MarkType or a SafetyPriority are skipped, and the highest Multiplier
            // comes first. OrderByDescending is stable, so on a tie the mark retrieved first wins.
            // The result is null when no mark qualifies.
            return Segment.RetrieveByFrameworkSegment(fwSeg, false, false)
                .SelectMany(LinearMark.Retrieve)
                .Where(m => m.MarkType?.SafetyPriority != null)
                .OrderByDescending(m => m.MarkType.SafetyPriority.Multiplier)
                .FirstOrDefault();
        }

        public void AddCreatedInspection(Inspection inspection)
        {
            // Adding the same inspection again after a later save does not list it twice. The
            // event is raised in both cases.
            if (!_Inspections.Contains(inspection))
            {
                _Inspections.Add(inspection);
            }
            InspectionDataChanged?.Invoke(this, EventArgs.Empty);
        }

        public void UpdatedInspection(Inspection inspection)
        {
            // The list is not touched. Listeners only re-read the data.
            InspectionDataChanged?.Invoke(this, EventArgs.Empty);
        }

        public void UpdatedProject(Project project)
        {
            // The project is added only if it is not listed yet and the database links it to the
            // current framework segment. The event is raised either way.
            if (CurrentFrameworkSegment != null && !_Projects.Contains(project)
                && Project.Retrieve(CurrentFrameworkSegment).Contains(project))
            {
                _Projects.Add(project);
            }
            ProjectDataChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveDeletedProject(Project project)
        {
            _Projects.Remove(project);
            ProjectDataChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SelectSegmentsByProject(Project project)
        {
            LinearMarkLayer.SelectShapes(project.RetrieveUIDs(), true);
            // Redraws the layer so that the new selection is visible.
            LinearMarkLayer.Update();
        }

        protected int GetPreviousSegmentIDIfUserSplit(Segment segment)
        {
            // The previous piece is the one that ends where this one begins. For example, BMP
            // 1.250 finds the piece of the same FWSegID, not archived, whose EMP is 1.250.
            return GetAdjacentSegmentID(segment, "EMP", segment.BMP);
        }

        protected int GetNextSegmentIDIfUserSplit(Segment segment)
        {
            // The next piece is the one that begins at this piece's EMP.
            return GetAdjacentSegmentID(segment, "BMP", segment.EMP);
        }

        private static int GetAdjacentSegmentID(Segment segment, string column, decimal milepoint)
        {
            // The column name is concatenated into the query, while the values are bound as
            // parameters. The two callers pass only "EMP" or "BMP".
            object id = DALUtils.Inline.GetScalar(OMDAL.ConnectionProvider, true,
                "SELECT ID FROM LMARK_LinearSegment WHERE FWSegID=@FWSegID AND Archived=0 AND " + column + "=@MP",
                "@FWSegID", segment.FWSegID, "@MP", milepoint);
            // When no row is found, the result is 0, so 0 means there is no adjacent piece.
            return id == null || id == DBNull.Value ? 0 : System.Convert.ToInt32(id);
        }

        /// <summary>
        /// The shapes of the current framework segment on the given framework segment layer, with their FWSegID.
        /// </summary>
        protected Dictionary<TGIS_Shape, int> GetFWSegmentShapes(MapLayer fwSegLayer)
        {
            var result = new Dictionary<TGIS_Shape, int>();
            if (_CurrentSegment == null)
            {
                // With no current segment the dictionary is empty.
                return result;
            }
            var lyr = (TGIS_LayerVector)fwSegLayer.TGISLayer;
            // The search covers the whole layer extent and filters on the current FWSegID.
            // FindNext continues the same search until it returns null.
            for (TGIS_Shape shp = lyr.FindFirst(lyr.Extent, "FWSegID=" + _CurrentSegment.FWSegID); shp != null; shp = lyr.FindNext())
            {
                result[shp.CreateCopy()] = _CurrentSegment.FWSegID;
            }
            return result;
        }

        /// <summary>
        /// The table's column names joined by commas, without the ID column when asked.
        /// </summary>
        protected static string GetCSVofColumnNames(string table, bool excludeID)
        {
            DataTable columns = DALUtils.Inline.GetDataTable(OMDAL.ConnectionProvider, "PRAGMA table_info([" + table.Replace("]", "]]") + "])");
            // For example, the columns ID, FWSegID and BMP with excludeID give "[FWSegID],[BMP]".
            // The match ignores case, so "id" is dropped as well.
            return string.Join(",", columns.Rows.Cast<DataRow>()
                .Select(r => r["name"].ToString())
                .Where(n => !excludeID || !n.Equals("ID", StringComparison.OrdinalIgnoreCase))
                .Select(n => "[" + n + "]"));
        }

        /// <summary>
        /// Reloads the active segments of a framework segment into the cached lists.
        /// </summary>
        protected void Refresh(FrameworkSegment fwSeg)
        {
            // This ensures that the PR's list exists, loading it if needed, before old pieces are
            // removed.
            SortableBindingList<Segment> list = GetSegmentList(fwSeg.PR);
            // ToList takes a snapshot, because removing items while enumerating the list itself
            // would throw.
            foreach (Segment old in list.Where(s => s.FWSegID == fwSeg.ID).ToList())
            {
                list.Remove(old);
                SegmentsByUID.TryRemove(old.UID, out _);
            }
            foreach (Segment s in Segment.RetrieveByFrameworkSegment(fwSeg, true, false))
            {
                list.Add(s);
                SegmentsByUID[s.UID] = s;
            }
            // A new sorted list replaces the cached one. Views bound to the old list see the
            // change only when they read CurrentSegmentList again.
            var ordered = new SortableBindingList<Segment>(list.OrderBy(s => s.BMP).ToList());
            SegmentListDictionary[fwSeg.PR] = ordered;
            // The current list is swapped only when the current segment lies on the refreshed PR.
            if (_CurrentSegment != null && _CurrentSegment.PR == fwSeg.PR)
            {
                CurrentSegmentList = ordered;
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void LinearMarkLayer_SelectionChanged(object sender, EventArgs e)
        {
            int uid = LinearMarkLayer.SelectedUIDs.FirstOrDefault();
            // With nothing selected, FirstOrDefault gives 0. The current segment is kept rather
            // than cleared.
            if (uid <= 0)
            {
                return;
            }
            if (!SegmentsByUID.TryGetValue(uid, out Segment segment))
            {
                segment = Segment.RetrieveByUID(uid);
                if (segment == null)
                {
                    return;
                }
                // Loading the PR registers every one of its pieces by UID. The cached instance is
                // then preferred, so the current segment is the same object as the one in
                // CurrentSegmentList.
                GetSegmentList(segment.PR);
                segment = SegmentsByUID.TryGetValue(uid, out Segment cached) ? cached : segment;
            }
            // Selecting the segment that is already current again does not reload its data.
            if (ReferenceEquals(_CurrentSegment, segment))
            {
                return;
            }
            CurrentSegment = segment;
            // This is set after the assignment, so SegmentSelectionChanged handlers still read the
            // value from before this change.
            _SegmentChangeInitiator = SegmentChangeInitiatorEnum.Map;
        }

        private void LoadCurrentSegmentData()
        {
            // The field is set directly, so clearing the mark here raises no
            // LinearMarkSelectionChanged.
            _CurrentLinearMark = null;
            if (_CurrentSegment == null)
            {
                // Fresh empty lists are created and CurrentSegmentList is left as it was.
                _MarkList = new SortableBindingList<LinearMark>();
                _Inspections = new SortableBindingList<Inspection>();
                _Projects = new SortableBindingList<Project>();
                CurrentFrameworkSegment = null;
                return;
            }
            CurrentSegmentList = GetSegmentList(_CurrentSegment.PR);
            // The marks are sorted by LtoROffset, smallest first.
            _MarkList = new SortableBindingList<LinearMark>(LinearMark.Retrieve(_CurrentSegment).OrderBy(m => m.LtoROffset).ToList());
            // This overwrites any list recorded earlier for the same segment ID.
            MarkListDictionary[_CurrentSegment.ID] = _MarkList;
            CurrentFrameworkSegment = FrameworkSegment.Retrieve(_CurrentSegment.FWSegID);
            // Without a framework segment, inspections and projects are empty lists.
            _Inspections = CurrentFrameworkSegment == null ? new SortableBindingList<Inspection>() : Inspection.Retrieve(CurrentFrameworkSegment);
            _Projects = CurrentFrameworkSegment == null ? new SortableBindingList<Project>() : Project.Retrieve(CurrentFrameworkSegment);
        }
    }
}
