/*
 * Shows the posts of the selected guardrail in a property grid and lets the user add, edit and
 * delete them. PopulateData rebuilds the whole grid from the data manager's current guardrail, and
 * it runs on load, when the selection changes, and after every add, edit or delete. Add and edit
 * open a modal MaterialForm, and delete finds the post in the list cached by the last rebuild.
 * Each handler catches its own exceptions and shows them on this form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Guardrail.OM;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public partial class PostForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Its GuardrailSelectionChanged event is subscribed in the constructor and unsubscribed in
        /// Dispose.
        /// </summary>
        GuardrailDataManager _GuardrailDataManager;
        /// <summary>
        /// Posts loaded by the last PopulateData. The delete handler searches this list, so it only
        /// matches posts shown in the current grid.
        /// </summary>
        IEnumerable<Post> _Posts;
        public PostForm(GuardrailDataManager GuardrailDataManager)
        {
            InitializeComponent();
            _AddPostButton.Image = global::VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _GuardrailDataManager = GuardrailDataManager;
            // These two grid events are hooked here, while the hyperlink and mouse-enter events
            // are hooked in InitializeComponent.
            _SmartPropertyGrid.InPlaceCtrlVisible += _SmartPropertyGrid_InPlaceCtrlVisible;
            _SmartPropertyGrid.PropertyButtonClicked +=_SmartPropertyGrid_PropertyButtonClicked;
            _GuardrailDataManager.GuardrailSelectionChanged += _GuardrailDataManager_GuardrailSelectionChanged;
        }

        void _AddPostButton_Click(object sender, EventArgs e)
        {
            try
            {
                // With no guardrail there is nothing to attach a post to, so a tooltip shows for
                // 2000 ms and no dialog opens.
                if (_GuardrailDataManager.CurrentGuardrail == null)
                {
                    _ToolTips.Show("No guardrail currently selected.", this, _AddPostButton.Location, 2000);
                    return;
                }
                // With defaults on, the settings object also goes to MaterialForm; otherwise the
                // overload without settings is used.
                if (_GuardrailDataManager.LDCManager.Settings.UseGuardrailPostDefaults)
                {
                    using (MaterialForm materialForm = new MaterialForm(MaterialFormLoad.PostAdd, _GuardrailDataManager.CurrentGuardrail, _GuardrailDataManager.LDCManager.Settings))
                        materialForm.ShowDialog(this);
                }
                else 
                {
                    using (MaterialForm materialForm = new MaterialForm(MaterialFormLoad.PostAdd, _GuardrailDataManager.CurrentGuardrail))
                        materialForm.ShowDialog(this);
                }
                // Rebuilds after the dialog closes, whatever its result, so the grid shows any
                // post it saved.
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        void PostForm_Load(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }
        void _GuardrailDataManager_GuardrailSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                if (MessageBox.Show("Delete Post?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.Yes)
                    return;
                // Every row of a post is appended with post.ID as its id, so this is the ID of the
                // post whose link was clicked.
                var materialID = e.PropertyEnum.Property.Id;
                // First throws if no cached post has this ID; the catch below then shows the error
                // and nothing is deleted.
                Material material = (Material)_Posts.First(grailMaterial => grailMaterial.ID == materialID);
                material.Delete();
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }
        void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                // Only button-type in-place controls are relabelled, so that every button row
                // reads "Edit".
                if (e.InPlaceCtrl is PropInPlaceButton)
                    ((e.InPlaceCtrl as PropInPlaceButton)).ButtonText = "Edit";
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }
        void _SmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {
            try
            {
                // The property id is the post ID (see PopulateData), so MaterialForm opens that
                // post for editing. The grid is rebuilt afterwards whether or not anything
                // changed.
                using (MaterialForm materialForm = new MaterialForm(MaterialFormLoad.PostEdit, _GuardrailDataManager.CurrentGuardrail, e.PropertyEnum.Property.Id))
                    materialForm.ShowDialog(this);
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }
        private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                _SmartPropertyGrid.AdjustLabelColumn();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }
        /// <summary>
        /// The add button is disabled first and only enabled again once a guardrail is known, so it
        /// stays disabled whenever no guardrail is selected.
        /// </summary>
        internal void PopulateData()
        {
            _AddPostButton.Enabled = false;
            _SmartPropertyGrid.Clear();
            if (_GuardrailDataManager.CurrentGuardrail == null)
            {
                // A placeholder category with id 0 replaces the list. It has no hyperlink or
                // button, so the delete and edit handlers cannot fire for it.
                _SmartPropertyGrid.AppendRootCategory(0, "No Guardrail Selected");
                return;
            }
            _AddPostButton.Enabled = true;
            var grailId = _GuardrailDataManager.CurrentGuardrail.ID;
            _Posts = Post.GetPosts(grailId);
            if (_Posts.Count() <= 0)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No posts entered");
                return;
            }
            foreach (Post post in _Posts)
            {
                // One root category per post, titled with its post type description. Quantity,
                // Size and Description are bound to the post object, and each has a button that
                // opens the edit dialog.
                PropertyEnumerator parentProp = _SmartPropertyGrid.AppendRootCategory(post.ID, post.PostType.Description);
                parentProp.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                _SmartPropertyGrid.AppendProperty(parentProp, post.ID, "Quantity", post, "Quantity", "").Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                _SmartPropertyGrid.AppendProperty(parentProp, post.ID, "Size", post, "Size", "").Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                _SmartPropertyGrid.AppendProperty(parentProp, post.ID, "Description", post, "Description", "").Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                _SmartPropertyGrid.AppendHyperLinkProperty(parentProp, post.ID, "Delete Post...", "");
            }
            _SmartPropertyGrid.AdjustLabelColumn();
            // Caps the label column after auto-sizing. For example, a ratio of 0.6 becomes 0.4,
            // while 0.5 is left as it is.
            if (_SmartPropertyGrid.LabelColumnWidthRatio > .50)
                _SmartPropertyGrid.LabelColumnWidthRatio = .4;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The data manager's event holds a reference to this form. Unhooking it stops a
                // disposed form from being repopulated when the selection changes.
                if (components != null)   
                    components.Dispose();
                try
                {
                    if (_GuardrailDataManager != null)
                        _GuardrailDataManager.GuardrailSelectionChanged -= _GuardrailDataManager_GuardrailSelectionChanged;
                }
                catch (Exception ex)
                {
                    // A failure here is only traced, so base.Dispose below still runs.
                    System.Diagnostics.Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking _GuardrailDataManager events: " + ex.ToString(), GetType().Name);
                }
            }
            base.Dispose(disposing);
        }
    }
}
