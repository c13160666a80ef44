/*
 * Serves as the single entry point to the linear pavement-mark data-access objects. Each property
 * builds its DAL on first access, passes in this object's connection provider, and stores it in a
 * backing field. Later reads return that same instance, so every DAL reached through one of these
 * objects shares the same provider.
 */
using System.Diagnostics;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.LDC.PavementMark.Linear
{
  public class LinearMarkSQLiteDataAccessLayer : DALBase, ILinearMarkOMDataAccessLayer
  {
    #region Member Variables

    /// <summary>
    /// Each field stays null until its property is first read, then holds the cached DAL for the
    /// life of this object.
    /// </summary>
    private SegmentDAL _SegmentDAL;
    
    private LinearMarkDAL _LinearMarkDAL;
    
    private LinearMarkDataManagerDAL _LinearMarkDataManagerDAL;

    private LinearMarkTypeDAL _LinearMarkTypeDAL;
    private InspectionDAL _Inspection;
    private ProjectDAL _Project;
    private DataCollectDAL _DataCollect;
    private ILinearDefaultDAL _LinearDefault;
    private IGenericLookupDAL _GenericLookup;
    private ILinearMarkTypePartialDAL _LinearMarkTypePartial;
    private IMultiplierLookupDAL _MultiplierLookup;

    #endregion

    /// <summary>
    /// Being internal, the constructor lets only code in this assembly create the object.
    /// </summary>
    internal LinearMarkSQLiteDataAccessLayer(IDBConnectionProvider connectionProvider)
      : base(connectionProvider)
    { }
    public ISegmentDAL Segment
    {
      [DebuggerStepThrough]
      get {
        // The ?? with an assignment builds the DAL once and then keeps returning the stored
        // instance. The other properties follow the same pattern.
        return _SegmentDAL ?? (_SegmentDAL = new SegmentDAL(this.ConnectionProvider));        
      }
    }

    public ILinearMarkDAL LinearMark
    {
      [DebuggerStepThrough]
      get {

        return _LinearMarkDAL ?? (_LinearMarkDAL = new LinearMarkDAL(this.ConnectionProvider));
      }
    }

    public ILinearMarkDataManagerDAL LinearMarkDataManager
    {
      [DebuggerStepThrough]
      get {

        // LinearMarkDataManager and the typed DALs below are separate objects, but they all
        // receive the same ConnectionProvider.
        return _LinearMarkDataManagerDAL ?? (_LinearMarkDataManagerDAL = new LinearMarkDataManagerDAL(this.ConnectionProvider));
      }
    }

    public ILinearMarkTypeDAL LinearMarkType
    {
      [DebuggerStepThrough]
      get {

        return _LinearMarkTypeDAL ?? (_LinearMarkTypeDAL = new LinearMarkTypeDAL(this.ConnectionProvider));
      }
    }

    public IInspectionDAL Inspection
    {
      [DebuggerStepThrough]
      get { 
      
        return _Inspection ?? (_Inspection = new InspectionDAL(ConnectionProvider));
      }
    }

    public IProjectDAL Project
    {
      [DebuggerStepThrough]
      get {
        return _Project ?? (_Project = new ProjectDAL(this.ConnectionProvider));   
      }
    }

    public IDataCollectDAL DataCollect
    {
      [DebuggerStepThrough]
      get {

        return _DataCollect ?? (_DataCollect = new DataCollectDAL(ConnectionProvider));
      }
    }

    public ILinearDefaultDAL LinearDefault
    {
      [DebuggerStepThrough]
      get {

        return _LinearDefault ?? (_LinearDefault = new LinearDefaultDAL(ConnectionProvider));
      }
    }

    public ILinearMarkTypePartialDAL LinearMarkTypePartial
    {
      [DebuggerStepThrough]
      get {
        return _LinearMarkTypePartial ?? (_LinearMarkTypePartial = new LinearMarkTypePartialDAL(ConnectionProvider));   
      }
    }

  }
}
