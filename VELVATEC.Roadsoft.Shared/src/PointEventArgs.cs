/*
 * Event data that carries an identifier; each constructor sets only ID or GuidID and leaves the
 * other at its default.
 */
using System;

namespace VELVATEC.Roadsoft.Shared
	{
	public class PointEventArgs : EventArgs
		{
		public PointEventArgs( int id )
			{ ID = id; }

		public PointEventArgs( Guid id )
			{ GuidID = id; }

		public int ID
			{ set; get; }

		public Guid GuidID
			{ set; get; }
		}
	}
