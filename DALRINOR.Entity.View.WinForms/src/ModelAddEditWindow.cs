/*
 * Hosts a ModelEditControl in a window for adding or editing one model, built in one of two ways.
 * The mode-only constructor builds the editor when BindingContext changes and titles the window
 * from the bound type. The list constructor keeps a PropertyInstanceBase list and builds the
 * editor from it on the same event. In both cases the editor's Saved and Canceled events end the
 * window with DialogResult Yes or Cancel, and its lookup requests are raised again as
 * LookupEditRequested with this window as sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Entity.Storage;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.WinForms.Controls;

namespace DALRINOR.Entity.View.WinForms
{
    public sealed class ModelAddEditWindow : BindingDockContent
    {
        #region Fields

        /// <summary>
        /// Assigned only by the list constructor and reused by the public parameterless
        /// InitializeWithoutBindingContext overload.
        /// </summary>
        private readonly IEnumerable<PropertyInstanceBase> _List;
        private readonly AddEditMode _Mode;

        public enum AddEditMode { Add, Edit }

        #endregion

        #region Events

        public event EventHandler<LookupEditEventArgs> LookupEditRequested;

        #endregion

        #region Constructors and Destructors

        public ModelAddEditWindow(AddEditMode mode, ICTTSettings settings) : base(settings)
        {
            if(settings == null) HasSettings = false;

            ShowIcon = true;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            // Editor setup waits for BindingContext to be assigned, because
            // ModelEditControl.Initialize and the title both read it. Any exception is shown to
            // the user instead of escaping the event.
            BindingContextChanged += (sender, args) =>
            {
                try
                {
                    var propertyList = new ModelEditControl();

                    propertyList.Initialize(BindingContext);
                    propertyList.LookupEditRequested += (o, eventArgs) => OnLookupEditRequested(eventArgs.PropertyInfo, eventArgs.TargetInstance);
                    // Height is clamped to the range 150 to 640: an editor 100 high gives 150, and
                    // one 900 high gives 640. Width follows the editor with no clamp.
                    Height = Math.Min(640, Math.Max(150, propertyList.Height));
                    Width = propertyList.Width;
                    propertyList.Saved += Save_Click;
                    propertyList.Canceled += Cancel_Click;
                    Controls.Add(propertyList);
                    propertyList.AdjustLabels();

                    Utilities.SetFontForAllControls(this);
                    // The title joins the mode name and the bound type's display name, for example
                    // "Edit" followed by that name.
                    Text = string.Format("{0} {1}", mode, BindingContext.GetType().DisplayName());
                    Load += ModelAddEditWindow_Load;
                }
                catch (Exception exception)
                {
                    CommonUtils.DisplayException(exception);
                }
            };
        }

        #endregion

        #region Methods

        private void ModelAddEditWindow_Load(object sender, EventArgs e)
        {
            //auto scale controls for higher DPI to fix cut off images behind buttons
            Utilities.ScaleFormControlImages(this);

            // The size is scaled before CenterToParent runs, so centering uses the final
            // DPI-adjusted size rather than the unscaled one.
            Size = AdjustSizeDimensionForDPI(Size);

            //the normal CenterToScreen usually doesn't work b/c the form hasn't been displayed yet.
            //By calling CenterToParent instead, we get the position from the parent form and center on that instead, which is effectively the same thing, but now works.
            CenterToParent();
        }

        /// <summary>
        /// stretches out the dimennsions we need at the given dpi
        /// </summary>
        public Size AdjustSizeDimensionForDPI(Size origSize)
        {
            //if at 96 or less don't do any DPI calcs b/c we don't need them & we shouldn't need any resizes either
            if(DeviceDpi <= 96) return origSize;

            // Example: at 144 DPI the ratio is 1.5, so 400x500 becomes 600x750; with a working
            // area 800 high, the cap is 720 and the height drops to 720. The width is never
            // capped.
            double ratio = DeviceDpi / 96D;
            Size newSize = new Size((int)Math.Round((ratio * origSize.Width)), (int)Math.Round((ratio * origSize.Height)));
            //check if the calculated height is larger than most scren
            int MaxAllowedHeight = (int)Math.Round(Screen.GetWorkingArea(this).Height * 0.9);
            if(newSize.Height > MaxAllowedHeight)
            {
                newSize.Height = MaxAllowedHeight;
            }

            return newSize;
        }

        public ModelAddEditWindow(AddEditMode mode, IEnumerable<PropertyInstanceBase> list, ICTTSettings settings) : base(settings)
        {
            _Mode = mode;
            _List = list;
            ShowIcon = true;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Utilities.SetFontForAllControls(this);
            BindingContextChanged += (sender, args) =>
            {
                try
                {
                    // The title is set only when a context exists, but the editor is rebuilt from
                    // _List either way.
                    if(BindingContext != null) Text = string.Format("{0} {1}", _Mode, BindingContext.GetType().DisplayName());
                    InitializeWithoutBindingContext(_List);
                }
                catch(Exception exception)
                {
                    CommonUtils.DisplayException(exception);
                }
            };
            // Unlike the mode-only constructor, this one hooks Load once here, independent of
            // binding changes.
            Load += ModelAddEditWindow_Load;
        }

        /// <summary>
        /// Keys the saved size by the bound type's full name so each type keeps its own size; with
        /// no context a fixed key is used.
        /// </summary>
        protected override string SizeSettingKey => BindingContext != null
            ? "ActivityContentSizeConfig" + BindingContext.GetType().FullName
            : "ModelAddEditWindowSize";

        public void InitializeWithoutBindingContext()
        {
            InitializeWithoutBindingContext(_List);
        }

        /// <summary>
        /// Follows the same steps as the mode-only constructor's handler, except that the property
        /// list is supplied up front and Width is left unchanged.
        /// </summary>
        private void InitializeWithoutBindingContext(IEnumerable<PropertyInstanceBase> list)
        {
            var propertyList = new ModelEditControl
            {
                PropertyList = list
            };

            propertyList.Initialize(BindingContext);
            propertyList.LookupEditRequested += (o, eventArgs) => OnLookupEditRequested(eventArgs.PropertyInfo, eventArgs.TargetInstance);
            Height = Math.Min(640, Math.Max(150, propertyList.Height));
            propertyList.Saved += Save_Click;
            propertyList.Canceled += Cancel_Click;
            Controls.Add(propertyList);
            propertyList.AdjustLabels();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch(Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        private void Save_Click(object sender, EventArgs e)
        {
            try
            {
                // A save is reported as DialogResult.Yes, not OK, while cancel reports Cancel.
                DialogResult = DialogResult.Yes;
                Close();
            }
            catch(Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        private void OnLookupEditRequested(PropertyInfo propertyInfo, object targetInstance)
        {
            // Raises the event again with this window as sender; nothing happens when no handler
            // is attached.
            LookupEditRequested?.Invoke(this, new LookupEditEventArgs(propertyInfo, targetInstance));
        }

        #endregion
    }
}
