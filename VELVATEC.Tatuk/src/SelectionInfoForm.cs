/*
 * Shows selection details for one map layer by hosting a SelectionInfoControl and handing it the
 * layer set on the form. While the form holds a layer it listens for that layer's Disposed event
 * and drops the layer when it fires; it stops listening when the layer changes or the form is
 * disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DALRINOR.Common.WinForms;
using DALRINOR.MapComponent;

namespace VELVATEC.Tatuk
{
    public class SelectionInfoForm : DALRINORBaseForm
    {
        private MapLayer _CurrentMapLayer;

        private System.ComponentModel.IContainer components;
        private SelectionInfoControl _SelectionInfoControl;

        /// <summary>
        /// Used by the public constructor; the icon is set after InitializeComponent has created
        /// the form's controls.
        /// </summary>
        private SelectionInfoForm()
        {
            InitializeComponent();

            this.Icon = VELVATEC.Tatuk.Properties.Resources.information_icon;
        }

        public SelectionInfoForm(MapLayer layer)
            : this()
        {
            CurrentMapLayer = layer;
        }

        public MapLayer CurrentMapLayer
        {
            get
            {
                return _CurrentMapLayer;
            }
            set
            {
                // Reassigning the same layer does nothing.
                if (_CurrentMapLayer != value)
                {
                    // The old layer's handler is removed first, so disposing that layer later
                    // cannot clear a layer set afterwards.
                    if (_CurrentMapLayer != null)
                        _CurrentMapLayer.Disposed -= _CurrentMapLayer_Disposed;

                    _CurrentMapLayer = value;

                    if (_CurrentMapLayer != null)
                    {
                        _CurrentMapLayer.Disposed += _CurrentMapLayer_Disposed;
                        // The title is updated only for a non-null layer; clearing the layer
                        // leaves the previous title.
                        this.Text = "Selection Information : " + _CurrentMapLayer.DisplayName;
                    }

                    // The hosted control always receives the same layer as the form, null
                    // included.
                    _SelectionInfoControl.CurrentMapLayer = _CurrentMapLayer;
                }
            }
        }

        private void _CurrentMapLayer_Disposed(object sender, EventArgs e)
        {
            // Clearing through the property also detaches the handler and clears the hosted
            // control.
            CurrentMapLayer = null;
        }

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
                    // Clearing the layer removes the form's handler from the layer's Disposed
                    // event, so the layer no longer holds a reference to the form; any exception
                    // is swallowed so that base.Dispose still runs.
                    CurrentMapLayer = null;
                }
                catch
                {
                }
            }

            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._SelectionInfoControl = new SelectionInfoControl();
            this.SuspendLayout();
            // 
            // _SelectionInfoControl
            // 
            this._SelectionInfoControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._SelectionInfoControl.CurrentMapLayer = null;
            this._SelectionInfoControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SelectionInfoControl.FrozenColumns = 0;
            this._SelectionInfoControl.LimitSelection = false;
            this._SelectionInfoControl.LimitSelectionTo = 0;
            this._SelectionInfoControl.Location = new System.Drawing.Point(0, 0);
            this._SelectionInfoControl.Name = "_SelectionInfoControl";
            this._SelectionInfoControl.Size = new System.Drawing.Size(550, 209);
            this._SelectionInfoControl.TabIndex = 0;
            // 
            // SelectionInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(550, 209);
            this.Controls.Add(this._SelectionInfoControl);
            this.Name = "SelectionInfoForm";
            this.Text = "Selection Information";
            this.ResumeLayout(false);
            
        }
        #endregion
    }
}
