/*
 * Represents one legend entry of a vector layer. The entry is a query built from a field and a
 * min/max value, tied to one parameter section of the layer's section list, which is found by
 * matching that query string. Binding stores the layer, finds or adds the matching section,
 * optionally copies values held while unbound into it, and pushes the visible scale range.
 * ParamsSection then reaches the section through the stored list position. Unbinding or disposing
 * deletes the section again, Reindex rebuilds the position after the list has changed, and
 * equality goes by the query plus the base parameters.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using TatukGIS.NDK;
using DALRINOR.Common.Extensions.PCL;
namespace VELVATEC.Tatuk
{
    [Serializable]
    public class VectorLayerLegendParameters
        : VectorLayerParameters, IEquatable<VectorLayerLegendParameters>
    {
        public const double DEFAULT_MIN_VISIBLE_SCALE = 0;
        /// <summary>
        /// Close to double.MaxValue, so by default the section has no practical upper scale limit;
        /// together with the minimum of 0 the default range covers every scale.
        /// </summary>
        public const double DEFAULT_MAX_VISIBLE_SCALE = 1.79e+308;

        LegendQuery _Query;
        /// <summary>
        /// Position of this legend's section in the layer's ParamsList, or -1 while unbound or not
        /// found; it stays valid only until the list changes, see Reindex.
        /// </summary>
        int _Index;
        double _MinVisibleScale;
        double _MaxVisibleScale;
        bool _Hidden;

        #region CTOR
        internal VectorLayerLegendParameters(LegendField field, LegendValue minvalue, LegendValue maxvalue)
            : this(null, field, minvalue, maxvalue)
        {
        }

        /// <summary>
        /// The map layer is not handed to the base constructor; binding happens only after the
        /// query and scale defaults are set, so they are in place before BindToMapLayer runs.
        /// </summary>
        internal VectorLayerLegendParameters(MapLayer mapLayer, LegendField field, LegendValue minvalue, LegendValue maxvalue)
            : base(null)
        {
            _Query = new LegendQuery(field, minvalue, maxvalue);
            _Index = -1;
            _MinVisibleScale = DEFAULT_MIN_VISIBLE_SCALE;
            this._MaxVisibleScale = DEFAULT_MAX_VISIBLE_SCALE;

            if (mapLayer != null)
                BindToMapLayer(mapLayer);
        }
        #endregion CTOR

        #region Properties
        #region Public
		[Browsable(false)]
        public bool Hidden
        {
            // A plain stored flag; unlike Index and the scale properties, setting it raises no
            // change notification and touches no section.
            get { return _Hidden; }
            set
            {
                _Hidden = value;
            }
        }

        [Browsable(false)]
        public int Index
        {
            get { return _Index; }
            // Raises the change notification only when the value actually differs.
            internal set
            {
                if (_Index != value)
                {
                    _Index = value;
                    OnPropertyChanged("Index");
                }
            }
        }

        [Browsable(false)]
        public double MaxVisibleScale
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get { return _MaxVisibleScale; }
            set
            {
                if (_MaxVisibleScale != value)
                {
                    _MaxVisibleScale = value;
                    // Written straight through to the current section, so a bound layer sees the
                    // new limit at once; BindToMapLayerCore pushes the same value again when
                    // binding.
                    ParamsSection.MaxScale = _MaxVisibleScale;
                    OnPropertyChanged("MaxVisibleScale");
                }
            }
        }

        [Browsable(false)]
        public double MinVisibleScale
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get { return _MinVisibleScale; }
            set
            {
                if (_MinVisibleScale != value)
                {
                    _MinVisibleScale = value;
                    ParamsSection.MinScale = _MinVisibleScale;
                    OnPropertyChanged("MinVisibleScale");
                }
            }
        }
        #endregion Public

        #region Protected Internal
        /// <summary>
        /// While no layer is bound, this falls back to the base section that holds values set
        /// before binding. Once bound, it drops that unbound section reference and returns the list
        /// entry at _Index, or null when the index is -1 or past the end of the list.
        /// </summary>
        protected internal override TGIS_ParamsSectionVector ParamsSection
        {
            get
            {
                if (TGISLayer == null)
                    return base.ParamsSection;
                if (_UnboundParamsSection != null)
                    _UnboundParamsSection = null;
                return (_Index < 0 || TGISLayer == null || TGISLayer.ParamsList == null || _Index >= TGISLayer.ParamsList.Count ? null : (TGIS_ParamsSectionVector)TGISLayer.ParamsList[_Index]);
            }
        }
        #endregion Protected Internal

        #region Internal
        public LegendQuery Query
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get { return _Query; }
        }
        #endregion Internal
        #endregion Properties

        #region Methods
        #region Protected Overrides
        /// <summary>
        /// Needs an open MapLayer because CreateParamsSection checks it; TGISLayer is set before
        /// CreateParamsSection because that method works on it.
        /// </summary>
        protected override void BindToMapLayerCore(TGIS_LayerVector tgisLayer, bool pushParameters)
        {
            if (tgisLayer == null)
                return;

            TGIS_LayerVector tlayer = tgisLayer;
            if (tlayer.Params == null)
                throw new FeatureParametersException("TGIS_LayerVector.Params is null!");

            TGISLayer = tlayer;

            // Send the pen/brush/font/markersettings to the MapLayer
            CreateParamsSection();

            // Copy unbound values to bound values
            if (pushParameters)
            {
                if (_UnboundParamsSection != null)
                {
                    // Kept in a local because the first ParamsSection read below clears
                    // _UnboundParamsSection now that TGISLayer is set.
                    TGIS_ParamsSectionVector tSection = _UnboundParamsSection;

                    FeatureParameters.CopyValues(tSection.Marker, ParamsSection.Marker);
                    FeatureParameters.CopyValues(tSection.Line, ParamsSection.Line);
                    FeatureParameters.CopyValues(tSection.Area, ParamsSection.Area);
                    FeatureParameters.CopyValues(tSection.Labels, ParamsSection.Labels);
                }
            }

            // Push the properties to the layer
            ParamsSection.MaxScale = MaxVisibleScale;
            ParamsSection.MinScale = MinVisibleScale;

            IsBound = true;
        }
        /// <summary>
        /// Reuses an existing section whose query string equals this legend's, so legends with the
        /// same query share one section; otherwise it appends a new one. Example: with 3 sections
        /// and no match, Add makes Count 4 and _Index becomes 3, then the new section is made
        /// visible and given the query string.
        /// </summary>
        void CreateParamsSection()
        {
            if (!this.MapLayer.IsOpen)
                throw new InvalidOperationException("base.MapLayer.IsOpen is false!");

            TGIS_LayerVector tLayer = TGISLayer;
            for (Int32 i = 0; i < tLayer.ParamsList.Count; ++i)
            {
                if (((TGIS_ParamsSectionVector)tLayer.ParamsList[i]).Query == _Query.QueryString)
                {
                    _Index = i;
                    return;
                }
            }

            tLayer.ParamsList.Add();
            _Index = tLayer.ParamsList.Count - 1;
            if (tLayer.ParamsList[_Index].Visible == false)
            {
                tLayer.ParamsList[_Index].Visible = true;
            }
            ((TGIS_ParamsSectionVector)tLayer.ParamsList[_Index]).Query = _Query.QueryString;
        }
        /// <summary>
        /// Recomputes _Index as the first section carrying this legend's query string, which is
        /// needed after sections ahead of it were added or deleted. Throws instead of leaving -1
        /// when no section matches.
        /// </summary>
        internal void Reindex()
        {
            if (TGISLayer == null)
                return;

            _Index = -1;
            TGIS_LayerVector tLayer = TGISLayer;
            for (Int32 i = 0; i < tLayer.ParamsList.Count; ++i)
            {
                if (((TGIS_ParamsSectionVector)tLayer.ParamsList[i]).Query == _Query.QueryString)
                {
                    _Index = i;
                    break;
                }
            }

            if (_Index == -1)
                throw new FeatureParametersException("Failed to reindex " + GetType().Name + " '" + ToString() + "'");
        }
        internal override void UnbindFromMapLayer()
        {
            UnbindFromMapLayer(false);
        }
        /// <summary>
        /// The layer is kept in a local before the base unbind runs, so the section can still be
        /// removed from it afterwards; passing true leaves the section in the list and only resets
        /// the index.
        /// </summary>
        internal void UnbindFromMapLayer(bool dontRemoveParamSection)
        {
            TGIS_LayerVector tLayer = TGISLayer;
            base.UnbindFromMapLayer();
            if (tLayer != null && !dontRemoveParamSection)
            {
                bool success = false;
                // The stored index is tried first; if that entry no longer carries this query, the
                // whole list is searched. Delete removes the Selected entry, so later entries may
                // move down and other legends on the layer may need Reindex.
                if (((TGIS_ParamsSectionVector)tLayer.ParamsList[_Index]).Query == _Query.QueryString)
                {
                    tLayer.ParamsList.Selected = _Index;
                    tLayer.ParamsList.Delete();
                    success = true;
                }
                else for (Int32 i = 0; i < tLayer.ParamsList.Count; ++i)
                    {
                        if (((TGIS_ParamsSectionVector)tLayer.ParamsList[i]).Query == _Query.QueryString)
                        {
                            tLayer.ParamsList.Selected = i;
                            tLayer.ParamsList.Delete();
                            success = true;
                            break;
                        }
                    }
                if (success == false)
                    throw new FeatureParametersException("Failed to unbind from " + tLayer.Name);
            }
            _Index = -1;
        }
        #endregion Protected Overrides

        #region Operators
        public override bool Equals(object obj)
        {
            // A string is compared case-insensitively against the query string, so a legend can be
            // matched by its query text alone.
            if (obj is String)
                return Query.QueryString.Equals((String)obj, StringComparison.OrdinalIgnoreCase);
            if (obj is VectorLayerLegendParameters)
                return Equals((VectorLayerLegendParameters)obj);
            if (obj is VectorLayerParameters)
                return base.Equals((VectorLayerParameters)obj);
            return false;
        }
        /// <summary>
        /// Equal only when both the query and the base parameters match; a null argument gives
        /// false.
        /// </summary>
        public bool Equals(VectorLayerLegendParameters legend)
        {
            return (
                object.ReferenceEquals(legend, null) == false
                && Query.Equals(legend._Query)
                && base.Equals((VectorLayerParameters)legend));
        }
        /// <summary>
        /// A null left side is handled here so that Equals is never called on null; two nulls
        /// compare equal.
        /// </summary>
        public static bool operator ==(VectorLayerLegendParameters lhs, VectorLayerLegendParameters rhs)
        {
            if (object.ReferenceEquals(lhs, null))
                return object.ReferenceEquals(rhs, null);
            return lhs.Equals(rhs);
        }
        public static bool operator !=(VectorLayerLegendParameters lhs, VectorLayerLegendParameters rhs)
        {
            return !(lhs == rhs);
        }
        /// <summary>
        /// Uses only the base hash; legends equal by Equals(VectorLayerLegendParameters) also have
        /// equal base parameters, so they share this hash.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Example: a legend bound at position 2 gives "2: " followed by the query text, and an
            // unbound legend shows -1.
            return _Index.ToString() + ": " + _Query.ToString();
        }
        #endregion Operators

        #region IDisposable
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Returns early if disposal has finished or is under way, so a repeated call skips
                // both the unbind and the base disposal.
                if (object.Equals(IsDisposed, true) || object.Equals(IsDisposing, true))
                    return;
                // Creates the lock object only if none exists yet; CompareExchange keeps the first
                // one when threads race.
                System.Threading.Interlocked.CompareExchange(ref _DisposeLock, new object(), null);
                lock (_DisposeLock)
                {
                    IsDisposing = true;
                    OnDisposing();
                    lock (_DisposeLock)
                    {
                        try
                        {
                            // Unbinds only when the layer is still open and not disposed and a
                            // bound section exists; any exception from the unbind is traced and
                            // swallowed, so disposal still reaches the base call.
                            if (MapLayer != null
                                && MapLayer.IsOpen
                                && MapLayer.IsDisposed == false
                                && ParamsSection != null
                                && _UnboundParamsSection != ParamsSection)
                            {
                                UnbindFromMapLayer();
                            }
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine("Swallowed exception (" + e.GetType().Name + ") during UnbindFromMapLayer(): " + e.ToHumanReadableString(),
                                typeof(VectorLayerLegendParameters).Name);
                        }
                    }
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #endregion Methods
    }
}
