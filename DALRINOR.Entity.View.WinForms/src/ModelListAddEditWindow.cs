/*
 * Edits a whole model list in a property grid window with Add, Save, Undo and Cancel buttons. The
 * constructor binds the window to the list, builds the control tree through lazily created
 * properties, and fills the grid via InitializeItems. The grid is then refilled whenever the
 * list's Items collection changes. Add runs the list's CreateItem command, Save sets DialogResult
 * to OK, and Undo writes values recorded in _SavedProperties back into the grid. Cancel asks about
 * unsaved changes first, detaching the collection handler while the prompt is open.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Entity.View.WinForms.Properties;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.WinForms.Controls;
using VisualHint.SmartPropertyGrid;
using Size = System.Drawing.Size;

namespace DALRINOR.Entity.View.WinForms
{
    public sealed partial class ModelListAddEditWindow<T> : BindingDockContent where T : IDisplayModel
    {
        #region Fields

        /// <summary>
        /// The list being edited; it is also assigned as BindingContext, which decides
        /// SizeSettingKey.
        /// </summary>
        private readonly IModelList<T> _List;

        private Button _AddButton;
        private FlowLayoutPanel _ButtonsPanel;
        private Button _CancelButton;
        private TableLayoutPanel _MainPanel;
        private Button _SaveButton;
        private Button _UndoButton;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;

        /// <summary>
        /// Expanded state per grid entry, keyed by display name and updated from PropertyExpanded;
        /// two entries with the same display name share one slot.
        /// </summary>
        private Dictionary<string, bool> _ExpandedCategories;
        /// <summary>
        /// Values to restore on Undo, keyed by grid Property; when it is empty, Undo does nothing.
        /// </summary>
        private Dictionary<Property, object> _SavedProperties;
        /// <summary>
        /// Backing field, written through UnsavedChanges so the Save button styling stays in step
        /// with it.
        /// </summary>
        private bool _UnsavedChanges;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Passes null settings to the full constructor, then turns settings off.
        /// </summary>
        public ModelListAddEditWindow(IModelList<T> list) : this(list, null)
        {
            HasSettings = false;
        }

        public ModelListAddEditWindow(IModelList<T> list, ICTTSettings settings) : base(settings)
        {
            _List = list;
            ShowIcon = true;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            BindingContext = _List;
            // Cancel stays the result until Save, or a Yes answer in Cancel_Click, changes it.
            DialogResult = DialogResult.Cancel;
            Width = 400;
            // Setting UnsavedChanges reads SaveButton, so the Save button is created and given its
            // normal style before Initialize builds the panels.
            UnsavedChanges = false;
            _ExpandedCategories = new Dictionary<string, bool>();
            _SavedProperties = new Dictionary<Property, object>();

            Initialize();

            Utilities.SetFontForAllControls(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Uses a per-type key with a prefix distinct from ModelAddEditWindow's. With no context it
        /// falls back to the class name, which for this generic type includes the arity suffix, as
        /// in ModelListAddEditWindow`1.
        /// </summary>
        protected override string SizeSettingKey => BindingContext != null
            ? "ModelListAddEditWindowSizeConfig" + BindingContext.GetType().FullName
            : GetType().Name;

        /// <summary>
        /// Each control property creates its control on first access and returns that instance
        /// afterwards, so handlers such as Add_Click are attached only once.
        /// </summary>
        private Button AddButton
        {
            get
            {
                if(_AddButton == null)
                {
                    _AddButton = new Button
                    {
                        Text = "Add",
                        ImageAlign = ContentAlignment.MiddleCenter,
                        TextAlign = ContentAlignment.MiddleLeft,
                        TextImageRelation = TextImageRelation.ImageBeforeText,
                        Image = Resources.add,
                        AutoSize = true
                    };

                    _AddButton.Click += Add_Click;
                }

                return _AddButton;
            }
        }

        private FlowLayoutPanel ButtonsPanel
        {
            get
            {
                if(_ButtonsPanel == null)
                {
                    // Right-to-left flow puts the first control at the right edge: Cancel is
                    // rightmost, then Undo, Save and Add to its left. Reading this property
                    // creates all four buttons.
                    _ButtonsPanel = new FlowLayoutPanel
                    {
                        Dock = DockStyle.Fill,
                        AutoSizeMode = AutoSizeMode.GrowAndShrink,
                        AutoSize = true,
                        FlowDirection = FlowDirection.RightToLeft,
                        Controls =
                        {
                            CancelButton,
                            UndoButton,
                            SaveButton,
                            AddButton
                        }
                    };
                }

                return _ButtonsPanel;
            }
        }

        private Button CancelButton
        {
            get
            {
                if(_CancelButton == null)
                {
                    _CancelButton = new Button
                    {
                        Text = "Cancel",
                        ImageAlign = ContentAlignment.MiddleCenter,
                        TextAlign = ContentAlignment.MiddleLeft,
                        TextImageRelation = TextImageRelation.ImageBeforeText,
                        Image = Resources.cancel,
                        AutoSize = true
                    };

                    _CancelButton.Click += Cancel_Click;
                }

                return _CancelButton;
            }
        }

        private TableLayoutPanel MainPanel
        {
            get
            {
                if(_MainPanel == null)
                {
                    // Row 0 gives the grid all remaining height, and row 1 sizes itself to the
                    // button panel. Reading MainPanel therefore builds the whole control tree.
                    _MainPanel = new TableLayoutPanel
                    {
                        Dock = DockStyle.Fill,
                        ColumnStyles =
                        {
                            new ColumnStyle(SizeType.Percent, 100f)
                        },
                        RowStyles =
                        {
                            new RowStyle(SizeType.Percent, 100f),
                            new RowStyle(SizeType.AutoSize)
                        },
                        Controls =
                        {
                            {SmartPropertyGrid, 0, 0},
                            {ButtonsPanel, 0, 1}
                        }
                    };
                }

                return _MainPanel;
            }
        }

        private DynamicPropertyListBase PropertyList { get; set; }

        private Button SaveButton
        {
            get
            {
                if(_SaveButton == null)
                {
                    _SaveButton = new Button
                    {
                        Text = "Save",
                        ImageAlign = ContentAlignment.MiddleCenter,
                        TextAlign = ContentAlignment.MiddleLeft,
                        TextImageRelation = TextImageRelation.ImageBeforeText,
                        Image = Resources.disk,
                        AutoSize = true
                    };

                    _SaveButton.Click += Save_Click;
                }

                return _SaveButton;
            }
        }

        private VisualHint.SmartPropertyGrid.PropertyGrid SmartPropertyGrid
        {
            get
            {
                if(_SmartPropertyGrid == null)
                {
                    _SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
                    // The style and the expand handler are applied once, when the grid is created.
                    _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
                    _SmartPropertyGrid.PropertyExpanded += SmartPropertyGrid_PropertyExpanded;
                }

                return _SmartPropertyGrid;
            }
        }

        private Button UndoButton
        {
            get
            {
                if(_UndoButton == null)
                {
                    _UndoButton = new Button
                    {
                        Text = "Undo",
                        ImageAlign = ContentAlignment.MiddleCenter,
                        TextAlign = ContentAlignment.MiddleLeft,
                        TextImageRelation = TextImageRelation.ImageBeforeText,
                        Image = Resources.Edit_UndoHS,
                        AutoSize = true
                    };

                    _UndoButton.Click += Undo_Click;
                }

                return _UndoButton;
            }
        }

        private bool UnsavedChanges
        {
            get { return _UnsavedChanges; }
            set
            {
                _UnsavedChanges = value;
                // A new Font is built from the current one on every set, keeping family and size
                // and only toggling bold. Unsaved changes show as bold red text.
                SaveButton.Font = new Font(SaveButton.Font, _UnsavedChanges ? FontStyle.Bold : FontStyle.Regular);
                SaveButton.ForeColor = _UnsavedChanges ? Color.Red : SystemColors.ControlText;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The panel is added, then the grid is filled, and only then is the collection handler
        /// subscribed, so this first fill runs once rather than being repeated by the handler.
        /// </summary>
        public void Initialize()
        {
            Controls.Add(MainPanel);

            InitializeItems();

            _List.Items.CollectionChanged += OnItemsOnCollectionChanged;
        }

        private void Undo()
        {
            // With nothing recorded, nothing is restored and the unsaved flag is left as it is.
            if(_SavedProperties.Count == 0) return;

            // Walks the grid from FirstProperty, restoring each property that has a recorded
            // value. The loop stops on LastProperty, so that last entry is handled after the loop.
            var propertyEnumerator = SmartPropertyGrid.FirstProperty;

            while(propertyEnumerator != SmartPropertyGrid.LastProperty)
            {
                if(_SavedProperties.ContainsKey(propertyEnumerator.Property))
                    propertyEnumerator.Property.Value.SetValue(_SavedProperties[propertyEnumerator.Property]);
                propertyEnumerator = propertyEnumerator.MoveNext();
            }

            if(_SavedProperties.ContainsKey(propertyEnumerator.Property))
                propertyEnumerator.Property.Value.SetValue(_SavedProperties[propertyEnumerator.Property]);

            // Clears the flag, which returns the Save button to regular black text.
            UnsavedChanges = false;
        }

        private void Add_Click(object sender, EventArgs e)
        {
            try
            {
                // Runs the list's create command with no parameter; if it adds to Items, the grid
                // refills through OnItemsOnCollectionChanged.
                _List.CreateItem.Execute(null);
            }
            catch(Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Detached before the prompt so changes to Items do not rebuild the grid while the
                // window is closing. It is reattached only when the user chooses Cancel and stays.
                _List.Items.CollectionChanged -= OnItemsOnCollectionChanged;

                if(UnsavedChanges)
                {
                    var result = MessageBox.Show(this, "There are unsaved changes to the current custom fields. Would you like to save before exiting?", "Unsaved Changes", MessageBoxButtons.YesNoCancel);
                    if(result == DialogResult.Cancel)
                    {
                        _List.Items.CollectionChanged += OnItemsOnCollectionChanged;
                        return;
                    }

                    // Yes is treated like Save: the result becomes OK, exactly as the Save button
                    // sets it.
                    if(result == DialogResult.Yes)
                    {
                        DialogResult = DialogResult.OK;
                        return;
                    }

                    // No discards the edits by restoring recorded values before the result is set
                    // to Cancel.
                    Undo();
                }

                DialogResult = DialogResult.Cancel;
            }
            catch(Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        private void OnItemsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Any kind of change to Items refills the grid.
            InitializeItems();
        }

        private void Save_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the result is set; UnsavedChanges and _SavedProperties are left untouched
                // here.
                DialogResult = DialogResult.OK;
            }
            catch(Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        private void SmartPropertyGrid_PropertyExpanded(object sender, PropertyExpandedEventArgs e)
        {
            // Overwrites earlier state for the same display name, so the latest expand or collapse
            // wins.
            _ExpandedCategories[e.PropertyEnum.Property.DisplayName] = e.Expanded;
        }

        private void Undo_Click(object sender, EventArgs e)
        {
            Undo();
        }
        #endregion
    }
}
