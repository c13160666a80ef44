/*
 * Holds the process-wide data access layer for linear marks and runs a smoke test of the object
 * model against it. RunOMTests exercises segment, mark, type, inspection, project and data-collect
 * data access in that order, reusing one test segment. It deletes that segment at the end, or in
 * the finally block after a failure.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
	//"Static" class
	public static class DAL
	{
        private static ILinearMarkOMDataAccessLayer _LinearMarkOMDAL;
        public static ILinearMarkOMDataAccessLayer OMDAL { [DebuggerStepThrough] get { return _LinearMarkOMDAL; } [DebuggerStepThrough] set { if (_LinearMarkOMDAL == null || _LinearMarkOMDAL != value) { _LinearMarkOMDAL = value; } } }

        
        /// <summary>
        /// Exceptions are shown through DisplayException rather than rethrown, so callers see no
        /// failure.
        /// </summary>
        public static void RunOMTests(VELVATEC.Roadsoft.Shared.OM.PR pr)
		{
			var creatingTestSegment = false;
			var hasCompleted = false;
			Segment seg = null;

			try
			{
				Segment.TestDAL(pr);
				seg = Segment.CreateTestSegment(pr);

				if (seg != null)
				{
					creatingTestSegment = true;
				}

				LinearMark.TestDAL(seg);

                LinearMarkType.TestDAL();

				Inspection.TestDAL(VELVATEC.Roadsoft.Shared.OM.FrameworkSegment.First(), seg);

				Project.TestDAL(DataCollect.First(), VELVATEC.Roadsoft.Shared.OM.FrameworkSegment.First(), seg);

				DataCollect.TestDAL(seg, VELVATEC.Roadsoft.Shared.OM.FrameworkSegment.First());

				if (seg != null)
					seg.Delete();

				hasCompleted = true;
			}
			catch (Exception ex)
			{
				DALRINOR.Common.Utils.CommonUtils.DisplayException(ex);
			}
			finally
			{
				// Cleanup runs only when a segment was created and the normal deletion step was
				// not reached.
				if (creatingTestSegment && !hasCompleted)
				{
					seg.Delete();
				}
			}
		}
	}
}
