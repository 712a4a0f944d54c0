namespace TALLENEX.Applications.Cam.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using TALLENEX.Applications.Cam.BatchProcessing;
    using TALLENEX.Shared.Controls;
    using TALLENEX.Shared.Controls.Forms;
    using TALLENEX.Shared.StruCad;

    /// <summary>
    /// Edits one batch operation: the feature it works on (the piece, its length, its holes,
    /// scribes or cuts), the filters that pick the features, joined all by "and" or all by "or",
    /// and the actions applied to the features picked. Each feature offers only the filters and
    /// actions that BatchProcessor and BatchAction handle for it, and each filter or action
    /// parameter takes a value of the type those read back (a number, a text, a yes or no, or a
    /// value of the parameter's enum), so an operation made here runs without a cast failing.
    /// </summary>
    public partial class BatchOperationForm : BaseForm
    {
        #region Private member variables

        /// <summary>
        /// Stands for "no parameter" in the parameter box of an action whose parameter is
        /// optional (CutsToScribes).
        /// </summary>
        private static readonly object NoParameter = DBNull.Value;

        /// <summary>
        /// The filters and actions of the operation being edited, in the order shown.
        /// </summary>
        private readonly List<BatchFilter> mFilters = new List<BatchFilter>();
        private readonly List<BatchAction> mActions = new List<BatchAction>();

        /// <summary>
        /// The feature the filters and actions were made for; a change of feature drops them.
        /// </summary>
        private FeatureType mFeature = FeatureType.Hole;

        /// <summary>
        /// Set while the boxes are filled from code, so their change handlers do not refill the
        /// boxes that depend on them.
        /// </summary>
        private bool mUpdatingControls;

        #endregion

        #region Constructor

        public BatchOperationForm()
        {
            InitializeComponent();
            LocaliseControls();

            mUpdatingControls = true;
            foreach (FeatureType feature in Enum.GetValues(typeof(FeatureType)))
            {
                mFeatureComboEditor.Items.Add(feature, CamStringHandler.GetLocalisedEnumValue(feature));
            }
            mFeatureComboEditor.Value = mFeature;
            mAndRadioButton.Checked = true;
            mUpdatingControls = false;

            RefreshForFeature();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows a copy of the given operation, so that Cancel leaves the operation as it was.
        /// </summary>
        /// <param name="batchOperation">The operation to edit.</param>
        public void PopulateFromBatchOperation(BatchOperation batchOperation)
        {
            mFeature = batchOperation.Feature;
            mFilters.Clear();
            mFilters.AddRange(batchOperation.Filters.Select(CopyFilter));
            mActions.Clear();
            mActions.AddRange(batchOperation.Actions.Select(CopyAction));

            mUpdatingControls = true;
            mFeatureComboEditor.Value = mFeature;
            mAndRadioButton.Checked = batchOperation.LogicalOperation == LogicalOperation.And;
            mOrRadioButton.Checked = batchOperation.LogicalOperation == LogicalOperation.Or;
            mUpdatingControls = false;

            RefreshForFeature();
        }

        /// <summary>
        /// Makes a new operation of what the form shows.
        /// </summary>
        /// <returns>The operation, with its own copies of the filters and actions.</returns>
        public BatchOperation CreateBatchOperation()
        {
            BatchOperation batchOperation = new BatchOperation();
            batchOperation.Feature = mFeature;
            batchOperation.LogicalOperation = mOrRadioButton.Checked ? LogicalOperation.Or : LogicalOperation.And;
            batchOperation.Filters = mFilters.Select(CopyFilter).ToList();
            batchOperation.Actions = mActions.Select(CopyAction).ToList();
            return batchOperation;
        }

        #endregion

        #region What each feature offers

        /// <summary>
        /// The enum of the values that BatchProcessor.GetValue reads for a feature, or null for
        /// the piece, which it reads nothing of.
        /// </summary>
        private static Type FilterParameterType(FeatureType feature)
        {
            switch (feature)
            {
                case FeatureType.Hole:
                    return typeof(HoleParameters);
                case FeatureType.Scribe:
                    return typeof(ScribeParameters);
                case FeatureType.Cuts:
                    return typeof(CutsFilters);
                case FeatureType.PieceDimensions:
                    return typeof(ExtendLengthParameters);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The actions that BatchAction applies to a feature.
        /// </summary>
        private static ActionType[] ActionTypes(FeatureType feature)
        {
            switch (feature)
            {
                case FeatureType.Hole:
                case FeatureType.Scribe:
                    return new[] { ActionType.Delete, ActionType.ChangeParameter };
                case FeatureType.Cuts:
                    return new[] { ActionType.Delete, ActionType.CutsToScribes, ActionType.VShapeEndToMitreCutAndMitreScribe };
                case FeatureType.PieceDimensions:
                    return new[] { ActionType.ExtendLeft, ActionType.ExtendRight, ActionType.ExtendCentre };
                default:
                    return new[] { ActionType.MirrorY };
            }
        }

        /// <summary>
        /// The enum of an action's parameter, or null when the action takes none.
        /// </summary>
        private static Type ActionParameterType(FeatureType feature, ActionType actionType)
        {
            switch (actionType)
            {
                case ActionType.ChangeParameter:
                    return FilterParameterType(feature);
                case ActionType.ExtendLeft:
                case ActionType.ExtendRight:
                case ActionType.ExtendCentre:
                    return typeof(ExtendLengthParameters);
                case ActionType.CutsToScribes:
                    return typeof(CutsToScribesParameters);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The operation an action applies its value with: an extension adds a length, the
        /// other actions with a parameter set it (BatchAction passes no value for any other).
        /// </summary>
        private static ActionOperation ActionOperationFor(ActionType actionType)
        {
            switch (actionType)
            {
                case ActionType.ExtendLeft:
                case ActionType.ExtendRight:
                case ActionType.ExtendCentre:
                    return ActionOperation.Add;
                default:
                    return ActionOperation.SetEqual;
            }
        }

        /// <summary>
        /// The type of the value of a parameter, the type BatchProcessor.GetValue gives and
        /// SetValue and BatchAction unbox: double, string, bool or an enum.
        /// </summary>
        private static Type ValueType(Enum parameter)
        {
            if (parameter is HoleParameters)
            {
                switch ((HoleParameters)parameter)
                {
                    case HoleParameters.HoleType:
                        return typeof(HoleType);
                    case HoleParameters.Face:
                        return typeof(FaceType);
                    default:
                        return typeof(double);
                }
            }
            if (parameter is ScribeParameters)
            {
                return (ScribeParameters)parameter == ScribeParameters.TextContentBatch ? typeof(string) : typeof(double);
            }
            if (parameter is CutsFilters)
            {
                switch ((CutsFilters)parameter)
                {
                    case CutsFilters.CutType:
                        return typeof(CutTypeFlags);
                    case CutsFilters.PrimaryCutFace:
                        return typeof(FaceType);
                    case CutsFilters.PrimaryCutFaceSide:
                        return typeof(CopeSide);
                    default:
                        return typeof(CopeSpan);
                }
            }
            if (parameter is CutsToScribesParameters)
            {
                return (CutsToScribesParameters)parameter == CutsToScribesParameters.DefaultNotchRoundingRadius ? typeof(double) : typeof(bool);
            }
            return typeof(double);
        }

        /// <summary>
        /// The comparisons a filter can make: numbers are ordered, other values only equal or
        /// not.
        /// </summary>
        private static FilterOperation[] FilterOperations(Type valueType)
        {
            if (valueType == typeof(double))
            {
                return (FilterOperation[])Enum.GetValues(typeof(FilterOperation));
            }
            return new[] { FilterOperation.EqualTo, FilterOperation.NotEqualTo };
        }

        /// <summary>
        /// The values of an enum a feature can have: those not hidden from browsing, less the
        /// "unknown" and "all" values, which no feature is given.
        /// </summary>
        private static IEnumerable<Enum> EnumValues(Type enumType)
        {
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                BrowsableAttribute browsable = field.GetCustomAttribute<BrowsableAttribute>();
                if ((browsable != null && !browsable.Browsable) || field.Name == "Unknown" || field.Name == "All")
                {
                    continue;
                }
                yield return (Enum)field.GetValue(null);
            }
        }

        #endregion

        #region Filling the boxes

        private void LocaliseControls()
        {
            Text = CamViewerStrings.BatchOperationTitleCaption;
            mFeatureLabel.Text = CamViewerStrings.FeatureCaption;
            mFiltersGroupBox.Text = CamViewerStrings.FiltersCaption;
            mFilterByLabel.Text = CamViewerStrings.FilterByCaption;
            mFilterOperationLabel.Text = CamViewerStrings.OperationCaption;
            mFilterValueLabel.Text = CamViewerStrings.ValueCaption;
            mAddFilterButton.Text = CamViewerStrings.AddItemCaption;
            mUpdateFilterButton.Text = CamViewerStrings.UpdateCaption;
            mRemoveFilterButton.Text = CamViewerStrings.RemoveCaption;
            mCombineFiltersLabel.Text = CamViewerStrings.CombineFiltersCaption;
            mAndRadioButton.Text = CamStringHandler.GetLocalisedEnumValue(LogicalOperation.And);
            mOrRadioButton.Text = CamStringHandler.GetLocalisedEnumValue(LogicalOperation.Or);
            mActionsGroupBox.Text = CamViewerStrings.ActionsCaption;
            mActionTypeLabel.Text = CamViewerStrings.ActionCaption;
            mActionParameterLabel.Text = CamViewerStrings.ParameterCaption;
            mActionOperationLabel.Text = CamViewerStrings.OperationCaption;
            mActionValueLabel.Text = CamViewerStrings.ValueCaption;
            mAddActionButton.Text = CamViewerStrings.AddItemCaption;
            mUpdateActionButton.Text = CamViewerStrings.UpdateCaption;
            mRemoveActionButton.Text = CamViewerStrings.RemoveCaption;
            mOKButton.Text = StruCadSystemStrings.OKCaption;
            mCancelButton.Text = StruCadSystemStrings.CancelCaption;
        }

        /// <summary>
        /// Fills the filter and action boxes with what the feature offers and lists its filters
        /// and actions.
        /// </summary>
        private void RefreshForFeature()
        {
            mUpdatingControls = true;

            Type filterParameterType = FilterParameterType(mFeature);
            mFilterByComboEditor.Items.Clear();
            if (filterParameterType != null)
            {
                foreach (Enum parameter in EnumValues(filterParameterType))
                {
                    mFilterByComboEditor.Items.Add(parameter, SystemStringHandler.GetLocalisedEnumValue(parameter));
                }
                mFilterByComboEditor.Value = mFilterByComboEditor.Items[0].DataValue;
            }
            bool filtersPossible = filterParameterType != null;
            mFilterByComboEditor.Enabled = filtersPossible;
            mFilterOperationComboEditor.Enabled = filtersPossible;
            mFilterValueComboEditor.Enabled = filtersPossible;
            mAddFilterButton.Enabled = filtersPossible;
            mAndRadioButton.Enabled = filtersPossible;
            mOrRadioButton.Enabled = filtersPossible;

            mActionTypeComboEditor.Items.Clear();
            foreach (ActionType actionType in ActionTypes(mFeature))
            {
                mActionTypeComboEditor.Items.Add(actionType, SystemStringHandler.GetLocalisedEnumValue(actionType));
            }
            mActionTypeComboEditor.Value = mActionTypeComboEditor.Items[0].DataValue;

            mUpdatingControls = false;

            RefreshFilterEditor();
            RefreshActionEditor();
            RefreshFilterList(-1);
            RefreshActionList(-1);
        }

        /// <summary>
        /// Offers the comparisons and values of the parameter picked to filter by.
        /// </summary>
        private void RefreshFilterEditor()
        {
            Enum parameter = mFilterByComboEditor.Value as Enum;
            mUpdatingControls = true;
            mFilterOperationComboEditor.Items.Clear();
            if (parameter != null)
            {
                foreach (FilterOperation operation in FilterOperations(ValueType(parameter)))
                {
                    mFilterOperationComboEditor.Items.Add(operation, SystemStringHandler.GetLocalisedEnumValue(operation));
                }
                mFilterOperationComboEditor.Value = FilterOperation.EqualTo;
                FillValueBox(mFilterValueComboEditor, ValueType(parameter));
            }
            else
            {
                FillValueBox(mFilterValueComboEditor, null);
            }
            mUpdatingControls = false;
        }

        /// <summary>
        /// Offers the parameters of the action picked, and for a parameter its operation and
        /// values; an action without a parameter leaves those boxes empty.
        /// </summary>
        private void RefreshActionEditor()
        {
            mUpdatingControls = true;
            mActionParameterComboEditor.Items.Clear();
            object actionValue = mActionTypeComboEditor.Value;
            Type parameterType = actionValue is ActionType ? ActionParameterType(mFeature, (ActionType)actionValue) : null;
            if (parameterType != null)
            {
                if (BatchAction.ActionsWithOptionalParameters.Contains((ActionType)actionValue))
                {
                    mActionParameterComboEditor.Items.Add(NoParameter, CamViewerStrings.NoneStatement);
                }
                foreach (Enum parameter in EnumValues(parameterType))
                {
                    mActionParameterComboEditor.Items.Add(parameter, SystemStringHandler.GetLocalisedEnumValue(parameter));
                }
                mActionParameterComboEditor.Value = mActionParameterComboEditor.Items[0].DataValue;
            }
            mActionParameterComboEditor.Enabled = parameterType != null;
            mUpdatingControls = false;

            RefreshActionParameterEditor();
        }

        /// <summary>
        /// Offers the operation and values of the action parameter picked.
        /// </summary>
        private void RefreshActionParameterEditor()
        {
            mUpdatingControls = true;
            mActionOperationComboEditor.Items.Clear();
            Enum parameter = mActionParameterComboEditor.Value as Enum;
            if (parameter != null)
            {
                ActionOperation operation = ActionOperationFor((ActionType)mActionTypeComboEditor.Value);
                mActionOperationComboEditor.Items.Add(operation, SystemStringHandler.GetLocalisedEnumValue(operation));
                mActionOperationComboEditor.Value = operation;
                FillValueBox(mActionValueComboEditor, ValueType(parameter));
            }
            else
            {
                FillValueBox(mActionValueComboEditor, null);
            }
            mActionOperationComboEditor.Enabled = parameter != null;
            mUpdatingControls = false;
        }

        /// <summary>
        /// Makes a value box a list of the values of an enum or of yes and no, or a box to type
        /// a number or text in; with no type it is emptied and disabled.
        /// </summary>
        private static void FillValueBox(ACUltraComboEditor valueBox, Type valueType)
        {
            valueBox.Items.Clear();
            valueBox.Text = string.Empty;
            valueBox.Enabled = valueType != null;
            if (valueType == null)
            {
                return;
            }

            if (valueType.IsEnum)
            {
                valueBox.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
                foreach (Enum value in EnumValues(valueType))
                {
                    valueBox.Items.Add(value, SystemStringHandler.GetLocalisedEnumValue(value));
                }
                valueBox.Value = valueBox.Items[0].DataValue;
            }
            else if (valueType == typeof(bool))
            {
                valueBox.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
                valueBox.Items.Add(true, SystemStringHandler.GetLocalisedEnumValue(true));
                valueBox.Items.Add(false, SystemStringHandler.GetLocalisedEnumValue(false));
                valueBox.Value = true;
            }
            else
            {
                valueBox.DropDownStyle = Infragistics.Win.DropDownStyle.Default;
                valueBox.Text = valueType == typeof(double) ? 0.0.ToString(CultureInfo.CurrentCulture) : string.Empty;
            }
        }

        /// <summary>
        /// Shows a value in a value box filled for its type.
        /// </summary>
        private static void ShowValue(ACUltraComboEditor valueBox, object value)
        {
            if (value is double)
            {
                valueBox.Text = ((double)value).ToString(CultureInfo.CurrentCulture);
            }
            else if (value is string)
            {
                valueBox.Text = (string)value;
            }
            else if (value != null)
            {
                valueBox.Value = value;
            }
        }

        /// <summary>
        /// Reads the value of a value box as the type the parameter takes; a number that does
        /// not read is refused with a message.
        /// </summary>
        private bool TryReadValue(ACUltraComboEditor valueBox, Enum parameter, out object value)
        {
            Type valueType = ValueType(parameter);
            value = null;
            if (valueType == typeof(double))
            {
                double number;
                if (!double.TryParse(valueBox.Text.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number))
                {
                    MessageBox.Show(this, string.Format(CamViewerStrings.InvalidNumberCaption, valueBox.Text), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    valueBox.Focus();
                    return false;
                }
                value = number;
            }
            else if (valueType == typeof(string))
            {
                value = valueBox.Text;
            }
            else
            {
                value = valueBox.Value;
            }
            return value != null;
        }

        private void RefreshFilterList(int selectedIndex)
        {
            mFiltersListBox.BeginUpdate();
            mFiltersListBox.Items.Clear();
            foreach (BatchFilter filter in mFilters)
            {
                mFiltersListBox.Items.Add(filter.ToString());
            }
            mFiltersListBox.SelectedIndex = selectedIndex < mFilters.Count ? selectedIndex : -1;
            mFiltersListBox.EndUpdate();
            UpdateListButtons();
        }

        private void RefreshActionList(int selectedIndex)
        {
            mActionsListBox.BeginUpdate();
            mActionsListBox.Items.Clear();
            foreach (BatchAction action in mActions)
            {
                mActionsListBox.Items.Add(action.ToString());
            }
            mActionsListBox.SelectedIndex = selectedIndex < mActions.Count ? selectedIndex : -1;
            mActionsListBox.EndUpdate();
            UpdateListButtons();
        }

        private void UpdateListButtons()
        {
            mUpdateFilterButton.Enabled = mFiltersListBox.SelectedIndex >= 0 && mAddFilterButton.Enabled;
            mRemoveFilterButton.Enabled = mFiltersListBox.SelectedIndex >= 0;
            mUpdateActionButton.Enabled = mActionsListBox.SelectedIndex >= 0;
            mRemoveActionButton.Enabled = mActionsListBox.SelectedIndex >= 0;
        }

        #endregion

        #region Making filters and actions

        /// <summary>
        /// Makes a filter of the filter boxes, or null when the value is refused.
        /// </summary>
        private BatchFilter CreateFilterFromEditor()
        {
            Enum parameter = mFilterByComboEditor.Value as Enum;
            object value;
            if (parameter == null || !TryReadValue(mFilterValueComboEditor, parameter, out value))
            {
                return null;
            }

            BatchFilter filter = new BatchFilter();
            filter.FilterBy = parameter;
            filter.Operation = (FilterOperation)mFilterOperationComboEditor.Value;
            filter.Value = value;
            return filter;
        }

        /// <summary>
        /// Makes an action of the action boxes, or null when the value is refused.
        /// </summary>
        private BatchAction CreateActionFromEditor()
        {
            if (!(mActionTypeComboEditor.Value is ActionType))
            {
                return null;
            }

            BatchAction action = new BatchAction();
            action.ActionType = (ActionType)mActionTypeComboEditor.Value;
            Enum parameter = mActionParameterComboEditor.Value as Enum;
            if (parameter != null)
            {
                object value;
                if (!TryReadValue(mActionValueComboEditor, parameter, out value))
                {
                    return null;
                }
                action.Parameter = parameter;
                action.Operation = (ActionOperation)mActionOperationComboEditor.Value;
                action.Value = value;
            }
            return action;
        }

        private static BatchFilter CopyFilter(BatchFilter filter)
        {
            BatchFilter copy = new BatchFilter();
            copy.FilterBy = filter.FilterBy;
            copy.Operation = filter.Operation;
            copy.Value = filter.Value;
            return copy;
        }

        private static BatchAction CopyAction(BatchAction action)
        {
            BatchAction copy = new BatchAction();
            copy.ActionType = action.ActionType;
            copy.Parameter = action.Parameter;
            copy.Operation = action.Operation;
            copy.Value = action.Value;
            return copy;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// A new feature drops the filters and actions, which were made for the old one.
        /// </summary>
        private void mFeatureComboEditor_ValueChanged(object sender, EventArgs e)
        {
            if (mUpdatingControls || !(mFeatureComboEditor.Value is FeatureType) || (FeatureType)mFeatureComboEditor.Value == mFeature)
            {
                return;
            }
            mFeature = (FeatureType)mFeatureComboEditor.Value;
            mFilters.Clear();
            mActions.Clear();
            RefreshForFeature();
        }

        private void mFilterByComboEditor_ValueChanged(object sender, EventArgs e)
        {
            if (!mUpdatingControls)
            {
                RefreshFilterEditor();
            }
        }

        private void mActionTypeComboEditor_ValueChanged(object sender, EventArgs e)
        {
            if (!mUpdatingControls)
            {
                RefreshActionEditor();
            }
        }

        private void mActionParameterComboEditor_ValueChanged(object sender, EventArgs e)
        {
            if (!mUpdatingControls)
            {
                RefreshActionParameterEditor();
            }
        }

        private void mAddFilterButton_Click(object sender, EventArgs e)
        {
            BatchFilter filter = CreateFilterFromEditor();
            if (filter != null)
            {
                mFilters.Add(filter);
                RefreshFilterList(mFilters.Count - 1);
            }
        }

        private void mUpdateFilterButton_Click(object sender, EventArgs e)
        {
            int index = mFiltersListBox.SelectedIndex;
            BatchFilter filter = index >= 0 ? CreateFilterFromEditor() : null;
            if (filter != null)
            {
                mFilters[index] = filter;
                RefreshFilterList(index);
            }
        }

        private void mRemoveFilterButton_Click(object sender, EventArgs e)
        {
            int index = mFiltersListBox.SelectedIndex;
            if (index >= 0)
            {
                mFilters.RemoveAt(index);
                RefreshFilterList(Math.Min(index, mFilters.Count - 1));
            }
        }

        /// <summary>
        /// Shows the filter picked in the list in the filter boxes, to be changed and updated.
        /// </summary>
        private void mFiltersListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = mFiltersListBox.SelectedIndex;
            if (index >= 0 && index < mFilters.Count)
            {
                BatchFilter filter = mFilters[index];
                mFilterByComboEditor.Value = filter.FilterBy;
                RefreshFilterEditor();
                mFilterOperationComboEditor.Value = filter.Operation;
                ShowValue(mFilterValueComboEditor, filter.Value);
            }
            UpdateListButtons();
        }

        private void mAddActionButton_Click(object sender, EventArgs e)
        {
            BatchAction action = CreateActionFromEditor();
            if (action != null)
            {
                mActions.Add(action);
                RefreshActionList(mActions.Count - 1);
            }
        }

        private void mUpdateActionButton_Click(object sender, EventArgs e)
        {
            int index = mActionsListBox.SelectedIndex;
            BatchAction action = index >= 0 ? CreateActionFromEditor() : null;
            if (action != null)
            {
                mActions[index] = action;
                RefreshActionList(index);
            }
        }

        private void mRemoveActionButton_Click(object sender, EventArgs e)
        {
            int index = mActionsListBox.SelectedIndex;
            if (index >= 0)
            {
                mActions.RemoveAt(index);
                RefreshActionList(Math.Min(index, mActions.Count - 1));
            }
        }

        /// <summary>
        /// Shows the action picked in the list in the action boxes, to be changed and updated.
        /// </summary>
        private void mActionsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = mActionsListBox.SelectedIndex;
            if (index >= 0 && index < mActions.Count)
            {
                BatchAction action = mActions[index];
                mActionTypeComboEditor.Value = action.ActionType;
                RefreshActionEditor();
                if (action.Parameter != null)
                {
                    mActionParameterComboEditor.Value = action.Parameter;
                    RefreshActionParameterEditor();
                    ShowValue(mActionValueComboEditor, action.Value);
                }
            }
            UpdateListButtons();
        }

        #endregion
    }
}
