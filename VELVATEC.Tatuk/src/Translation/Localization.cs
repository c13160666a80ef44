namespace VELVATEC.Tatuk.Translation
{
	/// <summary>The texts of the selection-info window.</summary>
	internal static class Localization
	{
		internal static string CenterSelectedFeature { get { return "Center Selected Feature in Map"; } }
		internal static string FrozenColumns { get { return "Frozen Columns:"; } }
		/// <summary>
		/// Counts columns from the left edge of the grid.
		/// </summary>
		internal static string FrozenColumnsTooltip { get { return "Number of columns, from the left, that stay in view when scrolling sideways."; } }
		internal static string InvalidEntry { get { return "Invalid Entry"; } }
		/// <summary>
		/// The check that shows this text accepts only whole numbers of 1 or more.
		/// </summary>
		internal static string InvalidNumericValue { get { return "Please enter a whole number greater than zero."; } }
		internal static string LimitInfoShown { get { return "Limit information shown"; } }
		internal static string LimitRecordsTooltip { get { return "Show the information of only some of the selected features, which is faster for large selections."; } }
		internal static string LimitTo { get { return "Limit to:"; } }
		internal static string MaximumSelectionsTooltip { get { return "The most selected features whose information is shown."; } }
		internal static string RemoveItemFromSelection { get { return "Remove Item from Selection"; } }
		internal static string RemoveSelectedFeature { get { return "Remove Selected Feature from Selection"; } }
		/// <summary>
		/// Ends with a line break, so any text appended to this prompt starts on its own line.
		/// </summary>
		internal static string RemoveSelectedRowFromSelection { get { return "Remove this feature from the selection?" + System.Environment.NewLine; } }
		internal static string ShowSelectionInfoWindowOptions { get { return "Show or hide the options of this window."; } }
		internal static string ZoomtoSelectedFeature { get { return "Zoom to Selected Feature"; } }
	}
}
