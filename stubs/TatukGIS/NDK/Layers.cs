// Stand-in for the TatukGIS DK.NET library: layers. A vector layer keeps its shapes in memory, evaluates
// attribute queries with System.Data expressions and spatial relations with NetTopologySuite.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using NetTopologySuite.Geometries;

namespace TatukGIS.NDK
{
    public abstract class TGIS_LayerAbstract : TGIS_BaseObjectDisposable
    {
        private TGIS_Extent _Extent = new TGIS_Extent();
        private int _LockLevel;

        public string Name { get; set; }

        public string Path { get; set; }

        public string ConfigName => string.IsNullOrEmpty(Path) ? string.Empty : Path + ".ini";

        public bool UseConfig { get; set; } = true;

        public int Transparency { get; set; } = 100;

        public bool CachedPaint { get; set; } = true;

        public bool HideFromLegend { get; set; }

        /// <summary>A drawing hint of the kernel (paint while loading); the stand-in paints whole layers.</summary>
        public bool IncrementalPaint { get; set; }

        public TGIS_ParamsList ParamsList { get; } = new TGIS_ParamsList();

        public TGIS_ParamsSectionVector Params => ParamsList[Math.Max(0, Math.Min(ParamsList.Selected, ParamsList.Count - 1))];

        public bool IsLocked => _LockLevel > 0;

        public TGIS_Viewer Viewer { get; internal set; }

        public TGIS_CSCoordinateSystem CS { get; private set; } = new TGIS_CSUnknownCoordinateSystem();

        public int ZOrder => Viewer == null ? -1 : Viewer.Items.IndexOf(this);

        public virtual TGIS_Extent Extent
        {
            get { return _Extent.Copy(); }
            set { _Extent = value == null ? new TGIS_Extent() : value.Copy(); }
        }

        internal bool IsOpened { get; set; }

        public virtual void Open() { IsOpened = true; }

        public void SetCSByEPSG(int epsg) => CS = TGIS_Utils.CSByEPSG(epsg);

        public void SetCSByWKT(string wkt) => CS = TGIS_Utils.CSByWKT(wkt);

        /// <summary>Moves the layer <paramref name="delta"/> places down the drawing order (viewer index i to i - delta); negative moves it up.</summary>
        public void Move(int delta) => Viewer?.Items.MoveLayer(this, -delta);

        /// <summary>Whether the kernel can write this layer type back to its storage.</summary>
        public virtual bool IsExportable => false;

        public virtual void SaveAll() { }

        /// <summary>Recomputes the extent from the layer's content.</summary>
        public virtual void RecalcExtent() { }

        /// <summary>Holds back repaints until the matching <see cref="Unlock"/>, which repaints the layer's extent.</summary>
        public void Lock() { _LockLevel++; }

        public void Unlock()
        {
            if (_LockLevel > 0) _LockLevel--;
            if (_LockLevel == 0) Viewer?.InvalidateExtent(Extent, false);
        }

        #region Shapes (vector layers; other layers hold none)

        public virtual void AddField(string name, TGIS_FieldType type, int width, int decimals) => throw NoShapes();

        public virtual TGIS_Shape CreateShape(TGIS_ShapeType type) => throw NoShapes();

        public virtual TGIS_Shape AddShape(TGIS_Shape shape) => throw NoShapes();

        public virtual TGIS_Shape GetShape(int uid) => null;

        public virtual void Delete(int uid) { }

        public virtual void RevertAll() { }

        public virtual TGIS_Shape FindFirst(TGIS_Extent extent, string query) => null;

        public virtual TGIS_Shape FindNext() => null;

        private NotSupportedException NoShapes() => new NotSupportedException("Layer '" + Name + "' (" + GetType().Name + ") holds no shapes.");

        #endregion

        public void Dormant() { }

        protected string PathWithExtension(string extension) =>
            string.IsNullOrEmpty(Path) ? string.Empty : System.IO.Path.ChangeExtension(Path, extension);
    }

    public class TGIS_LayerVector : TGIS_LayerAbstract
    {
        private readonly SortedDictionary<int, TGIS_Shape> _Shapes = new SortedDictionary<int, TGIS_Shape>();
        private readonly Dictionary<int, TGIS_Shape> _Originals = new Dictionary<int, TGIS_Shape>();
        private readonly List<TGIS_FieldInfo> _Fields = new List<TGIS_FieldInfo>();
        private TGIS_ShapeType _BuiltType;
        private int _LastUid;
        private DataTable _QueryTable;
        private TGIS_Extent _ExtentCache;
        private readonly Dictionary<string, HashSet<int>> _QueryResults = new Dictionary<string, HashSet<int>>();
        private TGIS_LayerVectorEnumerator _Find;

        public override bool IsExportable => true;

        public List<TGIS_FieldInfo> Fields => _Fields;

        public bool UseRTree { get; set; }

        public string PathFLD => PathWithExtension(".fld");

        public event TGIS_ShapeFieldChangeEvent ShapeFieldChange;

        public event TGIS_ShapeEvent ShapeGeometryChange;

        /// <summary>The extent set or built for the layer, grown to take in all its shapes.</summary>
        public override TGIS_Extent Extent
        {
            get
            {
                if (_ExtentCache == null)
                {
                    var extent = base.Extent;
                    foreach (var shape in LiveShapes)
                    {
                        if (shape.GetNumPoints() == 0) continue;
                        extent = extent.IsEmpty || (extent.XMin == 0 && extent.XMax == 0 && extent.YMin == 0 && extent.YMax == 0)
                            ? shape.Extent : TGIS_Utils.GisMaxExtent(extent, shape.Extent);
                    }
                    _ExtentCache = extent;
                }
                return _ExtentCache.Copy();
            }
            set
            {
                base.Extent = value;
                Changed();
            }
        }

        /// <summary>Sets the extent to that of the shapes, dropping any extent set or built before (empty when there are none).</summary>
        public override void RecalcExtent()
        {
            TGIS_Extent extent = null;
            foreach (var shape in LiveShapes.Where(s => s.GetNumPoints() > 0))
                extent = extent == null ? shape.Extent : TGIS_Utils.GisMaxExtent(extent, shape.Extent);
            Extent = extent ?? new TGIS_Extent();
        }

        protected void Changed()
        {
            _QueryTable = null;
            _QueryResults.Clear();
            _ExtentCache = null;
        }

        public TGIS_ShapeType SupportedShapes
        {
            get
            {
                var type = _BuiltType;
                foreach (var shape in _Shapes.Values) type |= shape.ShapeType;
                return type;
            }
        }

        internal IEnumerable<TGIS_Shape> LiveShapes => _Shapes.Values.Where(s => !s.IsDeleted);

        #region Fields

        public override void AddField(string name, TGIS_FieldType type, int width, int decimals)
        {
            if (FieldByName(name) != null) return;
            var info = new TGIS_FieldInfo { Name = name, FieldType = type, Width = width, Decimal = decimals };
            _Fields.Add(info);
            Changed();
            OnFieldAdded(info);
        }

        protected virtual void OnFieldAdded(TGIS_FieldInfo info) { }

        public TGIS_FieldInfo FieldInfo(int index) => _Fields[index];

        public int FindField(string name) => _Fields.FindIndex(f => !f.Deleted && string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));

        internal TGIS_FieldInfo FieldByName(string name)
        {
            int i = FindField(name);
            return i < 0 ? null : _Fields[i];
        }

        public void ReadFieldRules() { }

        #endregion

        #region Shapes

        public virtual void Build(string path, TGIS_Extent extent, TGIS_ShapeType type)
        {
            Path = path;
            Extent = extent;
            _BuiltType = type;
            _Shapes.Clear();
            _Originals.Clear();
            _LastUid = 0;
            IsOpened = true;
        }

        public override TGIS_Shape CreateShape(TGIS_ShapeType type)
        {
            var shape = TGIS_Shape.CreateEmpty(type);
            Attach(shape, ++_LastUid, true);
            return shape;
        }

        public override TGIS_Shape AddShape(TGIS_Shape shape) => AddShape(shape, true);

        public TGIS_Shape AddShape(TGIS_Shape shape, bool copyFields)
        {
            if (shape == null) return null;
            var added = TGIS_Shape.CreateEmpty(shape.ShapeType);
            added.CopyFrom(shape, copyFields);
            foreach (var key in added.Values.Keys.ToList())
            {
                var info = FieldByName(key);
                if (info != null) added.Values[key] = TGIS_FieldInfo.Coerce(info, added.Values[key]);
            }
            Attach(added, ++_LastUid, true);
            if (shape.HasOwnParams) CopyParams(shape.Params, added.Params);
            RaiseGeometryChange(added);
            return added;
        }

        private static void CopyParams(TGIS_ParamsSectionVector from, TGIS_ParamsSectionVector to)
        {
            var copy = from.Clone();
            foreach (var property in typeof(TGIS_ParamsSectionVector).GetProperties().Where(p => p.CanWrite))
                property.SetValue(to, property.GetValue(copy));
        }

        /// <summary>Puts a shape into the layer under <paramref name="uid"/>; loaded shapes are not new.</summary>
        internal void Attach(TGIS_Shape shape, int uid, bool isNew)
        {
            shape.Uid = uid;
            shape.Layer = this;
            shape.IsNewShape = isNew;
            shape.IsModified = isNew;
            shape.GeometryDirty = isNew;
            if (!isNew) shape.DirtyFields.Clear();
            _Shapes[uid] = shape;
            _LastUid = Math.Max(_LastUid, uid);
            Changed();
        }

        public override TGIS_Shape GetShape(int uid) => _Shapes.TryGetValue(uid, out var shape) && !shape.IsDeleted ? shape : null;

        public int GetLastUid() => _LastUid;

        public override void Delete(int uid)
        {
            if (!_Shapes.TryGetValue(uid, out var shape) || shape.IsDeleted) return;
            BeforeChange(shape);
            var extent = shape.Extent;
            shape.IsDeleted = true;
            shape.IsModified = true;
            Changed();
            Viewer?.InvalidateExtent(extent, false);
        }

        /// <summary>Keeps the saved state of a shape before its first change, for Revert.</summary>
        internal void BeforeChange(TGIS_Shape shape)
        {
            Changed();
            if (shape.IsNewShape || _Originals.ContainsKey(shape.Uid)) return;
            var original = TGIS_Shape.CreateEmpty(shape.ShapeType);
            original.CopyFrom(shape, true);
            _Originals[shape.Uid] = original;
        }

        public bool MustSave() => _Shapes.Values.Any(s => s.IsModified || s.IsDeleted);

        public override void SaveAll()
        {
            SaveChanges(_Shapes.Values.Where(s => s.IsModified || s.IsDeleted).ToList());
            foreach (var uid in _Shapes.Where(p => p.Value.IsDeleted).Select(p => p.Key).ToList()) _Shapes.Remove(uid);
            foreach (var shape in _Shapes.Values)
            {
                shape.IsNewShape = false;
                shape.IsModified = false;
                shape.GeometryDirty = false;
                shape.DirtyFields.Clear();
            }
            _Originals.Clear();
        }

        public void SaveData() => SaveAll();

        /// <summary>Writes changed, new and deleted shapes to the layer's storage; memory layers have none.</summary>
        protected virtual void SaveChanges(IList<TGIS_Shape> changed) { }

        public override void RevertAll()
        {
            foreach (var uid in _Shapes.Keys.ToList()) Revert(uid);
        }

        public void RevertShapes() => RevertAll();

        public void Revert(int uid)
        {
            if (!_Shapes.TryGetValue(uid, out var shape)) return;
            if (shape.IsNewShape)
            {
                _Shapes.Remove(uid);
            }
            else if (_Originals.TryGetValue(uid, out var original))
            {
                _Originals.Remove(uid);
                var restored = TGIS_Shape.CreateEmpty(original.ShapeType);
                restored.CopyFrom(original, true);
                Attach(restored, uid, false);
            }
            Changed();
        }

        internal void RaiseFieldChange()
        {
            Changed();
            ShapeFieldChange?.Invoke(this, new TGIS_ShapeFieldChangeEventArgs());
        }

        internal void RaiseGeometryChange(TGIS_Shape shape)
        {
            Changed();
            ShapeGeometryChange?.Invoke(this, new TGIS_ShapeEventArgs());
            if (!IsLocked && Viewer != null && shape.GetNumPoints() > 0) Viewer.InvalidateExtent(shape.Extent, false);
        }

        /// <summary>The parameter section that draws a shape: the last section whose query it matches, else the first.</summary>
        internal TGIS_ParamsSectionVector ParamsFor(TGIS_Shape shape)
        {
            for (int i = ParamsList.Count - 1; i > 0; i--)
            {
                var section = ParamsList[i];
                if (!string.IsNullOrEmpty(section.Query) && Matches(shape, section.Query)) return section;
            }
            return ParamsList[0];
        }

        #endregion

        #region Searching

        public TGIS_LayerVectorEnumerator Loop() => Loop(null, null, null, null, true);

        public TGIS_LayerVectorEnumerator Loop(TGIS_Extent extent) => Loop(extent, null, null, null, true);

        public TGIS_LayerVectorEnumerator Loop(TGIS_Extent extent, string query) => Loop(extent, query, null, null, true);

        public TGIS_LayerVectorEnumerator Loop(TGIS_Extent extent, string query, TGIS_Shape shape, string de9im) => Loop(extent, query, shape, de9im, true);

        /// <summary>Shapes within the extent that match the attribute query and whose relation to <paramref name="shape"/> matches the DE-9IM pattern.</summary>
        public TGIS_LayerVectorEnumerator Loop(TGIS_Extent extent, string query, TGIS_Shape shape, string de9im, bool skipDeleted)
        {
            IEnumerable<TGIS_Shape> shapes = LiveShapes;
            if (extent != null)
            {
                var env = new Envelope(extent.XMin, extent.XMax, extent.YMin, extent.YMax);
                shapes = shapes.Where(s => s.GetNumPoints() > 0 && env.Intersects(ToEnvelope(s.Extent)));
            }
            if (!string.IsNullOrWhiteSpace(query))
            {
                var uids = Select(query);
                shapes = shapes.Where(s => uids.Contains(s.Uid));
            }
            if (shape != null && !string.IsNullOrEmpty(de9im))
            {
                var other = shape.Geometry;
                shapes = shapes.Where(s => s.GetNumPoints() > 0 && s.Geometry.Relate(other, de9im));
            }
            return new TGIS_LayerVectorEnumerator(shapes.ToList());
        }

        public override TGIS_Shape FindFirst(TGIS_Extent extent, string query) => FindFirst(extent, query, null, null, true);

        public TGIS_Shape FindFirst(TGIS_Extent extent, string query, TGIS_Shape shape, string de9im, bool skipDeleted)
        {
            _Find = Loop(extent, query, shape, de9im, skipDeleted);
            return FindNext();
        }

        public override TGIS_Shape FindNext() => _Find != null && _Find.MoveNext() ? _Find.Current : null;

        public TGIS_Shape Locate(TGIS_Point ptg, double prec)
        {
            double distance = 0;
            int part = 0;
            TGIS_Point proj = null;
            return LocateEx(ptg, prec, -1, ref distance, ref part, ref proj);
        }

        /// <summary>The shape nearest to the point within <paramref name="prec"/>, with the distance, the nearest part and the nearest point on it.</summary>
        public TGIS_Shape LocateEx(TGIS_Point ptg, double prec, int visibleOnly, ref double distance, ref int part, ref TGIS_Point proj)
        {
            var point = Geo.Point(ptg);
            var env = new Envelope(ptg.X - prec, ptg.X + prec, ptg.Y - prec, ptg.Y + prec);
            TGIS_Shape best = null;
            double bestDistance = double.MaxValue;
            foreach (var shape in LiveShapes)
            {
                if (shape.GetNumPoints() == 0 || (visibleOnly > 0 && shape.IsHidden) || !env.Intersects(ToEnvelope(shape.Extent))) continue;
                double d = shape.Geometry.Distance(point);
                if (d <= prec && d < bestDistance)
                {
                    best = shape;
                    bestDistance = d;
                }
            }
            if (best == null) return null;
            distance = bestDistance;
            double partDistance = double.MaxValue;
            for (int i = 0; i < best.GetNumParts(); i++)
            {
                TGIS_Point p = null;
                double d = best.Distance2Part(ptg, prec, i, ref p);
                if (d < partDistance)
                {
                    partDistance = d;
                    part = i;
                    proj = p;
                }
            }
            return best;
        }

        internal bool Matches(TGIS_Shape shape, string query) => Select(query).Contains(shape.Uid);

        /// <summary>UIDs of the shapes matching an SQL-like filter (e.g. "FWSegID IN (1,2) AND Status=5").</summary>
        private HashSet<int> Select(string query)
        {
            if (!_QueryResults.TryGetValue(query, out var uids))
            {
                try
                {
                    uids = new HashSet<int>(QueryTable().Select(NormalizeQuery(query)).Select(r => (int)r["GIS_UID"]));
                }
                catch (EvaluateException) when (ReadAttributes())
                {
                    return Select(query);
                }
                catch (EvaluateException)
                {
                    uids = new HashSet<int>();
                }
                _QueryResults[query] = uids;
            }
            return uids;
        }

        /// <summary>Reads the stored fields and values again (a query named a field the layer did not have); false when the layer has no store to read.</summary>
        protected internal virtual bool ReadAttributes() => false;

        private static string NormalizeQuery(string query) =>
            query.Replace("==", "=").Replace("!=", "<>").Replace("\"", "'");

        private DataTable QueryTable()
        {
            if (_QueryTable != null) return _QueryTable;
            var table = new DataTable { Locale = CultureInfo.InvariantCulture, CaseSensitive = false };
            table.Columns.Add("GIS_UID", typeof(int));
            foreach (var field in _Fields.Where(f => !f.Deleted && !table.Columns.Contains(f.Name)))
                table.Columns.Add(field.Name, field.ClrType);
            if (!table.Columns.Contains("UID")) table.Columns.Add("UID", typeof(int));
            foreach (var shape in LiveShapes)
            {
                var row = table.NewRow();
                row["GIS_UID"] = shape.Uid;
                if (table.Columns["UID"].DataType == typeof(int)) row["UID"] = shape.Uid;
                foreach (var pair in shape.Values)
                {
                    if (pair.Value == null || !table.Columns.Contains(pair.Key) || pair.Key == "GIS_UID") continue;
                    var column = table.Columns[pair.Key];
                    row[column] = column.DataType == typeof(string) ? Convert.ToString(pair.Value, CultureInfo.InvariantCulture) : Convert.ChangeType(pair.Value, column.DataType, CultureInfo.InvariantCulture);
                }
                table.Rows.Add(row);
            }
            _QueryTable = table;
            return table;
        }

        internal static Envelope ToEnvelope(TGIS_Extent e) => new Envelope(e.XMin, e.XMax, e.YMin, e.YMax);

        #endregion

        public override void Dispose()
        {
            Viewer = null;
            base.Dispose();
        }
    }

    /// <summary>Enumerates the shapes a Loop selected; it is its own enumerable so foreach and GetEnumerator both work.</summary>
    public class TGIS_LayerVectorEnumerator : IEnumerator<TGIS_Shape>, IEnumerable<TGIS_Shape>
    {
        private readonly IList<TGIS_Shape> _Shapes;
        private int _Index = -1;

        internal TGIS_LayerVectorEnumerator(IList<TGIS_Shape> shapes) { _Shapes = shapes; }

        public TGIS_Shape Current => _Index >= 0 && _Index < _Shapes.Count ? _Shapes[_Index] : null;

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            while (++_Index < _Shapes.Count)
            {
                if (!_Shapes[_Index].IsDeleted) return true;
            }
            return false;
        }

        public void Reset() { _Index = -1; }

        public void Dispose() { }

        public TGIS_LayerVectorEnumerator GetEnumerator() => this;

        IEnumerator<TGIS_Shape> IEnumerable<TGIS_Shape>.GetEnumerator() => this;

        IEnumerator IEnumerable.GetEnumerator() => this;
    }
}
