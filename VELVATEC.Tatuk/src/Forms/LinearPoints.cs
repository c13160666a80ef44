using System;
using System.Collections.Generic;

using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Tatuk.Forms
{
	/// <summary>A point asset placed along a road (PR) by its milepoint, as the point traveler shows it.</summary>
	public interface ILinearPoint
	{
		int ID { get; }

		/// <summary>The UID of the asset's shape on its map layer.</summary>
		int UID { get; }

		double Milepoint { get; }

		/// <summary>Sideways offset of the drawn point from the road line.</summary>
		double DrawnShapeOffset { get; }
	}

	/// <summary>Supplies the linear points of a module to the point traveler.</summary>
	public interface ILinearPointProvider
	{
		ILinearPoint GetShape(int id);

		List<ILinearPoint> GetLinearPoints(PR pr);
	}

	/// <summary>The module's current point and the changes made to its points.</summary>
	public interface IShapeDataManager
	{
		ILinearPoint CurrentShape { get; set; }

		event EventHandler ShapeCreated;

		event EventHandler ShapeDeleted;

		event EventHandler ShapeSelectionChanged;
	}
}
