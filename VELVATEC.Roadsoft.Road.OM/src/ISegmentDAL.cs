/*
 * Segments load by id, id list, DataTable or session Guid; each segment part has its own save
 * keyed by segment id, while Save, SaveLDCRating and SaveLDCMemo take the whole Segment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	public interface ISegmentDAL : IDAL
	{
		Segment GetSegment(int segmentID);
        List<Segment> GetSegmentList(List<int> IDs);
        /// <summary>
        /// The default for segTableOnly is compiled into each caller, so changing it here needs
        /// those callers rebuilt.
        /// </summary>
        List<Segment> GetSegmentList(DataTable table, bool segTableOnly = true);
		IEnumerable<Segment> GetSegmentsInfo(Guid SessionID);
		bool IsSplit(Segment segment);
		void Save(Segment segment);
		void SaveAADT(int segmentID, AADT aadt);
        void SaveCurbGutters(int segmentID, CurbGutter cgLeft, CurbGutter cgRight);
		void SaveGenericFields(int segmentID, GenericFields generics);
		void SaveLDCRating(Segment segment);
		void SaveLDCMemo(Segment segment);
		void SaveRestriction(int segmentID, Restriction restriction);
		void SaveShoulders(int segmentID, Shoulder shLeft1, Shoulder shRight1, Shoulder shLeft2, Shoulder shRight2);
        void SaveSurfaceDesign(int segmentID, SurfaceDesign design);
        void SaveSurfaceType(int segmentID, SurfaceSubtype subtypeLookupValue);
        void SaveTrafficVolume(int segmentID, TrafficVolume trafVol);
	}
}
