/*
 * Tracks one shape through a single edit, moving from Starting at construction to Started, then to
 * Finished or Aborted. The constructor makes the shape editable and writes a GUID into the
 * EditGuid field if there is no valid one; that GUID plus the owning EditingLayer decide equality
 * and hashing. StartEdit backs up every field value and, unless told otherwise, hands the shape
 * and part to the viewer's TatukGIS editor. FinishEdit ends the editor session, or aborts a new
 * shape with no parts or points. AbortEdit deletes new shapes and reverts existing ones.
 */
using System;
using System.Diagnostics;
using TatukGIS.NDK;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Tatuk.Editing
{
    public class EditingShape
    {
        /// <summary>
        /// States only move forward, and each edit method throws InvalidOperationException in the
        /// wrong state, so an instance cannot be restarted.
        /// </summary>
        public enum EditingState
        {
            Starting,
            Started,
            Finished,
            Aborted
        }

        private EditingLayer _EditingLayer;
        private TGIS_Shape _Shape;
        private EditingState _State;
        /// <summary>
        /// Field values captured by StartEdit, indexed in the layer's field order, and cleared by
        /// FinishEdit.
        /// </summary>
        private object[] _DataBackup;

        public EditingShape(EditingLayer editingLayer, TGIS_Shape shape)
        {
            if (editingLayer == null)
                throw new ArgumentNullException(nameof(editingLayer), "Parameter 'editingLayer' can not be null.");
            if (shape == null)
                throw new ArgumentNullException(nameof(shape), "Parameter 'shape' can not be null.");

            _EditingLayer = editingLayer;
            // The Shape setter stores the result of MakeEditable and fills in the GUID on that
            // shape.
            Shape = shape.MakeEditable();

            State = EditingState.Starting;
        }


        public Guid EditingID
        {
            // The field is parsed on every call, and Guid.Parse throws FormatException for a value
            // that is not a GUID.
            get { return Guid.Parse(Shape.GetField(EditingLayer.GUIDCOLUMN).ToSafeString()); }
        }


        protected TGIS_Editor Editor
        {
            [DebuggerStepThrough]
            get { return TgisLayer.Viewer.Editor; }
        }


        //[NotNull]
        public virtual EditingLayer Layer
        {
            [DebuggerStepThrough]
            get { return _EditingLayer; }

            protected set
            {
                if (_EditingLayer == value)
                    return;

                _EditingLayer = value;
            }
        }


        //[NotNull]
        public virtual TGIS_Shape Shape
        {
            [DebuggerStepThrough]
            get { return _Shape; }

            protected set
            {
                _Shape = value;

                //ensure we have EditGuid filled in
                string editingId = Shape.GetField(EditingLayer.GUIDCOLUMN).ToSafeString();
                // An empty value or a non-GUID value is replaced by a new braces-format GUID in
                // upper case; its 38 characters match the column width set by EditingLayer.
                if (editingId.IsNullOrEmpty() || !editingId.IsGuid())
                {
                    Guid g = Guid.NewGuid();
                    Shape.SetField(EditingLayer.GUIDCOLUMN, g.ToString("B").ToUpper());
                }
            }
        }


        public EditingState State
        {
            [DebuggerStepThrough]
            get { return _State; }

            protected set {
                if (_State == value)
                    return;

                _State = value;
            }
        }


        protected TGIS_LayerVector TgisLayer
        {
            [DebuggerStepThrough]
            get
            {
                // ReSharper disable once SuspiciousTypeConversion.Global
                return (TGIS_LayerVector) _EditingLayer.MapLayer.TGISLayer;
            }
        }


        public int Uid
        {
            [DebuggerStepThrough]
            get { return _Shape.Uid; }
        }


        // ReSharper disable once NotResolvedInText
        public virtual void AbortEdit()
        {
            // Only a started edit can be aborted; this also rules out aborting twice or after
            // FinishEdit.
            if (State != EditingState.Started)
                throw new InvalidOperationException("AbortEdit can only be called when State is 'Started'.");

            State = EditingState.Aborted;


            // This will correctly abort both temporary uid stuff and revert the changes:
            //http://docwiki.embarcadero.com/CodeExamples/XE6/en/ProperWay_to_Create_New_Shape_in_Tatuk_Editor_(C%23)

            if (Shape.IsNewShape)
            {
                // The new shape is removed from the map layer rather than reverted, since it has
                // no saved version to return to.
                Layer.MapLayer.DeleteShape(Uid, false);            // <--- this causes a Uid change, so only relevant before editing is finished
            }
            else if (Editor.InEdit)
            {
                // An existing shape in the editor has its changes reverted, then the session ends;
                // without the editor, the TGIS layer reverts the shape by uid instead.
                Editor.RevertShape();
                Editor.EndEdit();
            }
            else
                TgisLayer.Revert(Uid);
        }


        public void StartEdit()
        {
            StartEdit(false, 0);
        }


        public void StartEdit(int part)
        {
            StartEdit(false, part);
        }


        public void StartEdit(bool disableTatukEditor)
        {
            StartEdit(disableTatukEditor, 0);
        }


        public virtual void StartEdit(bool disableTatukEditor, int part)
        {
            // Each instance can be started only once, from the Starting state set by the
            // constructor.
            if (State != EditingState.Starting)
                throw new InvalidOperationException("StartEdit can only be called once.");

            // ReSharper disable once SuspiciousTypeConversion.Global
            var sourceShape = Shape;

            TGIS_LayerVector tgisLayer = TgisLayer;

            //backup current attributes
            _DataBackup = new object[sourceShape.Layer.Fields.Count];

            // Each value is read by field name with GetFieldEx. The array size comes from the
            // shape's own layer, which EditingLayer checks is this TgisLayer.
            for (int i = 0; i < tgisLayer.Fields.Count; i++)
            {
                string fieldName = tgisLayer.FieldInfo(i).Name;
                _DataBackup[i] = sourceShape.GetFieldEx(fieldName);
            }

            // When disableTatukEditor is true the editor is skipped, so only the backup is taken
            // and the state becomes Started.
            if (!disableTatukEditor)
                Editor.EditShape(sourceShape, part);

            State = EditingState.Started;
        }


        public virtual void FinishEdit()
        {
            if (State != EditingState.Started)
                throw new InvalidOperationException("FinishEdit can only be called while State is 'Started'");

            if (Shape.IsNewShape)
            {
                // A new shape with no parts or no points is aborted and deleted instead of
                // finished, so State ends as Aborted.
                if (Shape.GetNumParts() <= 0 || Shape.GetNumPoints() <= 0)
                {
                    AbortEdit();
                    return;
                }
            }

            State = EditingState.Finished;
            // The editor is ended only if it is in edit, which covers edits started with
            // disableTatukEditor.
            if (Editor.InEdit)
                Editor.EndEdit();

            _DataBackup = null;
        }


        #region overrides 

        public override bool Equals(object obj)
        {
            return Equals(obj as EditingShape);
        }


        //[ContractAnnotation(null => false, notnull => false)]
        public bool Equals(EditingShape other)
        {
            // Two shapes are equal when their EditingLayers are equal (same MapLayer) and their
            // parsed EditingID GUIDs match.
            return other != null &&
                   _EditingLayer.Equals(other._EditingLayer) && EditingID == other.EditingID;
        }


        [DebuggerStepThrough]
        public static bool operator ==(EditingShape lhs, EditingShape rhs)
        {
            if (lhs is null)
                return rhs is null;

            return lhs.Equals(rhs);
        }


        [DebuggerStepThrough]
        public static bool operator !=(EditingShape lhs, EditingShape rhs)
        {
            return !(lhs == rhs);
        }


        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Combines the same two parts that Equals compares, so equal shapes get equal hashes.
            return Layer.GetHashCode() ^ EditingID.GetHashCode();
        }


        [DebuggerStepThrough]
        public override string ToString()
        {
            // Shows the uid, the GUID and the MapLayer's text, all read live from the shape.
            return string.Format("UID/EditingID: {0}/{1} on {2}", Uid, EditingID, Layer.MapLayer.ToString());
        }
        #endregion
    }
}
