/*
 * A pop-up picker for a linear mark type. When the form loads it fills a scrolling panel with one
 * button per entry of Lookups.LinearMarkTypeLookup, in DisplayPriority order, and then adds a
 * Cancel button. Clicking a type button stores that type in SelectedType and closes the form with
 * DialogResult.OK. Clicking Cancel, or the form losing focus before any result is set, closes it
 * with DialogResult.Cancel, so callers should read SelectedType only after an OK result.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Properties;

namespace VELVATEC.PavementMark.Shared.Linear.Forms
{
    public partial class EditMarkTypeForm : RSLDCBaseForm
    {
        public EditMarkTypeForm()
        {
            InitializeComponent();
            // The buttons are built on every Load rather than in the constructor, so they reflect
            // the lookup as it stands when the form is shown.
            Load += (sender, args) => LoadLinearMarkTypeList();
            _AddNewFlowLayoutPanel.VerticalScroll.Enabled = true;
            Activate();
            // Clicking away from the picker dismisses it as a cancel.
            Deactivate += (sender, args) =>
            {
                // This guard keeps a result that is already set, such as OK from
                // SelectionMade_Click, from being replaced by Cancel if Deactivate fires
                // afterwards.
                if (DialogResult != DialogResult.None) return;
                DialogResult = DialogResult.Cancel;
                Close();
            };
        }

        /// <summary>
        /// Stays null until a type button is clicked, and is only set together with
        /// DialogResult.OK.
        /// </summary>
        public LinearMarkType SelectedType { get; private set; }

        void LoadLinearMarkTypeList()
        {
            // Clearing first keeps a repeated Load from adding a second set of buttons.
            _AddNewFlowLayoutPanel.Controls.Clear();
            foreach (var type in Lookups.LinearMarkTypeLookup.OrderBy(or => or.DisplayPriority))
            {
                var b = new Button { TextAlign = ContentAlignment.MiddleLeft, Width = 70, Height = 60 };
                b.Click += SelectionMade_Click;
                // A null lookup entry still gets a plain button, but with no Tag, image or text.
                if (type != null)
                {
                    b.Image = Properties.Resources.Application_edit;
                    b.ImageAlign = ContentAlignment.BottomRight;
                    b.TextImageRelation = TextImageRelation.Overlay;
                    // SelectionMade_Click reads the chosen type back from this Tag.
                    b.Tag = type;
                    b.BackgroundImage = type.Image;
                    b.BackgroundImageLayout = ImageLayout.Center;
                    b.Padding = new Padding(0);
                    b.Margin = new Padding(0);
                    b.BackColor = SystemColors.Control;
                    b.FlatStyle = FlatStyle.Standard;
                    b.FlatAppearance.BorderSize = 1;
                    b.TextAlign = ContentAlignment.TopCenter;
                    b.Text = type.Abbreviation;
                    // Uses the same font family at 7 points, so the abbreviation fits across the
                    // top of the 70-pixel-wide button.
                    b.Font = new Font(b.Font.FontFamily, 7, FontStyle.Regular);
                }
                _AddNewFlowLayoutPanel.Controls.Add(b);
            }
            // The Cancel button is always added last, after every type button.
            var btn = new Button { TextAlign = ContentAlignment.MiddleLeft, Width = 70, Height = 60 };
            btn.Text = "Cancel";
            btn.Click += (sender, args) =>
            {
                DialogResult = DialogResult.Cancel;
                Close();
            };
            btn.Image = Resources.cancel;
            btn.TextImageRelation = TextImageRelation.ImageBeforeText;
            btn.Padding = new Padding(0);
            btn.Margin = new Padding(0);
            _AddNewFlowLayoutPanel.Controls.Add(btn);
        }

        /// <summary>
        /// One handler is shared by all type buttons. If the cast throws, the exception goes to
        /// DisplayException, Close is skipped, and the form stays open.
        /// </summary>
        void SelectionMade_Click(object sender, EventArgs e)
        {
            try
            {
                var b = sender as Button;
                SelectedType = (LinearMarkType)b.Tag;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }

    }
}
