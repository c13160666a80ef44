namespace VELVATEC.Tatuk
{
	partial class ScratchMap
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private TatukGIS.NDK.WinForms.TGIS_ViewerWnd _MapViewer;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScratchMap));
			this._MapViewer = new TatukGIS.NDK.WinForms.TGIS_ViewerWnd();
			this.SuspendLayout();
			// 
			// _MapViewer
			// 
			this._MapViewer.BackColor = System.Drawing.SystemColors.Window;
			this._MapViewer.BigExtentMargin = -10;
			this._MapViewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._MapViewer.CodePage = 0;
			this._MapViewer.Copyright = "TatukGIS Developer Kernel. $Version: DK 8.12.0 $ $Copyright   (c)1997-2000 TATUK, (c)2000-2008 TatukGIS Inc. ALL RIGHTS RESERVED. $";
			this._MapViewer.Cursor = System.Windows.Forms.Cursors.Default;
			this._MapViewer.CursorForDrag = System.Windows.Forms.Cursors.Default;
			this._MapViewer.CursorForEdit = System.Windows.Forms.Cursors.Default;
			this._MapViewer.CursorForSelect = System.Windows.Forms.Cursors.Default;
			this._MapViewer.CursorForUserDefined = System.Windows.Forms.Cursors.Default;
			this._MapViewer.CursorForZoom = System.Windows.Forms.Cursors.Default;
			this._MapViewer.CursorForZoomEx = System.Windows.Forms.Cursors.Default;
			this._MapViewer.Device = ((TatukGIS.NDK.TGIS_Device)(1));
			this._MapViewer.FullPaint = true;
			this._MapViewer.Location = new System.Drawing.Point(12, 12);
			this._MapViewer.MinZoomSize = -5;
			this._MapViewer.Mode = TatukGIS.NDK.TGIS_ViewerMode.Select;
			this._MapViewer.Name = "_MapViewer";
			this._MapViewer.OutCodePage = 0;
			this._MapViewer.PrinterModeForceBitmap = false;
			this._MapViewer.PrinterTileSize = 1024;
			this._MapViewer.PrintFooter = null;
			this._MapViewer.PrintFooterFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._MapViewer.PrintFooterFontColor = System.Drawing.SystemColors.WindowText;
			this._MapViewer.PrintSubtitle = null;
			this._MapViewer.PrintSubtitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._MapViewer.PrintSubtitleFontColor = System.Drawing.SystemColors.WindowText;
			this._MapViewer.PrintTitle = null;
			this._MapViewer.PrintTitleFont = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._MapViewer.PrintTitleFontColor = System.Drawing.SystemColors.WindowText;
			this._MapViewer.RotationAngle = 0D;
			this._MapViewer.ScaleAsFloat = 1D;
			this._MapViewer.ScaleAsText = "1:1";
			this._MapViewer.SelectionColor = System.Drawing.Color.White;
			this._MapViewer.SelectionPattern = ((System.Drawing.Bitmap)(resources.GetObject("_MapViewer.SelectionPattern")));
			this._MapViewer.SelectionTransparency = 100;
			this._MapViewer.SelectionWidth = 100;
			this._MapViewer.Size = new System.Drawing.Size(275, 245);
			this._MapViewer.TabIndex = 0;
			this._MapViewer.ViewportOffset = new System.Drawing.Point(0, 0);
			this._MapViewer.ZoomEx = 15.047123889803848D;
			// 
			// ScratchMap
			// 
			this.ClientSize = new System.Drawing.Size(299, 269);
			this.Controls.Add(this._MapViewer);
			this.Name = "ScratchMap";
			this.ResumeLayout(false);

		}

		#endregion
	}
}
