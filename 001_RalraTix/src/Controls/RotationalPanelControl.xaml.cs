/*
 * A Grid-based panel that lists rotational assignments as rows of rank, start date and end date,
 * and switches between an editable layout and a read-only one. Four bindable properties drive it,
 * and their change handlers resize the control's own rows and show or hide named child elements,
 * so the final layout depends on the order in which IsEditMode and IsRotationalAvailable change.
 * Whenever RotationalAssignments changes, the inner rank rows grid is emptied and rebuilt with one
 * row per item, and each row's controls write their edits straight back into the matching
 * Rotational object. Edit and view variants of every cell share the same grid cell and are shown
 * or hidden through bindings to the view model's IsEdit flag. The binding context is cast to
 * AssignmentDetailsPageViewModel throughout, so rows can only be built while that view model is
 * the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FormsCommunityToolkit.Effects;
using RalraTix.Common.Models;
using RalraTix.Converters;
using RalraTix.Effects;
using RalraTix.Extensions;
using RalraTix.ViewModels;
using Xamarin.Forms;
using static Forms9Patch.ElementExtensions;

namespace RalraTix.Controls
{
    public partial class RotationalPanelControl : Grid
    {
        #region Properties

        /// <summary>
        /// Mode caption that is compared ordinally against fixed strings, so only exact matches
        /// change the layout.
        /// </summary>
        public static readonly BindableProperty AssignmentDocumentModeProperty = BindableProperty.Create(
            nameof(AssignmentDocumentMode), 
            typeof(string), 
            typeof(RotationalPanelControl), 
            default(string), 
            propertyChanged: IsAssignmentDocumentModePropertyChanged
        );

        /// <summary>
        /// Reacts only to three exact captions. "Add Assignment" shows FrequencyPanel, while the
        /// edit and view captions hide it and replace the first row of ReminderViewEditBodyContent
        /// with a 5-unit row, which needs that grid to already have at least one row. Null and any
        /// other string leave the layout as it is, and switching back to the add caption shows the
        /// panel again but keeps the 5-unit row.
        /// </summary>
        private static void IsAssignmentDocumentModePropertyChanged(
            BindableObject bindable, 
            object oldValue, 
            object newValue
        )
        {
            if (newValue != null)
            {
                if (((string)newValue).Equals("Add Assignment"))
                {
                    var ctr = (RotationalPanelControl)bindable;
                    ctr.FrequencyPanel.IsVisible = true;
                }
                else if (((string)newValue).Equals("Edit Assignment") 
                    || ((string)newValue).Equals("View Assignment"))
                {
                    var ctr = (RotationalPanelControl)bindable;
                    ctr.FrequencyPanel.IsVisible = false;
                    ctr.ReminderViewEditBodyContent.RowDefinitions[0] = new RowDefinition()
                    {
                        Height = new GridLength(5)
                    };
                }
            }
        }

        /// <summary>
        /// CLR wrapper only. Bindings write through SetValue directly and skip this setter, so
        /// layout work belongs in the change handler, not here.
        /// </summary>
        public string AssignmentDocumentMode
        {
            get => (string)GetValue(AssignmentDocumentModeProperty);
            set
            {
                if (string.Equals(AssignmentDocumentMode, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(AssignmentDocumentModeProperty, value);
                OnPropertyChanged(nameof(AssignmentDocumentMode));

            }
        }

        /// <summary>
        /// Edit flag whose handler swaps the reminder title for the reminder button and, without
        /// rotational data, reshapes the control's rows.
        /// </summary>
        public static readonly BindableProperty IsEditModeProperty = BindableProperty.Create(
            nameof(IsEditMode),
            typeof(bool),
            typeof(RotationalPanelControl),
            false,
            propertyChanged: IsEditModePropertyChanged);

        /// <summary>
        /// Edit mode shows the reminder button image and label in place of the title, and when
        /// rotational data is not available it first reduces the control to a single header row of
        /// 17 units on iOS and 20 elsewhere. Leaving edit mode restores the title, and without
        /// rotational data it clears all rows, hides the body and rebuilds the two-row
        /// not-applicable layout. When rotational data is available, rows are left as
        /// IsRotationalAvailablePropertyChanged last set them, in both directions.
        /// </summary>
        private static void IsEditModePropertyChanged(BindableObject bindable, object oldValue,
            object newValue)
        {
            if ((bool) newValue)
            {
                var ctr = (RotationalPanelControl) bindable;
                if (!ctr.IsRotationalAvailable)
                {
                    // Clearing before adding leaves the header as the only row, which the
                    // available-while-editing branch later extends with the Auto body row at index
                    // 1.
                    ctr.RowDefinitions.Clear();
                    ctr.RowDefinitions.Add(new RowDefinition()
                    {
                        Height = new GridLength(Device.OnPlatform(17, 20, 20), GridUnitType.Absolute)
                    });
                }
                ctr.ReminderButtonImage.IsVisible = true;
                ctr.ReminderButtonLabel.IsVisible = true;
                ctr.ReminderTitileLabel.IsVisible = false;
                ctr.ReminderNotApplicableLabel.IsVisible = false;
            }
            else
            {
                var ctr = (RotationalPanelControl) bindable;
                ctr.ReminderButtonImage.IsVisible = false;
                ctr.ReminderButtonLabel.IsVisible = false;
                ctr.ReminderTitileLabel.IsVisible = true;
                if (!ctr.IsRotationalAvailable)
                {
                    // Clearing first matters because ActivateReminderDisabledViewMode only appends
                    // rows; without it the old rows would stay ahead of the two new ones.
                    ctr.RowDefinitions.Clear();
                    ctr.ReminderViewEditBodyContent.IsVisible = false;
                    ctr.ActivateReminderDisabledViewMode();
                }
            } 
        }

        public bool IsEditMode
        {
            get => (bool)GetValue(IsEditModeProperty);
            set
            {
                if (IsEditMode == value)
                {
                    return;
                }
                SetValue(IsEditModeProperty, value);
                OnPropertyChanged(nameof(IsEditMode));

            }
        }

        /// <summary>
        /// OneWay list of assignments. The handler rebuilds every rank row from scratch on each
        /// change, so existing row controls and their event handlers are discarded rather than
        /// updated.
        /// </summary>
        public static readonly BindableProperty RotationalAssignmentsProperty = BindableProperty.Create(
            nameof(RotationalAssignments),
            typeof(IEnumerable<Rotational>),
            typeof(RotationalPanelControl),
            null,
            BindingMode.OneWay,
            propertyChanged: RotationalAssignmentsPropertyChanged
        );

        /// <summary>
        /// A non-null, non-empty sequence clears the inner rank rows grid and adds one row per
        /// item, then invokes the view model's OnAddRotationalAssignmentsComplete callback if one
        /// is set. Null or empty only clears. Row contents come by index from the view model's own
        /// RotationalAssignments list, so the BindingContext must be an
        /// AssignmentDetailsPageViewModel whose list holds at least as many items as the sequence,
        /// or the cast or the indexer throws. For a sequence of three items, rows 0, 1 and 2 are
        /// built from list entries 0, 1 and 2.
        /// </summary>
        private static void RotationalAssignmentsPropertyChanged(
            BindableObject bindable,
            object oldValue,
            object newValue
        )
        {
            if (newValue != null && ((IEnumerable<Rotational>)newValue)?.ToList().Count > 0)
            {
                var ctr = (RotationalPanelControl)bindable;

                // Children and row definitions are both cleared, so the row indices handed to
                // AddMoreRankRows start again at zero and match the row definitions appended in
                // order.
                ctr.RotationalViewBodyRankRowsGrid.Children.Clear();
                ctr.RotationalViewBodyRankRowsGrid.RowDefinitions.Clear();
                for (int i = 0; i < ((IEnumerable<Rotational>)newValue).ToList().Count; i++)
                {
                    // The loop index serves both as the grid row and as the parameter later passed
                    // to the delete command for that row.
                    ctr.AddMoreRankRows(ctr.RotationalViewBodyRankRowsGrid,
                        ((AssignmentDetailsPageViewModel)ctr.BindingContext).RotationalAssignments[i], i);
                }
                ((AssignmentDetailsPageViewModel)ctr.BindingContext)
                    .OnAddRotationalAssignmentsComplete?.Invoke();
            }
            else
            {
                var ctr = (RotationalPanelControl)bindable;
                ctr.RotationalViewBodyRankRowsGrid.Children.Clear();
                ctr.RotationalViewBodyRankRowsGrid.RowDefinitions.Clear();
            }
        }

        /// <summary>
        /// Assigning the same instance again is ignored by this setter, so the rows are not
        /// rebuilt; a different sequence object is needed to refresh them through it.
        /// </summary>
        public IEnumerable<Rotational> RotationalAssignments
        {
            get => (IEnumerable<Rotational>)GetValue(RotationalAssignmentsProperty);
            set
            {
                if (Equals(RotationalAssignments, value))
                {
                    return;
                }

                SetValue(RotationalAssignmentsProperty, value);
                OnPropertyChanged(nameof(RotationalAssignments));

            }
        }

        /// <summary>
        /// TwoWay by default, so a binding on this property also receives values written to it
        /// here.
        /// </summary>
        public static readonly BindableProperty IsRotationalAvailableProperty = BindableProperty.Create(
            nameof(IsRotationalAvailable),
            typeof(bool),
            typeof(RotationalPanelControl),
            false,
            BindingMode.TwoWay,
            propertyChanged: IsRotationalAvailablePropertyChanged
        );

        /// <summary>
        /// Available and not editing: rebuild the rows as a header row (17 on iOS, 20 elsewhere)
        /// plus an Auto row, show the title and body, and hide the not-applicable label. Available
        /// while editing: only append the Auto row and show the body, keeping the header row the
        /// edit-mode handler left. Not available and not editing: hide the body and switch to the
        /// two-row not-applicable layout. Not available while editing: hide the body and drop the
        /// second row only when exactly two rows exist.
        /// </summary>
        private static void IsRotationalAvailablePropertyChanged(
            BindableObject bindable,
            object oldValue,
            object newValue
        )
        {
            if ((bool) newValue)
            {
                var ctr = (RotationalPanelControl)bindable;
                if (!ctr.IsEditMode)
                {
                    ctr.RowDefinitions.Clear();
                    ctr.RowDefinitions.Add(new RowDefinition()
                    {
                        Height = new GridLength(Device.OnPlatform(17, 20, 20), GridUnitType.Absolute)
                    });
                    ctr.ReminderTitileLabel.IsVisible = true;
                    ctr.ReminderNotApplicableLabel.IsVisible = false;
                    // After this the control has exactly two rows: index 0 for the title and index
                    // 1 sized to the body content.
                    ctr.RowDefinitions.Add(new RowDefinition()
                    {
                        Height = GridLength.Auto
                    });
                    ctr.ReminderViewEditBodyContent.IsVisible = true;
                }
                else
                {
                    // Appended without clearing, so the body lands at index 1 only when exactly
                    // the header row is present; the resulting row count depends on the order in
                    // which the two flags change.
                    ctr.RowDefinitions.Add(new RowDefinition()
                    {
                        Height = GridLength.Auto
                    });
                    ctr.ReminderViewEditBodyContent.IsVisible = true;
                }
            }
            else
            {
                var ctr = (RotationalPanelControl)bindable;
                if (!ctr.IsEditMode)
                {
                    ctr.ReminderViewEditBodyContent.IsVisible = false;
                    ctr.RowDefinitions.Clear();
                    ctr.ActivateReminderDisabledViewMode();
                }
                else
                {
                    ctr.ReminderViewEditBodyContent.IsVisible = false;
                    // Removing index 1 undoes the Auto row added in the available-while-editing
                    // branch; with any other count the rows are kept as they are.
                    if (ctr.RowDefinitions.Count == 2)
                    {
                        ctr.RowDefinitions.RemoveAt(1);
                    }
                }
            }
        }

        public bool IsRotationalAvailable
        {
            get => (bool)GetValue(IsRotationalAvailableProperty);
            set
            {
                if (IsRotationalAvailable == value)
                {
                    return;
                }

                SetValue(IsRotationalAvailableProperty, value);
                OnPropertyChanged(nameof(IsRotationalAvailable));

            }
        }

        #endregion

        /// <summary>
        /// Starts in the not-applicable layout. After the XAML children exist, the two rows for the
        /// title and the not-applicable label are appended and both labels are shown, and they stay
        /// that way until the property handlers rearrange them.
        /// </summary>
        public RotationalPanelControl()
        {
            InitializeComponent();
            ActivateReminderDisabledViewMode();
        }

        /// <summary>
        /// Builds one rank row in the given grid at rowIndex: a fixed-height row (28 units on iOS,
        /// 38 elsewhere), the rank cells in column 0, the start date cells in column 2, the end
        /// date cells in column 4 and the remove icon in column 6. Rows must be added in increasing
        /// index order, because each call appends one row definition while it places its controls
        /// at rowIndex. Three calls with indices 0, 1 and 2 leave three row definitions.
        /// </summary>
        private void AddMoreRankRows(Grid activeGridReference, Rotational rotationalAssignment, int rowIndex)
        {
            activeGridReference.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(Device.OnPlatform(28, 38, 38), GridUnitType.Absolute)
            });
            // The rank underline's platform margin is reused for both date underlines, so the
            // three lines in a row align.
            BoxView boxViewRankName = SetRankUI(activeGridReference, rotationalAssignment, rowIndex);

            // The end date cells are built before the start date cells; the start picker's check
            // reads the row's end date as it is when the picker closes.
            ExtendedDatePicker datepickerEndDate = 
                SetEndDateUI(activeGridReference, rotationalAssignment, rowIndex, boxViewRankName.Margin);
            ExtendedDatePicker datepickerStartDate = SetStartDateUI(
                activeGridReference, 
                rotationalAssignment, 
                rowIndex,
                boxViewRankName.Margin, 
                datepickerEndDate?.NullableDate
            );

            // A second Unfocused handler on the end picker that runs after the one attached in
            // SetEndDateUI, since handlers run in subscription order. It warns when the end is on
            // or before the start, and if either date is null the lifted comparison is false and
            // no warning appears. Neither date is reverted.
            datepickerEndDate.Unfocused += (sender, args) =>
            {
                if (datepickerEndDate?.NullableDate <= datepickerStartDate?.NullableDate)
                {
                    this.HostingPage().DisplayAlert("Warning", 
                        "End Date must be greater than Start date", "OK");
                }
            };

            RemoveButtonImage(activeGridReference, rowIndex);
        }

        /// <summary>
        /// Adds a 13-unit remove icon in column 6 of the row that is visible only while the view
        /// model's IsEdit is true. Tapping it runs the view model's DeleteRotationalCommand with
        /// the row index fixed at creation. Because every change to RotationalAssignments rebuilds
        /// all rows, that index matches the item's position as of the last rebuild.
        /// </summary>
        private void RemoveButtonImage(Grid activeGridReference, int rowIndex)
        {
            var image_RemoveRow = new Image
            {
                WidthRequest = 13,
                HeightRequest = 13,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 10, 0)
            };
            // Setting BindingContext explicitly, as every row view here does, ties the view to the
            // view model present when the row was built instead of inheriting later changes from
            // the grid.
            image_RemoveRow.SetBinding(IsVisibleProperty, new Binding(nameof(AssignmentDetailsPageViewModel.IsEdit)));
            image_RemoveRow.BindingContext = BindingContext;
            // The image source is resolved by calling the Forms9Patch markup extension directly in
            // code with a null service provider.
            image_RemoveRow.Source = (ImageSource)new ImageMultiResourceExtension
            {
                Source = "RalraTix.Resources.Images.Views.DocumentDetailsPage.RemoveIcon"
            }.ProvideValue(null);

            // The cast throws if the binding context is not an AssignmentDetailsPageViewModel, so
            // rows cannot be built under any other context.
            var image_RemoveRow_TapGesture = new TapGestureRecognizer
            {
                Command = ((AssignmentDetailsPageViewModel)BindingContext).DeleteRotationalCommand,
                CommandParameter = rowIndex,
            };

            image_RemoveRow.GestureRecognizers.Add(image_RemoveRow_TapGesture);

            image_RemoveRow.SetValue(Grid.RowProperty, rowIndex);
            image_RemoveRow.SetValue(Grid.ColumnProperty, 6);
            // =============================================================== ADD COMPONENTS - END ===============================================================

            // TO THE PARENT CONTAINER
            activeGridReference.Children.Add(image_RemoveRow);
        }

        /// <summary>
        /// Stacks four views in column 4 of the row: an underline, an Entry that shows the date
        /// text, a date picker with transparent text added after the entry so it sits on top and
        /// takes the taps, and a label. The first three are visible only in edit mode, the label
        /// only outside it. Picking a date writes the formatted text to the entry and label and
        /// stores the value in the model's EndDate. The picker is returned so AddMoreRankRows can
        /// compare it with the start date.
        /// </summary>
        private ExtendedDatePicker SetEndDateUI(Grid activeGridReference, Rotational rotationalAssignment, int rowIndex, Thickness margin)
        {
            // UNDERLINE - END DATE
            var boxViewEnd = new BoxView
            {
                Color = Color.Silver,
                HeightRequest = 0.7,
                VerticalOptions = LayoutOptions.End,
                Margin = margin
            };
            boxViewEnd.SetBinding(IsVisibleProperty, new Binding(nameof(AssignmentDetailsPageViewModel.IsEdit)));
            boxViewEnd.BindingContext = BindingContext;
            boxViewEnd.SetValue(Grid.RowProperty, rowIndex);
            boxViewEnd.SetValue(Grid.ColumnProperty, 4);
            activeGridReference.Children.Add(boxViewEnd);

            // ENTRY - END DATE
            var entryEndDate = new Entry
            {
                Placeholder = "dd/mm/yyyy",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Keyboard = Keyboard.Plain,
                Style = (Style)Resources["FieldValueEntryStyle"]
            };
            entryEndDate.SetBinding(IsVisibleProperty, new Binding(nameof(AssignmentDetailsPageViewModel.IsEdit)));
            entryEndDate.BindingContext = BindingContext;
            entryEndDate.Effects.Add(new RemoveEntryLineEffect());
            entryEndDate.Effects.Add(new RemoveBorderEffect());
            entryEndDate.Effects.Add(new CustomFontsLoaderEffect());
            
            entryEndDate.SetValue(Grid.RowProperty, rowIndex);
            entryEndDate.SetValue(Grid.ColumnProperty, 4);
            activeGridReference.Children.Add(entryEndDate);

            // DATE PICKER - END DATE (MADE INVISIBLE)
            var datepickerEndDate = new ExtendedDatePicker
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Transparent
            };
            datepickerEndDate.SetBinding(IsVisibleProperty, new Binding(nameof(AssignmentDetailsPageViewModel.IsEdit)));
            datepickerEndDate.BindingContext = BindingContext;
            datepickerEndDate.Effects.Add(new RemoveEntryLineEffect());
            datepickerEndDate.Effects.Add(new RemoveBorderEffect());
            // When the picker gains focus, DatepickerOnFocused replaces an unset Date with the
            // current time.
            datepickerEndDate.Focused += DatepickerOnFocused;

            datepickerEndDate.SetValue(Grid.RowProperty, rowIndex);
            datepickerEndDate.SetValue(Grid.ColumnProperty, 4);
            activeGridReference.Children.Add(datepickerEndDate);

            // LABEL - END DATE
            var labelViewEndDate = new Forms9Patch.Label
            {
                Style = (Style)Resources["FieldValueLabelStyle"],
                Lines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,

            };
            // The inverse converter makes the label the read-only counterpart of the edit-mode
            // views in the same cell.
            labelViewEndDate.SetBinding(IsVisibleProperty,
                new Binding(nameof(AssignmentDetailsPageViewModel.IsEdit), converter: new InverseBooleanConverter()));
            labelViewEndDate.BindingContext = BindingContext;
            labelViewEndDate.SetValue(Grid.RowProperty, rowIndex);
            labelViewEndDate.SetValue(Grid.ColumnProperty, 4);
            activeGridReference.Children.Add(labelViewEndDate);

            // ===============================================================  ADD COMPONENTS - END ===============================================================

            datepickerEndDate.DateSelected += (sender, args) =>
            {
                // The model's EndDate is overwritten with whatever the picker holds, including
                // null.
                rotationalAssignment.EndDate = SetRotationalDate(entryEndDate, labelViewEndDate, datepickerEndDate);
            };

            // As for the start date: choosing today can raise no DateSelected, so the row text and
            // model are refreshed when the picker loses focus.
            datepickerEndDate.Unfocused += (sender, args) =>
            {
                if (datepickerEndDate.NullableDate == DateTime.Today)
                {
                    rotationalAssignment.EndDate = SetRotationalDate(entryEndDate, labelViewEndDate, datepickerEndDate);
                }
            };

            // The handlers are attached before the stored date is assigned, so a DateSelected
            // raised by this assignment already fills in the row text and model.
            datepickerEndDate.NullableDate = rotationalAssignment.EndDate;
            // A stored end date of today may raise no DateSelected, so its text is filled in here.
            if (rotationalAssignment.EndDate == DateTime.Today)
            {
                rotationalAssignment.EndDate = SetRotationalDate(entryEndDate, labelViewEndDate, datepickerEndDate);
            }

            return datepickerEndDate;
        }

        /// <summary>
        /// Mirrors SetEndDateUI for column 2 and the model's StartDate, with the same four stacked
        /// views and the same split between edit and view visibility. Its Unfocused handler also
        /// checks the chosen start against the model's EndDate before refreshing the text.
        /// </summary>
        private ExtendedDatePicker SetStartDateUI(Grid activeGridReference, Rotational rotationalAssignment, int rowIndex, Thickness margin, DateTime? endDate)
        {
            // UNDERLINE - START DATE
            var boxViewStart = new BoxView
            {
                Color = Color.Silver,
                HeightRequest = 0.7,
                VerticalOptions = LayoutOptions.End,
                Margin = margin
            };
            boxViewStart.SetBinding(IsVisibleProperty, new Binding(nameof(AssignmentDetailsPageViewModel.IsEdit)));
            boxViewStart.BindingContext = BindingContext;
            boxViewStart.SetValue(Grid.RowProperty, rowIndex);
            boxViewStart.SetValue(Grid.ColumnProperty, 2);
            activeGridReference.Children.Add(boxViewStart);

            // ENTRY - START DATE
            var entryStartDate = new Entry
            {
                Placeholder = "dd/mm/yyyy",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Keyboard = Keyboard.Plain,
                Style = (Style)Resources["FieldValueEntryStyle"]
            };
            entryStartDate.SetBinding(IsVisibleProperty, new Binding(nameof(AssignmentDetailsPageViewModel.IsEdit)));
            entryStartDate.BindingContext = BindingContext;
            entryStartDate.Effects.Add(new RemoveEntryLineEffect());
            entryStartDate.Effects.Add(new RemoveBorderEffect());
            entryStartDate.Effects.Add(new CustomFontsLoaderEffect());
            
            entryStartDate.SetValue(Grid.RowProperty, rowIndex );
            entryStartDate.SetValue(Grid.ColumnProperty, 2);
            activeGridReference.Children.Add(entryStartDate);

            // DATE PICKER - START DATE (MADE INVISIBLE)
            var datepickerStartDate = new ExtendedDatePicker
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Transparent
            };
            datepickerStartDate.SetBinding(IsVisibleProperty, new Binding(nameof(AssignmentDetailsPageViewModel.IsEdit)));
            datepickerStartDate.BindingContext = BindingContext;
            datepickerStartDate.Effects.Add(new RemoveEntryLineEffect());
            datepickerStartDate.Effects.Add(new RemoveBorderEffect());
            datepickerStartDate.Focused += DatepickerOnFocused;

            datepickerStartDate.SetValue(Grid.RowProperty, rowIndex );
            datepickerStartDate.SetValue(Grid.ColumnProperty, 2);
            activeGridReference.Children.Add(datepickerStartDate);

            // LABEL - START DATE
            var labelViewStartDate = new Forms9Patch.Label
            {
                Style = (Style)Resources["FieldValueLabelStyle"],
                Lines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,

            };
            labelViewStartDate.SetBinding(IsVisibleProperty,
                new Binding(nameof(AssignmentDetailsPageViewModel.IsEdit), converter: new InverseBooleanConverter()));
            labelViewStartDate.BindingContext = BindingContext;
            
            labelViewStartDate.SetValue(Grid.RowProperty, rowIndex);
            labelViewStartDate.SetValue(Grid.ColumnProperty, 2);
            activeGridReference.Children.Add(labelViewStartDate);
            // ===============================================================  ADD COMPONENTS - END ===============================================================
            datepickerStartDate.DateSelected += (sender, args) =>
            {
                rotationalAssignment.StartDate = SetRotationalDate(entryStartDate, labelViewStartDate, datepickerStartDate);
            };

            datepickerStartDate.Unfocused += (sender, args) =>
            {
                // The row's end date as it is now, which the end picker keeps up to date.
                if (rotationalAssignment.EndDate <= datepickerStartDate?.NullableDate)
                {
                    // A null on either side makes the comparison false, so an unset date never
                    // raises the warning.
                    this.HostingPage().DisplayAlert("Warning", 
                        "End Date must be greater than Start date", "OK");
                }

                // Runs after the range check, so the warning can appear before the text for a
                // start date of today is filled in.
                if (datepickerStartDate?.NullableDate == DateTime.Today)
                {
                    rotationalAssignment.StartDate = SetRotationalDate(entryStartDate, labelViewStartDate, datepickerStartDate);
                }
            };

            // As for the end date, the handlers are attached first, so a DateSelected raised here
            // fills in the entry and label.
            datepickerStartDate.NullableDate = rotationalAssignment.StartDate;
            if (rotationalAssignment.StartDate == DateTime.Today)
            {
                rotationalAssignment.StartDate = SetRotationalDate(entryStartDate, labelViewStartDate, datepickerStartDate);
            }

            return datepickerStartDate;
        }

        /// <summary>
        /// Formats the picker's nullable date into both row texts and returns it for the caller to
        /// store. The entry gets two-digit day and month and a four-digit year joined by the
        /// current culture's date separator. The label gets the day, the abbreviated month name and
        /// the year. A null date clears the entry text and shows "-" in the label.
        /// </summary>
        private DateTime? SetRotationalDate(Entry entryDate, Forms9Patch.Label labelDate, ExtendedDatePicker datepicker)
        {
            entryDate.Text = datepicker.NullableDate?.ToString("dd/MM/yyyy");
            labelDate.Text = datepicker.NullableDate != null ? datepicker.NullableDate?.ToString("dd MMM yyyy") : "-";

            return datepicker.NullableDate;
        }

        /// <summary>
        /// Fills column 0 of the row with an underline, an editable Entry and a read-only label for
        /// the rank name, and returns the underline so its margin can be reused. The underline
        /// margin is 5 right and 5 bottom on iOS, 10 right and 7 bottom on Android, and zero on any
        /// other platform, where no case matches.
        /// </summary>
        private BoxView SetRankUI(Grid activeGridReference, Rotational rotationalAssignment, int rowIndex)
        {

            var boxViewRankName = new BoxView
            {
                Color = Color.Silver,
                HeightRequest = 0.7,
                VerticalOptions = LayoutOptions.End
            };

            switch (Device.RuntimePlatform)
            {
                case "iOS":
                    boxViewRankName.Margin = new Thickness(0, 0, 5, 5);
                    break;
                case "Android":
                    boxViewRankName.Margin = new Thickness(0, 0, 10, 7);
                    break;
            }

            boxViewRankName.SetBinding(IsVisibleProperty, new Binding(nameof(AssignmentDetailsPageViewModel.IsEdit)));
            boxViewRankName.BindingContext = BindingContext;
            boxViewRankName.SetValue(Grid.RowProperty, rowIndex);
            boxViewRankName.SetValue(Grid.ColumnProperty, 0);
            activeGridReference.Children.Add(boxViewRankName);

            // ENTRY - RANK

            var entryRankName = new Entry
            {
                Placeholder = "Rank",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Keyboard = Keyboard.Plain,
                BindingContext = BindingContext,
                Style = (Style)Resources["FieldValueEntryStyle"]
            };
            entryRankName.SetBinding(IsVisibleProperty, new Binding(nameof(AssignmentDetailsPageViewModel.IsEdit)));

            entryRankName.Effects.Add(new RemoveEntryLineEffect());
            entryRankName.Effects.Add(new RemoveBorderEffect());
            entryRankName.Effects.Add(new CustomFontsLoaderEffect());

            entryRankName.SetValue(Grid.RowProperty, rowIndex);
            entryRankName.SetValue(Grid.ColumnProperty, 0);
            activeGridReference.Children.Add(entryRankName);
            //Label - RANK
            var labelViewRankName = new Forms9Patch.Label
            {
                Style = (Style)Resources["FieldValueLabelStyle"],
                Lines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,

            };
            labelViewRankName.SetBinding(IsVisibleProperty,
                new Binding(nameof(AssignmentDetailsPageViewModel.IsEdit), converter: new InverseBooleanConverter()));
            labelViewRankName.BindingContext = BindingContext;
            labelViewRankName.SetValue(Grid.RowProperty, rowIndex);
            labelViewRankName.SetValue(Grid.ColumnProperty, 0);
            activeGridReference.Children.Add(labelViewRankName);
            // =============================================================== ADD COMPONENTS - END ===============================================================
            entryRankName.TextChanged += (sender, args) =>
            {
                if (rotationalAssignment.RankName != entryRankName.Text)
                {
                    rotationalAssignment.RankName = entryRankName.Text;
                }
                labelViewRankName.Text = entryRankName.Text;
            };
            // Setting the initial text after the handler is attached raises TextChanged, which
            // fills the label; a null RankName leaves the entry unchanged, so no event fires and
            // the label stays empty.
            entryRankName.Text = rotationalAssignment.RankName;

            return boxViewRankName;
        }

        /// <summary>
        /// Removes the tapped image's row from the rank rows grid. Every child in that row is
        /// removed, every child below moves up one row, and the last row definition is dropped, so
        /// the count shrinks by one. The children are copied to a list first so that removing from
        /// the grid does not disturb the enumeration. With rows 0 to 2 and a tap in row 1, row 1's
        /// views go, row 2's views move to row 1, and two row definitions remain.
        /// </summary>
        private void ImageRemoveRowTapGestureOnTapped(object sender, EventArgs eventArgs)
        {
            Image clickedImage = (Image)sender;
            int row = Grid.GetRow(clickedImage);
            var children = RotationalViewBodyRankRowsGrid.Children.ToList();

            foreach (var child in children.Where(
                child => Grid.GetRow(child) == row))
            {
                RotationalViewBodyRankRowsGrid.Children.Remove(child);
            }

            foreach (var child in children.Where(
                child => Grid.GetRow(child) > row))
            {
                Grid.SetRow(child, Grid.GetRow(child) - 1);
            }

            RotationalViewBodyRankRowsGrid.RowDefinitions.RemoveAt(RotationalViewBodyRankRowsGrid.RowDefinitions.Count - 1);
        }

        /// <summary>
        /// Shared by both date pickers. When the picker is focused and its Date equals one of the
        /// three checked values, that Date is replaced with the current date and time.
        /// </summary>
        private void DatepickerOnFocused(object sender, FocusEventArgs focusEventArgs)
        {
            if (((ExtendedDatePicker)sender).IsFocused)
            {
                if (((ExtendedDatePicker)sender).Date == new DateTime(1900, 1, 1)
                    || ((ExtendedDatePicker)sender).Date == DateTime.MinValue
                    || ((ExtendedDatePicker)sender).Date == default(DateTime))
                {
                    ((ExtendedDatePicker)sender).Date = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Appends a 20-unit title row and a second row of 20 units on iOS or 25 elsewhere for the
        /// not-applicable text, then shows both labels. It only adds rows: the handlers in this
        /// file clear RowDefinitions before calling it, and the constructor calls it right after
        /// InitializeComponent.
        /// </summary>
        private void ActivateReminderDisabledViewMode()
        {
            RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(20, GridUnitType.Absolute)
            });

            RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(Device.OnPlatform(20, 25, 25), GridUnitType.Absolute)
            });

            ReminderTitileLabel.IsVisible = true;
            ReminderNotApplicableLabel.IsVisible = true;
        }
    }
}
