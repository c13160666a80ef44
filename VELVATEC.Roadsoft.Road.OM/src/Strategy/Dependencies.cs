/*
 * Declares the data-access contracts for strategies, planners and their parts: budgets, plans,
 * projects, segments, summaries, surface subtypes and treatments. Most reads and batch saves are
 * keyed by a strategy ID, while planner calls key on a planner ID or name. IStrategyDAL and
 * IStrategyDALs also extend IDAL.
 */
using System.Collections.Generic;
using System.Data;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM.Strategy
{
    /// <summary>
    /// The three Optimize budget DALs share one shape: Save takes a whole list for one strategy
    /// plus an optimized flag, and GetList reads back by strategy ID.
    /// </summary>
    public interface IOptimizeOverallBudgetDAL
    {
        void Save(List<OptimizeOverallBudget> budgets, int strategyID, bool optimized);
        List<OptimizeOverallBudget> GetList(int strategyID);
    }
    
    public interface IOptimizeSubtypeBudgetDAL
    {
        void Save(List<OptimizeSubtypeBudget> budgets, int strategyID, bool optimized);
        List<OptimizeSubtypeBudget> GetList(int strategyID);
    }
    
    public interface IOptimizeTreatmentBudgetDAL
    {
        void Save(List<OptimizeTreatmentBudget> budgets, int strategyID, bool optimized);
        List<OptimizeTreatmentBudget> GetList(int strategyID);
    }

    public interface IPlanDAL
    {
        void Save(Plan plan);
        /// <summary>
        /// Two overloads, one for a single plan and one for a batch tied to one strategy ID, while
        /// GetList takes the Strategy object rather than its ID.
        /// </summary>
        void Save(List<Plan> plans, int strategyID);
        List<Plan> GetList(Strategy strategy);
    }

    public interface IPlannerDAL
    {
        DataTable UpdateBaseCurves(DataTable history);
        /// <summary>
        /// Takes a double t and a Planner.Segment, the nested segment type, not the top-level
        /// Segment used by ISegmentDAL.
        /// </summary>
        RatingRSLPair BaseRating(double t, Planner.Segment segment);
        List<Planner> GetList();
        Planner Load(int ID);
        Planner Load(string name);
        Strategy FilterStrategy(int ID);
        List<Planner.Project> LoadPlannerProjects(int ID);
        Dictionary<int, List<Planner.ProjectSegment>> LoadProjectSegments(int ID);
        void SyncSubtypes(Planner planner);
        void Delete(int ID);
        void Save(Planner planner);
        /// <summary>
        /// Besides Save, planner persistence is split into Save_ methods for the strategy link,
        /// projects, filter, subtypes and project links, each callable on its own.
        /// </summary>
        void Save_PlannerStrategy(int plannerID, int strategyID);
        void Save_PlannerProject(List<Planner.Project> projList, int planID, bool newUnsaved);
        void Save_PlannerFilter(Planner planner);
        void Save_PlannerSubtypes(Planner planner);
        void Save_PlannerProjectLink(Planner.Project proj);
        /// <summary>
        /// These two deletes take the project object, unlike Delete, which takes a planner ID.
        /// </summary>
        void Delete_PlannerProjectLink(Planner.Project proj);
        void Delete_PlannerProject(Planner.Project proj);
    }

    public interface IPlannerFilterDAL
    {
        void Save(PlannerFilter pfilter);
    }

    public interface IProjectDAL
    {
        Project Load(int strategyID, int projectID);
        void Save(Project proj);
        void Save(List<Project> projs);
        void Delete(int strategyID, int projectID);
        List<Project> GetList(int stratID);
    }

    public interface ISegmentDAL
    {
        Segment Load(int strategyID, int segmentID);
        void Save(Segment seg);
        void Save(List<Segment> segs,int strategyID);
        void Delete(int strategyID, int projectID);
        List<Segment> GetList(short filterID, int stratID);
        List<Segment> GetList(int stratID);
    }

    public interface IStrategyDAL : IDAL
    {
        List<Strategy> GetList();
        string InUse(int id);
        Strategy Load(int ID);
        Strategy Load(string name);
        void Delete(int ID);
        void Save(Strategy strategy);
    }

    /// <summary>
    /// Groups one DAL per object-model area so a caller can reach them all through a single
    /// instance. ISummaryDAL and IPlannerFilterDAL have no property here.
    /// </summary>
    public interface IStrategyDALs : IDAL
    {
        IOptimizeOverallBudgetDAL OptimizeOverallBudget { get; }
        IOptimizeSubtypeBudgetDAL OptimizeSubtypeBudget { get; }
        IOptimizeTreatmentBudgetDAL OptimizeTreatmentBudget { get; }
        IPlanDAL Plan { get; }
        IPlannerDAL Planner { get; }
        IProjectDAL Project { get; }
        ISegmentDAL Segment { get; }
        IStrategyDAL Strategy { get; }
        ISurfaceSubtypeDAL SurfaceSubtype { get; }
        ITreatmentDAL Treatment { get; }
    }
    
    public interface ISummaryDAL
    {
        Summary Load(int ID);
        void Save(Summary sum);
        void Save(List<Summary> sums);
        void Delete(int ID);
        List<Summary> GetList(int stratID);
    }
    
    public interface ISurfaceSubtypeDAL
    {
        SurfaceSubtype Load(int strategyID, int subtypeID);
        void Save(SurfaceSubtype sst);
        void Save(List<SurfaceSubtype> ssts, int strategyID);
        void Delete(int strategyID, int subtypeID);
        List<SurfaceSubtype> GetList();
        List<SurfaceSubtype> GetListFromStrategy(int strategyID);
    }

    public interface ITreatmentDAL
    {
        void Save(Treatment treat);
        /// <summary>
        /// The batch Save mirrors the Optimize budget DALs, taking a list, a strategy ID and an
        /// optimized flag.
        /// </summary>
        void Save(List<Treatment> treatments, int strategyID, bool optimized);
        /// <summary>
        /// Treatments are read either by surface-type ID or by strategy ID.
        /// </summary>
        List<Treatment> GetSubTypeList(int surfTypeID);
        List<Treatment> GetStratList(int strategyID);
    }
}
