// Stand-in for the VisualHint SmartPropertyGrid library: the grid's mode enumerations. Several names the program's
// designer files use mean the same setting; they are given the same value.
using System;

namespace VisualHint.SmartPropertyGrid
{
    public partial class PropertyGrid
    {
        /// <summary>Where a row's comment is shown as a tool tip: over labels, over values, or both.</summary>
        [Flags]
        public enum ToolTipModes
        {
            None = 0,
            ToolTipsOnLabels = 1,
            ToolTipsOnValues = 2,
            ToolTipsOnLabelsAndValues = ToolTipsOnLabels | ToolTipsOnValues,
            ToolTipsOnValuesAndLabels = ToolTipsOnLabelsAndValues,
            All = ToolTipsOnLabelsAndValues,
            Both = ToolTipsOnLabelsAndValues,
            ShowAll = ToolTipsOnLabelsAndValues,
            AlwaysOnProperty = ToolTipsOnLabelsAndValues,
            AlwaysVisible = ToolTipsOnLabelsAndValues,
            EnableForPropLabelAndValue = ToolTipsOnLabelsAndValues,
            EnablePropertyToolTips = ToolTipsOnLabelsAndValues,
            ShowForTablePropertiesAndNonTableProperties = ToolTipsOnLabelsAndValues,
            Property = ToolTipsOnLabelsAndValues,
            Extended = ToolTipsOnLabelsAndValues,
            Multiline = ToolTipsOnLabelsAndValues,
            ShowOnYellowBackground = ToolTipsOnLabelsAndValues,
            UsePropertyHelpString = ToolTipsOnLabelsAndValues,
            IfNoComment = ToolTipsOnLabelsAndValues,
            OverwritingToolTip = ToolTipsOnLabelsAndValues,
            Images = ToolTipsOnLabelsAndValues,
            ComPlus = ToolTipsOnLabelsAndValues,
            Description = ToolTipsOnLabelsAndValues,
            LabelColumnOnly = ToolTipsOnLabels,
            CommentWindow_Label = ToolTipsOnLabels,
            MultilineOnSelectedPropertyName = ToolTipsOnLabels,
            DescriptionToolTipInLabels = ToolTipsOnLabels,
            ValidatorToolTipInLabels = ToolTipsOnLabels,
            DescriptionToolTipInValues = ToolTipsOnValues,
            ValidatorToolTipInValues = ToolTipsOnValues,
            PropertyValueEllipsed = ToolTipsOnValues,
            ProperyValueCell = ToolTipsOnValues,
            Controls = ToolTipsOnValues,
            Comments = None,
            CommentRowAndCommentBar = None,
            CommentWindow = None,
            CommentsTooltipAndPropertyComments = None,
            Panel = None,
            StatusBar = None
        }

        /// <summary>Which keys move the selection between rows: Tab, the arrow keys, or Enter.</summary>
        public enum NavigationKeyModes
        {
            TabKey = 0,
            Tab = TabKey,
            ControlTab = TabKey,
            CtrlTab = TabKey,
            Normal = TabKey,
            Standard = TabKey,
            Simple = TabKey,
            Windows = TabKey,
            PropertyGridStyle = TabKey,
            VSStyle = TabKey,
            NavigationKeysLikeGeneric = TabKey,
            NavigateOnlyWithinGrid = TabKey,
            Passive = TabKey,
            XPExplorerBar = TabKey,
            ArrowKeys = 1,
            Arrow = ArrowKeys,
            CursorKeys = ArrowKeys,
            BonusVSGridView = ArrowKeys,
            Advanced = ArrowKeys,
            Fox = ArrowKeys,
            Enter = 2,
            EnterKey = Enter,
            EnterNextCell = Enter,
            EndSelection = Enter,
            ExcelLike = Enter,
            LikeExcel = Enter
        }

        /// <summary>
        /// What Tab does inside the grid: leave it (NextControl), move row by row and leave after the last one, or move and
        /// open the next row's editor at once (TabKeyWithAutoFocus).
        /// </summary>
        public enum TabKeyNavigationModes
        {
            NextControl = 0,
            SelectNextControl = NextControl,
            NextUI = NextControl,
            Focus = NextControl,
            Selection = NextControl,
            TabKeyInChildProperties = 1,
            AfterLastProperty = TabKeyInChildProperties,
            NextProperty = TabKeyInChildProperties,
            GridCellsThenOutsideControls = TabKeyInChildProperties,
            TabKeySkipReadonlyProperties = TabKeyInChildProperties,
            TabKeysChangeChildrenFirst = TabKeyInChildProperties,
            ItemCategory = TabKeyInChildProperties,
            Label = TabKeyInChildProperties,
            Cell = TabKeyInChildProperties,
            CellNavigation = TabKeyInChildProperties,
            PropertyGridStyle = TabKeyInChildProperties,
            SmartPropertyGrid = TabKeyInChildProperties,
            SmartPropertyGridDefault = TabKeyInChildProperties,
            Simple = TabKeyInChildProperties,
            TabKeyWithAutoFocus = 2,
            TabsInPlace = TabKeyWithAutoFocus,
            Label_Value = TabKeyWithAutoFocus,
            InsideProperty = TabKeyWithAutoFocus,
            TabKeyInChildControls = TabKeyWithAutoFocus,
            TabKeyInChildControlsToo = TabKeyWithAutoFocus,
            ControlTab = TabKeyWithAutoFocus,
            BonusVSGridView = TabKeyWithAutoFocus,
            FullNavigation = 3,
            FullLoop = FullNavigation,
            WrapCell = FullNavigation,
            ToFirstProperty = FullNavigation
        }

        public enum ReadOnlyVisuals
        {
            Normal,
            Grey,
            Greyed = Grey
        }

        public enum DisplayModes
        {
            Categorized
        }

        /// <summary>On a value its validator refuses: restore the old value, and also beep.</summary>
        public enum ValueNotValidBehaviorModes
        {
            IgnoreAndRestore,
            Beep
        }

        public enum ImageSources
        {
            None,
            User
        }
    }
}
