/*
 * Reads the latest width, drainage and structure ratings of a road segment from ROAD_IBR_Latest
 * into an IBR; delete, save and the list lookup each throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Road.OM;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class IBRDAL : DALBase, IIBRDAL
    {
        public IBRDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public void Delete(int id)
        {
            throw new NotImplementedException("Delete IBR is not implemented for LDC.");
        }

        public IBR Load(int segmentID)
        {
            DataTable dtIBR = DALUtils.GetDataTable(ConnectionProvider,
               @"Select SegmentID,
							WidthRating,
							DrainageRating,
							StructureRating
					From ROAD_IBR_Latest 
					Where SegmentID = @segmentID",
               CommandType.Text, "@segmentID", segmentID);

            // A segment with no row gets all three ratings Unknown instead of an error; with
            // several rows only the first is used.
            if (dtIBR.Rows.Count == 0)
                return new IBR(segmentID, IBRRatings.Unknown, IBRRatings.Unknown, IBRRatings.Unknown);

            DataRow drIBR = dtIBR.Rows[0];

            // Each value must parse as a whole number from 0 to 255, otherwise byte.Parse throws;
            // the number is cast to IBRRatings without a check that it names a defined member.
            IBRRatings widthRating = (IBRRatings)byte.Parse(drIBR["WidthRating"].ToSafeString());
            IBRRatings drainageRating = (IBRRatings)byte.Parse(drIBR["DrainageRating"].ToSafeString());
            IBRRatings structRating = (IBRRatings)byte.Parse(drIBR["StructureRating"].ToSafeString());

            return new IBR(segmentID, widthRating, drainageRating, structRating);
        }

        public int Save(IBR ibr)
        {
            throw new NotImplementedException("Save IBR is not implemented for LDC.");
        }

        public List<IBR> GetLatestIBRs(List<int> segmentIDs)
        {
            throw new NotImplementedException("GetLatestIBRs is not implemented for LDC.");
        }
    }
}
