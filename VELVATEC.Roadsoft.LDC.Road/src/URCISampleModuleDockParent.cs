/*
 * Runs a docked window for recording URCI samples on the road network from GPS fixes. Add and
 * Adjust drive a two-click sequence: the first click stores the starting fix in _NewSample and
 * sets _IsLocatingSample. The second click stores the end fix, builds the sample's arc from one or
 * more framework segment shapes and lets the user edit it in MapGuardrailAdd. It then writes the
 * URCI_Sample and URCI_SampleAppliesTo rows in one transaction before adding the shape to the
 * plugin layer and selecting it. Map selection sets the current sample in _URCISampleDataManager
 * and fills the previous and next buttons, and the dock layout is kept as XML in application
 * settings.
 */
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Common.DB.PCL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Road.OM;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;
using VELVATEC.Roadsoft.LDC.Road.Properties;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.LDC.Road
{
	public partial class URCISampleModuleDockParent : PluginDockContent
	{
		/// <summary>
		/// Holds the begin and end GPS fixes of a sample being located, plus its running length.
		/// ResetForm replaces it with a default value, so Length starts at zero for each sample;
		/// the multi-segment branch of LocateSample relies on this when it adds to Length.
		/// </summary>
		internal struct NewSampleLocation
		{
			internal DirectionOfTravel BegDirectionTravel;
            internal double BMP ;
            internal int BegPRNo;
            internal int BegFWSegID;
            internal double BegFWSegBMP;
            internal double BegFWSegEMP;
            internal double BegLatitude;
            internal double BegLongitude;
            internal TatukGIS.NDK.TGIS_ShapePoint BegSnapPoint;

            internal DirectionOfTravel EndDirectionTravel;
            internal double EMP ;
            internal int EndPRNo;
            internal int EndFWSegID;
            internal double EndFWSegBMP;
            internal double EndFWSegEMP;
            internal double EndLatitude;
            internal double EndLongitude;
            internal TatukGIS.NDK.TGIS_Shape EndSnapPoint;

            internal double Length ;
		}


        /// <summary>
        /// When true, SaveCurrentDockPanelState skips saving, so the default layout written by
        /// ResetDockPanelState is not overwritten when the window closes.
        /// </summary>
        bool _ResetDockState;
        URCISampleDataManager _URCISampleDataManager;
        /// <summary>
        /// Shape UIDs of the neighbouring samples for the previous and next buttons; -1 means there
        /// is no neighbour.
        /// </summary>
        int _PreviousSampleUID;
        int _NextSampleUID;
        URCISampleForm _URCISampleForm;
        NewSampleLocation _NewSample;
        /// <summary>
        /// True between the first and second clicks of a locate sequence; ResetForm clears it.
        /// </summary>
        bool _IsLocatingSample;
        /// <summary>
        /// Set by AdjustSampleLocation so that the second click updates the current sample instead
        /// of inserting a new one.
        /// </summary>
        bool _IsAdjustingSample;

        /// <summary>
        /// Framework segments covered by the sample being located. It is recreated on each second
        /// click and filled as a side effect of GetIntersectionPointIDs.
        /// </summary>
        private DataTable _FWSegsDataTable;


		public URCISampleModuleDockParent(LDCManager ldcManager) : base(ldcManager)
		{
            //
            //The InitializeComponent() call is required for Windows Forms designer support.
            //
			InitializeComponent();
            _NextURCISampleButton.Image = Resources.RightScroll;
            _PreviousURCISampleButton.Image = Resources.LeftScroll;
            _SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.disk;
            _AddButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _AdjustButton.Image = Resources.adjust;

            // This is our DAL for storage & retrieval of road data
            RoadSQLiteDataAccessLayer dal = new RoadSQLiteDataAccessLayer(ldcManager.ConnectionInfo,false);
            // This assigns the static OMDAL whose ConnectionProvider every database helper in this
            // class uses to open its connections.
            VELVATEC.Roadsoft.Road.OM.DAL.OMDAL = dal;
            // ResetDelegate is given ResetDockPanelState, which copies the default layout into
            // settings and blocks the closing save.
            this.ResetDelegate = () =>
            {
                ResetDockPanelState();
            };
        }

        #region Saving & Restoring state

        /// <summary>
		/// Restores our saved dock state, or shows the default state of the window 
		/// </summary>
		private void ApplySavedDockPanelState()
		{
			// Filled by the local persister while LoadFromXml runs, so after loading it tells
			// whether the saved XML contained the sample form.
			List<Type> loadedFormTypes = new List<Type>();

			DeserializeDockContent deserializeDockContent = new DeserializeDockContent(PanelPersisterForLoad);

			//The persister specifies which window to open, if the window is not already open.

			string state = Settings.Default.DockPanelStateXML;
			Trace.WriteLine("Using the following dock panel state: " + Environment.NewLine + state, this.GetType().Name);
			// With no saved state, loading is skipped and the form falls through to the default
			// placement below.
			if(string.IsNullOrEmpty(state) == false)
			{
				using(MemoryStream mem = new MemoryStream())
				using(StreamWriter writer = new StreamWriter(mem, Encoding.Unicode))
				{
					// The XML string is written into a stream and rewound, because LoadFromXml
					// reads from the stream's current position.
					writer.Write(state);
					writer.Flush();
					mem.Seek(0, SeekOrigin.Begin);
					_DockPanel.LoadFromXml(mem, deserializeDockContent);
				}
			}

			//If we haven't loaded the window, then just show it in the default location
			if(!loadedFormTypes.Contains(typeof(URCISampleForm)))
			{
				// The form is shown with default docking when the saved layout did not restore it,
				// for example when the XML is empty or holds only other windows.
				_URCISampleForm.Show(_DockPanel);
			}

			IDockContent PanelPersisterForLoad(string persistString)
			{
				// Matches on the full type name the dock panel stored for the form, and returns
				// the existing form instance instead of creating one.
				if(persistString == this._URCISampleForm.GetType().ToString())
				{
					loadedFormTypes.Add(typeof(URCISampleForm));
					return this._URCISampleForm;
				}
                else
                {
                    // Any other serialized window is skipped by .LoadFromXml() when null is returned.
                    return null; 
                }
			}
		}

		/// <summary>
		/// Saves the current dock state to a public setting
		/// </summary>
		private void SaveCurrentDockPanelState()
		{
            try {
                // After a reset the current layout is not saved, so the default copied into
                // settings survives this close.
                if (!_ResetDockState) {
                    // SaveAsXml writes to a file, so the layout goes through a temporary file
                    // under LocalAppDataPath and is read back into the setting.
                    string tempFile = CoreUtils.LocalAppDataPath + Path.GetFileName(Path.GetTempFileName());
                    try {
                        _DockPanel.SaveAsXml(tempFile);
                        string xml = File.ReadAllText(tempFile);
                        Settings.Default.DockPanelStateXML = xml;
                        Settings.Default.Save();
                    }
                    finally {
                        // A failure to delete the temp file is only traced, so it does not hide a
                        // save error or stop the window closing.
                        try {
                            File.Delete(tempFile);
                        }
                        catch (Exception ex) {
                            Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to delete temp dockpanel state persistance file: " + tempFile + " : " + ex.ToHumanReadableString(), this.GetType().Name);
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Any other failure is displayed and closing continues.
                CommonUtils.DisplayException(ex);
            }
		}

		public void ResetDockPanelState()
		{
			// Copies the default layout into the saved setting and flags _ResetDockState so that
			// the closing save does not overwrite it.
			Settings.Default.DockPanelStateXML = Settings.Default.DefaultDockPanelStateXML;
			Settings.Default.Save();
			_ResetDockState = true;
		}

		#endregion

		#region Calculation Helpers

		/// <summary>
		/// Creates a <see cref="DataTable"/> that will be filled with Framework segments
		/// when locating a sample.
		/// </summary>
		/// <returns>The table.</returns>
		private DataTable CreateFWSegmentDataTable()
		{
			// The columns match the rows GetIntersectionPointIDs appends and the fields
			// LocateSample reads when it turns them into URCI_SampleAppliesTo rows.
			DataTable table = new DataTable
			{
				Columns =
					{
						{"PRNo", typeof (int)},
						{"FWSegID", typeof (int)},
						{"BMP", typeof (decimal)},
						{"EMP", typeof (decimal)}
					}
			};

			return table;
		}

		/// <summary>
		/// Reads a framework segment's road number, begin and end point identifiers and milepoints
		/// from FWSegMst. It also appends a PRNo/FWSegID/BMP/EMP row for that segment to
		/// _FWSegsDataTable, so the table must already exist, and each call adds one row even for a
		/// segment listed before. LocateSample compares the BPT and EPT strings to work out which
		/// ends of two segments meet.
		/// </summary>
		private void GetIntersectionPointIDs(int fwsegID, out int prno, out string bpt, out string ept, out decimal bmp, out decimal emp)
		{
			using(DataTable table = new DataTable())
			{
				table.Columns.Add("PRNo", typeof (int));
				table.Columns.Add("BPT", typeof (string));
				table.Columns.Add("EPT", typeof (string));
				table.Columns.Add("BMP", typeof (decimal));
				table.Columns.Add("EMP", typeof (decimal));

				using(var conn = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.ConnectionProvider.CreateConnection(true))
				{
					conn.Open();
					using(var cmd = conn.CreateCommand())
					{
						cmd.CommandType = CommandType.Text;
						cmd.CommandText =
							@"SELECT PRNo, BPT, EPT, BMP, EMP
	                                    FROM FWSegMst
	                                    WHERE FWSegID=@FWSegID";
						cmd.AddParameterWithValue("@FWSegID", fwsegID);
						using(var dbr = cmd.ExecuteReader())
						{
							table.Load(dbr);
						}
					}
					conn.Close();
				}

				if(table.Rows.Count == 0)
				{
					// A missing segment throws; LocateSample catches it, shows the error and
					// resets the form.
					throw new RoadOMException(table.Rows.Count + " rows returns when at least 1 was expected.");
				}

				// Only the first row is used if FWSegID matches more than one.
				DataRow row = table.Rows[0];
				prno = (int)row["PRNo"];
				bpt = row["BPT"].ToSafeString();
				ept = row["EPT"].ToSafeString();
				bmp = (decimal)row["BMP"];
				emp = (decimal)row["EMP"];

				DataRow newR = _FWSegsDataTable.NewRow();
				newR["PRNo"] = prno;
				newR["FWSegID"] = fwsegID;
				newR["BMP"] = bmp;
				newR["EMP"] = emp;

				_FWSegsDataTable.Rows.Add(newR);
			}
		}

		/// <summary>
		/// Returns the most recently inspected sample other than sampleID whose applies-to range covers bmp on road
		/// prno, or 0 when none exists. The range is half-open: BMP &lt;= bmp &lt; EMP. The query runs on its own
		/// connection, which still sees the applies-to rows of a sample being adjusted that the save has deleted.
		/// </summary>
		private int GetLatestSampleID(int prno, decimal bmp, int sampleID)
		{
			using(DataTable table = new DataTable())
			{
				table.Columns.Add("SampleID", typeof (int));

				using(var conn = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.ConnectionProvider.CreateConnection(true))
				{
					conn.Open();
					using(var cmd = conn.CreateCommand())
					{
						cmd.CommandType = CommandType.Text;
					    cmd.CommandText =
					        @"SELECT URCI_SampleAppliesTo.SampleID
	                                       FROM URCI_SampleAppliesTo
                                             INNER JOIN URCI_Sample ON URCI_SampleAppliesTo.SampleID=URCI_Sample.ID
	                                       WHERE URCI_SampleAppliesTo.PRNO=@PRNo AND URCI_SampleAppliesTo.BMP<=@BMP AND URCI_SampleAppliesTo.EMP>@BMP
                                             AND URCI_Sample.ID<>@SampleID
                                          ORDER BY URCI_Sample.InspectionDate DESC ";
						cmd.AddParameterWithValue("@PRNo", prno);
						cmd.AddParameterWithValue("@SampleID", sampleID);
						cmd.AddParameterWithValue("@BMP", bmp);
						using(var dbr = cmd.ExecuteReader())
						{
							table.Load(dbr);
						}
					}
					conn.Close();
				}

				// When no sample covers the milepoint, the method returns 0, and LocateSample then
				// builds the applies-to rows from the located segments.
				if(table.Rows.Count == 0)
				{
					return 0;
				}

				// Rows are ordered by InspectionDate descending, so the first row is the newest
				// covering sample.
				return (int)table.Rows[0]["SampleID"];
			}
		}
        #endregion Calculation Helpers

    }

    #region New URCI Sample
    partial class URCISampleModuleDockParent
    {

        /// <summary>
        /// Captures the starting location for a new sample.
        /// </summary>
        private void LocateSample()
        {
            // Without a GPS helper no fix can be taken, so the sequence is cancelled and the
            // controls are re-enabled.
            if (LDCManager.GPSHelper == null) {
                ToggleControls(true);
                ResetForm();
                return;
            }

            // First click: it records the begin fix, disables the other controls and relabels Add.
            // This return is outside the try, so the finally that re-enables the controls only
            // runs after the second click.
            if (_IsLocatingSample == false) {

                _NewSample.BegDirectionTravel = LDCManager.GPSHelper.CurrentDirectionOfTravel;
                _NewSample.BegFWSegID = LDCManager.GPSHelper.CurrentReferencedPoint.FWSegID;
                _NewSample.BegFWSegBMP = (double) LDCManager.GPSHelper.CurrentReferencedPoint.BMP;
                _NewSample.BegFWSegEMP = (double) LDCManager.GPSHelper.CurrentReferencedPoint.EMP;
                _NewSample.BegLatitude = LDCManager.GPSHelper.Position.Latitude;
                _NewSample.BegLongitude = LDCManager.GPSHelper.Position.Longitude;
                _NewSample.BegPRNo = LDCManager.GPSHelper.CurrentReferencedPoint.PR.PRNo;
                _NewSample.BegSnapPoint = LDCManager.GPSHelper.CarShape;
                _NewSample.BMP = (double) LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint;

                ToggleControls(false);
                // Let the user know they can hit Add Sample again to create the sample
                _AddButton.Text = "End Of Sample";

                _IsLocatingSample = true;

                return;
            }

            try {
                _NewSample.EndDirectionTravel = LDCManager.GPSHelper.CurrentDirectionOfTravel;
                _NewSample.EndFWSegID = LDCManager.GPSHelper.CurrentReferencedPoint.FWSegID;
                _NewSample.EndFWSegBMP = (double) LDCManager.GPSHelper.CurrentReferencedPoint.BMP;
                _NewSample.EndFWSegEMP = (double) LDCManager.GPSHelper.CurrentReferencedPoint.EMP;
                _NewSample.EndLatitude = LDCManager.GPSHelper.Position.Latitude;
                _NewSample.EndLongitude = LDCManager.GPSHelper.Position.Longitude;
                _NewSample.EndPRNo = LDCManager.GPSHelper.CurrentReferencedPoint.PR.PRNo;
                _NewSample.EndSnapPoint = LDCManager.GPSHelper.CarShape;
                // Second click: the end fix is recorded the same way, with its milepoint stored in
                // EMP.
                _NewSample.EMP = (double) LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint;

                // Rebuilt for each sample, before any GetIntersectionPointIDs call appends to it.
                _FWSegsDataTable = CreateFWSegmentDataTable();

                // Begin and end on the same segment at the same milepoint give a zero-length
                // sample, which is dropped without a message.
                if (_NewSample.BegFWSegID == _NewSample.EndFWSegID && _NewSample.BMP == _NewSample.EMP) {

                    ToggleControls(true);
                    ResetForm();
                    return;
                }
                #region Check If On Same PRNo
                // Begin and end fixes on different roads (different PRNo) are rejected with a
                // message.
                if (_NewSample.BegPRNo != _NewSample.EndPRNo) {
                    MessageBox.Show(this, "A sample cannot be located on two different roads.", "Invalid Sample Location",
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    ToggleControls(true);
                    ResetForm();
                    return;
                }
                #endregion

                #region Determine Layer and Create Shape
                // The begin segment's shape is found on the framework segment layer by FWSegID and
                // made editable so it can be cut into pieces.
                MapLayer fwLayer = LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)];
                TatukGIS.NDK.TGIS_LayerVector fwVector = (TatukGIS.NDK.TGIS_LayerVector) fwLayer;
                TatukGIS.NDK.TGIS_ShapeArc fwSegShape = (TatukGIS.NDK.TGIS_ShapeArc) fwVector.FindFirst(fwVector.Extent, "FWSegID=" + _NewSample.BegFWSegID.ToString());
                fwSegShape = (TatukGIS.NDK.TGIS_ShapeArc)fwSegShape.MakeEditable();
                #endregion
                var allShapes= new MapLayerBindingList<MapLayer>();
                TatukGIS.NDK.TGIS_ShapeArc sampleShape = null;
                TatukGIS.NDK.TGIS_ShapeArc tempFirstShape;
                TatukGIS.NDK.TGIS_ShapeArc tempLastShape;
                Dictionary<TatukGIS.NDK.TGIS_Shape, int> foundShapes;

                #region Grab Segment Shape
                // Same segment: the arc is cut from the lower milepoint to the higher one, in
                // whichever order the fixes were taken. The first cut keeps the arc from the lower
                // milepoint's measure onward. The second measures the higher milepoint against the
                // remaining piece and keeps the piece from its start up to that point.
                if (_NewSample.BegFWSegID == _NewSample.EndFWSegID)
                {
                    double begMeasureFW = fwSegShape.Length() * (SharedUtils.PercentOfSegment(_NewSample.BegFWSegBMP, _NewSample.BegFWSegEMP, _NewSample.EMP > _NewSample.BMP ? _NewSample.BMP : _NewSample.EMP));
                    tempFirstShape = fwSegShape.GetSegment(begMeasureFW, 1e100);
                    double endMeasureFW = tempFirstShape.Length() * SharedUtils.PercentOfSegment(_NewSample.EMP > _NewSample.BMP ? _NewSample.BMP : _NewSample.EMP, _NewSample.BegFWSegEMP, _NewSample.EMP > _NewSample.BMP ? _NewSample.EMP : _NewSample.BMP);
                    sampleShape = tempFirstShape.GetSegment(0, endMeasureFW);
                    // Length is the absolute milepoint difference, computed in decimal; for
                    // example BMP 1.500 and EMP 1.200 give 0.300 without the rounding noise of a
                    // double subtraction.
                    _NewSample.Length = Math.Abs((double)((decimal)_NewSample.EMP - (decimal)_NewSample.BMP));

                    int prno = 0;
                    string bpt = string.Empty;
                    string ept = string.Empty;
                    decimal bmp;
                    decimal emp;
                    // Called for its side effect: it puts this one segment into _FWSegsDataTable
                    // for the applies-to rows.
                    GetIntersectionPointIDs(_NewSample.BegFWSegID, out prno, out bpt, out ept, out bmp, out emp);
                }
                else
                {
                    bool foundOrientation = false;
                    int prno;
                    string bpt, ept;
                    decimal bmp, emp;
                    // These two calls add the begin and end segments to _FWSegsDataTable and
                    // return their end point identifiers.
                    GetIntersectionPointIDs(_NewSample.BegFWSegID, out prno, out bpt, out ept, out bmp, out emp);

                    int eprno;
                    string ebpt, eept;
                    decimal ebmp, eemp;
                    GetIntersectionPointIDs(_NewSample.EndFWSegID, out eprno, out ebpt, out eept, out ebmp, out eemp);

                    // Direction comes from which end points the two segments share, and it
                    // overrides the GPS direction captured with each fix. Example: the begin
                    // segment has BPT A and EPT B, and the end segment has BPT B and EPT C. The
                    // end segment touches the begin segment's EPT, so BegDirectionTravel becomes
                    // Decremental. The begin segment's EPT is the end segment's BPT, so
                    // EndDirectionTravel is Decremental too.
                    if (ebpt == bpt || eept == bpt)
                    {
                        foundOrientation = true;
                        _NewSample.BegDirectionTravel = DirectionOfTravel.Incremental;
                    }
                    else if (ebpt == ept || eept == ept)
                    {
                        foundOrientation = true;
                        _NewSample.BegDirectionTravel = DirectionOfTravel.Decremental;
                    }
                    if (bpt == ebpt || ept == ebpt)
                    {
                        foundOrientation = true;
                        _NewSample.EndDirectionTravel = DirectionOfTravel.Decremental;
                    }
                    else if (bpt == eept || ept == eept)
                    {
                        foundOrientation = true;
                        _NewSample.EndDirectionTravel = DirectionOfTravel.Incremental;
                    }

                    // Comma-separated FWSegID list used in the IN filter below; intermediate
                    // segments are appended to it.
                    string segments = _NewSample.BegFWSegID.ToString() + "," + _NewSample.EndFWSegID.ToString();
                    // When the two segments share no end point, TatukGIS shortest path finds the
                    // route between them. It runs from a point taken on the begin arc with
                    // GetPointOnLine(0, 0) to the same kind of point on the end arc. Each path
                    // item's Name is parsed as a segment ID.
                    if (foundOrientation == false) {
                        
                        TatukGIS.NDK.TGIS_Point pt1 = fwSegShape.GetPointOnLine(0, 0);
                        fwSegShape = (TatukGIS.NDK.TGIS_ShapeArc)fwVector.FindFirst(fwVector.Extent, "FWSegID=" + _NewSample.EndFWSegID.ToString());
                        fwSegShape = (TatukGIS.NDK.TGIS_ShapeArc)fwSegShape.MakeEditable();
                        TatukGIS.NDK.TGIS_Point pt2 = fwSegShape.GetPointOnLine(0, 0);
                        TatukGIS.NDK.TGIS_ShortestPath path = new TatukGIS.NDK.TGIS_ShortestPath(fwVector.Viewer);
                        path.StoragePath = Path.GetTempFileName();
                        path.LoadTheData(fwVector);
                        path.RoadName = "FWSegID";
                        path.UpdateTheData();
                        path.StartPos(pt1, 0);
                        path.StopPos(pt2, 0);
                        // With no route, pending edits on the framework layer are reverted and the
                        // sequence is cancelled; the outer finally then re-enables the controls.
                        if (path.ItemsCount == 0) {
                            fwVector.RevertAll();
                            ResetForm();
                            return;
                        }
                        for (int i = 0; i < path.ItemsCount; i++) {
                            string tempSegID = path.get_Items(i).Name;
                            // Each intermediate segment sets the directions from the end points it
                            // shares with the begin or end segment, using the same rules as above.
                            // It is added to the segment list and, through
                            // GetIntersectionPointIDs, to _FWSegsDataTable.
                            if (tempSegID != _NewSample.BegFWSegID.ToString() && tempSegID != _NewSample.EndFWSegID.ToString()) {
                                int tempInt = 0;
                                int tempPRNo = 0;
                                string tempBpt = string.Empty;
                                string tempEpt = string.Empty;
                                decimal tempBmp;
                                decimal tempEmp;
                                Int32.TryParse(tempSegID, out tempInt);
                                GetIntersectionPointIDs(tempInt, out tempPRNo, out tempBpt, out tempEpt, out tempBmp, out tempEmp);
                                if (tempBpt == bpt || tempEpt == bpt)
                                {
                                    _NewSample.BegDirectionTravel = DirectionOfTravel.Incremental;
                                }
                                else if (tempBpt == ept || tempEpt == ept)
                                {
                                    _NewSample.BegDirectionTravel = DirectionOfTravel.Decremental;
                                }
                                if (tempBpt == ebpt || tempEpt == ebpt)
                                {
                                    _NewSample.EndDirectionTravel = DirectionOfTravel.Decremental;
                                }
                                else if (tempBpt == eept || tempEpt == eept)
                                {
                                    _NewSample.EndDirectionTravel = DirectionOfTravel.Incremental;
                                }
                                
                                segments = segments + "," + tempInt.ToString();
                            }
                        }
                        // Reverts the MakeEditable changes made to framework shapes, so the
                        // framework layer itself is left unaltered.
                        fwVector.RevertAll();
                    }

                    List<TatukGIS.NDK.TGIS_ShapeArc> shapes = new List<TatukGIS.NDK.TGIS_ShapeArc>();
                    TatukGIS.NDK.TGIS_Shape _FWSegShape = fwVector.FindFirst(fwVector.Extent, "FWSegID IN (" + segments + ")");

                    // Each listed segment is copied, trimmed if it is the begin or end segment,
                    // and its covered milepoint span is added to Length, which starts at zero
                    // after ResetForm.
                    while (_FWSegShape != null) {
                        _FWSegShape.MakeEditable();
                        TatukGIS.NDK.TGIS_ShapeArc copiedShape = (TatukGIS.NDK.TGIS_ShapeArc)_FWSegShape.CreateCopy();
                        decimal segBmp;
                        decimal segEmp;
                        decimal.TryParse(_FWSegShape.GetField("BMP").ToString(), out segBmp);
                        decimal.TryParse(_FWSegShape.GetField("EMP").ToString(), out segEmp);
                        
                        if (_FWSegShape.GetField("FWSegID").ToString() == _NewSample.BegFWSegID.ToString()) {
                            // Begin segment, Decremental: the arc from the begin fix onward is
                            // kept and segment EMP minus BMP is added. Incremental: the arc up to
                            // the fix is kept and BMP minus segment BMP is added. Example: for a
                            // segment from 1.000 to 2.000 with BMP 1.700, Decremental adds 0.300.
                            double begMeasureFW = SharedUtils.PercentOfSegment(_NewSample.BegFWSegBMP, _NewSample.BegFWSegEMP, _NewSample.BMP) * copiedShape.Length();
                            if (_NewSample.BegDirectionTravel == DirectionOfTravel.Decremental) {
                                copiedShape = copiedShape.GetSegment(begMeasureFW, 1e100);
                                _NewSample.Length = (double)((decimal)_NewSample.Length + (segEmp - (decimal)_NewSample.BMP));
                            }
                            else {
                                copiedShape = copiedShape.GetSegment(0, begMeasureFW);
                                _NewSample.Length = (double)((decimal)_NewSample.Length + ((decimal)_NewSample.BMP - segBmp));
                            }
                        }
                        else if (_FWSegShape.GetField("FWSegID").ToString() == _NewSample.EndFWSegID.ToString()) {
                            TatukGIS.NDK.TGIS_ShapeArc tempShape = (TatukGIS.NDK.TGIS_ShapeArc)copiedShape.CreateCopy();
                            // The end segment mirrors this. Incremental keeps the arc from the end
                            // fix onward and adds segment EMP minus EMP; Decremental keeps it up
                            // to the fix and adds EMP minus segment BMP.
                            double endMeasureFW = SharedUtils.PercentOfSegment(_NewSample.EndFWSegBMP, _NewSample.EndFWSegEMP, _NewSample.EMP) * copiedShape.Length();
                            if (_NewSample.EndDirectionTravel == DirectionOfTravel.Incremental) {
                                copiedShape = copiedShape.GetSegment(endMeasureFW, 1e100);
                                _NewSample.Length = (double)((decimal)_NewSample.Length + (segEmp - (decimal)_NewSample.EMP));
                            }
                            else {
                                copiedShape = copiedShape.GetSegment(0, endMeasureFW);
                                _NewSample.Length = (double)((decimal)_NewSample.Length + ((decimal)_NewSample.EMP - segBmp));
                            }
                        }
                        else
                        {
                            // Intermediate segments count their whole milepoint span.
                            _NewSample.Length = (double)((decimal)_NewSample.Length + (segEmp - segBmp));
                        }
                        shapes.Add((TatukGIS.NDK.TGIS_ShapeArc)copiedShape.CreateCopy());
                        _FWSegShape = fwVector.FindNext();
                    }

                    // The trimmed pieces are joined into a single arc for the sample.
                    sampleShape = TatukUtils.UnionArcs(shapes);
                }
                #endregion

                TatukUtils.CreateOffsetLines(sampleShape,out tempFirstShape, out tempLastShape);
                // Framework segments within the GPS helper's MaxAddAssetDistance of the new arc,
                // keyed by FWSegID, are passed to the editing dialog.
                foundShapes = fwLayer.GetIntersectingShapes(sampleShape, LDCManager.GPSHelper.MaxAddAssetDistance, "FWSegID");
                #region Send to Map Edit Manager
                // The user can adjust the arc in MapGuardrailAdd. Anything but OK cancels; on OK
                // the dialog's shape replaces fwSegShape as the shape to store.
                using (MapGuardrailAdd dlg = new MapGuardrailAdd(LDCManager,sampleShape,sampleShape,1,_NewSample.Length,allShapes,foundShapes,true)) {
                    if (dlg.ShowDialog() != DialogResult.OK) {
                        ResetForm();
                        return;
                    }
                    fwSegShape = (TatukGIS.NDK.TGIS_ShapeArc)dlg.NewGrailShape.CreateCopy();
                }
                #endregion            

                long newShapeID = 0;
                int newSampleID = -1;

                #region Data Layer Save
                // Milepoints are stored ascending, so for a sample located with BMP above EMP the
                // milepoints are swapped together with the begin and end coordinates. Example: BMP
                // 2.400 and EMP 2.100 are stored as 2.100 to 2.400.
                if (_NewSample.BMP > _NewSample.EMP) {
                    double temp = _NewSample.BMP;
                    double tempLat = _NewSample.BegLatitude;
                    double tempLong = _NewSample.BegLongitude;
                    _NewSample.BMP = _NewSample.EMP;
                    _NewSample.EMP = temp;
                    _NewSample.BegLatitude = _NewSample.EndLatitude;
                    _NewSample.EndLatitude = tempLat;
                    _NewSample.BegLongitude = _NewSample.EndLongitude;
                    _NewSample.EndLongitude = tempLong;
                }
                using(var conn = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.ConnectionProvider.CreateConnection(true)) {
                    conn.Open();
                    using(var t = conn.BeginTransaction()) {
                        try
                        {
                            #region Save Data
                            // Adjusting rewrites the current sample's row in place and recomputes
                            // its area from the sample's existing width. It also deletes the
                            // sample's applies-to rows so they are rebuilt below within the same
                            // transaction.
                            if (_IsAdjustingSample)
                            {
                                short areaInSquareFeet = (short)URCIUtils.GetAreaInSquareFeet(_URCISampleDataManager.CurrentURCISample.Width, (decimal)_NewSample.BMP, (decimal)_NewSample.EMP);
                                newShapeID = _URCISampleDataManager.CurrentURCISample.ID;
                                Int32.TryParse(newShapeID.ToString(), out newSampleID);
                                VELVATEC.Common.DB.DALUtils.Inline.ExecuteNonQuery(t, @"UPDATE URCI_Sample SET [Length] = @Length,
		                          Area = @Area,
		                          PRNo = @PRNo,
		                          BMP = @BMP,
		                          EMP = @EMP,
		                          BegLatitude = @BegLatitude,
		                          BegLongitude = @BegLongitude,
		                          EndLatitude = @EndLatitude,
		                          EndLongitude = @EndLongitude
                             WHERE ID = @ID", new object[] {
                                        "@ID", newSampleID, 
                                        "@Area", areaInSquareFeet, 
                                        "@BegLatitude", _NewSample.BegLatitude, 
                                        "@BegLongitude", _NewSample.BegLongitude, 
                                        "@EndLatitude", _NewSample.EndLatitude, 
                                        "@EndLongitude", _NewSample.EndLongitude,
                                        "@BMP",_NewSample.BMP,
                                        "@EMP",_NewSample.EMP,
                                        "@Length",_NewSample.Length,
                                        "@PRNo",_NewSample.BegPRNo
                                        });

                                VELVATEC.Common.DB.DALUtils.Inline.ExecuteNonQuery(t, "DELETE FROM URCI_SampleAppliesTo WHERE SampleID = @ID", new object[] { "@ID", _URCISampleDataManager.CurrentURCISample.ID });
                            }
                            else
                            {
                                // A new sample is inserted with width 14, the same value used to
                                // compute its area, and with today's date and the work crew.
                                // last_insert_rowid returns the new row's ID.
                                short areaInSquareFeet = (short)URCIUtils.GetAreaInSquareFeet(14, (decimal)_NewSample.BMP, (decimal)_NewSample.EMP);
                                newShapeID = (long)VELVATEC.Common.DB.DALUtils.Inline.GetScalar(t,
                                    @"INSERT INTO URCI_Sample (InspectionDate,Inspector,Remarks,Width,Length,Area,PRNo,BMP,EMP,BegLatitude,BegLongitude,EndLatitude,EndLongitude,TotalDeductValue,qValue,URCI,Rating,IsNew)
                             VALUES (@InspectionDate,@Inspector,'',14,@Length,@Area,@PRNo,@BMP,@EMP,@BegLatitude,@BegLongitude,@EndLatitude,@EndLongitude,0,0,0,'Undefined',1);
                             SELECT last_insert_rowid() AS [ID]", new object[] {
                                        "@InspectionDate", string.Format("{0:yyyy-MM-dd}",DateTime.Today ),
                                        "@Inspector", _URCISampleDataManager.LDCManager.Settings.WorkCrew, 
                                        "@Length" , _NewSample.Length, 
                                        "@Area" , areaInSquareFeet,
                                        "@PRNo" , _NewSample.BegPRNo, 
                                        "@BMP" , (decimal)_NewSample.BMP, 
                                        "@EMP" , (decimal)_NewSample.EMP,
                                        "@BegLatitude", _NewSample.BegLatitude, 
                                        "@BegLongitude", _NewSample.BegLongitude, 
                                        "@EndLatitude", _NewSample.EndLatitude,
                                        "@EndLongitude", _NewSample.EndLongitude });
                                Int32.TryParse(newShapeID.ToString(), out newSampleID);
                            }

                                // Now insert into the app-applies-to table:
                                if(newSampleID > 0) {
                                    // If an older sample covers the begin milepoint on this road,
                                    // its applies-to rows are copied; otherwise the segments
                                    // collected in _FWSegsDataTable are inserted.
                                    var latestSampleID = GetLatestSampleID(_NewSample.BegPRNo, (decimal)_NewSample.BMP, newSampleID);
                                    if (latestSampleID > 0) {
                                        VELVATEC.Common.DB.DALUtils.Inline.ExecuteNonQuery(t,
                                            @"INSERT INTO URCI_SampleAppliesTo (SampleID, FWSegID, PRNo, BMP, EMP)
                                   SELECT @NewSampleID, FWSegID, PRNo, BMP, EMP FROM URCI_SampleAppliesTo 
                                   WHERE SampleID=@PreviousSampleID ", new object[] {
                                            "@NewSampleID", newSampleID,
                                            "@PreviousSampleID", latestSampleID });
                                    }
                                    else {
                                        foreach(DataRow row in _FWSegsDataTable.Rows) {
                                            int prno = (int)row["PRNo"];
                                            int fwsegID = (int)row["FWSegID"];
                                            decimal bmp = (decimal)row["BMP"];
                                            decimal emp = (decimal)row["EMP"];

                                            VELVATEC.Common.DB.DALUtils.Inline.ExecuteNonQuery(t,
                                                @"INSERT INTO URCI_SampleAppliesTo (SampleID, FWSegID, PRNo, BMP, EMP)
                                         VALUES (@SampleID, @FWSegID, @PRNo, @BMP, @EMP)", new object[] {
                                                "@SampleID", newSampleID,
                                                "@BMP", bmp,
                                                "@EMP", emp,
                                                "@PRNo", prno,
                                                "@FWSegID", fwsegID });
                                        }
                                    }
                                }

                            #endregion
                      
                        }
                        catch (System.Exception saveEx)
                        {
                            // On any failure the transaction is rolled back and newShapeID is set
                            // to zero, so the finally below skips Commit and the later shape save
                            // is skipped.
                            t.Rollback();
                            newShapeID = 0;
                            throw new RoadOMException("Error saving URCI Sample location. URCI Sample not saved.", saveEx);
                        }
                        finally {
                            // The commit happens only when the data save finished with a positive
                            // ID.
                            if (newShapeID>0) {
                                t.Commit();
                            }
                        }

                        conn.Close();
                    }
                }
                #endregion


                #region Shape Layer Save
                if (newShapeID>0) {
                    try
                    {
                        // When adjusting, the old shape is removed before the new one is added
                        // under the same sample ID.
                        if (_IsAdjustingSample) {
                            PluginLayer.Delete(_URCISampleDataManager.CurrentURCISample.UID);
                        }
                        
                        // AddShape returns the shape held by the layer, and the fields are set on
                        // that shape. ID links it to its URCI_Sample row, and IsNew 1 selects the
                        // OrangeRed legend entry from SetRenderer.
                        fwSegShape = (TatukGIS.NDK.TGIS_ShapeArc)PluginLayer.AddShape(fwSegShape);
                        fwSegShape.SetField("ID", newSampleID);
                        fwSegShape.SetField("IsNew", 1);
                        PluginLayer.SaveAll();
                    }
                    catch (System.Exception saveEx) {
                        // The database row for a new sample is deleted again if the shape cannot
                        // be saved, so the table does not keep a sample with no shape. For an
                        // adjustment the exception is rethrown without deleting the row.
                        if (_IsAdjustingSample == false) {
                            URCISample tempSample = new URCISample(newSampleID);
                            if (tempSample != null) {
                                tempSample.Delete();
                            }
                            newShapeID = 0;
                            throw new RoadOMException("Error saving new URCI Sample. URCI Sample not saved.", saveEx);
                        }
                        throw new RoadOMException("Error saving adjusted URCI Sample shape.", saveEx);
                    }
                }
                #endregion
                #region Selection
                // Selecting the new shape on the active layer raises the selection event, which
                // makes it the current sample.
                if (newShapeID>0) {
                    LDCManager.ActiveLayer.ClearSelections(false);
                    LDCManager.ActiveLayer.SelectShape(fwSegShape.Uid);
                    LDCManager.ActiveLayer.Update();
                }
                #endregion
            }
            catch (Exception ex) {
                CommonUtils.DisplayException(ex);
            }
            finally {
                // Runs after every second click, including cancelled ones, so the controls come
                // back and the next click starts a fresh sequence.
                ToggleControls(true);
                ResetForm();
            }
        }

        /// <summary>
        /// Sets the properties necessary to create a new sample at the location of an existing sample
        /// </summary>
        private void AddSampleFromExisting()
        {
            try
            {
                // The current sample's shape is copied from the URCI sample map layer, so the new
                // sample gets the same geometry.
                TatukGIS.NDK.TGIS_ShapeArc fwSegShape = (TatukGIS.NDK.TGIS_ShapeArc)((TatukGIS.NDK.TGIS_LayerVector)LDCManager.MapLayers[VELVATEC.Roadsoft.Shared.SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.URCISample)].TGISLayer).GetShape(_URCISampleDataManager.CurrentURCISample.UID).CreateCopy();

                long newShapeID = 0;
                int newSampleID = -1;

                using(var conn = VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.ConnectionProvider.CreateConnection(true)) {
                    conn.Open();
                    using(var t = conn.BeginTransaction()) {
                        try
                        {
                            #region data save
                            // The new row takes its length, area, road, milepoints and coordinates
                            // from the current sample. It gets today's date, the work crew, and
                            // the same fixed width, empty remarks and zero scores as a located
                            // sample.
                            newShapeID = (long)VELVATEC.Common.DB.DALUtils.Inline.GetScalar(t,
                                @"INSERT INTO URCI_Sample (InspectionDate,Inspector,Remarks,Width,Length,Area,PRNo,BMP,EMP,BegLatitude,BegLongitude,EndLatitude,EndLongitude,TotalDeductValue,qValue,URCI,Rating,IsNew)
                           VALUES (@InspectionDate,@Inspector,'',14,@Length,@Area,@PRNo,@BMP,@EMP,@BegLatitude,@BegLongitude,@EndLatitude,@EndLongitude,0,0,0,'Undefined',1);
                           SELECT last_insert_rowid() AS [ID]", new object[] {
                                "@InspectionDate", string.Format("{0:yyyy-MM-dd}", DateTime.Today),
                                "@Inspector", _URCISampleDataManager.LDCManager.Settings.WorkCrew,
                                "@Length", _URCISampleDataManager.CurrentURCISample.Length,
                                "@Area", _URCISampleDataManager.CurrentURCISample.Area,
                                "@PRNo", _URCISampleDataManager.CurrentURCISample.PR.PRNo,
                                "@BMP", _URCISampleDataManager.CurrentURCISample.BMP, 
                                "@EMP", _URCISampleDataManager.CurrentURCISample.EMP,
                                "@BegLatitude", _URCISampleDataManager.CurrentURCISample.BegLatitude,
                                "@BegLongitude", _URCISampleDataManager.CurrentURCISample.BegLongitude,
                                "@EndLatitude", _URCISampleDataManager.CurrentURCISample.EndLatitude,
                                "@EndLongitude", _URCISampleDataManager.CurrentURCISample.EndLongitude });
                            
                            Int32.TryParse(newShapeID.ToString(), out newSampleID);

                            // Now insert into the app-applies-to table:
                            if(newSampleID > 0) {
                                // The applies-to rows are copied from the current sample rather
                                // than rebuilt from segments.
                                VELVATEC.Common.DB.DALUtils.Inline.ExecuteNonQuery(t,
                                    @"INSERT INTO URCI_SampleAppliesTo (SampleID, FWSegID, PRNo, BMP, EMP)
                                 SELECT @NewSampleID, FWSegID, PRNo, BMP, EMP FROM URCI_SampleAppliesTo 
                                 WHERE SampleID=@PreviousSampleID ", new object[] {
                                    "@NewSampleID", newSampleID,
                                    "@PreviousSampleID", _URCISampleDataManager.CurrentURCISample.ID });
                            }
                            #endregion
                        }
                        catch (System.Exception saveEx)
                        {
                            // Same rollback and commit rule as in LocateSample: a zeroed
                            // newShapeID skips both the commit and the shape save.
                            t.Rollback();
                            newShapeID = 0;
                            throw new RoadOMException("Error saving URCI Sample location. URCI Sample not saved.", saveEx);
                        }
                        finally {
                            if (newShapeID>0) {
                                t.Commit();
                            }
                        }
                        conn.Close();
                    }

                }
                
                #region shape save
                if (newShapeID>0) {
                    try {
                        fwSegShape =  (TatukGIS.NDK.TGIS_ShapeArc)PluginLayer.AddShape(fwSegShape);
                        fwSegShape.SetField("ID", newSampleID);
                        fwSegShape.SetField("IsNew", 1); 
                        PluginLayer.SaveAll();
                    }
                    catch (System.Exception saveEx) {
                        // If the shape cannot be added, the committed row is deleted again so that
                        // no sample is left without a shape.
                        URCISample tempSample = new URCISample(newSampleID);
                        if (tempSample != null) {
                            tempSample.Delete();
                        }
                        newShapeID = 0;
                       throw new RoadOMException("Error saving new URCI Sample. URCI Sample not saved.", saveEx);
                    }
                }
                #endregion
                #region selection
                if (newShapeID>0) {
                    LDCManager.ActiveLayer.ClearSelections(false);
                    LDCManager.ActiveLayer.SelectShape(fwSegShape.Uid);
                    LDCManager.ActiveLayer.Update();
                }
                #endregion
            }
            catch (Exception ex) {
                CommonUtils.DisplayException(ex);
            }
            finally {
                ToggleControls(true);
                ResetForm();
            }
        }

        private void ResetForm()
        {
            // A default struct clears both fixes and sets Length to zero, which the segment loop
            // in LocateSample adds to.
            _NewSample = new NewSampleLocation();
            _IsLocatingSample = false;
            _IsAdjustingSample = false;
            _AddButton.Text = "Add New Sample";
        }
        #endregion

        #region User Input Event Handling Methods
        /// <summary>
        /// Handles Add clicks. During a locate sequence the click finishes it. With an older sample
        /// selected (IsNew false), the user is offered a copy of that sample's location: Yes
        /// copies, and No or Cancel do nothing. Otherwise the click starts a new locate sequence.
        /// </summary>
        private void AddNewSample()
        {
            try {
                if (_IsLocatingSample) {
                    // A referenced road number below 1 means the GPS position is not on a known
                    // road, so the click is ignored with a tooltip.
                    if ((int)LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1) {
                        _ToolTips.Show("No GPS specified segment selected", this, _AddButton.Location, 2000);
                        return;
                    }
                    LocateSample();
                    return;
                }
                if (_URCISampleDataManager.CurrentURCISample != null && _URCISampleDataManager.CurrentURCISample.IsNew == false) {
                    DialogResult dr =
                        MessageBox.Show(this, "Would you like to enter a new sample at the same location of the currently selected sample?",
                                        "Enter Sample using same location?", MessageBoxButtons.YesNoCancel,
                                        MessageBoxIcon.Question);
                    if (dr == DialogResult.Cancel) {
                        return;
                    }
                    if (dr == DialogResult.Yes) {
                        AddSampleFromExisting();
                    }
                    return;
                }
                if((int)LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1) {
                    _ToolTips.Show("No GPS specified segment selected", this, _AddButton.Location, 2000);
                    return;
                }
                LocateSample();
            }
            catch (Exception ex) {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Starts a locate sequence that replaces the current sample's location. It needs a
        /// selected sample, a GPS-referenced road and a sample still flagged IsNew.
        /// </summary>
        private void AdjustSampleLocation()
        {
            try
            {
                if (_URCISampleDataManager.CurrentURCISample == null)
                {
                    _ToolTips.Show("No URCI Sample Selected", this, _AdjustButton.Location, 2000);
                    return;
                }
                if ((int)LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1)
                {
                    _ToolTips.Show("No GPS specified segment selected", this, _AdjustButton.Location, 2000);
                    return;
                }
                if (_URCISampleDataManager.CurrentURCISample.IsNew == false)
                {
                    _ToolTips.Show("Unable to edit a previously entered Sample", this, _AdjustButton.Location, 2000);
                    return;
                }

                // The flag must be set before LocateSample so that its second call takes the
                // update path; it stays set until ResetForm runs after that call.
                _IsAdjustingSample = true;
                LocateSample();
            }


            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        #region UI Changes

        /// <summary>
        /// Sets the neighboring URCI Samples of the selected one for naviagtion.
        /// </summary>
        private void SetFlankingURCISamples()
        {
            try {
                // Layout is suspended while the buttons change and resumed in finally, which also
                // covers the early return when no sample is current.
                this.SuspendLayout();
                _PreviousURCISampleButton.Text = _NextURCISampleButton.Text = string.Empty;
                _PreviousURCISampleButton.Enabled = _NextURCISampleButton.Enabled = false;
                // The buttons start blank and disabled with UIDs of -1, so a missing neighbour
                // leaves them that way.
                _PreviousSampleUID = _NextSampleUID = -1;

                if (_URCISampleDataManager.CurrentURCISample == null) {
                    return;
                }

                string SQL = @"
               SELECT ttk.uid, g.bmp
                  FROM URCI_Sample AS g INNER JOIN ttk_urci_fea AS ttk ON g.ID = ttk.ID 
                  WHERE 
                     g.PRNo = @PRNo
                     {0}
                     AND g.ID <> @ID
                  {1}
            ";
                // Neighbours are matched on BMP along the same PR, excluding the sample itself.
                // Ties at the same BMP are broken by ID, so a sample sharing the BMP appears
                // in one direction only.
                string SQLa = string.Format(SQL, "AND (g.bmp < @MP OR (g.bmp = @MP AND g.id < @ID))", "ORDER BY g.bmp DESC, g.id DESC");
                // Example: the current sample is ID 7 at BMP 1.200. ID 5 at 1.200 is the previous
                // sample, ahead of any at 1.100, and ID 9 at 1.200 is the next, ahead of any at
                // 1.300.
                string SQLb = string.Format(SQL, "AND (g.bmp > @MP OR (g.bmp = @MP AND g.id > @ID))", "ORDER BY g.bmp, g.id");

                object[] parms = new object[]{
                    "@PRNo", _URCISampleDataManager.CurrentURCISample.PR.PRNo,
                    "@MP", _URCISampleDataManager.CurrentURCISample.BMP,
                    "@ID", _URCISampleDataManager.CurrentURCISample.ID
                };

                // Each query's first row is the nearest neighbour. Its shape UID from ttk_urci_fea
                // is what the button selects, and its BMP is shown to three decimals.
                using(DataTable prevDT = VELVATEC.Common.DB.DALUtils.Inline.GetDataTable(LDCManager.ConnectionInfo, SQLa, parms)) {
                    if (prevDT.Rows.Count > 0) {
                        DataRow prevRow = prevDT.Rows[0];
                        _PreviousSampleUID = System.Convert.ToInt32(prevRow["UID"]);
                        double prevMP = System.Convert.ToDouble(prevRow["bmp"]);
                        _PreviousURCISampleButton.Text = "MP: " + prevMP.ToString("0.000");
                        _PreviousURCISampleButton.Enabled = true;
                    }
                }

                using(DataTable nextDT = VELVATEC.Common.DB.DALUtils.Inline.GetDataTable(LDCManager.ConnectionInfo, SQLb, parms)) {
                    if (nextDT.Rows.Count > 0) {
                        DataRow nextRow = nextDT.Rows[0];
                        _NextSampleUID = System.Convert.ToInt32(nextRow["UID"]);
                        double nextMP = System.Convert.ToDouble(nextRow["bmp"]);
                        _NextURCISampleButton.Text = "MP: " + nextMP.ToString("0.000");
                        _NextURCISampleButton.Enabled = true;
                    }
                }

            }
            finally {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Adds two legend entries on the IsNew field: 0 draws blue lines and 1 draws OrangeRed
        /// lines, both with black outlines. A legend saved in settings for this layer is then
        /// loaded, and the layer is redrawn.
        /// </summary>
        private void SetRenderer()
        {
            LDCSqlMapLayer mapLayer = PluginMapLayer;
            VELVATEC.Tatuk.LegendField isNewFieldFalse = new VELVATEC.Tatuk.LegendField(DALRINOR.MapComponent.LegendFieldType.Int, "IsNew");
            VELVATEC.Tatuk.LegendValue valueA0 = new VELVATEC.Tatuk.LegendValue("0");
            VELVATEC.Tatuk.LegendQuery queryA = new VELVATEC.Tatuk.LegendQuery(isNewFieldFalse, valueA0);
            VELVATEC.Tatuk.VectorLayerLegendParameters query1 = mapLayer.LegendManager.AddQuery(queryA);
            query1.Line.Color = Color.Blue;
            query1.Line.Width = -5;
            query1.Line.OutlineColor = Color.Black;
            query1.Line.OutlineWidth = -1;

            VELVATEC.Tatuk.LegendField isNewFieldTrue = new VELVATEC.Tatuk.LegendField(DALRINOR.MapComponent.LegendFieldType.Int, "IsNew");
            VELVATEC.Tatuk.LegendValue valueA1 = new VELVATEC.Tatuk.LegendValue("1");
            VELVATEC.Tatuk.LegendQuery queryB = new VELVATEC.Tatuk.LegendQuery(isNewFieldTrue, valueA1);
            VELVATEC.Tatuk.VectorLayerLegendParameters query2 = mapLayer.LegendManager.AddQuery(queryB);
            query2.Line.Color = Color.OrangeRed;
            query2.Line.Width = -7;
            query2.Line.OutlineColor = Color.Black;
            query2.Line.OutlineWidth = -1;

            if (_URCISampleDataManager.LDCManager.Settings.MapLegends.ContainsKey(mapLayer.Name))
            {
                mapLayer.LegendManager.Load(_URCISampleDataManager.LDCManager.Settings.MapLegends[mapLayer.Name]);
            }


            mapLayer.Update();
        }

        /// <summary>
        /// Makes the last selected shape on the plugin layer the current sample, or clears it, then
        /// refreshes the label and the flanking buttons.
        /// </summary>
        private void SetSelectedURCISampleFromSelection()
        {
            // LastOrDefault gives 0 for an empty selection, so an empty selection and UID 0 both
            // clear the current sample.
            int lastSelectedUID = PluginMapLayer.SelectedUIDs.LastOrDefault<int>();
            if (lastSelectedUID <= 0) {
                _SelectedURCISampleButton.Text = string.Format("MP: [0.000]{0}[{1}]", Environment.NewLine, "No URCI Sample Selected");
                _URCISampleDataManager.CurrentURCISample = null;
            }
            else {
                // The shape UID is mapped to the sample ID through TTK_URCI_FEA, and the sample is
                // loaded by that ID.
                string sql = "SELECT s.ID FROM TTK_URCI_FEA s WHERE s.UID=@UID";
                URCISample newSample = new URCISample(System.Convert.ToInt32(VELVATEC.Common.DB.DALUtils.Inline.GetScalar(LDCManager.ConnectionInfo, sql, new object[] { "@UID", lastSelectedUID })));
                _URCISampleDataManager.CurrentURCISample = newSample;
                _SelectedURCISampleButton.Text = newSample.ToPrettyString();
            }
            // Refreshed in both cases; with no current sample it only clears the buttons.
            SetFlankingURCISamples();
        }
        #endregion

        /// <summary>
        /// Enables or disables every control except the Add button, so during a locate sequence
        /// only Add, relabelled End Of Sample, stays usable.
        /// </summary>
        private void ToggleControls(bool enabledFlag)
        {
            _SaveButton.Enabled = enabledFlag;
            _PreviousURCISampleButton.Enabled = enabledFlag;
            _NextURCISampleButton.Enabled = enabledFlag;
            _URCISampleForm.Enabled = enabledFlag;
            _AdjustButton.Enabled = enabledFlag;
        }
    
    
    }

    #endregion New URCI Sample
}
