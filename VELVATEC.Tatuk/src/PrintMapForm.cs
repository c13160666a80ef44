/*
 * Builds a print-setup dialog that copies a set of map layers into a private scratch map, shows a
 * live print preview and prints a single landscape page with a title, subtitle, map frame,
 * optional legend panel and scale bar. The nested option classes carry the caller's settings in;
 * the title fonts, colours and scale bar units are written back into them as the user edits, so
 * the form's read-only properties report the final choices. The constructor clones the layers and
 * records the active layer's selection. Load fills the units list and disables the inputs, and
 * Shown builds the scratch map and enables them. Every later edit ends in UpdatePreview, and
 * printing lays out the page in GIS_Viewer_PrintPage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms;
using DALRINOR.DockPanelSuite;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

namespace VELVATEC.Tatuk
{
    public class PrintMapForm : DALRINORBaseForm
    {
        /// <summary>
        /// Viewer state the printed map reproduces: coordinate system as WKT, extent, selection
        /// look, and which layer's selection is carried over.
        /// </summary>
        public class PrintMapViewerOptions
        {
            public string ActiveLayerName { get; private set; }
            public string CSWKT { get; private set; }
            /// <summary>
            /// Only ScalebarUnits has a public setter, because the scale bar units handler stores
            /// the user's combo choice back here.
            /// </summary>
            public string ScalebarUnits { get; set; }
            public Color SelectionColor { get; private set; }
            public int SelectionTransparency { get; private set; }
            /// <summary>
            /// Cast to TGIS_Extent both when the scratch viewer's visible extent is set and when
            /// the map is drawn onto the page.
            /// </summary>
            public Extent ViewerExtent { get; private set; }

            public PrintMapViewerOptions(string activeLayerName, string csWKT, string scalebarUnits, Extent viewerExtent, Color selectionColor, int selectionTransparency)
            {
                this.ActiveLayerName = activeLayerName;
                this.CSWKT = csWKT;
                this.ScalebarUnits = scalebarUnits;
                this.ViewerExtent = viewerExtent;
                this.SelectionColor = selectionColor;
                this.SelectionTransparency = selectionTransparency;
            }
        }

        /// <summary>
        /// Fonts may be null on entry; Shown then fills them from the scratch viewer's default
        /// print fonts, so they are non-null after the form is shown.
        /// </summary>
        public class PrintMapTitleOptions
        {
            public string Title { get; set; }
            public Font TitleFont { get; set; }
            public Color TitleColor { get; set; }

            public string SubTitle { get; set; }
            public Font SubTitleFont { get; set; }
            public Color SubTitleColor { get; set; }

            public PrintMapTitleOptions(string title, Font titleFont, Color titleColor, string subTitle, Font subTitleFont, Color subTitleColor)
            {
                this.Title = title;
                this.TitleFont = titleFont;
                this.TitleColor = titleColor;
                this.SubTitle = subTitle;
                this.SubTitleFont = subTitleFont;
                this.SubTitleColor = subTitleColor;
            }

            /// <summary>
            /// Title-only form: the subtitle is empty and reuses the title font and colour.
            /// </summary>
            public PrintMapTitleOptions(string title, Font titleFont, Color titleColor)
                : this(title, titleFont, titleColor, string.Empty, titleFont, titleColor)
            {
            }
        }

        public class PrintMapLayerOptions
        {
            public List<MapLayer> VisibleLayers { get; private set; }
            public List<string> HideLegendLayers { get; private set; }

            /// <summary>
            /// Throws ArgumentNullException for an empty list as well as a null one, since the form
            /// reads VisibleLayers[0] to get the coordinate system.
            /// </summary>
            public PrintMapLayerOptions(List<MapLayer> visibleLayers, List<string> hideLegendLayers)
            {
                if (visibleLayers == null || visibleLayers.Count == 0)
                {
                    throw new ArgumentNullException("visibleLayers", "Parameter 'visibleLayers' can not be null/empty.");
                }
                this.VisibleLayers = visibleLayers;

                // A null hide list becomes an empty one so the legend setup can call Contains
                // without a null check.
                if (hideLegendLayers == null)
                {
                    this.HideLegendLayers = new List<string>();
                }
                else
                {
                    this.HideLegendLayers = hideLegendLayers;
                }
            }

            public PrintMapLayerOptions(List<MapLayer> visibleLayers)
                : this(visibleLayers, new List<string>())
            {
            }
        }

        public class PrintMapOptions
        {
            public PrintMapViewerOptions ViewerOptions { get; private set; }
            public PrintMapTitleOptions TitleOptions { get; private set; }
            public PrintMapLayerOptions LayerOptions { get; private set; }

            /// <summary>
            /// All three option groups are required; each null argument throws before the next is
            /// checked.
            /// </summary>
            public PrintMapOptions(PrintMapViewerOptions viewerOptions, PrintMapTitleOptions titleOptions, PrintMapLayerOptions layerOptions)
            {
                if (viewerOptions == null)
                {
                    throw new ArgumentNullException("viewerOptions", "Parameter 'viewerOptions' can not be null.");
                }
                this.ViewerOptions = viewerOptions;

                if (titleOptions == null)
                {
                    throw new ArgumentNullException("titleOptions", "Parameter 'titleOptions' can not be null.");
                }
                this.TitleOptions = titleOptions;

                if (layerOptions == null)
                {
                    throw new ArgumentNullException("layerOptions", "Parameter 'layerOptions' can not be null.");
                }
                this.LayerOptions = layerOptions;
            }
        }

        /// <summary>
        /// Shared with the caller: font, colour and units edits made in the form are written into
        /// these option objects.
        /// </summary>
        private PrintMapOptions _PrintMapOptions;
        /// <summary>
        /// Copy of the active layer's selected UIDs taken in the constructor; stays null when no
        /// visible layer's name matches ActiveLayerName.
        /// </summary>
        private List<int> _SelectedUIDs;
        /// <summary>
        /// Created in Shown, so it is null until then; handlers that use it are only reachable
        /// after Shown enables the controls.
        /// </summary>
        private ScratchMap _ScratchMap;
        /// <summary>
        /// Print document shared by the preview, page setup and print dialogs, so orientation
        /// chosen in page setup carries into both preview and print.
        /// </summary>
        private PrintDocument _PreviewDoc;
        private TGIS_CSCoordinateSystem _CoordinateSystem;
        /// <summary>
        /// Clones of the visible layers, in reverse of the caller's order; these, not the caller's
        /// layers, are added to the scratch map and modified for the legend.
        /// </summary>
        private List<MapLayer> _Layers;
        private DALRINOR.DockPanelSuite.FormState _FormState;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel _TableLayoutPanel;
        private System.Windows.Forms.Button _PrintButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label _LabelTitle;
        private System.Windows.Forms.TextBox _TitleTextBox;
        private System.Windows.Forms.Label _LabelSubTitle;
        private System.Windows.Forms.TextBox _SubTitleTextBox;
        private TatukGIS.NDK.WinForms.TGIS_ControlPrintPreview _PrintPreview;
        private TatukGIS.NDK.WinForms.TGIS_ControlLegend _legend;
        private System.Windows.Forms.CheckBox _IncludeLegendCheckBox;
        private System.Windows.Forms.Button _TitleFontButton;
        private System.Windows.Forms.Button _SubtitleFontButton;
        private System.Windows.Forms.Button _PageSetupButton;
        private TatukGIS.NDK.WinForms.TGIS_ControlScale _ScaleBar;
        private System.Windows.Forms.Label _LabelScalebarUnits;
        private System.Windows.Forms.ComboBox _ScalebarUnitsComboBox;

        /// <summary>
        /// Takes an optional FormState; when null, Load creates one bound to this form instead of
        /// applying an existing one.
        /// </summary>
        public PrintMapForm(PrintMapOptions options, FormState formState)
        {
            this.InitializeComponent();
            this._PrintButton.Image = Properties.Resources.printer;
            this._PageSetupButton.Image = Properties.Resources.page_white_gear;

            this._PrintMapOptions = options;
            this._FormState = formState;

            this._Layers = new List<MapLayer>();

            // Walks the visible layers backwards, so _Layers holds the last visible layer first;
            // with layers A, B, C it holds clones of C, B, A.
            for (int l = this._PrintMapOptions.LayerOptions.VisibleLayers.Count - 1; l >= 0; l--)
            {
                MapLayer m = (MapLayer)this._PrintMapOptions.LayerOptions.VisibleLayers[l].Clone();
                // The selection is read from the source layer, not the clone, and later re-applied
                // to the clone in Shown; if several layers share the active name, the lowest index
                // is seen last and its UIDs are kept.
                if (this._PrintMapOptions.LayerOptions.VisibleLayers[l].Name == this._PrintMapOptions.ViewerOptions.ActiveLayerName)
                {
                    this._SelectedUIDs = new List<int>(this._PrintMapOptions.LayerOptions.VisibleLayers[l].SelectedUIDs);
                }
                this._Layers.Add(m);
            }

            this._CoordinateSystem = this._PrintMapOptions.LayerOptions.VisibleLayers[0].TGISLayer.Viewer.CS;

            // The text boxes are the source of truth for printed text from here on; TitleText and
            // SubtitleText read the boxes rather than the options.
            this._TitleTextBox.Text = this._PrintMapOptions.TitleOptions.Title;
            this._SubTitleTextBox.Text = this._PrintMapOptions.TitleOptions.SubTitle;
        }

        public PrintMapForm(PrintMapOptions options)
            : this(options, null)
        { }

        public FormState FormState
        {
            get
            {
                return this._FormState;
            }
        }

        /// <summary>
        /// Reflects the latest font dialog choice, because the font handlers write the chosen
        /// colour back into TitleOptions.
        /// </summary>
        public Color TitleColor
        {
            get
            {
                return this._PrintMapOptions.TitleOptions.TitleColor;
            }
        }

        public Font TitleFont
        {
            get
            {
                return this._PrintMapOptions.TitleOptions.TitleFont;
            }
        }

        public string TitleText
        {
            get
            {
                return this._TitleTextBox.Text;
            }
        }

        /// <summary>
        /// Returns the combo's last chosen units once the user changes them, since the units
        /// handler writes them back into ViewerOptions.
        /// </summary>
        public string ScalebarUnits
        {
            get
            {
                return this._PrintMapOptions.ViewerOptions.ScalebarUnits;
            }
        }

        public Color SubtitleColor
        {
            get
            {
                return this._PrintMapOptions.TitleOptions.SubTitleColor;
            }
        }

        public Font SubtitleFont
        {
            get
            {
                return this._PrintMapOptions.TitleOptions.SubTitleFont;
            }
        }

        public string SubtitleText
        {
            get
            {
                return this._SubTitleTextBox.Text;
            }
        }

        /// <summary>
        /// Runs before Shown; the inputs are disabled here because their handlers dereference
        /// _ScratchMap, which only exists after Shown.
        /// </summary>
        private void PrintMapForm_Load(object sender, EventArgs e)
        {
            try
            {
                // If we didn't get a FormState passed to our constructor, we have to create one
                if (this._FormState == null)
                {
                    this._FormState = new DALRINOR.DockPanelSuite.FormState(this);
                }
                else
                {
                    // Otherwise, the FormState wouldn't necessarily know about us previously, so
                    // call BindTo() BEFORE we call Apply() because calling Apply() will fire the Applied event and
                    // if we haven't bound to ourselves at that point, it won't reach us...
                    this._FormState.BindTo(this);
                    this._FormState.Apply(null);
                }
            }
            catch (Exception ex)
            {
                // A FormState failure is only traced, so the form still opens without persisted
                // placement.
                System.Diagnostics.Trace.WriteLine(string.Format("Swallowed exception ({0}) hooking up FormState: {1}", ex.GetType().Name, ex.ToHumanReadableString()), typeof(PrintMapForm).Name);
            }

            // UpdatePreview returns early while HushHelper.IsKeyHushed reports the preview
            // control, so this block keyed on _PrintPreview keeps setup changes from triggering
            // previews.
            using (HushHelper h = new HushHelper(this._PrintPreview))
            {
                // These names are passed to CSUnitsList.ByWKT when chosen, so each entry must be a
                // unit name that lookup accepts.
                this._ScalebarUnitsComboBox.Items.Add("US_Survey_Foot");
                this._ScalebarUnitsComboBox.Items.Add("US_Survey_Mile");
                this._ScalebarUnitsComboBox.Items.Add("Meter");
                this._ScalebarUnitsComboBox.Items.Add("Kilometer");
                this._ScalebarUnitsComboBox.Items.Add("Yard");

                this._PageSetupButton.Enabled = false;
                this._PrintButton.Enabled = false;
                this._TitleTextBox.Enabled = false;
                this._SubTitleTextBox.Enabled = false;
                this._TitleFontButton.Enabled = false;
                this._SubtitleFontButton.Enabled = false;
                this._ScalebarUnitsComboBox.Enabled = false;
                this._IncludeLegendCheckBox.Enabled = false;
            }
        }

        /// <summary>
        /// Builds the scratch map and wires it to the legend, scale bar and preview; the order
        /// matters: layers are added before legend setup and selection, and event handlers are
        /// attached only after the initial values are in place.
        /// </summary>
        private void PrintMapForm_Shown(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this._ScratchMap = new ScratchMap();
                // The coordinate system is set before layers are added, so the layers are placed
                // into the caller's projection.
                this._ScratchMap.Viewer.SetCSByWKT(this._PrintMapOptions.ViewerOptions.CSWKT);
                this._ScratchMap.Viewer.SelectionColor = this._PrintMapOptions.ViewerOptions.SelectionColor;
                this._ScratchMap.Viewer.SelectionTransparency = this._PrintMapOptions.ViewerOptions.SelectionTransparency;

                foreach (MapLayer m in this._Layers)
                {
                    this._ScratchMap.MapLayers.Add(m);
                }

                // Must run after the layers are in the scratch map, because it converts pixel
                // sizes using the scratch viewer and rewrites the clones' parameter sections.
                this.SetupTatukLegends();

                // Re-applies the active layer's selection to its clone by UID so the printout
                // shows the same highlighted shapes.
                if ((this._SelectedUIDs != null) && (this._SelectedUIDs.Count > 0))
                {
                    foreach (MapLayer m in this._Layers)
                    {
                        if (m.Name == this._PrintMapOptions.ViewerOptions.ActiveLayerName)
                        {
                            m.SelectShapes(this._SelectedUIDs, true);
                        }
                    }
                }
                
                this._ScratchMap.Viewer.VisibleExtent = (TGIS_Extent)this._PrintMapOptions.ViewerOptions.ViewerExtent;
                
                // The legend control's viewer is the scratch viewer; the font buttons and the page
                // handler reach the scratch viewer through _legend.GIS_Viewer.
                this._legend.GIS_Viewer = this._ScratchMap.Viewer;
                this.DoOnUIThread(delegate { _ScaleBar.GIS_Viewer = this._ScratchMap.Viewer; }, true);

                this._ScratchMap.Viewer.PrintTitle = this._TitleTextBox.Text;
                this._ScratchMap.Viewer.PrintSubtitle = this._SubTitleTextBox.Text;

                // When the caller gave no title font, the viewer's default font is stored back
                // into the options so the TitleFont property is not null; otherwise the caller's
                // font overrides the default.
                if (this._PrintMapOptions.TitleOptions.TitleFont == null)
                {
                    this._PrintMapOptions.TitleOptions.TitleFont = this._ScratchMap.Viewer.PrintTitleFont;
                }
                else
                {
                    this._ScratchMap.Viewer.PrintTitleFont = this._PrintMapOptions.TitleOptions.TitleFont;
                }
                this._ScratchMap.Viewer.PrintTitleFontColor = this._PrintMapOptions.TitleOptions.TitleColor;


                if (this._PrintMapOptions.TitleOptions.SubTitleFont == null)
                {
                    this._PrintMapOptions.TitleOptions.SubTitleFont = this._ScratchMap.Viewer.PrintSubtitleFont;
                }
                else
                {
                    this._ScratchMap.Viewer.PrintSubtitleFont = this._PrintMapOptions.TitleOptions.SubTitleFont;
                }                
                this._ScratchMap.Viewer.PrintSubtitleFontColor = this._PrintMapOptions.TitleOptions.SubTitleColor;

                // Units are resolved from their name; the combo text is then set inside a hush so
                // the change does not trigger a preview before the preview's viewer is assigned.
                this._ScaleBar.Units = TGIS_Utils.CSUnitsList.ByWKT(this._PrintMapOptions.ViewerOptions.ScalebarUnits);
                using (HushHelper hushHelper = new HushHelper(_PrintPreview))
                {
                    this._ScalebarUnitsComboBox.Text = this._PrintMapOptions.ViewerOptions.ScalebarUnits;
                }
                this._PrintPreview.GIS_Viewer = this._ScratchMap.Viewer;

                this._PreviewDoc = new PrintDocument();
                // The page layout for printing comes from GIS_Viewer_PrintPage; it and the units
                // handler are attached only now, after the scratch map and combo text are ready.
                this._ScratchMap.Viewer.PrintPage += new TGIS_PrintPageEvent(GIS_Viewer_PrintPage);
                this._ScalebarUnitsComboBox.SelectedValueChanged += new EventHandler(_ScalebarUnitsComboBox_SelectedValueChanged);
                // Landscape is set on both the printer's default page settings and the document's
                // own page settings, and page setup keeps the two in step.
                this._PreviewDoc.PrinterSettings.DefaultPageSettings.Landscape = true;
                this._PreviewDoc.DefaultPageSettings.Landscape = true;

                // Validated fires when focus leaves a text box, so title changes reach the preview
                // on leave, not on every keystroke.
                this._TitleTextBox.Validated += new EventHandler(_Titles_Validated);
                this._SubTitleTextBox.Validated += new EventHandler(_Titles_Validated);

                this._PageSetupButton.Enabled = true;
                this._PrintButton.Enabled = true;
                this._TitleTextBox.Enabled = true;
                this._SubTitleTextBox.Enabled = true;
                this._TitleFontButton.Enabled = true;
                this._SubtitleFontButton.Enabled = true;
                this._ScalebarUnitsComboBox.Enabled = true;
                this._IncludeLegendCheckBox.Enabled = true;

                // First preview, drawn once every input is set up and enabled.
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user; the controls disabled in Load then stay
                // disabled because the enabling lines were skipped.
                CommonUtils.DisplayException(ex, this);
            }
            this.Cursor = Cursors.Default;
        }

        private void _IncludeLegendCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Toggles the on-screen legend; the page handler reads the checkbox itself to
                // decide whether to reserve the legend panel.
                this._legend.Visible = this._IncludeLegendCheckBox.Checked;
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _legend_LayerActiveChange(object _sender, TGIS_LayerEventArgs _e)
        {
            try
            {
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Lets the user change orientation; cancelling leaves the document unchanged and skips the
        /// preview refresh.
        /// </summary>
        private void _PageSetupButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (PageSetupDialog dialog = new PageSetupDialog())
                {
                    dialog.AllowOrientation = true;
                    dialog.Document = this._PreviewDoc;
                    System.Diagnostics.Trace.WriteLine("Landscape = " + this._PreviewDoc.PrinterSettings.DefaultPageSettings.Landscape.ToString(), typeof(PrintMapForm).Name);
                    // The dialog works on the document's own PrinterSettings object, so printer
                    // changes made in it apply to the document directly.
                    dialog.PrinterSettings = this._PreviewDoc.PrinterSettings;
                    if (dialog.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }
                    this._PreviewDoc.PrinterSettings.DefaultPageSettings.Landscape = dialog.PageSettings.Landscape;
                    this._PreviewDoc.DefaultPageSettings.Landscape = dialog.PageSettings.Landscape;
                    System.Diagnostics.Trace.WriteLine("Landscape = " + this._PreviewDoc.PrinterSettings.DefaultPageSettings.Landscape.ToString(), typeof(PrintMapForm).Name);
                    this.UpdatePreview();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// After the print dialog is confirmed, the preview is refreshed and the same document,
        /// with the printer the user chose, is sent to the scratch viewer to print.
        /// </summary>
        private void _PrintButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (PrintDialog dialog = new PrintDialog())
                {
                    dialog.AllowCurrentPage = false;
                    dialog.AllowPrintToFile = false;
                    dialog.AllowSelection = false;
                    dialog.AllowSomePages = false;
                    dialog.Document = this._PreviewDoc;
                    dialog.PrinterSettings = this._PreviewDoc.PrinterSettings;
                    dialog.UseEXDialog = true;
                    if (dialog.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }
                    this.UpdatePreview();
                }
                this._ScratchMap.Viewer.Print(this._PreviewDoc);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Attached in Shown after the combo text is set, so only later user choices reach here;
        /// the choice is applied to the scale bar and stored back into the options.
        /// </summary>
        private void _ScalebarUnitsComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                this._ScaleBar.Units = TGIS_Utils.CSUnitsList.ByWKT(this._ScalebarUnitsComboBox.Text);
                this._PrintMapOptions.ViewerOptions.ScalebarUnits = this._ScalebarUnitsComboBox.Text;
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Edits the scratch viewer's subtitle font through the legend control's viewer and mirrors
        /// the choice into the options, so SubtitleFont and SubtitleColor report it.
        /// </summary>
        private void _SubtitleFontButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (FontDialog dialog = new FontDialog())
                {
                    // The dialog opens on the viewer's current font and colour, which after Shown
                    // match the options.
                    dialog.Color = this._legend.GIS_Viewer.PrintSubtitleFontColor;
                    dialog.Font = this._legend.GIS_Viewer.PrintSubtitleFont;
                    dialog.ShowColor = true;
                    if (dialog.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }
                    this._legend.GIS_Viewer.PrintSubtitleFont = dialog.Font;
                    this._legend.GIS_Viewer.PrintSubtitleFontColor = dialog.Color;

                    this._PrintMapOptions.TitleOptions.SubTitleFont = dialog.Font;
                    this._PrintMapOptions.TitleOptions.SubTitleColor = dialog.Color;
                    this.UpdatePreview();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Same pattern as the subtitle button, for the title font and colour.
        /// </summary>
        private void _TitleFontButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (FontDialog dialog = new FontDialog())
                {
                    dialog.Color = this._legend.GIS_Viewer.PrintTitleFontColor;
                    dialog.Font = this._legend.GIS_Viewer.PrintTitleFont;
                    dialog.ShowColor = true;
                    if (dialog.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }
                    this._legend.GIS_Viewer.PrintTitleFont = dialog.Font;
                    this._legend.GIS_Viewer.PrintTitleFontColor = dialog.Color;

                    this._PrintMapOptions.TitleOptions.TitleFont = dialog.Font;
                    this._PrintMapOptions.TitleOptions.TitleColor = dialog.Color;
                    this.UpdatePreview();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Shared by both text boxes; the sender picks which viewer property to update.
        /// </summary>
        private void _Titles_Validated(object sender, EventArgs e)
        {
            try
            {
                if (sender == this._TitleTextBox)
                {
                    // Unchanged text returns early, so leaving a box without editing it does not
                    // redraw the preview.
                    if (this._ScratchMap.Viewer.PrintTitle == this._TitleTextBox.Text)
                    {
                        return;
                    }
                    this._ScratchMap.Viewer.PrintTitle = this._TitleTextBox.Text;
                }
                else if (sender == this._SubTitleTextBox)
                {
                    if (this._ScratchMap.Viewer.PrintSubtitle == this._SubTitleTextBox.Text)
                    {
                        return;
                    }
                    this._ScratchMap.Viewer.PrintSubtitle = this._SubTitleTextBox.Text;
                }

                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Converts inches to device pixels at the given dpi, rounding to the nearest whole pixel;
        /// inch(0.1, 600) gives 60.
        /// </summary>
        private int inch(double _value, int _dpi)
        {
            return System.Convert.ToInt32(Math.Round(_value * _dpi));
        }
        /// <summary>
        /// Scales a device length by a ratio and rounds; xy(60, 0.95) gives 57.
        /// </summary>
        private int xy(double _value, double _factor)
        {
            return (int)Math.Round(_value * _factor);
        }
        /// <summary>
        /// Lays out the whole printed page; every position is an inch offset converted with inch at
        /// the printer's horizontal dpi, then scaled by the ratio of print area to page size on
        /// that axis.
        /// </summary>
        private void GIS_Viewer_PrintPage(object _sender, TGIS_PrintPageEventArgs _e)
        {
            double wxy;

            Rectangle r;
            int i, j, k, l;

            // Running height of the title block; the legend panel and map frame both start below
            // it, so it must be complete before they are placed.
            int ht = 0;

            TGIS_Printer prt = _e.Printer;
            TGIS_GDI cnv = _e.Canvas;

            int resolution = prt.DpiX;

            // Ratios of printable area to full page on each axis; a print area of 4800 on a page
            // width of 5100 gives about 0.94, shrinking every offset proportionally.
            double ppmmx = (double)prt.PrintArea.Width / prt.PageWidth;
            double ppmmy = (double)prt.PrintArea.Height / prt.PageHeight;

            // Blank or whitespace-only text skips the title, leaving ht at 0 so everything below
            // moves up.
            if (!string.IsNullOrEmpty(this._TitleTextBox.Text.Trim()))
            {
                i = xy(inch(0.1, resolution), ppmmx);
                j = xy(inch(0.1, resolution), ppmmy);
                cnv.Font.Name = "Arial";
                cnv.Font.Size = 12;
                // The title is drawn from the scratch viewer's print settings, which the text
                // boxes and font buttons keep current.
                cnv.Font.Assign(this._legend.GIS_Viewer.PrintTitleFont);
                cnv.Font.Color = this._legend.GIS_Viewer.PrintTitleFontColor;
                cnv.TextOut(i, j, this._legend.GIS_Viewer.PrintTitle);
                // The title height plus a 0.1 inch gap is added to ht; the subtitle is then drawn
                // at 0.1 inch below that.
                ht = cnv.TextHeight(this._legend.GIS_Viewer.PrintTitle) + xy(inch(0.1, resolution), ppmmx);
            }

            if (!string.IsNullOrEmpty(this._SubTitleTextBox.Text.Trim()))
            {
                i = xy(inch(0.1, resolution), ppmmx);
                j = xy(inch(0.1, resolution), ppmmy) + ht;
                cnv.Font.Name = "Arial";
                cnv.Font.Size = 12;
                cnv.Font.Assign(this._legend.GIS_Viewer.PrintSubtitleFont);
                cnv.Font.Color = this._legend.GIS_Viewer.PrintSubtitleFontColor;
                cnv.TextOut(i, j, this._legend.GIS_Viewer.PrintSubtitle);
                ht += cnv.TextHeight(this._legend.GIS_Viewer.PrintSubtitle) + xy(inch(0.1, resolution), ppmmx);
            }

            cnv.Brush.Color = Color.Black;
            cnv.Brush.Style = TGIS_BrushStyle.Solid;

            // The legend panel sits at the right edge, 2880 twips (two inches) wide, from below
            // the title block to the bottom of the print area.
            if (this._IncludeLegendCheckBox.Checked)
            {
                i = 0;
                j = xy(inch(0.1, resolution), ppmmy) + ht;

                k = prt.PrintArea.Width;
                l = prt.PrintArea.Height;

                i = k - xy(prt.TwipsToX(2880), ppmmx);
                r = new Rectangle(i, j, k - i, l - j);

                // A grey rectangle, then a white one shifted 0.1 inch up and left over it, leaves
                // a grey strip along the right and bottom edges as a drop shadow; the map frame
                // repeats this.
                cnv.Brush.Color = Color.Gray;
                cnv.FillRect(r);

                r = new Rectangle(r.Left - xy(inch(0.1, resolution), ppmmx), r.Top - xy(inch(0.1, resolution), ppmmy), r.Width, r.Height);

                cnv.Brush.Color = Color.White;
                cnv.FillRect(r);

                cnv.Brush.Color = Color.Black;
                cnv.FrameRect(r);

                i = r.Left + xy(Math.Round(20.0 / resolution), ppmmx);
                j = r.Top + xy(Math.Round(20.0 / resolution), ppmmy);
                k = r.Right - xy(Math.Round(20.0 / resolution), ppmmx);
                l = r.Bottom - xy(Math.Round(20.0 / resolution), ppmmy);

                r = new Rectangle(i, j, k - i, l - j);
                // The legend is drawn into the white panel minus a small inset.
                this._legend.PrintRect(cnv, r, 0.0);
            }

            i = xy(inch(0.1, resolution), ppmmx);
            j = xy(inch(0.1, resolution), ppmmy) + ht;

            k = prt.PrintArea.Width;
            l = prt.PrintArea.Height;
            // With the legend on, the map frame's right edge moves left by the legend width plus a
            // 0.2 inch gap, so the two panels do not overlap.
            if (this._IncludeLegendCheckBox.Checked)
            {
                k = k - xy(prt.TwipsToX(2880), ppmmx) - xy(inch(0.2, resolution), ppmmx);
            }
            r = new Rectangle(i, j, k - i, l - j);

            cnv.Brush.Color = Color.Gray;
            cnv.FillRect(r);

            r = new Rectangle(r.Left - xy(inch(0.1, resolution), ppmmx), r.Top - xy(inch(0.1, resolution), ppmmy), r.Width, r.Height);

            cnv.Brush.Color = Color.White;
            cnv.FillRect(r);
            cnv.Brush.Color = Color.Black;
            cnv.FrameRect(r);

            // Inner map area is inset 0.2 inch on the left and top but 0.1 inch on the right and
            // bottom, since the frame itself was shifted 0.1 inch up and left.
            i = r.Left + xy(inch(0.2, resolution), ppmmx);
            j = r.Top + xy(inch(0.2, resolution), ppmmy);
            k = r.Right - xy(inch(0.1, resolution), ppmmx);
            l = r.Bottom - xy(inch(0.1, resolution), ppmmy);
            r = new Rectangle(i, j, k - i, l - j);
            // Receives the drawing scale from the map PrintRect call by reference; the scale bar
            // uses it so its length matches the printed map.
            wxy = 0.0;

            this._legend.GIS_Viewer.PrintRect(cnv, r, (TGIS_Extent)this._PrintMapOptions.ViewerOptions.ViewerExtent, ref wxy);

            {
                // The scale bar box sits at the top of the page, from 0.1 to 0.39 inch down,
                // ending near the map frame's right edge, and is drawn after the map so it lies on
                // top.
                i = r.Right - xy(inch(1.2, resolution), ppmmx);
                j = xy(inch(0.1, resolution), ppmmy);

                k = r.Right + xy(inch(0.1, resolution), ppmmy);
                l = xy(inch(0.39, resolution), ppmmy);

                r = new Rectangle(i, j, k - i, l - j);

                cnv.Brush.Color = Color.White;
                cnv.FillRect(r);

                cnv.Brush.Color = Color.Black;
                cnv.FrameRect(r);
                this._ScaleBar.PrintRect(cnv, r, wxy);
            }
            // Marks this page as the last, so every print job is a single page.
            _e.LastPage = true;
        }

        /// <summary>
        /// Prepares the cloned vector layers for the printed legend: negative symbol sizes are
        /// converted from pixels to twips via the absolute value (a line width of -2 becomes
        /// PixelsToTwips(2)), legend entries are labelled, and layers named in HideLegendLayers are
        /// hidden from it.
        /// </summary>
        private void SetupTatukLegends()
        {
            foreach (MapLayer m in this._Layers)
            {
                if (m.Type == LayerType.Vector)
                {
                    TGIS_LayerVector v = (TGIS_LayerVector)m;

                    // A layer counts as polygon, point or line only when VectorTypes equals
                    // exactly that type; any other value matches none and skips every size and
                    // legend branch.
                    bool isPolygon = (m.VectorTypes == VectorType.Polygon);
                    bool isPoint = (m.VectorTypes == VectorType.Point);
                    bool isLine = (m.VectorTypes == VectorType.Line);

                    if (isPoint)
                    {
                        int size = v.Params.Marker.Size;
                        if (size < 0)
                        {
                            // Negative sizes are in pixels; convert to twips so point symbols in the legend aren't tiny
                            v.Params.Marker.Size = this._ScratchMap.Viewer.PixelsToTwips(Math.Abs(size));
                        }
                    }
                    else if (isLine)
                    {
                        int size = v.Params.Line.Width;
                        int size2 = v.Params.Line.OutlineWidth;
                        if (size < 0)
                        {
                            v.Params.Line.Width = this._ScratchMap.Viewer.PixelsToTwips(Math.Abs(size));
                        }
                        if (size2 < 0)
                        {
                            v.Params.Line.OutlineWidth = this._ScratchMap.Viewer.PixelsToTwips(Math.Abs(size2));
                        }
                    }

                    // The hide list is matched case-insensitively, so "Roads" in it hides a layer
                    // named "roads".
                    if (!this._PrintMapOptions.LayerOptions.HideLegendLayers.Contains(m.Name, StringComparer.CurrentCultureIgnoreCase))
                    {
                        TGIS_ParamsSectionVector section;
                        // Legend rows map one-to-one onto parameter sections starting at index 1,
                        // since section 0 is the layer's default style.
                        if (m.LegendManager.Count > 0)
                        {
                            m.LegendManager.BindToMapLayer(m);

                            int i = 0;
                            bool hasMarker = true;
                            foreach (VectorLayerLegendParameters row in m.LegendManager)
                            {
                                i++;
                                // Stops once the row index reaches the section count, so extra
                                // legend rows without a matching section are ignored; with 3
                                // sections only the first 2 rows are used.
                                if (i >= v.ParamsList.Count)
                                {
                                    break;
                                }
                                TGIS_ParamsSectionVector section2 = (TGIS_ParamsSectionVector)v.ParamsList[i];

                                // For polygons hasMarker is never changed, so every polygon
                                // section stays shown in the legend.
                                if (isPolygon)
                                {
                                    section2.Area.ShowLegend = hasMarker;
                                    section2.Legend = row.Query.ValueString;
                                }
                                else if (isPoint)
                                {
                                    // Point rows whose query field is condvis are kept off the
                                    // legend; line rows also drop hasmarks.
                                    hasMarker = !row.Query.Field.Name.EqualsIgnoreCase("condvis");

                                    section2.Marker.ShowLegend = hasMarker;
                                    section2.Legend = row.Query.ValueString;
                                    int size = section2.Marker.Size;
                                    if(size < 0)
                                    {
                                        section2.Marker.Size = this._ScratchMap.Viewer.PixelsToTwips(Math.Abs(size));
                                    }
                                }
                                else if (isLine)
                                {
                                    hasMarker = !row.Query.Field.Name.EqualsIgnoreCase("condvis")
                                             && !row.Query.Field.Name.EqualsIgnoreCase("hasmarks");

                                    section2.Line.ShowLegend = hasMarker;
                                    section2.Legend = row.Query.ValueString;
                                    int size = section2.Line.Width;
                                    int size2 = section2.Line.OutlineWidth;
                                    if (size < 0)
                                    {
                                        section2.Line.Width = this._ScratchMap.Viewer.PixelsToTwips(Math.Abs(size));
                                    }
                                    if (size2 < 0)
                                    {
                                        section2.Line.OutlineWidth = this._ScratchMap.Viewer.PixelsToTwips(Math.Abs(size2));
                                    }
                                }
                            }

                            // The default section 0 gets the same pixel-to-twip conversion as the
                            // numbered sections.
                            section = (TGIS_ParamsSectionVector)v.ParamsList[0];
                            if (isPoint)
                            {
                                int size = section.Marker.Size;
                                if (size < 0)
                                {
                                    section.Marker.Size = this._ScratchMap.Viewer.PixelsToTwips(Math.Abs(size));
                                }
                            }
                            else if (isLine)
                            {
                                int size = section.Line.Width;
                                int size2 = section.Line.OutlineWidth;
                                if (size < 0)
                                {
                                    section.Line.Width = this._ScratchMap.Viewer.PixelsToTwips(Math.Abs(size));
                                }
                                if (size2 < 0)
                                {
                                    section.Line.OutlineWidth = this._ScratchMap.Viewer.PixelsToTwips(Math.Abs(size2));
                                }
                            }

                            m.LegendManager.InspectForVisibility();
                        }

                        // Appends one more section whose query 1=0 matches no feature, so it draws
                        // nothing on the map but adds a legend entry labelled default.
                        v.ParamsList.Add();

                        section = (TGIS_ParamsSectionVector)v.ParamsList[v.ParamsList.Count - 1];
                        section.Visible = true;
                        section.Query = "1=0";
                        if (isPolygon)
                        {
                            section.Area.ShowLegend = true;
                            section.Legend = "default";
                        }
                        else if (isPoint)
                        {
                            section.Marker.ShowLegend = true;
                            section.Legend = "default";
                            int size = section.Marker.Size;
                            if (size < 0)
                            {
                                section.Marker.Size = this._ScratchMap.Viewer.PixelsToTwips(Math.Abs(size));
                            }
                        }
                        else if (isLine)
                        {
                            section.Line.ShowLegend = true;
                            section.Legend = "default";
                            int size = section.Line.Width;
                            int size2 = section.Line.OutlineWidth;
                            if (size < 0)
                            {
                                section.Line.Width = this._ScratchMap.Viewer.PixelsToTwips(Math.Abs(size));
                            }
                            if (size2 < 0)
                            {
                                section.Line.OutlineWidth = this._ScratchMap.Viewer.PixelsToTwips(Math.Abs(size2));
                            }
                        }
                    }
                    else
                    {
                        // Excluded layers still print on the map; only their legend entry is
                        // suppressed.
                        v.HideFromLegend = true;
                    }
                }
            }
        }

        /// <summary>
        /// Designer layout: a five-column table holding the title and subtitle inputs, the units
        /// combo and legend on the left, the preview on the right and the buttons at the bottom;
        /// the scale bar control is hidden because it is only used to draw onto the printed page.
        /// </summary>
        private void InitializeComponent()
        {
            TatukGIS.NDK.WinForms.TGIS_ControlLegendDialogOptions tGIS_ControlLegendDialogOptions1 = new TatukGIS.NDK.WinForms.TGIS_ControlLegendDialogOptions();
            TatukGIS.NDK.TGIS_CSUnits tGIS_CSUnits1 = new TatukGIS.NDK.TGIS_CSUnits();
            this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._PrintButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this._LabelTitle = new System.Windows.Forms.Label();
            this._TitleTextBox = new System.Windows.Forms.TextBox();
            this._LabelSubTitle = new System.Windows.Forms.Label();
            this._SubTitleTextBox = new System.Windows.Forms.TextBox();
            this._PrintPreview = new TatukGIS.NDK.WinForms.TGIS_ControlPrintPreview();
            this._legend = new TatukGIS.NDK.WinForms.TGIS_ControlLegend();
            this._IncludeLegendCheckBox = new System.Windows.Forms.CheckBox();
            this._TitleFontButton = new System.Windows.Forms.Button();
            this._SubtitleFontButton = new System.Windows.Forms.Button();
            this._PageSetupButton = new System.Windows.Forms.Button();
            this._ScaleBar = new TatukGIS.NDK.WinForms.TGIS_ControlScale();
            this._LabelScalebarUnits = new System.Windows.Forms.Label();
            this._ScalebarUnitsComboBox = new System.Windows.Forms.ComboBox();
            this._TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _TableLayoutPanel
            // 
            this._TableLayoutPanel.AutoSize = true;
            this._TableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TableLayoutPanel.ColumnCount = 5;
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.Controls.Add(this._PrintButton, 5, 9);
            this._TableLayoutPanel.Controls.Add(this.panel1, 0, 8);
            this._TableLayoutPanel.Controls.Add(this._LabelTitle, 0, 0);
            this._TableLayoutPanel.Controls.Add(this._TitleTextBox, 0, 1);
            this._TableLayoutPanel.Controls.Add(this._LabelSubTitle, 0, 2);
            this._TableLayoutPanel.Controls.Add(this._SubTitleTextBox, 0, 3);
            this._TableLayoutPanel.Controls.Add(this._PrintPreview, 3, 1);
            this._TableLayoutPanel.Controls.Add(this._legend, 0, 7);
            this._TableLayoutPanel.Controls.Add(this._IncludeLegendCheckBox, 0, 6);
            this._TableLayoutPanel.Controls.Add(this._TitleFontButton, 2, 1);
            this._TableLayoutPanel.Controls.Add(this._SubtitleFontButton, 2, 3);
            this._TableLayoutPanel.Controls.Add(this._PageSetupButton, 3, 9);
            this._TableLayoutPanel.Controls.Add(this._ScaleBar, 1, 9);
            this._TableLayoutPanel.Controls.Add(this._LabelScalebarUnits, 0, 4);
            this._TableLayoutPanel.Controls.Add(this._ScalebarUnitsComboBox, 0, 5);
            this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._TableLayoutPanel.Name = "_TableLayoutPanel";
            this._TableLayoutPanel.RowCount = 10;
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 66.66666F));
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._TableLayoutPanel.Size = new System.Drawing.Size(916, 604);
            this._TableLayoutPanel.TabIndex = 0;
            // 
            // _PrintButton
            // 
            this._PrintButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._PrintButton.AutoSize = true;
            this._PrintButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._PrintButton.Location = new System.Drawing.Point(835, 578);
            this._PrintButton.Name = "_PrintButton";
            this._PrintButton.Size = new System.Drawing.Size(78, 23);
            this._PrintButton.TabIndex = 12;
            this._PrintButton.Text = "&Print Map";
            this._PrintButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._PrintButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._PrintButton.UseVisualStyleBackColor = true;
            this._PrintButton.Click += new System.EventHandler(this._PrintButton_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._TableLayoutPanel.SetColumnSpan(this.panel1, 5);
            this.panel1.Location = new System.Drawing.Point(3, 568);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(910, 4);
            this.panel1.TabIndex = 1;
            // 
            // _LabelTitle
            // 
            this._LabelTitle.AutoSize = true;
            this._TableLayoutPanel.SetColumnSpan(this._LabelTitle, 3);
            this._LabelTitle.Location = new System.Drawing.Point(3, 2);
            this._LabelTitle.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
            this._LabelTitle.Name = "_LabelTitle";
            this._LabelTitle.Size = new System.Drawing.Size(30, 13);
            this._LabelTitle.TabIndex = 0;
            this._LabelTitle.Text = "Title:";
            // 
            // _TitleTextBox
            // 
            this._TitleTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._TableLayoutPanel.SetColumnSpan(this._TitleTextBox, 2);
            this._TitleTextBox.Location = new System.Drawing.Point(3, 19);
            this._TitleTextBox.Name = "_TitleTextBox";
            this._TitleTextBox.Size = new System.Drawing.Size(281, 20);
            this._TitleTextBox.TabIndex = 1;
            // 
            // _LabelSubTitle
            // 
            this._LabelSubTitle.AutoSize = true;
            this._LabelSubTitle.Location = new System.Drawing.Point(3, 46);
            this._LabelSubTitle.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
            this._LabelSubTitle.Name = "_LabelSubTitle";
            this._LabelSubTitle.Size = new System.Drawing.Size(49, 13);
            this._LabelSubTitle.TabIndex = 3;
            this._LabelSubTitle.Text = "SubTitle:";
            // 
            // _SubTitleTextBox
            // 
            this._SubTitleTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._TableLayoutPanel.SetColumnSpan(this._SubTitleTextBox, 2);
            this._SubTitleTextBox.Location = new System.Drawing.Point(3, 63);
            this._SubTitleTextBox.Name = "_SubTitleTextBox";
            this._SubTitleTextBox.Size = new System.Drawing.Size(281, 20);
            this._SubTitleTextBox.TabIndex = 4;
            // 
            // _PrintPreview
            // 
            this._PrintPreview.BackColor = System.Drawing.Color.Gray;
            this._TableLayoutPanel.SetColumnSpan(this._PrintPreview, 2);
            this._PrintPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PrintPreview.GIS_Viewer = null;
            this._PrintPreview.Location = new System.Drawing.Point(343, 18);
            this._PrintPreview.Name = "_PrintPreview";
            this._TableLayoutPanel.SetRowSpan(this._PrintPreview, 7);
            this._PrintPreview.Size = new System.Drawing.Size(570, 544);
            this._PrintPreview.TabIndex = 10;
            // 
            // _legend
            // 
            this._legend.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._legend.ColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(239)))));
            this._legend.ColorSelectedFrame = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(105)))), ((int)(((byte)(198)))));
            this._TableLayoutPanel.SetColumnSpan(this._legend, 3);
            tGIS_ControlLegendDialogOptions1.VectorWizardUniqueLimit = 256;
            tGIS_ControlLegendDialogOptions1.VectorWizardUniqueSearchLimit = 16384;
            this._legend.DialogOptions = tGIS_ControlLegendDialogOptions1;
            this._legend.Dock = System.Windows.Forms.DockStyle.Fill;
            this._legend.FontSubtitle = new System.Drawing.Font("Arial", 7F);
            this._legend.FontSubtitleColor = System.Drawing.SystemColors.WindowText;
            this._legend.FontTitle = new System.Drawing.Font("Arial", 8F);
            this._legend.FontTitleColor = System.Drawing.SystemColors.WindowText;
            this._legend.FreeThread = false;
            this._legend.GIS_Group = null;
            this._legend.GIS_Layer = null;
            this._legend.GIS_Viewer = null;
            this._legend.Location = new System.Drawing.Point(3, 156);
            this._legend.Mode = TatukGIS.NDK.WinForms.TGIS_ControlLegendMode.Legend;
            this._legend.Name = "_legend";
            this._legend.Options = ((TatukGIS.NDK.WinForms.TGIS_ControlLegendOptions)(((((((TatukGIS.NDK.WinForms.TGIS_ControlLegendOptions.ShowVisibilityColumn | TatukGIS.NDK.WinForms.TGIS_ControlLegendOptions.ShowLegendColumn)
                        | TatukGIS.NDK.WinForms.TGIS_ControlLegendOptions.ShowOutlineColumn)
                        | TatukGIS.NDK.WinForms.TGIS_ControlLegendOptions.ShowLayerNameColumn)
                        | TatukGIS.NDK.WinForms.TGIS_ControlLegendOptions.ShowValueColumn)
                        | TatukGIS.NDK.WinForms.TGIS_ControlLegendOptions.ShowHintColumn)
                        | TatukGIS.NDK.WinForms.TGIS_ControlLegendOptions.EnableLayerSelection)));
            this._legend.ReverseOrder = true;
            this._legend.Size = new System.Drawing.Size(334, 406);
            this._legend.Spacing = 3;
            this._legend.TabIndex = 9;
            this._legend.TabStop = true;
            this._legend.LayerActiveChange += new TatukGIS.NDK.TGIS_LayerEvent(this._legend_LayerActiveChange);
            // 
            // _IncludeLegendCheckBox
            // 
            this._IncludeLegendCheckBox.AutoSize = true;
            this._IncludeLegendCheckBox.Checked = true;
            this._IncludeLegendCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this._TableLayoutPanel.SetColumnSpan(this._IncludeLegendCheckBox, 2);
            this._IncludeLegendCheckBox.Location = new System.Drawing.Point(3, 133);
            this._IncludeLegendCheckBox.Name = "_IncludeLegendCheckBox";
            this._IncludeLegendCheckBox.Size = new System.Drawing.Size(100, 17);
            this._IncludeLegendCheckBox.TabIndex = 8;
            this._IncludeLegendCheckBox.Text = "Include Legend";
            this._IncludeLegendCheckBox.UseVisualStyleBackColor = true;
            this._IncludeLegendCheckBox.CheckedChanged += new System.EventHandler(this._IncludeLegendCheckBox_CheckedChanged);
            // 
            // _TitleFontButton
            // 
            this._TitleFontButton.AutoSize = true;
            this._TitleFontButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TitleFontButton.Location = new System.Drawing.Point(290, 18);
            this._TitleFontButton.Name = "_TitleFontButton";
            this._TitleFontButton.Size = new System.Drawing.Size(47, 23);
            this._TitleFontButton.TabIndex = 2;
            this._TitleFontButton.Text = "Font...";
            this._TitleFontButton.UseVisualStyleBackColor = true;
            this._TitleFontButton.Click += new System.EventHandler(this._TitleFontButton_Click);
            // 
            // _SubtitleFontButton
            // 
            this._SubtitleFontButton.AutoSize = true;
            this._SubtitleFontButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SubtitleFontButton.Location = new System.Drawing.Point(290, 62);
            this._SubtitleFontButton.Name = "_SubtitleFontButton";
            this._SubtitleFontButton.Size = new System.Drawing.Size(47, 23);
            this._SubtitleFontButton.TabIndex = 5;
            this._SubtitleFontButton.Text = "Font...";
            this._SubtitleFontButton.UseVisualStyleBackColor = true;
            this._SubtitleFontButton.Click += new System.EventHandler(this._SubtitleFontButton_Click);
            // 
            // _PageSetupButton
            // 
            this._PageSetupButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._PageSetupButton.AutoSize = true;
            this._PageSetupButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._PageSetupButton.Location = new System.Drawing.Point(740, 578);
            this._PageSetupButton.Name = "_PageSetupButton";
            this._PageSetupButton.Size = new System.Drawing.Size(89, 23);
            this._PageSetupButton.TabIndex = 11;
            this._PageSetupButton.Text = "Page &Setup";
            this._PageSetupButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._PageSetupButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._PageSetupButton.UseVisualStyleBackColor = true;
            this._PageSetupButton.Click += new System.EventHandler(this._PageSetupButton_Click);
            // 
            // _ScaleBar
            // 
            this._ScaleBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._ScaleBar.DividerColor1 = System.Drawing.Color.Black;
            this._ScaleBar.DividerColor2 = System.Drawing.Color.White;
            this._ScaleBar.FreeThread = false;
            this._ScaleBar.GIS_Viewer = null;
            this._ScaleBar.Location = new System.Drawing.Point(58, 578);
            this._ScaleBar.Name = "_ScaleBar";
            this._ScaleBar.Size = new System.Drawing.Size(129, 23);
            this._ScaleBar.TabIndex = 16;
            this._ScaleBar.TextColor = System.Drawing.Color.Black;
            this._ScaleBar.Transparent = false;
            tGIS_CSUnits1.DescriptionEx = null;
            this._ScaleBar.Units = tGIS_CSUnits1;
            this._ScaleBar.UnitsEPSG = 904202;
            this._ScaleBar.Visible = false;
            // 
            // _LabelScalebarUnits
            // 
            this._LabelScalebarUnits.AutoSize = true;
            this._TableLayoutPanel.SetColumnSpan(this._LabelScalebarUnits, 2);
            this._LabelScalebarUnits.Location = new System.Drawing.Point(3, 90);
            this._LabelScalebarUnits.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
            this._LabelScalebarUnits.Name = "_LabelScalebarUnits";
            this._LabelScalebarUnits.Size = new System.Drawing.Size(79, 13);
            this._LabelScalebarUnits.TabIndex = 6;
            this._LabelScalebarUnits.Text = "Scalebar Units:";
            // 
            // _ScalebarUnitsComboBox
            // 
            this._ScalebarUnitsComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._TableLayoutPanel.SetColumnSpan(this._ScalebarUnitsComboBox, 2);
            this._ScalebarUnitsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ScalebarUnitsComboBox.FormattingEnabled = true;
            this._ScalebarUnitsComboBox.Location = new System.Drawing.Point(3, 106);
            this._ScalebarUnitsComboBox.Name = "_ScalebarUnitsComboBox";
            this._ScalebarUnitsComboBox.Size = new System.Drawing.Size(281, 21);
            this._ScalebarUnitsComboBox.TabIndex = 7;
            // 
            // PrintMapForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(916, 604);
            this.Controls.Add(this._TableLayoutPanel);
            this.Icon = global::VELVATEC.Tatuk.Properties.Resources.printer_icon;
            this.MinimizeBox = false;
            this.Name = "PrintMapForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Map Print Setup";
            this.Load += new System.EventHandler(this.PrintMapForm_Load);
            this.Shown += new System.EventHandler(this.PrintMapForm_Shown);
            this._TableLayoutPanel.ResumeLayout(false);
            this._TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Releases the scratch map and print document; each step has its own try so a failure in
        /// one is traced and the remaining cleanup still runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                try
                {
                    if (this._ScratchMap != null)
                    {
                        this._ScratchMap.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Swallowed exception ({0}) disposing of Scratch Layer: {1}", ex.GetType().Name, ex.ToHumanReadableString()), typeof(PrintMapForm).Name);
                }
                try
                {
                    if(this._Layers != null)
                    {
                        // Only empties this form's list of clones; the caller's layers in the
                        // options are not touched.
                        this._Layers.Clear();
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Swallowed exception ({0}) clearing Layers Collection: {1}", ex.GetType().Name, ex.ToHumanReadableString()), typeof(PrintMapForm).Name);
                }
                try
                {
                    if (this._PreviewDoc != null)
                    {
                        this._PreviewDoc.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Swallowed exception ({0}) disposing of Print Preview Document: {1}", ex.GetType().Name, ex.ToHumanReadableString()), typeof(PrintMapForm).Name);
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Single refresh point used by every handler; it renders page 1 of the shared document and
        /// does nothing while the preview control is hushed.
        /// </summary>
        private void UpdatePreview()
        {
            if (HushHelper.IsKeyHushed((object)this._PrintPreview))
            {
                return;
            }

            this.DoOnUIThread(delegate
             {
                 _PrintPreview.Preview(_PreviewDoc, 1);
             }, false);
        }
    }
}
