/*
 * Bridges GPS coordinates and TatukGIS points, and lays out WinForms grids and DataTables.
 * ConfigureColumnsByAttributes reads a type's properties by reflection. It buffers each new column
 * under an order key, inserts the buffered columns ahead of existing ones, and then appends an
 * entity's custom columns. Saved layout strings parsed by Remodelable.ParseSettingsString drive
 * both layout paths. Grid columns are matched to settings by header text and reordered, while
 * table columns are matched by caption, pruned and then reordered.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.GPS;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Entity.Storage;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.Shared.Forms.EntityMirroring;

namespace VELVATEC.Roadsoft.Shared.Linq
{
	public static class LinqExtensionMethods
	{
		public static TGIS_Point ToTGISPoint(this Coordinate coordinate) {
			// TGIS_Point takes X before Y, so longitude becomes X and latitude becomes Y.
			return new TGIS_Point(coordinate.Longitude, coordinate.Latitude);
		}

		public static Coordinate ToCoordinate(this TGIS_Point point) {
			return new Coordinate(point.X, point.Y);
		}

		public static void ChangeColumnNamesToDisplayText(this DataGridView dgv, Dictionary<string, string> dictionary, bool allowMissingEntries = false)
		{
			foreach(DataGridViewColumn i in dgv.Columns) {
				
				
				// A column with no dictionary entry falls back to its Name, so a header set
				// earlier is overwritten in both branches.
				if(dictionary.TryGetValue(i.Name, out string adjustedName))
				{
					i.HeaderText = adjustedName;
				}
				else
				{
					i.HeaderText = i.Name;
				}
			}

		}

		/// <summary>
		/// Configures datagridview columns in ways
		/// specified by the PropertyAttributes of a
		/// given type.
		/// </summary>
		[Obsolete("Use the extension method in DALRINOR.Entity.View.WinForms.DataGridViewExtensions and add the PointReference and LineSingleLinkReference handling as strategies.")]
		public static void ConfigureColumnsByAttributes(this DataGridView dgv, Type type, string checkBoxColumn)
		{
			// Key 0 is kept for the checkbox column and keys 1 and 2 for the point reference
			// columns. Every other new column gets a key of 10 or more, so it sorts after these.
			Dictionary<int,DataGridViewColumn> addedcols = new Dictionary<int, DataGridViewColumn>(); //<order, column>
			foreach (PropertyInfo i in type.GetRuntimeProperties().OrderBy(pi=>pi.Order()))
			{
				//Grab any existing columns
				DataGridViewColumn col = dgv.Columns[i.Name];
				bool browsable = i.IsBrowsable();

				//If we dont have it, add it
				if(col == null)
				{
					if(!CanDisplayInGridView(i, browsable, checkBoxColumn))
						continue;

					// For example, with two columns already buffered the next column gets order
					// 12.
					int order = addedcols.Count+10;

					// A property matching the checkbox name but not typed bool falls through to
					// the later branches.
					if(i.DisplayName() == "Selected" || i.Name == checkBoxColumn)
					{
						if(i.PropertyType == typeof(bool))
						{
							order = 0;
							DataGridViewCheckBoxColumn cbCol = new DataGridViewCheckBoxColumn();

							cbCol.DisplayIndex = 0;
							cbCol.Name = i.Name;
							cbCol.HeaderText = "";
							cbCol.DefaultCellStyle.Padding = new Padding(0);
							// Freezing keeps the checkbox column in view while the grid scrolls
							// horizontally.
							cbCol.Frozen = true;

							cbCol.CellTemplate = new DataGridViewCheckBoxCell();
							cbCol.CellTemplate.ValueType = i.PropertyType;
							cbCol.Width = 50;

							cbCol.ReadOnly = false;
							cbCol.FillWeight = 10.0F;
							cbCol.TrueValue = true;
							cbCol.FalseValue = false;
							cbCol.ThreeState = false;

							col = cbCol;
							col.DataPropertyName = i.Name;
							col.SortMode = DataGridViewColumnSortMode.Automatic;
							addedcols.Add(0, col);
							// The checkbox column is shown whatever the property's browsable
							// setting. The continue skips the shared visibility line below.
							browsable = true;
							col.Visible = browsable;
							continue;
						}
					}

					if(i.PropertyType == typeof(PointReference))
					{
						//Create the measure point Column
						string measureProp = i.Name+"."+nameof(PointReference.MeasurePoint);
						// The column binds to the nested path "Name.MeasurePoint". A value of
						// 12.3456 displays as "12.346".
						DataGridViewCell cell = new Forms.EntityMirroring.DataGridViewNestedItemDataItemCell(typeof(double),"#0.000"){ValueType = typeof(string)};

						
						DataGridViewColumn mpCol = new DataGridViewColumn(cell){
							HeaderText = "Milepoint", 
							Name = i.Name,
							DataPropertyName = measureProp,
							SortMode = DataGridViewColumnSortMode.Automatic
							};

						addedcols.Add(1, mpCol);
						// This handler matches cells by DataPropertyName rather than by column
						// instance. Exceptions are passed to CommonUtils.DisplayException instead
						// of escaping the formatting event.
						dgv.CellFormatting += (sender, args)=>
							{
								try{
									if(dgv.Columns[args.ColumnIndex].DataPropertyName == mpCol.DataPropertyName)
									{
										if(args.Value is double val)
										{
											args.Value = val.ToString("#0.000");
											args.FormattingApplied = true;
										}
									}
								}
								catch(Exception e) {CommonUtils.DisplayException(e); }
							};
						
						//Create the between roads column
						string roadProp = i.Name+"."+nameof(PointReference.BetweenRoads);

						DataGridViewCell roadCell = new DataGridViewNestedItemDataItemCell(){ValueType = typeof(string)};

						DataGridViewColumn beCol = new DataGridViewColumn(roadCell){
							HeaderText = "Between Roads", 
							Name = i.Name,
							DataPropertyName = roadProp,
							SortMode = DataGridViewColumnSortMode.Automatic
						};

						// Keys 1 and 2 place the milepoint and between-roads columns directly
						// after the checkbox column once the buffer is inserted.
						addedcols.Add(2, beCol);
						continue;
					}

					// The names bmp, emp and mp are matched case-insensitively. Their
					// three-decimal format comes from the cell style, not from a CellFormatting
					// handler.
					if(i.DisplayName().EqualsIgnoreCase("bmp") || i.DisplayName().EqualsIgnoreCase("emp") || i.DisplayName().EqualsIgnoreCase("mp"))
					{
						DataGridViewCell cell = new DataGridViewTextBoxCell(){ValueType = i.PropertyType};

						col = new DataGridViewColumn(cell){
							HeaderText = i.DisplayName(), 
							Name = i.Name,
							DataPropertyName = i.Name,
							SortMode = DataGridViewColumnSortMode.Automatic
						};
						col.DefaultCellStyle.Format = "#0.000";
						addedcols.Add(order, col);
						col.Visible = browsable;
						continue;
					}

					if(i.PropertyType == typeof(LineSingleLinkReference))
					{
						// Throwing here ends the whole method, so none of the columns buffered so
						// far are inserted.
						throw new NotSupportedException("LineSingleLinkReference columns are not supported.");
					}

					
					DataGridViewCell othercell = new DataGridViewTextBoxCell(){ValueType = i.PropertyType};

					col = new DataGridViewColumn(othercell){
							HeaderText = i.DisplayName(), 
							Name = i.Name,
							DataPropertyName = i.Name,
							SortMode = DataGridViewColumnSortMode.Automatic
					};

					addedcols.Add(order,col);

					//To not have to change the user's settings,
					//handle formatting bools and doubles  here.
					if(i.PropertyType == typeof(bool))
					{
						var attr = i.GetAttribute<BooleanDisplayStrings>();
						if(attr != null)
						{
							// col is declared inside the loop body, so each lambda captures its
							// own column and compares the column instance.
							dgv.CellFormatting += (sender, args)=>
							{
								if(dgv.Columns[args.ColumnIndex] == col)
								{
									if(args.Value is bool val)
									{
										args.Value = val? attr.True : attr.False;
										args.FormattingApplied = true;
									}
								}
							};
						}
					}
					else if(i.PropertyType == typeof(double))
					{
						dgv.CellFormatting += (sender,args)=>
						{
							try{
								if(dgv.Columns[args.ColumnIndex] == col)
								{
									if(args.Value is double val)
									{
										// The "N" format uses the current culture. In en-US,
										// 1234.5 displays as "1,234.50".
										args.Value = val.ToString("N");
										args.FormattingApplied = true;
									}
								}
							}
							catch(Exception e) {CommonUtils.DisplayException(e); }
						};
					}
				}

				col.Visible = browsable;
			}

			// The buffered columns go in at positions 0, 1, 2 and so on in key order, which pushes
			// the pre-existing columns to the right.
			int x = 0;
			foreach(DataGridViewColumn column in addedcols.OrderBy(kvp=>kvp.Key).Select(kv=>kv.Value))
			{
				dgv.Columns.Insert(x, column);
				x++;
			}

			if(type.GetTypeInfo().ImplementedInterfaces.Contains(typeof(IInstanceDataEntity)))
			{
				 // A throwaway instance is created only to read its custom columns, which requires
				 // a public parameterless constructor.
				 IInstanceDataEntity ide = (IInstanceDataEntity)Activator.CreateInstance(type);
				 foreach(CustomColumn cc in ide.CustomData.CustomColumns)		
				 {
					// A custom column already in the grid by that name is left as it is. A new one
					// is appended after every other column.
					DataGridViewColumn c = dgv.Columns[cc.Name];
					if(c == null)
					 {
						 c = new DataGridViewColumn(new DataGridViewInstanceDataItemCell(){ValueType = cc.CustomType.ImitationType});
						 c.HeaderText = cc.DisplayName;
						 c.Name = cc.Name;
						 c.DataPropertyName = cc.Name;
						 c.SortMode = DataGridViewColumnSortMode.Automatic;
						 int pos = dgv.Columns.Count;
						 dgv.Columns.Insert(pos, c);
					 }
				 }
				 (ide as IDisposable)?.Dispose();		
			}
		}

		/// <summary>
		/// Applys the layout to a datagridview, where the row viewsettings
		/// are retrieved from settings at a given key
		/// </summary>
		public static void ApplyRowViewSettings(this DataGridView dgv, string rowSettingsKey, ICTTSettings settings)
		{
			// A missing setting yields an empty string, which the other overload treats as nothing
			// to apply.
			string roadConfigString = settings.GetCustomSetting(rowSettingsKey,"");
			ApplyRowViewSettings(dgv, roadConfigString);
		}

		/// <summary>
		/// Applys the layout to a datagridview, where the row viewsettings
		/// are retrivied from the row settings string
		/// </summary>
		public static void ApplyRowViewSettings(this DataGridView dgv, string gridUserConfigString)
		{
			// A null or empty string leaves the grid unchanged.
			if(!gridUserConfigString.IsNullOrEmpty())
			{
				//Start at 1 since the 0 col is the sel col
					int startpos = 1;

						//parse the settings
						List<IRemodelable> settings = Remodelable.ParseSettingsString(gridUserConfigString).ToList();
						// Build a dictionary of our settings to DataGridViewColumns
						Dictionary<IRemodelable, DataGridViewColumn> dict = new Dictionary<IRemodelable, DataGridViewColumn>();
						foreach(IRemodelable i in settings.OrderBy(i=>i.Index))
						{
							// Settings are matched on HeaderText, so headers must already hold
							// display text. A setting with no matching header is skipped.
							DataGridViewColumn dgvcAtIndex = dgv.Columns.Cast<DataGridViewColumn>().FirstOrDefault(dgvc => dgvc.HeaderText == i.Name);
							if(dgvcAtIndex !=null)
									dict.Add(i,dgvcAtIndex);
						}

						//Apply the display settings
						foreach(KeyValuePair<IRemodelable,DataGridViewColumn> kvp in dict)
						{
							kvp.Value.Visible = kvp.Key.Visible;
							// Display indices start at 1, leaving index 0 to the selection column.
							// Math.Min clamps each index to the last valid column position.
							kvp.Value.DisplayIndex = Math.Min(startpos, dgv.Columns.Count - 1);
							startpos++;
						}
			}
		}

		public static Dictionary<IRemodelable,DataColumn> BuildColumnConfiguration(this DataTable table, string gridUserConfigString)
		{
			List<IRemodelable> settings = Remodelable.ParseSettingsString(gridUserConfigString).ToList();

			// Build a dictionary of our settings to DataColumns
			Dictionary<IRemodelable, DataColumn> dict = new Dictionary<IRemodelable, DataColumn>();
			foreach(IRemodelable i in settings.OrderBy(i=>i.Index))
			{
				// Settings are matched on Caption, so the returned dictionary holds only settings
				// that found a column.
				DataColumn dgvcAtIndex = table.Columns.Cast<DataColumn>().FirstOrDefault(dgvc => dgvc.Caption == i.Name);
				if(dgvcAtIndex !=null)
						dict.Add(i,dgvcAtIndex);
			}

			return dict;
		}

		public static void ApplyRowViewSettings(this DataTable table, string rowSettingsKey,ICTTSettings settings)
		{
			string roadConfigString = settings.GetCustomSetting(rowSettingsKey,"");
			if(!roadConfigString.IsNullOrEmpty())
			{
				//parse the settings
				Remodelable.ParseSettingsString(roadConfigString).ToList();
				// Build a dictionary of our settings to DataColumns
				Dictionary<IRemodelable, DataColumn> dict = table.BuildColumnConfiguration(roadConfigString);
				
				table.ApplyColumnConfiguration(dict);
			}
		}

		public static void ApplyColumnConfiguration(this DataTable table, Dictionary<IRemodelable,DataColumn> config)
		{
			// Kept ID and UID columns take ordinals from 0 upward, and the configured visible
			// columns are then placed after them using the same counter.
			int startpos= 0;

			//For every column currently in the table
			List<DataColumn> toRemoveAssuming = new List<DataColumn>();
			foreach(DataColumn dataColumn in table.Columns.Cast<DataColumn>().ToList())
			{
				//Is it in the dict
				if(config.Any(kvp=>kvp.Value.ColumnName == dataColumn.ColumnName))
					continue;

				//If we dont have it (because it is deleted, or was deleted, remove it)
				if(dataColumn.ColumnName == "ID" || dataColumn.ColumnName == "UID")
				{
					dataColumn.SetOrdinal(startpos);
					startpos++;
				}
				else
				{
					// Any column that is neither configured nor ID or UID is collected here and
					// removed after this loop.
					toRemoveAssuming.Add(dataColumn);
				}
			}
			
			foreach(DataColumn c in toRemoveAssuming)
				table.Columns.Remove(c);

			foreach(KeyValuePair<IRemodelable,DataColumn> kvp in config)
			{
				// A configured column marked not visible is removed from the table, not hidden.
				if(table.Columns[kvp.Value.ColumnName] != null && !kvp.Key.Visible)
					table.Columns.Remove(kvp.Value.ColumnName);
			}

			//Apply the display settings
			foreach(KeyValuePair<IRemodelable,DataColumn> kvp in config)
			{
				if(table.Columns[kvp.Value.ColumnName] != null && kvp.Key.Visible)
				{
					// For example, with ID and UID kept at ordinals 0 and 1, the visible
					// configured columns A and B are given ordinals 2 and 3.
					table.Columns[kvp.Value.ColumnName].SetOrdinal(Math.Min(startpos, table.Columns.Count - 1));
					startpos++;
				}
			}
		}

		/// <summary>
		/// The checks run in order. A DisplayValueAttribute excludes the property first, and a
		/// LookupValue type is then included even when not browsable. A NotReadable view excludes
		/// the property. Simple types need to be browsable or be the checkbox property. Because
		/// &amp;&amp; binds tighter than ||, a PointReference property is accepted whatever its
		/// browsable setting.
		/// </summary>
		private static bool CanDisplayInGridView(PropertyInfo property, bool isBrowsable, string checkBoxColumn)
		{
			if(property.GetCustomAttribute<DisplayValueAttribute>() != null)
				return false;
			if(typeof(LookupValue).IsAssignableFrom(property.PropertyType))
				return true;

			var att = property.GetAttribute<ViewAttribute>();
			if(att != null)
			{
				if(att.View == ViewType.NotReadable)
					return false;
			}

			return (
						property.PropertyType == typeof(DateTime) || 
						property.PropertyType == typeof(string) || 
						property.PropertyType == typeof(decimal) || 
						property.PropertyType.IsPrimitive || 
						property.PropertyType.IsEnum
					) && (isBrowsable || property.Name == checkBoxColumn) ||
						property.PropertyType == typeof(PointReference);
		}
	}
}
