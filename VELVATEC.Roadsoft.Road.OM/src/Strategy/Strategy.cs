using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM.Strategy
{
    /// <summary>
    /// Holds one strategy's settings and loaded data and runs the yearly pavement simulation. The
    /// state matrix is keyed by calendar year, while plans and multipliers use years counted from
    /// 1.
    /// </summary>
    public class Strategy : INotifyPropertyChanged, IEquatable<Strategy>
    {
        /// <summary>
        /// NonSerialized keeps event handlers out of the serialized state.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// All sets every bit, so HasFlag returns true for each flag.
        /// </summary>
        [Flags]
        public enum LoadType
        {
            None = 0,
            UnManaged = (1 << 0),
            PreloadRequired = (1 << 1),
            All = ~0
        }
        public static readonly int DEFAULT_STRATEGY_ID = -1;
        public static readonly string DEFAULT_STRATEGY_NAME = "New Strategy";
        public static readonly short DEFAULT_NETWORK_ID = -1;
        public static readonly string DEFAULT_NETWORK_NAME = "[No Filter]";
        private int _StrategyID;
        private string _Name;
        private short _FilterID;
        private string _FilterName;
        private int _BaseYear;
        private string _Memo;
        private int _Years;
        private double _Inflation;
        /// <summary>
        /// Indicates whether the state of the user had been changed since last save process
        /// </summary>
        private bool _Modified;
        /// <summary>
        /// Indicates whether the strategy has been optimized or not
        /// </summary>
        private bool _Optimized;
        /// <summary>
        /// Indicates whether the user wants to use the projects in the optimizer or not
        /// </summary>
        private bool _Projects;
        /// <summary>
        /// Date in which we ran the Strategy for the last time
        /// </summary>
        private DateTime _DateRun;
        /// <summary>
        /// Segment records for the filter
        /// </summary>
        private List<Segment> _Segments;
        /// <summary>
        /// List of surface subtypes
        /// The ID is the surface subtype id not defect subtype id
        /// </summary>
        private List<SurfaceSubtype> _SubTypes;

        /// <summary>
        /// List of all surface subtypes
        /// The ID is the surface subtype id not defect subtype id
        /// </summary>
        private List<SurfaceSubtype> _AllSSTs;

        /// <summary>
        /// List of all treatments
        /// </summary>
        private List<Treatment> _Treatments;

        private List<Treatment> _TreatmentsOptimized;

        private List<OptimizeOverallBudget> _ConstraintsOverallBudget;

        private List<OptimizeSubtypeBudget> _ConstraintsSubtypeBudget;

        private List<OptimizeTreatmentBudget> _ConstraintsTreatmentBudget;

        private List<OptimizerConstraint> _ConstraintsOptimizer;

        /// <summary>
        /// List of projects that will be applied to the budget
        /// </summary>
        private List<Project> _Project;
        /// <summary>
        /// Logic of the optimizer
        /// </summary>
        private List<Plan> _Plans;
        /// <summary>
        /// Rating RSL map
        /// </summary>
        private Dictionary<int, List<RatingRSLPair>> _RatingRSLMap;
        /// <summary>
        /// Filter summary data
        /// </summary>
        private List<Summary> _FilterSummary;
        /// <summary>
        /// Basic data to generate state matrix
        /// </summary>
        private List<Summary> _InitialStateVector;
        /// <summary>
        /// State matrix as calculated by the optimizer
        /// </summary>
        private Dictionary<int, List<Summary>> _StateMatrix;
        /// <summary>
        /// The original variable
        /// </summary>
        /// <remarks>This is used to remember the state before the treatments</remarks>
        private Dictionary<int, List<Summary>> _StateMatrix_preTreatment;
        private Dictionary<int, double> _YearlyInflation;
        /// <summary>
        /// This keeps track of the maximum inflation for each year
        /// </summary>
        /// <remarks>Used to scale the budgets</remarks>
        private Dictionary<int, double> _InflationMultiplier;
        private bool _NewAndUnsaved;
        private bool _InflationBudgetConstant;
        private long _DefaultOverallBudget;

        public static IEnumerable<Strategy> GetList()
        {
            return VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Strategy.GetList();
        }
        public static string InUse(int id)
        {
            return VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Strategy.InUse(id);
        }
        public static Strategy Load(int id)
        {
            return VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Strategy.Load(id);
        }
        public static Strategy Load(string name)
        {
            return VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Strategy.Load(name);
        }
        public static void Delete(int id)
        {
            VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Strategy.Delete(id);
        }
        public static void Delete(Strategy strategy)
        {
            VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Strategy.Delete(strategy.StrategyID);
        }
        /// <summary>
        /// The strategy row is written before the lists stored under its StrategyID. Constraint
        /// lists are read through their fields, so a list never loaded is skipped rather than
        /// written as empty. Plans and SubTypes are always passed.
        /// </summary>
        public static void Save(Strategy strategy)
        {
            VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Strategy.Save(strategy);
            if (strategy._ConstraintsOverallBudget != null)
            {
                VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.OptimizeOverallBudget.Save(strategy._ConstraintsOverallBudget, strategy.StrategyID, strategy.Optimized);
            }
            if (strategy._ConstraintsSubtypeBudget != null)
            {
                VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.OptimizeSubtypeBudget.Save(strategy._ConstraintsSubtypeBudget, strategy.StrategyID, strategy.Optimized);
            }
            if (strategy._ConstraintsTreatmentBudget != null)
            {
                VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.OptimizeTreatmentBudget.Save(strategy._ConstraintsTreatmentBudget, strategy.StrategyID, strategy.Optimized);
            }
            if (strategy.TreatmentsOptimized != null)
            {
                VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Treatment.Save(strategy.TreatmentsOptimized, strategy.StrategyID, strategy.Optimized);
            }
            VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Plan.Save(strategy.Plans, strategy.StrategyID);
            if (strategy._Project != null)
            {
                VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Project.Save(strategy._Project);
            }
            VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.SurfaceSubtype.Save(strategy.SubTypes, strategy.StrategyID);
        }

        public Strategy() { }
        public Strategy(int id, string name, short filterID, string filterName, string memo, int years, int baseYear, double inflation, DateTime dateRun, bool opt, bool proj)
        {
            _StrategyID = id;
            _Name = name;
            _FilterID = filterID;
            _FilterName = filterName;
            _Memo = memo;
            _Years = years;
            _BaseYear = baseYear;
            _Inflation = inflation;
            _DateRun = dateRun;
            _Optimized = opt;
            _Projects = proj;
        }
        /// <summary>
        /// Calculates the inflation percentage for each year in the Strategy
        /// </summary>
        public void YearlyInflation_Build()
        {
            _YearlyInflation = new Dictionary<int, double>();
            _InflationMultiplier = new Dictionary<int, double>();
            // The year 1 multiplier is 1, and each later year compounds the previous year's rate.
            // Example: 3 percent gives 1.03 for year 2 and 1.0609 for year 3. Only years 1 to 100
            // are covered.
            for (int i = 1; i <= 100; i++)
            {
                _YearlyInflation.Add(i, _Inflation);
                _InflationMultiplier.Add(i, (i == 1) ? 1 : _InflationMultiplier[i - 1] * (1 + (_YearlyInflation[i - 1] / 100)));
            }
        }

        /// <summary>
        /// Loads all the data in the strategy
        /// </summary>
        public void Load()
        {
            Load(LoadType.All);
        }
        /// <summary>
        /// Order matters. PreLoad fills _AllSSTs, segments and subtypes for the later steps.
        /// LoadOptimized copies costs from _Treatments. The multiplier table must exist before
        /// LoadPlans prices the plans. FilterSummary_Build runs last because its simulation reads
        /// the plans.
        /// </summary>
        public void Load(LoadType flags)
        {
            // Without PreloadRequired, the subtype lists from an earlier PreLoad are reused.
            if (flags.HasFlag(LoadType.PreloadRequired))
            {
                PreLoad();
            }
            LoadTreatments();
            LoadOptimized();
            if (Projects)
            {
                LoadProjects();
            }
            YearlyInflation_Build();
            LoadPlans(true);
            if (flags.HasFlag(LoadType.UnManaged))
            {
                FilterSummary_Build();
            }
        }

        /// <summary>
        /// Prerequisites for the optimizer are loaded
        /// </summary>
        public void PreLoad()
        {
            // A base year of 1900 is treated as unset and replaced with the current year.
            if (BaseYear == 1900)
            {
                BaseYear = DateTime.Now.Year;
            }
            _AllSSTs = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.SurfaceSubtype.GetList();
            _SubTypes = new List<SurfaceSubtype>();
            _RatingRSLMap = new Dictionary<int, List<RatingRSLPair>>();
            // Segments must load before LoadSubTypes, which groups them by subtype.
            LoadSegments();
            LoadSubTypes();
        }

        /// <summary>
        /// Saves the current Strategy and all the associated data
        /// </summary>
        public void Save()
        {
            Save(this);
        }
        public List<SurfaceSubtype> GetSubtypeIDsAndUseValues()
        {
            try
            {
                return VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.SurfaceSubtype.GetListFromStrategy(StrategyID);
            }
            catch (Exception ex)
            {
                PortableUtils.DisplayException(ex);
            }
            // On failure callers get an empty list, not null.
            return Enumerable.Empty<SurfaceSubtype>().ToList();
        }

        /// <summary>
        /// Loads the Rating RSL map with specified curve id
        /// </summary>
        /// <param name="curveID"></param>
        /// <returns></returns>
        public List<RatingRSLPair> RatingMap(int curveID)
        {
            try
            {
                // Convert.ToInt16 throws OverflowException for IDs outside the short range, and
                // the catch then returns an empty list.
                Curve curve = new Curve(Convert.ToInt16(curveID));
                return curve.RSLRatingMap;
            }
            catch (Exception ex)
            {
                PortableUtils.DisplayException(ex);
            }
            return Enumerable.Empty<RatingRSLPair>().ToList();
        }

        /// <summary>
        /// Loads the SurfaceSubtypes used in the Strategy (from DB), adding the RSL pairs associated to each rating (from DB)
        /// </summary>
        public void LoadSubTypes()
        {
            try
            {
                List<SurfaceSubtype> usedSST = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.SurfaceSubtype.GetListFromStrategy(StrategyID);
                _RatingRSLMap.Clear();
                _SubTypes.Clear();
                // Only subtypes with at least one segment in the filter are kept. Their lane miles
                // and miles are summed over those segments.
                var filterStats = (from seg in this.Segments
                                    group seg by seg.SubTypeID into rslGroup
                                    select new
                                    {
                                        SubTypeID = rslGroup.Key,
                                        LaneMiles = rslGroup.Sum(seg => seg.LaneMiles),
                                        Miles = rslGroup.Sum(seg => (seg.Emp - seg.Bmp))
                                    });
                foreach (var fsRecord in filterStats)
                {
                    // A duplicate ID in _AllSSTs makes the Add below throw. So does Min or Max on
                    // the empty map that RatingMap returns after a failure. Either way the catch
                    // ends the load and leaves _SubTypes partly filled.
                    foreach (SurfaceSubtype subtype in _AllSSTs.Where(sst => sst.ID == fsRecord.SubTypeID))
                    {
                        //map the subtype with the rating map, this is used later
                        _RatingRSLMap.Add(subtype.ID, RatingMap(subtype.CurveID));
                        //Load the subtype
                        SurfaceSubtype sstype = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.SurfaceSubtype.Load(_StrategyID, subtype.ID);
                        //Loads relevant data into the subtypes, which was calculated by the filter
                        sstype.MinRsl = _RatingRSLMap[subtype.ID].Min(map => map.RSL);
                        sstype.MaxRsl = _RatingRSLMap[subtype.ID].Max(map => map.RSL);
                        sstype.MinRating = Convert.ToInt32(_RatingRSLMap[subtype.ID].Min(map => map.Rating));
                        sstype.MaxRating = Convert.ToInt32(_RatingRSLMap[subtype.ID].Max(map => map.Rating));
                        sstype.LaneMiles = fsRecord.LaneMiles;
                        sstype.Miles = fsRecord.Miles;
                        //Once we've gotten all the subtypes defined by the filter, we apply the the usage for each
                        //subtype defined in the strategy as defined in the database
                        if (StrategyID == Strategy.DEFAULT_STRATEGY_ID
                            || StrategyID == 0)
                        {//If it's the first load, all subtypes are "used"
                            sstype.Use = true;
                        }
                        else if (usedSST.Exists(f => f.ID == subtype.ID))
                        {//If not, we read each subtype separatly from the database
                            sstype.Use = usedSST.First(f => f.ID == subtype.ID).Use;
                        }
                        else
                        {//If we cannot find a matching subtype in the strategy set the subtype as not being used
                            sstype.Use = false;
                        }
                        _SubTypes.Add(sstype);
                    }
                }
            }
            catch (Exception ex)
            {
                PortableUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Loads the segments from the current filter
        /// </summary>
        public void LoadSegments()
        {
            try
            {
                _Segments = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Segment.GetList(_FilterID, _StrategyID);
                //Removes the segments that are in the filter but that we don't
                //need for the optimizer
                foreach (SurfaceSubtype subtype in _AllSSTs.Where(sst => sst.RoadOM.RatingTypeValue == VELVATEC.Roadsoft.Road.OM.SurfaceSubtype.RatingType.NonPavement))
                {
                    // Segments on non-pavement subtypes are removed here so that no later step
                    // counts them. If GetList throws, _Segments keeps its earlier value.
                    _Segments.RemoveAll(seg => seg.SubTypeID == subtype.ID);
                }
            }
            catch (Exception ex)
            {
                PortableUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Loads a list of treatments based on the filter subtypes selected
        /// </summary>
        public void LoadTreatments()
        {
            try
            {
                _Treatments = new List<Treatment>();
                List<Treatment> newSubType = new List<Treatment>();
                List<Treatment> treatments = new List<Treatment>();
                int lastsubtype = 0;
                //Need to deal with Surface types and subtypes with the same calculation
                foreach (SurfaceSubtype subtype in _AllSSTs.Where(sst => sst.RoadOM.RatingTypeValue == VELVATEC.Roadsoft.Road.OM.SurfaceSubtype.RatingType.Pavement).OrderBy(sst => sst.RoadOM.SurfTypeID))
                {
                    // Treatments are fetched once per surface type, using the ID of its first
                    // subtype. Later subtypes of the same type get copies.
                    if (lastsubtype != subtype.SurfTypeID)
                    {
                        newSubType = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Treatment.GetSubTypeList(subtype.ID);
                        treatments = new List<Treatment>(newSubType);
                    }
                    else
                    {
                        treatments = new List<Treatment>();
                        // Copies are needed because Cost and SubTypeID are set per subtype below.
                        // Shared instances would end up with the last subtype's values. Only
                        // TreatmentOM is carried over.
                        foreach (Treatment copy in newSubType)
                        {
                            Treatment cpy = new Treatment();
                            cpy.TreatmentOM = copy.TreatmentOM;
                            cpy.SubTypeID = subtype.ID;
                            treatments.Add(cpy);
                        }
                    }
                    foreach (Treatment trt in treatments)
                    {
                        double roadWidth = (double)subtype.RoadWidth;
                        double LShldrWidth = (double)subtype.LShldrWidth;
                        double RShldrWidth = (double)subtype.RShldrWidth;
                        trt.Cost = SharedRoadsoftUtils.GetCostPerLaneMile(roadWidth, trt.Surface, LShldrWidth, RShldrWidth, trt.Shoulder);
                        trt.SubTypeID = subtype.ID;
                        //If the cost of the treatment returns a negative number the treatment is invalid, the list removes the incorrect measure
                        if (trt.Cost > 0)
                        {
                            _Treatments.Add(trt);
                        }
                    }
                    lastsubtype = subtype.SurfTypeID;
                }
            }
            catch (Exception ex)
            {
                PortableUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Loads the list of treatments optimized during the last run
        /// </summary>
        public void LoadOptimized()
        {
            try
            {
                _TreatmentsOptimized = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Treatment.GetStratList(_StrategyID);
                // Stored optimized treatments take the current cost of the matching loaded
                // treatment. Unmatched ones keep their stored cost, so LoadTreatments must run
                // first.
                foreach (Treatment trt in _TreatmentsOptimized)
                {
                    Treatment copy = _Treatments.Where(bud => bud.SubTypeID == trt.SubTypeID && bud.TreatmentID == trt.TreatmentID).FirstOrDefault();
                    if (copy != null)
                    {
                        trt.Cost = copy.Cost;
                    }
                }
                _ConstraintsOverallBudget = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.OptimizeOverallBudget.GetList(this.StrategyID);
                _ConstraintsSubtypeBudget = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.OptimizeSubtypeBudget.GetList(this.StrategyID);
                _ConstraintsTreatmentBudget = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.OptimizeTreatmentBudget.GetList(this.StrategyID);
            }
            catch (Exception ex)
            {
                PortableUtils.DisplayException(ex);
            }
        }
        public void LoadOptimizerConstraints()
        {
            // Builds one constraint per subtype, optimized treatment and year 1 to Years. Year 0
            // rows act as defaults for every year, and a row for a specific year overrides them.
            _ConstraintsOptimizer = new List<OptimizerConstraint>();
            // With no overall Year 0 row, years without their own overall row get a maximum of 0.
            long DefaultMaxBudget = 0;
            var overallbudget = this.ConstraintsOverallBudget.Where(p => p.Year == 0).FirstOrDefault();
            if (overallbudget != null)
            {
                DefaultMaxBudget = overallbudget.MaxBudget;
            }
            //SUBTYPES
            foreach (SurfaceSubtype subtype in this.SubTypes)
            {
                var subtypebudget = this.ConstraintsSubtypeBudget.Where(p => p.Year == 0 && subtype.ID == p.SubtypeID).FirstOrDefault();
                //TREATMENTS
                foreach (Treatment treatment in this.TreatmentsOptimized.Where(p => p.SubTypeID == subtype.ID))
                {
                    var treatmentbudget = this.ConstraintsTreatmentBudget.Where(p => p.Year == 0 && p.SubtypeID == subtype.ID && p.TreatmentID == treatment.TreatmentID).FirstOrDefault();
                    //YEARS
                    foreach (int i in Enumerable.Range(1, this.Years))
                    {
                        OptimizerConstraint constraint = new OptimizerConstraint();
                        constraint.StrategyID = this.StrategyID;
                        constraint.Year = i;
                        constraint.SubTypeID = treatment.SubTypeID;
                        constraint.TreatmentID = treatment.TreatmentID;
                        var subtypeoverallbudget = this.ConstraintsOverallBudget.Where(p => p.Year == i).FirstOrDefault();
                        var subtypebudgetbyyear = this.ConstraintsSubtypeBudget.Where(p => p.Year == i && p.SubtypeID == subtype.ID).FirstOrDefault();
                        var treatmentbudgetbyyear = this.ConstraintsTreatmentBudget.Where(p => p.Year == i && p.SubtypeID == subtype.ID && p.TreatmentID == treatment.TreatmentID).FirstOrDefault();
                        // Example: an overall Year 0 maximum of 500000 with no subtype or
                        // treatment rows gives 500000 for MaxBudget, ST_MaxBudget and
                        // TR_MaxBudget, and 0 for every minimum.
                        constraint.MinBudget = 0;
                        constraint.MaxBudget = subtypeoverallbudget?.MaxBudget ?? DefaultMaxBudget;
                        constraint.ST_MinBudget = subtypebudgetbyyear?.MinBudget ?? subtypebudget?.MinBudget ?? 0;
                        constraint.ST_MaxBudget = subtypebudgetbyyear?.MaxBudget ?? subtypebudget?.MaxBudget ?? constraint.MaxBudget;
                        constraint.TR_MinBudget = treatmentbudgetbyyear?.MinBudget ?? treatmentbudget?.MinBudget ?? 0;
                        constraint.TR_MaxBudget = treatmentbudgetbyyear?.MaxBudget ?? treatmentbudget?.MaxBudget ?? Math.Min(constraint.ST_MaxBudget, constraint.MaxBudget);
                        _ConstraintsOptimizer.Add(constraint);
                    }
                }
            }
        }

        /// <summary>
        /// Loads projects affecting the optimizer run
        /// </summary>
        public void LoadProjects()
        {
            try
            {
                _Project = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Project.GetList(this.StrategyID);
            }
            catch (Exception ex)
            {
                PortableUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Loads plans from the database and calculates the lane miles and cost for every plan
        /// </summary>
        /// <param name="doCosts">Calculate after loading</param>
        public void LoadPlans(bool doCosts = true)
        {
            try
            {
                _Plans = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Strategy.Plan.GetList(this);

                //Removes the unmanaged plans
                List<Plan> plans = _Plans.ToList();
                foreach (SurfaceSubtype subtype in _AllSSTs.Where(sst => sst.RoadOM.RatingTypeValue == VELVATEC.Roadsoft.Road.OM.SurfaceSubtype.RatingType.NonPavement))
                {
                    plans.RemoveAll(plan => plan.SubTypeID == subtype.ID);
                }

                // Keeps only plans whose subtype is in _SubTypes, grouped in _SubTypes order. The
                // Use flag is not checked, so plans on unused subtypes stay.
                List<Plan> plan_new = Enumerable.Empty<Plan>().ToList();
                foreach (SurfaceSubtype subtype in _SubTypes)
                {
                    plan_new = plan_new.Concat(plans.Where(plan => plan.SubTypeID == subtype.ID)).ToList();
                }
                //Removed the plans that does not apply for this filter
                if (plans.Count != plan_new.Count)
                {
                    PortableUtils.DisplayException(new Exception("This Strategy contains Plans for subtype(s) not in the filter. They will be ignored. \n If you Save this strategy those Plans will be removed and this message won't be shown again."));
                }
                _Plans = plan_new;
                if (doCosts)
                {
                    UpdatePlanCosts();
                }
            }
            catch (Exception ex)
            {
                PortableUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Updates all the plans in the Strategy with the cost of their corresponding treatments
        /// </summary>
        public void UpdatePlanCosts()
        {
            try
            {
                foreach (Plan plan in _Plans)
                {
                    // First throws when no treatment matches, for example one dropped for a
                    // non-positive cost. The catch then leaves the remaining plans unchanged.
                    Treatment trt = Treatments.First(f => f.SubTypeID == plan.SubTypeID && f.TreatmentID == plan.TreatmentID);
                    // Cost grows with the plan's year through the compound multiplier. A year
                    // outside 1 to 100 throws KeyNotFoundException.
                    plan.CostPerLaneMile = (decimal)(trt.Cost * InflationMultiplier[plan.Year]);
                    plan.TreatmentType = trt.TypeCode;
                }
            }
            catch (Exception ex)
            {
                PortableUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Sets up theplan with the number of miles that can be treatedbased on the cost of the treatment
        /// </summary>
        public void UpdatePlanMiles()
        {
            try
            {
                foreach (Plan plan in _Plans)
                {
                    // The budget uses the cost stored before this call. Spending stays fixed and
                    // the lane miles absorb the cost change. Example: 10 lane miles at 100 make
                    // 1000, and a new cost of 125 gives 8 lane miles.
                    decimal budget = plan.CostPerLaneMile * plan.LaneMiles;
                    Treatment trt = Treatments.First(f => f.SubTypeID == plan.SubTypeID && f.TreatmentID == plan.TreatmentID);
                    plan.CostPerLaneMile = (decimal)(trt.Cost * InflationMultiplier[plan.Year]);
                    plan.TreatmentType = trt.TypeCode;
                    plan.LaneMiles = (budget / plan.CostPerLaneMile);
                }
            }
            catch (Exception ex)
            {
                PortableUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Builds up the initial state and the filter summaries.
        /// This is the calcualtion we need to do when we don't have filter information in the page.
        /// For example the unmanaged optimization.
        /// </summary>
        public void FilterSummary_Build()
        {
            _FilterSummary = new List<Summary>();
            _InitialStateVector = new List<Summary>();

            // Only subtypes marked Use are simulated. LoadSubTypes keeps only subtypes that have
            // segments, so filterstats has rows and the Last() below does not throw.
            foreach (SurfaceSubtype subtype in _SubTypes.Where(st => st.Use))
            {
                // This query is deferred and re-runs on each Last, Where and foreach below. Groups
                // come highest RSL first.
                var filterstats = (from seg in Segments
                                    where seg.SubTypeID == subtype.ID
                                    group seg by seg.Rsl into rslGroup
                                    orderby rslGroup.Key descending
                                    select new
                                    {
                                        rsl = rslGroup.Key,
                                        lanemiles = rslGroup.Sum(seg => seg.LaneMiles),
                                        miles = rslGroup.Sum(seg => (seg.RoadOM.EMP - seg.RoadOM.BMP))
                                    });
                // Example: MaxRsl 20 with segment groups at RSL 15 (10 lane miles) and 12 (4 lane
                // miles). Rows 20 to 16 get 0, row 15 gets 10, rows 14 and 13 get 0, and row 12
                // gets 4.
                int index = 0;
                int last = filterstats.Last().rsl;
                bool start = true;
                foreach (var fs in filterstats)
                {
                    if (start)
                    {//Loads the initial state for the first RSL stat collection
                        start = false;
                        if (fs.rsl >= subtype.MaxRsl)
                        {//IF the first rsl is bigger than our current RSL for that subtype we need to collapse the mile counter at the max rsl
                            _InitialStateVector.Add(new Summary
                            {
                                SubTypeID = subtype.ID,
                                SubTypeName = subtype.Subtype,
                                RALLANEX_Desc = RALLANEXDescription(subtype.MaxRating),
                                Paser_Desc = PaserDescription(subtype.MaxRating),
                                Rating = subtype.MaxRating,
                                Rsl = subtype.MaxRsl,
                                LaneMiles = filterstats.Where(fs2 => fs2.rsl >= subtype.MaxRsl).Sum(lm => lm.lanemiles),
                                Miles = filterstats.Where(fs2 => fs2.rsl >= subtype.MaxRsl).Sum(lm => lm.miles)
                            });
                            _FilterSummary.Add(new Summary
                            {
                                SubTypeID = subtype.ID,
                                SubTypeName = subtype.Subtype,
                                RALLANEX_Desc = RALLANEXDescription(subtype.MaxRating),
                                Paser_Desc = PaserDescription(subtype.MaxRating),
                                Rating = subtype.MaxRating,
                                Rsl = subtype.MaxRsl,
                                LaneMiles = filterstats.Where(fs2 => fs2.rsl >= subtype.MaxRsl).Sum(lm => lm.lanemiles),
                                Miles = filterstats.Where(fs2 => fs2.rsl >= subtype.MaxRsl).Sum(lm => lm.miles)
                            });
                        }
                        else if (fs.rsl < subtype.MaxRsl)
                        {
                            for (int i = subtype.MaxRsl; i >= fs.rsl; i--)
                            {//Adds stats for every RSL from the highest in the subtype + filter to the highest in the filter
                             //This should map the initial state beginning with the highest RSL
                                index = RslRating(subtype.ID, i);
                                _InitialStateVector.Add(new Summary
                                {
                                    SubTypeID = subtype.ID,
                                    SubTypeName = subtype.Subtype,
                                    RALLANEX_Desc = RALLANEXDescription(index),
                                    Paser_Desc = PaserDescription(index),
                                    Rating = index,
                                    Rsl = i,
                                    LaneMiles = (i > fs.rsl) ? 0 : fs.lanemiles,
                                    Miles = (i > fs.rsl) ? 0 : fs.miles
                                });
                                _FilterSummary.Add(new Summary
                                {
                                    SubTypeID = subtype.ID,
                                    SubTypeName = subtype.Subtype,
                                    RALLANEX_Desc = RALLANEXDescription(index),
                                    Paser_Desc = PaserDescription(index),
                                    Rating = index,
                                    Rsl = i,
                                    LaneMiles = (i > fs.rsl) ? 0 : fs.lanemiles,
                                    Miles = (i > fs.rsl) ? 0 : fs.miles
                                });
                            }
                        }
                    }
                    else if ((!start) && fs.rsl < subtype.MaxRsl && fs.rsl < subtype.MaxRsl)
                    {
                        // _FilterSummary.Last() is this subtype's previous row because rows are
                        // appended in order. The loop continues one RSL below that row and
                        // zero-fills any gap.
                        for (int i = (Convert.ToInt32(_FilterSummary.Last().Rsl) - 1); i >= fs.rsl; i--)
                        {//This runs if we have multiple RSL rows, as is "| row | void | row |"
                            index = RslRating(subtype.ID, i);
                            _InitialStateVector.Add(new Summary
                            {
                                SubTypeID = subtype.ID,
                                SubTypeName = subtype.Subtype,
                                RALLANEX_Desc = RALLANEXDescription(index),
                                Paser_Desc = PaserDescription(index),
                                Rating = index,
                                Rsl = i,
                                LaneMiles = (i > fs.rsl) ? 0 : fs.lanemiles,
                                Miles = (i > fs.rsl) ? 0 : fs.miles
                            });
                            _FilterSummary.Add(new Summary
                            {
                                SubTypeID = subtype.ID,
                                SubTypeName = subtype.Subtype,
                                RALLANEX_Desc = RALLANEXDescription(index),
                                Paser_Desc = PaserDescription(index),
                                Rating = index,
                                Rsl = i,
                                LaneMiles = (i > fs.rsl) ? 0 : fs.lanemiles,
                                Miles = (i > fs.rsl) ? 0 : fs.miles
                            });
                        }
                    }
                }
                // Empty padding rows go only to _InitialStateVector, so the filter summary stops
                // at the populated range. Example: a lowest RSL of 12 with 5 years adds rows 11
                // down to 7.
                var last2 = Convert.ToInt32(_FilterSummary.Last().Rsl); //Another calculation of the last RSL added to the list
                //As we're getting the stats from the filter this may be different
                for (int i = last2 - 1; i >= last2 - _Years; i--)
                {//Fills the lower RSLs that the road maybe may need to go depending on the number of years running
                    index = RslRating(subtype.ID, i);
                    _InitialStateVector.Add(new Summary
                    {
                        SubTypeID = subtype.ID,
                        SubTypeName = subtype.Subtype,
                        RALLANEX_Desc = RALLANEXDescription(index),
                        Paser_Desc = PaserDescription(index),
                        Rating = index,
                        Rsl = i,
                        LaneMiles = 0.0m,
                        Miles = 0.0m
                    });
                }
                int rsl = _InitialStateVector.Last().Rsl - 1;
                // RslRating returns MinRating for any RSL below MinRsl, so this loop ends once the
                // RSL passes the bottom of the map. If the padding already reached MinRating, the
                // loop adds nothing.
                while (_InitialStateVector.Last().Rating > subtype.MinRating)
                {//Fills the remaining RSLs based on the worst performing segment 
                    index = RslRating(subtype.ID, rsl);
                    _InitialStateVector.Add(new Summary
                    {
                        SubTypeID = subtype.ID,
                        SubTypeName = subtype.Subtype,
                        RALLANEX_Desc = RALLANEXDescription(index),
                        Paser_Desc = PaserDescription(index),
                        Rating = index,
                        Rsl = rsl,
                        LaneMiles = 0.0m,
                        Miles = 0.0m
                    });
                    rsl -= 1;
                }
            }
            //Summarizes all the information above into a small summary of lane miles and miles per year by subtype
            UpdateStateMatrix();
        }
        /// <summary>
        /// Creates a copy of a list of summary labels
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        internal List<Summary> Copy(List<Summary> state)
        {
            // The Summary objects are new, so edits to the copy never reach the source list's
            // rows.
            return Age(state, 0);
        }

        /// <summary>
        /// Ages the roads pushing them one every RSL for every subtype
        /// </summary>
        /// <param name="state">The list of summary labels</param>
        /// <param name="ageIncrement">Index of the years and RSL to apply the mile change to</param>
        /// <returns>The list with one RSL less</returns>
        public List<Summary> Age(List<Summary> state, int ageIncrement = 1)
        {
            Summary new_value;
            List<Summary> stateUpdated = new List<Summary>();

            // 0 makes a copy with new rows and 1 shifts miles one row toward lower RSL. Any other
            // value is rejected.
            if ((ageIncrement != 0) && (ageIncrement != 1))
            {
                throw new Exception("ageIncrement must be 0 or 1 ");
            }
            foreach (SurfaceSubtype subtype in _SubTypes)
            {
                // Assumes each subtype's rows are contiguous and ordered by RSL descending, as
                // FilterSummary_Build and the sort at the end produce. Rows for subtypes not in
                // _SubTypes are dropped.
                int first = state.FindIndex(v => v.SubTypeID == subtype.ID);
                int last = state.FindLastIndex(v => v.SubTypeID == subtype.ID);
                if (first >= 0)
                {
                    for (int i = last; i >= first; i--)
                    {
                        new_value = new Summary();
                        new_value.SubTypeID = state[i].SubTypeID;
                        new_value.SubTypeName = state[i].SubTypeName;
                        new_value.RALLANEX_Desc = state[i].RALLANEX_Desc;
                        new_value.Paser_Desc = state[i].Paser_Desc;
                        new_value.Rating = state[i].Rating;
                        new_value.Rsl = state[i].Rsl;

                        if (ageIncrement == 0)
                        {
                            new_value.LaneMiles = state[i].LaneMiles;
                            new_value.Miles = state[i].Miles;
                        }
                        else if (i > first)
                        {
                            new_value.LaneMiles = state[i - 1].LaneMiles;
                            new_value.Miles = state[i - 1].Miles;
                        }
                        else
                        {
                            new_value.LaneMiles = 0.0m;
                            new_value.Miles = 0.0m;
                        }
                        stateUpdated.Add(new_value);
                    }
                }
            }
            // Rows are rebuilt bottom-up, so this sort restores descending RSL within each
            // subtype. Subtypes end up grouped by name rather than in _SubTypes order.
            return stateUpdated.OrderBy(nv => nv.SubTypeName).ThenByDescending(r => r.Rsl).ToList();
        }
        /// <summary>
        /// This is the optmizer itself, the logic of the Unmanaged report
        /// </summary>
        /// <param name="year"></param>
        public void ApplyTreatments(int year)
        {
            // Plans count years from 1, while the state matrix is keyed by calendar year. Example:
            // base year 2024 and year 2026 give plan year 3.
            int index = year - _BaseYear + 1; // as we are starting the count since baseYear we have to reduce 1 year
            // Plans flagged as projects are left out of this simulation.
            List<Plan> plans = _Plans.Where(p => !p.Projects && p.Year == index).ToList();
            List<RatingRSLPair> map = new List<RatingRSLPair>();
            Bucket bucket;
            List<Bucket> queue = new List<Bucket>();
            //Before applying the treatment for the year we must copy
            //the current state to start from there.
            List<Summary> state = new List<Summary>(_StateMatrix[year]);
            queue = Enumerable.Empty<Bucket>().ToList();
            for (int i = 0; i < plans.Count; i++)
            {
                map = _RatingRSLMap[plans[i].SubTypeID];
                var plan = plans[i];
                var treatment = Treatments.First(trt => trt.TreatmentID == plan.TreatmentID && trt.SubTypeID == plans[i].SubTypeID);
                bucket = new Bucket();
                bucket.SubTypeID = plans[i].SubTypeID;
                bucket.TreatmentID = plans[i].TreatmentID;
                bucket.LaneMiles = plans[i].LaneMiles;
                // Min and Max throw if no pair in the subtype's map carries the treatment's
                // trigger or reset rating. Nothing here catches it, so the exception leaves
                // UpdateStateMatrix and FilterSummary_Build.
                bucket.MinTrigRsl = map.Where(m => m.Rating == treatment.MinTrig).Min(r => r.RSL);
                bucket.MaxTrigRsl = map.Where(m => m.Rating == treatment.MaxTrig).Max(r => r.RSL);
                bucket.MinResetRsl = map.Where(m => m.Rating == treatment.Reset).Min(r => r.RSL);
                bucket.MaxResetRsl = map.Where(m => m.Rating == treatment.Reset).Max(r => r.RSL);
                queue.Add(bucket);
            }

            // Treated miles wait here and are added back only after every bucket has run. This
            // stops miles reset this year from falling into a later bucket's trigger range and
            // being treated twice. Indexes match state, which is ordered by subtype and then by
            // RSL descending.
            decimal[] buffer = new decimal[state.Count];
            // Buckets with the lowest trigger RSL go first. Treatments aimed at the worst roads
            // take their miles before treatments aimed at better roads.
            queue = queue.OrderBy(b => b.MinTrigRsl).ThenBy(b => b.MaxTrigRsl).ToList();
            for (int i = 0; i < queue.Count; i++)
            {
                decimal current,
                        remaining = 0.0m;
                Bucket bkt = queue[i];
                current = bkt.LaneMiles;
                var treatment = SubTypes.Where(st => st.ID == bkt.SubTypeID).Single();
                int minIndex;
                // When the minimum trigger is the subtype's lowest rating, the range is widened
                // down to the last row at that lowest rating. That reaches the empty rows added below the
                // populated range, so roads that aged past the map still qualify. FindLastIndex
                // gives -1 when no row has that rating, and state[-1] then throws.
                if (RslRating(bkt.SubTypeID, bkt.MinTrigRsl) == treatment.MinRating)
                {// This is a special case when the minTrigg means the lowest rating of the subtype
                    var lstmin = state.FindLastIndex(vr => vr.SubTypeID == bkt.SubTypeID && vr.Rating == treatment.MinRating);
                    bkt.MinTrigRsl = state[lstmin].Rsl;
                    minIndex = lstmin;
                }
                else
                {// Normal case
                    minIndex = state.FindIndex(vr => vr.SubTypeID == bkt.SubTypeID && bkt.MinTrigRsl == vr.Rsl);
                }
                int maxIndex = state.FindIndex(vr => vr.SubTypeID == bkt.SubTypeID && bkt.MaxTrigRsl == vr.Rsl);
                // Candidates is measured before this bucket takes anything but after earlier
                // buckets in the queue have taken theirs. It is what this treatment could reach
                // this year.
                bkt.Candidates = state.Where(v => v.SubTypeID == bkt.SubTypeID && bkt.MinTrigRsl <= v.Rsl && v.Rsl <= bkt.MaxTrigRsl).Sum(cand => cand.LaneMiles);
                // minIndex is the larger index because rows run from high RSL to low. This loop
                // walks from the lowest trigger RSL up to the highest, so the worst roads in the
                // range are treated first.
                for (int k = minIndex; k >= maxIndex; k--)
                {
                    if (state[k].LaneMiles > 0.0m)
                    {
                        if (state[k].LaneMiles <= current)
                        {
                            //all the road can be treated
                            remaining += state[k].LaneMiles; //is a remaining
                            current -= state[k].LaneMiles;   // available miles
                            state[k].LaneMiles = 0.0m;
                        }
                        else if (state[k].LaneMiles > current)
                        {
                            //the road will be partially treated
                            state[k].LaneMiles -= current;
                            remaining += current;
                            current = 0.0m;
                        }
                    }
                    // Values under 0.001 snap to zero so that leftovers from repeated subtraction
                    // and the 3-decimal rounding below do not linger as tiny amounts.
                    if (state[k].LaneMiles < 0.001m)
                    {//This checks the roundings, in some cases the result works differently in SQL The roundings make the difference
                        state[k].LaneMiles = 0.0m;
                    }
                    if (remaining < 0.001m)
                    {
                        remaining = 0.0m;
                    }
                    if (current < 0.001m)
                    {
                        current = 0.0m;
                    }
                }
                bkt.Taking = remaining;
                // index_min holds the row for MaxResetRsl, which has the smaller index because RSL
                // descends. The loop below runs from the MinResetRsl row up to it.
                var index_min = state.FindIndex(vr => vr.SubTypeID == bkt.SubTypeID && bkt.MaxResetRsl == vr.Rsl);// min rsl in reset
                var index_max = state.FindIndex(vr => vr.SubTypeID == bkt.SubTypeID && bkt.MinResetRsl == vr.Rsl);// max rsl in reet
                // Treated miles are spread evenly over every RSL in the reset range. Example: 6
                // lane miles with reset RSLs 8 to 10 give 3 rows of 2.000 each. Rounding to 3
                // decimals can make the spread total differ slightly from Taking.
                var reset_index = (bkt.MaxResetRsl - bkt.MinResetRsl) + 1.0m;
                remaining = Math.Round(remaining / reset_index, 3);

                for (int k = index_max; k >= index_min; k--)
                {
                    buffer[k] += remaining;
                }
            }
            foreach (Bucket bkt in queue)
            {
                // Single throws if two plans in the same year share a subtype and treatment.
                Plan upd = plans.Where(p => (p.SubTypeID == bkt.SubTypeID && p.TreatmentID == bkt.TreatmentID)).Single();
                upd.Applied = bkt.Taking;
                // Remaining is the candidates minus the planned lane miles, not minus what was
                // actually taken. It is negative when the plan asks for more than the trigger
                // range holds.
                upd.Remaining = bkt.Candidates - bkt.LaneMiles;
            }
            for (int i = 0; i < state.Count; i++)
            {
                state[i].LaneMiles += buffer[i];
            }
            return;
        }
        private class Bucket
        {
            public int SubTypeID { get; set; }
            public int TreatmentID { get; set; }
            public decimal Taking { get; set; }
            public decimal Candidates { get; set; }
            public decimal LaneMiles { get; set; }
            public int MinTrigRsl { get; set; }
            public int MaxTrigRsl { get; set; }
            public int MinResetRsl { get; set; }
            public int MaxResetRsl { get; set; }
        }

        /// <summary>
        /// Creates a collection of years with data about the state of the miles for the initial year
        /// </summary>
        public void UpdateStateMatrix()
        {
            _StateMatrix = new Dictionary<int, List<Summary>>();
            _StateMatrix_preTreatment = new Dictionary<int, List<Summary>>();
            // Keys are calendar years from BaseYear through BaseYear + Years - 1. A Years of 0
            // leaves both matrices empty.
            for (int i = _BaseYear; i < (_BaseYear + _Years); i++)
            {
                if (i > _BaseYear)
                {//Every year takes the state vector from the previous year and ages the roads
                    // Each year ages the previous year's treated state, so every treatment carries
                    // forward into later years.
                    _StateMatrix.Add(i, Age(_StateMatrix[(i - 1)], 1));
                    // This copy is taken before ApplyTreatments edits this year's rows.
                    _StateMatrix_preTreatment.Add(i, Copy(_StateMatrix[i]));
                }
                else
                {//Initial year consists on the _initialStateVector (basically copying it)
                    _StateMatrix.Add(i, Copy(_InitialStateVector));
                    _StateMatrix_preTreatment.Add(i, Copy(_InitialStateVector));
                }
                // Runs after the year's entry is stored, because ApplyTreatments reads
                // _StateMatrix[i].
                ApplyTreatments(i);
            }
        }

        /// <summary>
        /// Returns the lane miles left to treat for a treatment in the given relative year
        /// </summary>
        /// <param name="treatment"></param>
        /// <param name="relative_year"></param>
        /// <returns></returns>
        public decimal Remnant(Treatment treatment, int relative_year)
        {
            // SingleOrDefault throws if two plans match.
            Plan plan = Plans.Where(pl => pl.SubTypeID == treatment.SubTypeID
                                        && pl.TreatmentID == treatment.TreatmentID
                                        && pl.Year == relative_year).SingleOrDefault();
            // Without a plan, returns the lane miles in the treatment's trigger ratings in that
            // year's treated state. Example: base year 2024 and relative year 2 read 2025.
            if (plan == null)
            {
                int absolute_year = _BaseYear + relative_year - 1;
                return _StateMatrix[absolute_year].Where(sv => sv.SubTypeID == treatment.SubTypeID
                                                            && (treatment.MinTrig <= sv.Rating && sv.Rating <= treatment.MaxTrig))
                                                          .Sum(lm => lm.LaneMiles);
            }
            else
            {
                return plan.Remaining;
            }
        }
        /// <summary>
        /// Based on a Rsl number maps it to the best rating for that Subtype RSL map
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="Rsl"></param>
        /// <returns></returns>
        public int RslRating(int ID, int Rsl)
        {
            int index = 0;
            // Unknown IDs give a null subtype, and the next line then throws.
            SurfaceSubtype subtype = SubTypes.FirstOrDefault(surf => surf.ID == ID);
            // An RSL outside the map clamps to the subtype's extreme rating. Example: with MinRsl
            // 0 and MaxRsl 20, RSL 25 gives MaxRating and -3 gives MinRating.
            if (Rsl > subtype.MaxRsl)
            {
                index = subtype.MaxRating;
            }
            else if (Rsl < subtype.MinRsl)
            {
                index = subtype.MinRating;
            }
            else
            {
                // The first pair with this RSL decides the rating.
                index = Convert.ToInt32(_RatingRSLMap[ID].Find(map => (map.RSL == Rsl)).Rating);
            }
            return index;
        }

        /// <summary>
        /// Returns the description of the paser value based on the number we get from the rating
        /// </summary>
        /// <param name="rating"></param>
        /// <returns></returns>
        private string PaserDescription(int rating)
        {
            // Keeps the text after the last '-' and the character following it. Example: "3 -
            // Fair" gives "Fair".
            var s = PortableUtils.GetEnumDescription((PavementPaserRatings)(short)rating);
            return s.Substring(s.LastIndexOf('-') + 2);
        }

        /// <summary>
        /// Returns the description of the RALLANEX value based on the number we get from the rating
        /// </summary>
        /// <param name="rating"></param>
        /// <returns></returns>
        private string RALLANEXDescription(int rating)
        {
            var s = PortableUtils.GetEnumDescription((PavementPaserRatings_RALLANEX)(short)rating);
            return s.Substring(s.LastIndexOf('-') + 2);
        }

        public bool Modified
        {
            get
            {
                return this._Modified;
            }
            set
            {
                if ((this._Modified != value))
                {
                    this._Modified = value;
                }
            }
        }

        /// <summary>
        /// Gets the strategy ID.
        /// </summary>
        /// <returns></returns>
        public int StrategyID
        {
            get
            {
                return this._StrategyID;
            }
            set
            {
                if ((this._StrategyID != value))
                {
                    this._StrategyID = value;
                }
            }
        }
        /// <summary>
        /// Gets the strategy name.
        /// </summary>
        /// <returns></returns>
        public string StrategyName
        {
            get
            {
                return this._Name;
            }
            set
            {
                if ((this._Name != value))
                {
                    this._Name = value;
                }
            }
        }

        /// <summary>
        /// Gets the strategy base year.
        /// </summary>
        /// <returns></returns>
        public int BaseYear
        {
            get
            {
                return this._BaseYear;
            }
            set
            {
                if ((this._BaseYear != value))
                {
                    this._BaseYear = value;
                }
            }
        }

        /// <summary>
        /// Gets the filter id.
        /// </summary>
        /// <returns></returns>
        public short FilterID
        {
            get
            {
                return this._FilterID;
            }
            set
            {
                if ((this._FilterID != value))
                {
                    this._FilterID = value;
                }
            }
        }

        /// <summary>
        /// Gets the filter name.
        /// </summary>
        /// <returns></returns>
        public string FilterName
        {
            get
            {
                return this._FilterName;
            }
            set
            {
                if ((this._FilterName != value))
                {
                    this._FilterName = value;
                }
            }
        }

        /// <summary>
        /// Gets the state matrix_pre treatment.
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, List<Summary>> StateMatrix_preTreatment
        {
            get
            {
                return this._StateMatrix_preTreatment;
            }
            set
            {
                if ((this._StateMatrix_preTreatment != value))
                {
                    this._StateMatrix_preTreatment = value;
                }
            }
        }

        /// <summary>
        /// Gets the state matrix.
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, List<Summary>> StateMatrix
        {
            get
            {
                return this._StateMatrix;
            }
            set
            {
                if ((this._StateMatrix != value))
                {
                    this._StateMatrix = value;
                }
            }
        }

        /// <summary>
        /// Gets the date run.
        /// </summary>
        /// <returns></returns>
        public DateTime DateRun
        {
            get
            {
                return this._DateRun;
            }
            set
            {
                if ((this._DateRun != value))
                {
                    this._DateRun = value;
                }
            }
        }
        /// <summary>
        /// Gets the NewAndUnsaved.
        /// </summary>
        /// <returns></returns>
        public bool NewAndUnsaved
        {
            get
            {
                return this._NewAndUnsaved;
            }
            set
            {
                if ((this._NewAndUnsaved != value))
                {
                    this._NewAndUnsaved = value;
                }
            }
        }
        /// <summary>
        /// Gets the projects.
        /// </summary>
        /// <returns></returns>
        public bool Projects
        {
            get
            {
                return this._Projects;
            }
            set
            {
                if ((this._Projects != value))
                {
                    this._Projects = value;
                }
            }
        }
        /// <summary>
        /// Gets the optimized.
        /// </summary>
        /// <returns></returns>
        public bool Optimized
        {
            get
            {
                return this._Optimized;
            }
            set
            {
                if ((this._Optimized != value))
                {
                    this._Optimized = value;
                }
            }
        }

        /// <summary>
        /// Gets the base inflation.
        /// </summary>
        /// <returns></returns>
        public double Inflation
        {
            get
            {
                return this._Inflation;
            }
            set
            {
                if ((this._Inflation != value))
                {
                    this._Inflation = value;
                    // Rebuilds the multipliers. Plan costs keep their old values until
                    // UpdatePlanCosts runs.
                    YearlyInflation_Build();
                }
            }
        }

        public bool InflationBudgetConstant
        {
            get
            {
                return _InflationBudgetConstant;
            }
            set
            {
                if (_InflationBudgetConstant != value)
                {
                    _InflationBudgetConstant = value;
                }
            }
        }
        /// <summary>
        /// Gets the yearly inflation.
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, double> InflationMultiplier
        {
            get
            {
                return this._InflationMultiplier;
            }
            set
            {
                if ((this._InflationMultiplier != value))
                {
                    this._InflationMultiplier = value;
                }
            }
        }
        /// <summary>
        /// Gets the years.
        /// </summary>
        /// <returns></returns>
        public int Years
        {
            get
            {
                return this._Years;
            }
            set
            {
                if ((this._Years != value))
                {
                    this._Years = value;
                }
            }
        }
        /// <summary>
        /// Gets the memo.
        /// </summary>
        /// <returns></returns>
        public string Memo
        {
            get
            {
                return this._Memo;
            }
            set
            {
                if ((this._Memo != value))
                {
                    this._Memo = value;
                }
            }
        }
        /// <summary>
        /// Gets the segments.
        /// </summary>
        /// <returns></returns>
        public List<Segment> Segments
        {
            get
            {
                return this._Segments;
            }
            set
            {
                if ((this._Segments != value))
                {
                    this._Segments = value;
                }
            }
        }
        /// <summary>
        /// Gets the plans.
        /// </summary>
        /// <returns></returns>
        public List<Plan> Plans
        {
            get
            {
                return this._Plans;
            }
            set
            {
                if ((this._Plans != value))
                {
                    this._Plans = value;
                }
            }
        }
        /// <summary>
        /// Gets a list of overall, subtype and treatment constraints
        /// </summary>
        /// <returns></returns>
        public List<OptimizerConstraint> ConstraintsOptimizer
        {
            get
            {
                if (this._ConstraintsOptimizer == null)
                {
                    this._ConstraintsOptimizer = new List<OptimizerConstraint>();
                }
                return this._ConstraintsOptimizer;
            }
            set
            {
                if ((this._ConstraintsOptimizer != value))
                {
                    this._ConstraintsOptimizer = value;
                }
            }
        }

        /// <summary>
        /// Gets the ConstraintsOverallBudget.
        /// </summary>
        /// <returns></returns>
        public List<OptimizeOverallBudget> ConstraintsOverallBudget
        {
            get
            {
                // Created on first read so callers can query it before LoadOptimized runs.
                if (this._ConstraintsOverallBudget == null)
                {
                    this._ConstraintsOverallBudget = new List<OptimizeOverallBudget>();
                }
                return this._ConstraintsOverallBudget;
            }
            set
            {
                if ((this._ConstraintsOverallBudget != value))
                {
                    this._ConstraintsOverallBudget = value;
                }
            }
        }
        /// <summary>
        /// Gets the ConstraintsSubtypeBudget.
        /// </summary>
        /// <returns></returns>
        public List<OptimizeSubtypeBudget> ConstraintsSubtypeBudget
        {
            get
            {
                if (this._ConstraintsSubtypeBudget == null)
                {
                    this._ConstraintsSubtypeBudget = new List<OptimizeSubtypeBudget>();
                }
                return this._ConstraintsSubtypeBudget;
            }
            set
            {
                if ((this._ConstraintsSubtypeBudget != value))
                {
                    this._ConstraintsSubtypeBudget = value;
                }
            }
        }
        /// <summary>
        /// Gets the ConstraintsTreatmentBudget.
        /// </summary>
        /// <returns></returns>
        public List<OptimizeTreatmentBudget> ConstraintsTreatmentBudget
        {
            get
            {
                if (this._ConstraintsTreatmentBudget == null)
                {
                    this._ConstraintsTreatmentBudget = new List<OptimizeTreatmentBudget>();
                }
                return this._ConstraintsTreatmentBudget;
            }
            set
            {
                if ((this._ConstraintsTreatmentBudget != value))
                {
                    this._ConstraintsTreatmentBudget = value;
                }
            }
        }
        /// <summary>
        /// Gets the default overall budget.
        /// </summary>
        /// <returns></returns>
        public long DefaultOverallBudget
        {
            get
            {
                return this._DefaultOverallBudget;
            }
            set
            {
                if ((this._DefaultOverallBudget != value))
                {
                    this._DefaultOverallBudget = value;
                }
            }
        }
        /// <summary>
        /// Gets the sub types.
        /// </summary>
        /// <returns></returns>
        public List<SurfaceSubtype> SubTypes
        {
            get
            {
                return this._SubTypes;
            }
            set
            {
                if ((this._SubTypes != value))
                {
                    this._SubTypes = value;
                }
            }
        }
        /// <summary>
        /// Gets the all SST records.
        /// </summary>
        /// <returns></returns>
        public List<SurfaceSubtype> SST
        {
            get
            {
                return this._AllSSTs;
            }
            set
            {
                if ((this._AllSSTs != value))
                {
                    this._AllSSTs = value;
                }
            }
        }
        /// <summary>
        /// Gets the treatments.
        /// </summary>
        /// <returns></returns>
        public List<Treatment> Treatments
        {
            get
            {
                return this._Treatments;
            }
            set
            {
                if ((this._Treatments != value))
                {
                    this._Treatments = value;
                }
            }
        }

        /// <summary>
        /// Gets the treatments.
        /// </summary>
        /// <returns></returns>
        public List<Treatment> TreatmentsOptimized
        {
            get
            {
                return this._TreatmentsOptimized;
            }
            set
            {
                if ((this._TreatmentsOptimized != value))
                {
                    this._TreatmentsOptimized = value;
                }
            }
        }

        #region References

        public Dictionary<int, List<RatingRSLPair>> RatingRSLMap
        {
            get { return this._RatingRSLMap; }
            set
            {
                if (this._RatingRSLMap != value)
                    this._RatingRSLMap = value;
            }
        }


        public List<Summary> FilterSummary
        {
            get { return this._FilterSummary; }
            set
            {
                if (this._FilterSummary != value)
                    this._FilterSummary = value;
            }
        }

        public List<Summary> InitialStateVector
        {
            get { return this._InitialStateVector; }
            set
            {
                if (this._InitialStateVector != value)
                    this._InitialStateVector = value;
            }
        }
        #endregion


        public override bool Equals(Object obj)
        {
            return Equals(obj as Strategy);
        }

        public Boolean Equals(Strategy other)
        {
            // Equality is by StrategyID and exact runtime type, not by name or content.
            return (other != null)
                && (this.GetType() == other.GetType())
                && (this._StrategyID == other._StrategyID);
        }
        public static bool operator ==(Strategy lhs, Strategy rhs)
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
            // Equals handles case of null on right side.
            return lhs.Equals(rhs);
        }

        public static bool operator !=(Strategy lhs, Strategy rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            return _StrategyID.GetHashCode();
        }


        public override string ToString()
        {
            return _Name ?? string.Empty;
        }
    }
}
