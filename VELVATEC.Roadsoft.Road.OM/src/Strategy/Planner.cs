/*
 * Models a multi-year plan for road segments. It holds plan metadata and a chosen Strategy, loads
 * and saves through DAL.OMDAL.Strategy.Planner, and projects each segment's condition year by
 * year. The expected order of calls is Load, which fills Strategy, BaseYear, Years, Projects and
 * ProjectSegments, and then InitializeStateMatrix with a detail table. That builds the base-year
 * segment vector and calls UpdateStateMatrix. UpdateStateMatrix ages each year from the previous
 * year's treated state through Age and keeps a pre-treatment copy. ApplyTreatments then overwrites
 * rating, RSL and curves for segments that lie inside each project's Bmp–Emp ranges.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace VELVATEC.Roadsoft.Road.OM.Strategy
{
        /// <summary>
        /// The instance methods share state: _Strategy, _Projects and _ProjectSegments must be set
        /// by Load before InitializeStateMatrix, UpdateStateMatrix or ApplyTreatments run, because
        /// those methods use them directly.
        /// </summary>
        public class Planner : INotifyPropertyChanged
        {
            #region Private Members
            
            private int _PlanID;
            private string _PlanName;
            private string _Memo;
            private DateTime _LastModified;
            /// <summary>
            /// Passed unchanged to Save_PlannerProject by the static Save; within this class only
            /// its property sets it.
            /// </summary>
            private bool _NewAndUnsaved;
            private int _Years;
            private bool _UsesStrategy;
            private int _StrategyID;
            private string _StrategyName;
            /// <summary>
            /// Supplies Segments, Treatments, SubTypes, RatingRSLMap, BaseYear and Years; Load
            /// copies BaseYear and Years from it into _BaseYear and _Years.
            /// </summary>
            private Strategy _Strategy;
            /// <summary>
            /// First key of both state matrices; the keys run from _BaseYear to _BaseYear + _Years
            /// - 1.
            /// </summary>
            private int _BaseYear;
            //initialized in InitializeStateMatrix
            private List<Segment> _InitialStateVector;
            /// <summary>
            /// Maps each year to its segment list after that year's treatments; UpdateStateMatrix
            /// replaces the whole dictionary on each call, so references taken earlier still point
            /// at the old Segment objects.
            /// </summary>
            private Dictionary<int, List<Segment>> _StateMatrix;
        /// <summary>
        /// Covers the same years as _StateMatrix, but each list is a separate copy taken before
        /// ApplyTreatments, so treatment writes to _StateMatrix never reach it.
        /// </summary>
        private Dictionary<int, List<Segment>> _StateMatrix_preTreatment;

        //non-DB
        private List<Project> _Projects;
            /// <summary>
            /// Maps a project ID to its stored route ranges; ApplyTreatments falls back to these
            /// when a project is not initialized or has no matched segments.
            /// </summary>
            private Dictionary<int,List<ProjectSegment>> _ProjectSegments;
            #endregion Private Members

            #region Properties
            /// <summary>
            /// The property setters in this class only store a changed value; none of them raises
            /// PropertyChanged or sets Modified.
            /// </summary>
            public int BaseYear
            {
                get
                {
                    return _BaseYear;
                }
                set
                {
                    if (_BaseYear != value)
                    {
                        _BaseYear = value;
                    }
                }
            }
            public DateTime LastModified
            {
                get
                {
                    return _LastModified;
                }
                set
                {
                    if (_LastModified != value)
                    {
                        _LastModified = value;
                    }
                }
            }

            public string Memo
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
                    }
                }
            }
            /// <summary>
            /// Set to true by OnPropertyChanged and cleared by the instance Save; the property
            /// setters here do not touch it.
            /// </summary>
            public bool Modified
            {
                get;
                set;
            }
            public bool NewAndUnsaved
            {
                get
                {
                    return _NewAndUnsaved;
                }
                set
                {
                    if (_NewAndUnsaved != value)
                    {
                        _NewAndUnsaved = value;
                    }
                }
            }
            public int PlanID
            {
                get
                {
                    return _PlanID;
                }
                set
                {
                    if (_PlanID != value)
                    {
                        _PlanID = value;
                    }
                }
            }
            public string PlanName
            {
                get
                {
                    return _PlanName;
                }
                set
                {
                    if (_PlanName != value)
                    {
                        _PlanName = value;
                    }
                }
            }
            /// <summary>
            /// Null until Load runs; while it is null, the static Save skips saving projects.
            /// </summary>
            public List<Project> Projects
            {
                get
                {
                    return _Projects;
                }
            }

            /// <summary>
            /// Null until Load runs.
            /// </summary>
            public Dictionary<int, List<ProjectSegment>> ProjectSegments
            {
                get
                {
                    return _ProjectSegments;
                }
            }
            /// <summary>
            /// wrapper for _InitialStateVector
            /// </summary>
            public List<Segment> InitialStateVector
            {
                get
                {
                    return _InitialStateVector;
                }
                set
                {
                    if (_InitialStateVector != value)
                    {
                        _InitialStateVector = value;
                    }
                }
            }

            /// <summary>
            /// wrapper for _StateMatrix_preTreatment
            /// </summary>
            public Dictionary<int, List<Segment>> StateMatrix_preTreatment
            {
                get
                {
                    return _StateMatrix_preTreatment;
                }
                set
                {
                    if (_StateMatrix_preTreatment != value)
                    {
                        _StateMatrix_preTreatment = value;
                    }
                }
            }


            /// <summary>
            /// wrapper for _StateMatrix
            /// </summary>
            public Dictionary<int, List<Segment>> StateMatrix
            {
                get
                {
                    return _StateMatrix;
                }
                // Assigning a dictionary here rebuilds nothing; the next UpdateStateMatrix call
                // replaces it.
                set
                {
                    if (_StateMatrix != value)
                    {
                        _StateMatrix = value;
                    }
                }
            }
            /// <summary>
            /// Gets or sets the _Strategy for this Planner
            /// </summary>
            /// <value>The _Strategy.</value>
            public Strategy Strategy
            {
                get { return _Strategy; }
                set
                {
                    if (_Strategy != value)
                    {
                        _Strategy = value;
                    }
                }
            }
            public int StrategyID
            {
                get
                {
                    return _StrategyID;
                }
                set
                {
                    if (_StrategyID != value)
                    {
                        _StrategyID = value;     
                    }
                }
            }
            public string StrategyName
            {
                get
                {
                    return _StrategyName;
                }
                set
                {
                    if (_StrategyName != value)
                    {
                        _StrategyName = value;    
                    }
                }
            }
            public bool UsesStrategy
            {
                get
                {
                    return _UsesStrategy;
                }
                set
                {
                    if (_UsesStrategy != value)
                    {
                        _UsesStrategy = value;
                    }
                }
            }

            public int Years
            {
                get
                {
                    return _Years;
                }
                set
                {
                    if (_Years != value)
                    {
                        _Years = value;
                    }
                }
            }
            #endregion
            #region static Methods
            /// <summary>
            /// The static members forward their arguments unchanged to DAL.OMDAL.Strategy.Planner,
            /// except Save, which chains several DAL calls.
            /// </summary>
            public static IEnumerable<Planner> GetList()
            {
               return  DAL.OMDAL.Strategy.Planner.GetList();
            }

            /// <summary>
            /// Loads the specified identifier.
            /// </summary>
            /// <param name="id">The identifier.</param>
            /// <returns>Planner</returns>
            public static Planner Load(int id)
            {
                return DAL.OMDAL.Strategy.Planner.Load(id);
            }
            public static Planner Load(string name)
            {
                return DAL.OMDAL.Strategy.Planner.Load(name);
            }
            public static Strategy FilterStrategy(int id)
            {
                return DAL.OMDAL.Strategy.Planner.FilterStrategy(id);
            }
    
            /// <summary>
            /// Loads the planner projects.
            /// </summary>
            /// <param name="id">The identifier.</param>
            /// <returns>List&lt;Planner.Project&gt;</returns>
            public static List<Project> LoadPlannerProjects(int id)
            {
                return DAL.OMDAL.Strategy.Planner.LoadPlannerProjects(id);
            }
            public static Dictionary<int, List<ProjectSegment>> LoadProjectSegments(int id)
            {
                return DAL.OMDAL.Strategy.Planner.LoadProjectSegments(id);
            }

        


            public static void SyncSubtypes(Planner plan)
            {
                DAL.OMDAL.Strategy.Planner.SyncSubtypes(plan);
            }
            public static void Delete(int id)
            {
                DAL.OMDAL.Strategy.Planner.Delete(id);
            }
            public static void Delete_PlannerProject(Project proj)
            {
                DAL.OMDAL.Strategy.Planner.Delete_PlannerProject(proj);
            }
            /// <summary>
            /// The plan row is saved first. After it comes either the strategy link (UsesStrategy
            /// true) or the filter and subtype settings (false), never both. Project rows follow
            /// only when Projects has been loaded.
            /// </summary>
            public static void Save(Planner plan)
            {
                DAL.OMDAL.Strategy.Planner.Save(plan);
                if (plan.UsesStrategy)
                {
                    DAL.OMDAL.Strategy.Planner.Save_PlannerStrategy(plan.PlanID, plan.StrategyID);
                }
                else
                {
                    DAL.OMDAL.Strategy.Planner.Save_PlannerFilter(plan);
                    DAL.OMDAL.Strategy.Planner.Save_PlannerSubtypes(plan);
                }
                if (plan.Projects != null)
                {
                    DAL.OMDAL.Strategy.Planner.Save_PlannerProject(plan.Projects, plan.PlanID, plan.NewAndUnsaved);
                }
            }


            #endregion static Methods

            #region Constructors
            /// <summary>
            /// Initializes a new instance of the <see cref="Planner"/> class.
            /// </summary>
            public Planner()
            {
                // LastModified starts as today's local date with the time set to midnight.
                _LastModified = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                _Memo = string.Empty;
                _PlanName = "New Planner";
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="Planner"/> class.
            /// </summary>
            /// <param name="planID">The plan identifier.</param>
            /// <param name="planName">Name of the plan.</param>
            /// <param name="memo">The memo.</param>
            /// <param name="strategyID">The strategy identifier.</param>
            /// <param name="strategyName">Name of the strategy.</param>
            /// <param name="lastModified">The last modified.</param>
            public Planner(int planID, string planName, string memo, int strategyID, string strategyName, DateTime lastModified)
            {
                // This constructor leaves BaseYear, Years, Strategy, Projects and ProjectSegments
                // at their defaults; Load(Strategy, LoadType) fills all of them.
                _PlanID = planID;
                _PlanName = planName;
                _Memo = memo;
                _StrategyID = strategyID;
                _StrategyName = strategyName;
                _LastModified = lastModified;
            }
            #endregion Constructors


            #region Load & Set Subtype useage
            /// <summary>
            /// need to pull parts back for this planner that are not already loaded.
            /// </summary>
            public void Load()
            {
                // Relies on _StrategyID already being set, for example by the parameterized
                // constructor; it fetches that Strategy and continues through the overload below.
                _Strategy = Strategy.Load(_StrategyID);           
                //cannot preload the strategy...have to explicitly set it.
                this.Load(_Strategy, Strategy.LoadType.PreloadRequired);
            }
            /// <summary>
            /// strat must not be null. BaseYear and Years are taken from it, overwriting the plan's
            /// values, and they fix the span of years that UpdateStateMatrix later builds. A
            /// non-default strategy loads itself, while the default strategy goes through
            /// LoadSubTypeUse so the plan's own subtype choices are kept. Projects and project
            /// ranges are then reloaded for the current PlanID.
            /// </summary>
            public void Load(Strategy strat, Strategy.LoadType loadtype= Strategy.LoadType.PreloadRequired)
            {
                _Strategy = strat;
                _StrategyID = strat.StrategyID;
                _BaseYear = _Strategy.BaseYear;
                _Years = _Strategy.Years;

                if (_StrategyID != Strategy.DEFAULT_STRATEGY_ID)
                {
                    _Strategy.Load(loadtype);
                }
                else
                {
                    LoadSubTypeUse(loadtype);
                }
                _Projects = LoadPlannerProjects(this.PlanID);
                _ProjectSegments = LoadProjectSegments(this.PlanID);
            }
            /// <summary>
            /// For a saved plan (PlanID &gt; 0) the strategy is loaded and SyncSubtypes then
            /// applies the plan's stored subtype use; for an unsaved plan, the Use flags in place
            /// before the load are written back after it.
            /// </summary>
            public void LoadSubTypeUse(Strategy.LoadType loadtype = Strategy.LoadType.PreloadRequired)
            {
                if (this.PlanID > 0)
                {
                    _Strategy.Load(loadtype);
                    SyncSubtypes(this);
                }
                else
                {
                    //we don't really want the subtype use that is in strategy0, and the strategy load only loads unloaded subtypes.  In the case of the default strategy, the subtypes are always loaded--defeating the purpose.  
                    //so, storing the subtypes defaults here, and putting them back after loading.
                    Dictionary<int, bool> royalUse = new Dictionary<int, bool>();
                    // The flags are keyed by sub.ID, so the restore below matches them by ID
                    // rather than by list position.
                    foreach (SurfaceSubtype sub in _Strategy.SubTypes)
                    {
                        royalUse[sub.ID] = sub.Use;
                    }
                    // This load may change the Use flags; the loop that follows writes back the
                    // values captured above.
                    _Strategy.Load(loadtype);
                    //restore royal use
                    foreach (SurfaceSubtype sub in _Strategy.SubTypes)
                    {
                        sub.Use = royalUse[sub.ID];
                    }
                }
            }
            #endregion Load & Set Subtype useage

            #region State Matrix
            /// <summary>
            /// Need to have its own method because the subtype useage can change after the initial load of the object
            /// </summary>
            /// <param name="plannerDet">The planner det.</param>
            public void InitializeStateMatrix(DataTable plannerDet)
            {
                // Load must have run first so that Strategy and _Projects are set; otherwise
                // Strategy.Segments or the project loop below throws NullReferenceException.
                var segRo = Strategy.Segments;
                // ConcurrentBag takes adds from the parallel threads but keeps no order, so the
                // vector's order is not the order of Strategy.Segments.
                var segmentBag = new ConcurrentBag<Planner.Segment>();
                Parallel.ForEach(segRo, seg =>
                {
                    // Rating starts from the road's current rating cast to short; curves, shift
                    // and model year stay unset until the detail table supplies them.
                    var segment = new Planner.Segment
                    {
                        RoadOM = seg.RoadOM,
                        StrategyID = seg.StrategyID,
                        Rsl = seg.Rsl,
                        Rating = (short)seg.RoadOM.CurrentRating
                    };
                    segmentBag.Add(segment);
                });
                // Each row's ID column is matched against SegmentID across the whole bag. Rows
                // with no match are skipped, and SingleOrDefault throws if two segments share that
                // ID. Segments absent from the table keep null curves.
                Parallel.ForEach(plannerDet.AsEnumerable(), row =>
                {
                    var segment = segmentBag.SingleOrDefault(seg => seg.SegmentID == (int)row["ID"]);
                    if (segment != null)
                    {
                        // The columns must hold exactly these types (Curve, Curve, double,
                        // double[]), or the casts throw InvalidCastException.
                        segment.baseCurve = (Curve)row["Curve"];
                        segment.defCurve = (Curve)row["Default"];
                        segment.TimeShift = (double)row["Shift"];
                        segment.ModelYear = (double[])row["ModelYear"];
                    }
                });
                //just making sure that _InitialStateVector is a copy, and not a reference.
                InitialStateVector = segmentBag.ToList();
                //update the state matrix using the initial state vector
                UpdateStateMatrix();

                //set project's segments list
                foreach (Project proj in _Projects)
                {
                    // Runs after UpdateStateMatrix, so each project binds to segments of the
                    // freshly built, already treated _StateMatrix. During that first
                    // ApplyTreatments pass, projects that were not yet initialized used their
                    // stored ranges from _ProjectSegments.
                    proj.InitializeSegments(_ProjectSegments, _StateMatrix);
                }
            }
            /// <summary>
            /// Updates the state matrix.
            /// </summary>
            public void UpdateStateMatrix()
            {
                // Both dictionaries are rebuilt from scratch. With Years 0 the loop never runs and
                // both stay empty. Example: BaseYear 2020 and Years 3 give keys 2020, 2021 and
                // 2022.
                _StateMatrix = new Dictionary<int, List<Segment>>();
                _StateMatrix_preTreatment = new Dictionary<int, List<Segment>>();
                for (int yr = _BaseYear; yr < _BaseYear + _Years; yr++)
                {
                    if(yr > _BaseYear)
                    {
                        // A later year ages the previous year's post-treatment list, so every
                        // treatment carries forward into all following years.
                        _StateMatrix.Add(yr,Age(_StateMatrix[yr-1], yr, 1));
                        // The pre-treatment copy must be taken here, before ApplyTreatments edits
                        // the segments of StateMatrix[yr] in place.
                        _StateMatrix_preTreatment.Add(yr, Copy(_StateMatrix[yr]));
                    }
                    else
                    {
                        // The base year is not aged. Both dictionaries get separate copies of the
                        // initial vector, so treating the base year leaves _InitialStateVector
                        // unchanged.
                        _StateMatrix.Add(yr,Copy(_InitialStateVector));
                        _StateMatrix_preTreatment.Add(yr, Copy(_InitialStateVector));
                    }
                    
                    // Runs for every year, the base year included, and only after that year's
                    // lists exist, because ApplyTreatments looks up StateMatrix[year].
                    ApplyTreatments(yr);
                }
            }
            /// <summary>
            /// Ages the specified state.
            /// </summary>
            /// <param name="state">The state.</param>
            /// <param name="year">The year.</param>
            /// <param name="ageIncrement">The age increment.</param>
            /// <returns>List&lt;Segment&gt;.</returns>
            /// <exception cref="System.Exception">ageIncrement must be 0 or 1 </exception>
            public List<Segment> Age(List<Segment> state, int year = 0, int ageIncrement = 1)
            {
                //maintain existing functionality so that copy can use age() and not have to reset the curve.
                int ageLambda = ageIncrement;
                // Only 0 and 1 are accepted; any other increment throws before any segment is
                // processed.
                if (ageLambda != 0 && ageLambda != 1)
                {
                    throw new Exception("ageIncrement must be 0 or 1 ");
                }
                // The output segments are new objects, but the curves and the ModelYear array are
                // shared with the input by reference; list order is not kept across the parallel
                // loop.
                var segments = new ConcurrentBag<Planner.Segment>();
                Parallel.ForEach(state, seg =>
                {
                    var segment = new Planner.Segment
                    {
                        RoadOM = seg.RoadOM,
                        StrategyID = seg.StrategyID,
                        Rsl = seg.Rsl,
                        Rating = seg.Rating,
                        baseCurve = seg.baseCurve,
                        defCurve = seg.defCurve,
                        TimeShift = seg.TimeShift,
                        ModelYear = seg.ModelYear
                    };
                    // With increment 1, rating and RSL are recomputed by BaseRating at year +
                    // TimeShift; for example, year 2022 with TimeShift -1.5 is evaluated at
                    // 2020.5. With 0, the values are copied unchanged.
                    if (ageIncrement == 1)
                    {
                        var pair = DAL.OMDAL.Strategy.Planner.BaseRating(year + segment.TimeShift, segment);
                        segment.Rating = pair.Rating;
                        segment.Rsl = pair.RSL;
                    }
                    segments.Add(segment);
                });

                return segments.ToList();
            }
            internal List<Segment> Copy(List<Segment> state)
            {
                // An increment of 0 skips BaseRating, so year 0 is never used; the result is a
                // field-by-field copy made of new Segment objects.
                return Age(state, 0, 0);
            }
            /// <summary>
            /// Goes through each planner project and applies it across segments and years.  Order of operations is preserved in subtype->min trigger->max trigger.  
            /// </summary>
            /// <param name="year"></param>
            public void ApplyTreatments(int year)
            {
                // Only projects scheduled for this year take part. Each one is paired with the
                // strategy treatment that matches both its TreatmentID and its SubTypeID.
                Dictionary<Project, Treatment> subActDict = new Dictionary<Project, Treatment>();
                foreach (var proj in _Projects.Where(proj => proj.Year == year))
                {
                    subActDict[proj] = _Strategy.Treatments.FirstOrDefault(trt => trt.TreatmentID == proj.TreatmentID && trt.SubTypeID == proj.SubTypeID);
                }
                // curSub follows the subtype of the current item in the ordered loop, so the
                // RatingRSLMap read runs on the first item and again at each change of subtype;
                // its value is not used.
                int curSub = 0;
                bool firstOne=true;
                foreach (var item in subActDict.OrderBy(sub => sub.Value.SubTypeID).ThenBy(act1 => act1.Value.MinTrig).ThenBy(act2 => act2.Value.MaxTrig)) //not apply when subtype is changing...findTreatment when subtype changes.
                {
                 //why OrderBy subtype,mintrigger,maxtrigger?  so that the results can make sense when interpreted with ProjectSegment.  applying the next treatment that comes in line will mostly overwrite what would have happened previously.  
                    Project proj = item.Key;
                    if (firstOne)
                    {
                        curSub = item.Value.SubTypeID;
                        var forget_Me_I_ScoutOnly = _Strategy.RatingRSLMap[curSub];
                        firstOne = false;
                    }
                    else
                    {
                        if (item.Value.SubTypeID != curSub)
                        {
                            curSub = item.Value.SubTypeID;
                            var forget_Me_I_ScoutOnly = _Strategy.RatingRSLMap[curSub];
                        }
                    }
                    List<ProjectSegment> segments = new List<ProjectSegment>();
                    // An initialized project with matched segments rebuilds its ranges from each
                    // segment's own PRNo, Bmp and Emp. Otherwise the stored ranges for its project
                    // ID are used. A project with neither is left untreated this year.
                    if (proj.Initialized && proj.Segments.Count > 0)
                    {
                        foreach (Segment seg in proj.Segments)
                        {
                            var newpss = new ProjectSegment(proj.ProjectID, seg.PRNo, seg.Bmp, seg.Emp);
                            segments.Add(newpss);
                        }

                    }
                    else if (_ProjectSegments.Count > 0 && _ProjectSegments.ContainsKey(proj.ProjectID))
                    {
                        // This assigns the stored list itself, not a copy; the loops below only
                        // read it.
                        segments = _ProjectSegments[proj.ProjectID];
                    }
                    // A history table is made for each project and refilled with one row for
                    // every matching segment, so each segment receives the RSL, rating, curves,
                    // shift and model year that UpdateBaseCurves returns for it.
                    using (DataTable blankHist = BlankHistoryTable())
                    {
                        //storing this out here in order to apply treatments to project
                        DataTable histSegs = new DataTable();
                        foreach (ProjectSegment projSeg in segments)
                        {
                            // A segment matches only when its PRNo is the same and it lies wholly
                            // inside Bmp..Emp. For example, a range 1.0–3.0 takes a segment
                            // 1.5–2.5 but not one at 2.5–3.5. Project.InitializeSegments uses the
                            // same rule.
                            foreach (var seg in StateMatrix[year].Where(seg => seg.PRNo == projSeg.PRNo
                                                                                    && seg.Bmp >= projSeg.Bmp
                                                                                    && seg.Emp <= projSeg.Emp))
                            {
                                //get segments base curve & default curve --use treatment reset
                                blankHist.Rows.Clear();
                                // The table is cleared just before this, so each UpdateBaseCurves
                                // call sees exactly one row, for the current segment.
                                var newRow = blankHist.NewRow();
                                newRow["SegmentID"]= seg.SegmentID;
                                newRow["Rating"]= item.Value.Reset; //reset value (9 for RSL Rehab)
                                // The treatment point is dated July 31 of the planning year.
                                newRow["Date"]= new DateTime(year, 7, 31);
                                // Requires seg.baseCurve to be set; InitializeStateMatrix sets it
                                // only for segments found in the detail table.
                                newRow["CurveID"]= seg.baseCurve.ID;
                                newRow["IsTreatment"]= true;  //show reset point
                                newRow["SubType"]= seg.SubTypeID;  //sub type for curve
                                blankHist.Rows.Add(newRow);
                                histSegs = DAL.OMDAL.Strategy.Planner.UpdateBaseCurves(blankHist);
                                // Row 0 of the result for the current segment. A
                                // project with no matching segment never reaches this line, so the
                                // empty histSegs is never indexed.
                                var histSeg = histSegs.Rows[0];
                                // Results are written into the Segment object held by
                                // StateMatrix[year]. Later projects in the order therefore see
                                // them, and the next year's Age starts from them.
                                // StateMatrix_preTreatment holds separate copies and is not
                                // affected.
                                seg.Rsl = (int)histSeg["RSL"];
                                seg.Rating = (int)histSeg["CurrRating"];
                                seg.baseCurve = (Curve)histSeg["Curve"];
                                seg.defCurve = (Curve)histSeg["Default"];
                                seg.TimeShift = (double)histSeg["Shift"];
                                seg.ModelYear = (double[])histSeg["ModelYear"];
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Schema of the one-row input table for UpdateBaseCurves. ApplyTreatments fills the
            /// columns by these names, so renaming one here breaks those assignments; the caller's
            /// using block disposes the table after each project.
            /// </summary>
            private static DataTable BlankHistoryTable()
            {

                DataTable blankHist = new DataTable();
                blankHist.Columns.Add("SegmentID", typeof(int));
                blankHist.Columns.Add("Rating", typeof(short));
                blankHist.Columns.Add("Date", typeof(DateTime));
                blankHist.Columns.Add("CurveID", typeof(short));
                blankHist.Columns.Add("IsTreatment", typeof(bool));
                blankHist.Columns.Add("SubType", typeof(int));
                return blankHist;
            }
            #endregion

            #region Save
            /// <summary>
            /// Saves this instance.
            /// </summary>
            public void Save()
            {
                // Modified is cleared only after the static Save returns; if Save throws, Modified
                // keeps its value.
                Planner.Save(this);
                Modified = false;
            }
            #endregion

            #region INotifyPropertyChanged Members

            /// <summary>
            /// NonSerialized on the event's backing field keeps subscribed handlers out of the
            /// planner's serialized state.
            /// </summary>
            [field: NonSerialized()]
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Called when [property changed].
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                // Modified is set even when no handler is subscribed.
                Modified = true;
                // The handler is copied to a local so that a subscriber leaving between the null
                // check and the call cannot cause a null invocation.
                var handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion

            #region Child Objects
            /// <summary>
            /// One treatment applied to a set of route ranges in a single Year. After
            /// InitializeSegments, Segments holds references to that year's state-matrix segments.
            /// </summary>
            public class Project
            {
                #region Private Members

                private int _ProjectID;
                private int _RoadProjectID;
                public int _ProjYear;
                private int _ProjSubTypeID;
                private int _ProjTreatmentID;
                private List<Segment> _Segments;
                private bool _Initialized;
                private int _SortOrder;
                private int _Color;
                private bool _SegmentsModified;



                #endregion Private Members

                private int _PlannerID;
                #region Properties

                public int Color
                {
                    get
                    {
                        return _Color;
                    }
                    set
                    {
                        if (_Color != value)
                        {
                            _Color = value;
                        }
                    }
                }

                /// <summary>
                /// Only InitializeSegments sets this to true, and it stays true even when no
                /// segment was found.
                /// </summary>
                public bool Initialized
                {
                    get
                    {
                        return _Initialized;
                    }
                }

                public int PlannerID
                {
                    get
                    {
                        return _PlannerID;
                    }
                    private set
                    {
                        _PlannerID = value;
                    }
                }

                public int ProjectID
                {
                    get
                    {
                        return _ProjectID;
                    }
                    set
                    {
                        if (_ProjectID != value)
                        {
                            _ProjectID = value;
                        }
                    }
                }
                public int RoadProjectID
                {
                    get
                    {
                        return _RoadProjectID;
                    }
                    set
                    {
                        if (_RoadProjectID != value)
                        {
                            _RoadProjectID = value;
                        }
                    }
                }
                public int Year
                {
                    get
                    {
                        return _ProjYear;
                    }
                    set
                    {
                        if (_ProjYear != value)
                        {
                            _ProjYear = value;
                        }
                    }

                }
                public int SubTypeID
                {
                    get
                    {
                        return _ProjSubTypeID;
                    }
                    set
                    {
                        if (_ProjSubTypeID != value)
                        {
                            _ProjSubTypeID = value;
                        }
                    }
                }
                public int TreatmentID
                {
                    get
                    {
                        return _ProjTreatmentID;
                    }
                    set
                    {
                        if (_ProjTreatmentID != value)
                        {
                            _ProjTreatmentID = value;
                        }
                    }
                }
                public List<Segment> Segments
                {
                    get
                    {
                        return _Segments;
                    }
                    set
                    {
                        if (_Segments != value)
                        {
                            _Segments = value;
                        }
                    }
                }
                public bool SegmentsModified
                {
                    get
                    {
                        return _SegmentsModified;
                    }
                    set
                    {
                        if (_SegmentsModified != value)
                        {
                            _SegmentsModified = value;
                        }
                    }
                }

                public int SortOrder
                {
                    get
                    {
                        return _SortOrder;
                    }
                    set
                    {
                        if (_SortOrder != value)
                        {
                            _SortOrder = value;
                        }
                    }
                }
                #endregion Properties

                #region Constructors / Initializer
                public Project(int plannerID, int projectID, int year, int subtypeID, int treatmentID, int roadprojectID, int color)
                {
                    PlannerID = plannerID;
                    ProjectID = projectID;
                    Year = year;
                    SubTypeID = subtypeID;
                    TreatmentID = treatmentID;
                    RoadProjectID = roadprojectID;
                    Color = color;
                    _Initialized = false;
                    _SegmentsModified = false;
                    // -1 is the sort order when none is given; the eight-argument constructor
                    // replaces it.
                    _SortOrder = -1;
                }

                public Project(int plannerID, int projectID, int year, int subtypeID, int treatmentID, int roadprojectID, int color, int sortOrder)
                    : this(plannerID, projectID, year, subtypeID, treatmentID, roadprojectID, color)
                {
                    _SortOrder = sortOrder;
                }
                /// <summary>
                /// Builds Segments from ssm[Year], the state for the project's own year. When sbp
                /// holds ranges for this project, Year must be a key of ssm, or the indexer throws
                /// KeyNotFoundException. The list holds the same Segment objects as ssm, not
                /// copies, and a segment inside two overlapping ranges is added twice.
                /// </summary>
                public void InitializeSegments(Dictionary<int,List<ProjectSegment>> sbp, Dictionary<int, List<Segment>> ssm)
                {

                    // A new list is made on each call, so repeated initialization does not append
                    // to earlier results.
                    _Segments = new List<Segment>();
                    if (sbp.Count > 0 && sbp.ContainsKey(this.ProjectID))
                    {
                        foreach (var projSeg in sbp[this.ProjectID])
                        {
                            foreach (var seg in ssm[this.Year].Where(seg => seg.PRNo == projSeg.PRNo
                                                                                && seg.Bmp >= projSeg.Bmp
                                                                                && seg.Emp <= projSeg.Emp))
                            {
                                _Segments.Add(seg);                                
                            }
                        }


                    }
                    _Initialized = true;
                }
                #endregion Constructors / Initializer
            }

            /// <summary>
            /// A route range: segments with the same PRNo whose Bmp and Emp fall within this
            /// Bmp..Emp belong to the project with ProjectID.
            /// </summary>
            public class ProjectSegment
            {
                #region Private Members

                private int _PRNo;
                private decimal _BMP;
                private decimal _EMP;
                #endregion Private Members

                #region Properties

                public int ProjectID { get; set; }
                public int PRNo
                {
                    get
                    {
                        return _PRNo;
                    }
                    set
                    {
                        if (_PRNo != value)
                        {
                            _PRNo = value;
                        }
                    }
                }

                public decimal Bmp
                {
                    get
                    {
                        return _BMP;
                    }
                    set
                    {
                        if (_BMP != value)
                        {
                            _BMP = value;
                        }
                    }
                }
                public decimal Emp
                {
                    get
                    {
                        return _EMP;
                    }
                    set
                    {
                        if (_EMP != value)
                        {
                            _EMP = value;
                        }
                    }
                }
                #endregion Properties

                #region Constructors / Initializer
                public ProjectSegment(int projectID, int prno, decimal bmp, decimal emp)
                {
                    ProjectID = projectID;
                    PRNo = prno;
                    Bmp = bmp;
                    Emp = emp;
                }

                #endregion Constructors / Initializer
            }
            /// <summary>
            /// Adds per-year planning state to the base segment: rating, RSL, base and default
            /// curves, time shift and model year, plus width helpers derived from RoadOM.
            /// </summary>
            public class Segment : VELVATEC.Roadsoft.Road.OM.Strategy.Segment
            {
                #region Constructors
                public Segment() : base(){}
                #endregion Constructors
                #region Private members
                private Curve _baseCurve;
                private Curve _defCurve;
                private double _TimeShift;
                private double[] _ModelYear;
                private int _rating;
                private int _rsl;
                #endregion Private members
                
                #region Properties
                /// <summary>
                /// Gets or sets the base curve.
                /// </summary>
                /// <value>The base curve.</value>
                public Curve baseCurve
                {
                    get
                    {
                        return _baseCurve;
                    }
                    set
                    {
                        _baseCurve = value;
                    }
                }
                /// <summary>
                /// Gets or sets the default curve.
                /// </summary>
                /// <value>The default curve.</value>
                public Curve defCurve
                {
                    get
                    {
                        return _defCurve;
                    }
                    set
                    {
                        _defCurve = value;
                    }
                }

                /// <summary>
                /// Gets or sets the time shift.
                /// </summary>
                /// <value>The time shift.</value>

                public double TimeShift
                {
                    get
                    {
                        return _TimeShift;
                    }
                    set
                    {
                        _TimeShift = value;
                    }
                }


                /// <summary>
                /// Gets or sets the _ModelYear.
                /// </summary>
                /// <value>The _ModelYear.</value>
                public double[] ModelYear
                {
                    get { return _ModelYear; }
                    set
                    {
                        _ModelYear = value;
                    }
                }

                /// <summary>
                /// Gets the rw.
                /// </summary>
                /// <value>The rw.</value>
                public double rw //pavement surface width 
                {
                    get
                    {
                        // A lane count of 0 is treated as 2.
                        int lanes = (this.Lanes == 0) ? 2 : this.Lanes;
                        // Widths below 0.001 count as missing and take the subtype default. The
                        // result is width per lane times 2, computed in decimal and then converted
                        // to double. Example: width 24 with 4 lanes gives 24 / 4 * 2 = 12; width 0
                        // with 0 lanes gives the default width unchanged.
                        return (double)(((RoadOM.Width < 0.001M) ? RoadOM.SurfaceSubtype.DefaultRoadWidth : RoadOM.Width) / lanes) * 2;
                    }
                }
                /// <summary>
                /// Gets the rsw.
                /// </summary>
                /// <value>The rsw.</value>
                public double rsw //right-shoulder surface width
                {
                    get
                    {
                        // Same 0.001 threshold: a right shoulder width below it falls back to the
                        // subtype's default right shoulder width.
                        return (double)((RoadOM.Shoulders.Right1.Width < 0.001M) ? RoadOM.SurfaceSubtype.DefaultRightShoulderWidth : RoadOM.Shoulders.Right1.Width);
                    }
                }
                /// <summary>
                /// Gets the lsw.
                /// </summary>
                /// <value>The lsw.</value>
                public double lsw // left-shoulder surface width
                {
                    get
                    {
                        // Same 0.001 threshold: a left shoulder width below it falls back to the
                        // subtype's default left shoulder width.
                        return (double)((RoadOM.Shoulders.Left1.Width < 0.001M) ? RoadOM.SurfaceSubtype.DefaultLeftShoulderWidth : RoadOM.Shoulders.Left1.Width);
                    }
                }

                /// <summary>
                /// Gets or sets the rating.
                /// </summary>
                /// <value>The rating.</value>
                public int Rating
                {
                    get
                    {
                        return _rating;
                    }
                    set
                    {
                        _rating = value;
                    }
                }
                /// <summary>
                /// Gets or sets the rsl.
                /// </summary>
                /// <value>The rsl.</value>
                public int Rsl
                {
                    get
                    {
                        return _rsl;
                    }
                    set
                    {
                        _rsl = value;
                    }
                }


                #endregion Properties
            }
            #endregion Child Objects
        }
}
