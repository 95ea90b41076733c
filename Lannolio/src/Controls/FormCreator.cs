/*
 * Builds a data-entry form inside a StackLayout from FormItem descriptions: a title, a
 * three-column Grid with one row per item, and a row of submit buttons. CreateForm sets up the
 * grid and calls CreateSection on RootSection. CreateSection adds rows through
 * CreateGridItem2Columns and registers each input in FormItemsToCheck under its row number. Picker
 * selection changes tear down and rebuild dependent sub-sections at the bottom of the grid. The
 * row counter, NumberOfChildrenInRow and AddedSectionsNumberOfRows must stay in step, because
 * removal works backwards from the last row. Button clicks run CheckAll and then GetAllValuesAsync
 * over the same registered rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace Lannolio.Controls
{
    public class FormCreator
    {
        /// <summary>
        /// Items of the top-level section, which CreateForm builds first; nested items come in
        /// later through each picker's ItemsSections.
        /// </summary>
        public List<FormItem> RootSection = new List<FormItem>();
        /// <summary>
        /// When this list has entries, each one gets its own submit button and Button is ignored;
        /// when it is empty, Button must be set, since CreateForm reads its Text and Click.
        /// </summary>
        public List<FormButton> Buttons = new List<FormButton>();
        public FormButton Button;

        /// <summary>
        /// Index of the next grid row to fill. CreateSection increments it once per item and
        /// decrements it once per removed row, so after a rebuild it points just past the last
        /// remaining row.
        /// </summary>
        private int row;
        /// <summary>
        /// True while CreateSection is laying out items. Picker handlers that fire during that
        /// time, for instance when SelectedIndex is preset, queue their sub-section instead of
        /// rebuilding inside the running loop.
        /// </summary>
        private bool createSectionRunning;
        private Page page;

        /// <summary>
        /// Input controls keyed by grid row, read by CheckAll and GetAllValuesAsync. Label items
        /// add no entry, and rows removed by a section rebuild lose theirs.
        /// </summary>
        Dictionary<int, FormItemCheck> FormItemsToCheck = new Dictionary<int, FormItemCheck>();
        Dictionary<Button, int> ButtonToRowDict = new Dictionary<Button, int>();
        /// <summary>
        /// Hidden error label of each row; CheckAll toggles its opacity.
        /// </summary>
        Dictionary<int, Label> RowToMessageLabelDict = new Dictionary<int, Label>();

        /// <summary>
        /// Section builds requested while createSectionRunning was true; CreateSection works
        /// through them after its own item loop finishes.
        /// </summary>
        List<CreateSectionOperation> CreateSectionOperationList = new List<CreateSectionOperation>();

        /// <summary>
        /// Per-row record of which control holds the value and which rule validates it. In the
        /// shown code each record sets exactly one of Picker, DatePicker, Entry or Editor, and that
        /// field decides how the value is read.
        /// </summary>
        private class FormItemCheck
        {
            public string Key;
            public Label Label;
            public Picker Picker;
            public Entry Entry;
            public Editor Editor;
            public byte[] Byte;
            public List<string> Paths = new List<string>();
            public List<byte[]> Bytes = new List<byte[]>();
            public StackLayout ImageStackLayout;
            public DatePicker DatePicker;
            public Dictionary<string, string> ValueMultiple;
            public FormRuleIsValid FormRuleIsValid;
            public int Row;
            public string DateFormat;
            public Keyboard Keyboard;
        }
        /// <summary>
        /// Deferred arguments for one CreateSection call.
        /// </summary>
        private class CreateSectionOperation
        {
            public Grid grid;
            public List<FormItem> Items;
            public int lastSectionLength;
        }

        /// <summary>
        /// Appends one row per item starting at row, after first removing the last
        /// lastSectionLength rows. Removal pops RowDefinitions and grid children from the end,
        /// using NumberOfChildrenInRow to know how many children each row added. It therefore holds
        /// only while the rows being dropped are the last ones added.
        /// </summary>
        void CreateSection(Grid grid, List<FormItem> Items, int lastSectionLength = 0)
        {
            createSectionRunning = true;

            for (var i = 0; i < lastSectionLength; i++)
            {
                grid.RowDefinitions.Remove(grid.RowDefinitions[grid.RowDefinitions.Count - 1]);

                // The three checks are exclusive: a row added 3 children (label, input stack,
                // icon), 2 (label, input stack) or 1 (single stack).
                if (NumberOfChildrenInRow[row - 1] == 3)
                {
                    grid.Children.Remove(grid.Children[grid.Children.Count - 1]);
                    grid.Children.Remove(grid.Children[grid.Children.Count - 1]);
                    grid.Children.Remove(grid.Children[grid.Children.Count - 1]);
                }


                if (NumberOfChildrenInRow[row - 1] == 2)
                {
                    grid.Children.Remove(grid.Children[grid.Children.Count - 1]);
                    grid.Children.Remove(grid.Children[grid.Children.Count - 1]);
                }
                if (NumberOfChildrenInRow[row - 1] == 1)
                {
                    grid.Children.Remove(grid.Children[grid.Children.Count - 1]);
                }

                // Dropping the registration keeps removed inputs out of validation and results.
                if (FormItemsToCheck.ContainsKey(row - 1))
                    FormItemsToCheck.Remove(row - 1);

                row--;

            }

            foreach (var Item in Items)
            {
                if (Item.Type == FormItemType.Label)
                {
                    var lbl = new Label();
                    // The dynamic value is evaluated once, at build time; the label text is not
                    // refreshed afterwards.
                    if (Item.DinamicValue != null)
                        lbl.Text = Item.DinamicValue();
                    else
                        lbl.Text = Item.Value;

                    CreateGridItem2Columns(grid, CreateLabel(Item.Name, Item.Description), lbl, row, Item.ErrorMessage, Item.Icon);
                }

                if (Item.Type == FormItemType.SingleChoice)
                {
                    var picker = new PickerCustom
                    {
                        Title = Item.Value
                    };
                    // The picker shows the display values, and SelectedIndex is mapped back to a
                    // key through ValueMultiple.Keys in the same order.
                    picker.ItemsSource = Item.ValueMultiple.Values.ToList();


                    CreateGridItem2Columns(grid, CreateLabel(Item.Name, Item.Description), picker, row, Item.ErrorMessage, Item.Icon);
                    if (Item.ItemsSections.Count > 0)
                    {
                        // Swapping sections: find this picker's entry in AddedSectionsNumberOfRows
                        // and sum the rows of it and every later entry, since those sections were
                        // opened below it. Example: entries (A,3),(B,2) with B opened from A's
                        // section; changing A gives lastSectionLength 5, removes both entries,
                        // then adds (A, n) for the newly chosen section.
                        picker.SelectedIndexChanged += (sender, e) =>
                        {
                            var lastSectionLength = 0;
                            // RuleActivateSection maps the chosen key to an index into
                            // ItemsSections.
                            var sectionToActivate = Item.RuleActivateSection(Item.ValueMultiple.Keys.ToList()[picker.SelectedIndex]);

                            for (var j = 0; j < AddedSectionsNumberOfRows.Count; j++)
                            {
                                if (AddedSectionsNumberOfRows[j].Item1 == Item.Key)
                                {
                                    for (var k = j; k < AddedSectionsNumberOfRows.Count; k++)
                                    {
                                        lastSectionLength += AddedSectionsNumberOfRows[k].Item2;
                                    }
                                    AddedSectionsNumberOfRows.RemoveRange(j, AddedSectionsNumberOfRows.Count - j);
                                    break;
                                }
                            }

                            // Recorded before building, so a later change of this picker knows how
                            // many rows to remove.
                            AddedSectionsNumberOfRows.Add(Tuple.Create(Item.Key, Item.ItemsSections[sectionToActivate].Count));

                            // A nested CreateSection call here would change row while the outer
                            // loop is still using it, so the rebuild is queued instead.
                            if (createSectionRunning)
                            {
                                CreateSectionOperationList.Add(
                                    new CreateSectionOperation
                                    {
                                        Items = Item.ItemsSections[sectionToActivate],
                                        lastSectionLength = lastSectionLength,
                                        grid = grid
                                    });
                                lastSectionLength = Item.ItemsSections[sectionToActivate].Count;
                            }
                            else
                            {
                                CreateSection(grid, Item.ItemsSections[sectionToActivate], lastSectionLength);
                                lastSectionLength = Item.ItemsSections[sectionToActivate].Count;
                            }

                        };
                    }

                    // The action receives the displayed text of the selection, not its key.
                    if (Item.OnChangeAction != null)
                    {
                        picker.SelectedIndexChanged += (sender, e) =>
                        {
                            Item.OnChangeAction((string)picker.SelectedItem);
                        };
                    }

                    // Set after the handlers are attached, so a preset value fires them and queues
                    // the matching sub-section. IndexOf returns -1 for an unknown key, which
                    // leaves nothing selected.
                    if (Item.DinamicValue != null)
                        picker.SelectedIndex = Item.ValueMultiple.Keys.ToList().IndexOf(Item.DinamicValue());
                    else if (Item.PrecompiledValue != null)
                        picker.SelectedIndex = Item.ValueMultiple.Keys.ToList().IndexOf(Item.PrecompiledValue);

                    FormItemsToCheck.Add(row, new FormItemCheck
                    {
                        Row = row,
                        Key = Item.Key,
                        Picker = picker,
                        FormRuleIsValid = Item.RuleIsValid,
                        ValueMultiple = Item.ValueMultiple
                    });

                }

                if (Item.Type == FormItemType.Date)
                {
                    var datePickerBox = CreateDatePicker();
                    // Display format only; the value passed to rules and results uses
                    // Item.DateFormat.
                    datePickerBox.Format = "dd/MM/yyyy";
                    grid.Children.Add(datePickerBox, 1, row);
                    datePickerBox.MinimumDate = Item.MinDate;
                    datePickerBox.MaximumDate = Item.MaxDate;

                    // DateTime.Parse uses the current culture, so the preset string has to be in a
                    // form that culture accepts.
                    if (Item.PrecompiledValue != null)
                        datePickerBox.Date = DateTime.Parse(Item.PrecompiledValue);

                    CreateGridItem2Columns(grid, CreateLabel(Item.Name, Item.Description), datePickerBox, row, Item.ErrorMessage, Item.Icon);
                    FormItemsToCheck.Add(row, new FormItemCheck
                    {
                        Row = row,
                        Key = Item.Key,
                        DatePicker = datePickerBox,
                        FormRuleIsValid = Item.RuleIsValid,
                        DateFormat = Item.DateFormat
                    });
                }

                if (Item.Type == FormItemType.Text)
                {
                    var entryBox = CreateEntry();
                    entryBox.Keyboard = Item.Keyboard;

                    if (Item.DinamicValue != null)
                        entryBox.Text = Item.DinamicValue();
                    else if (Item.PrecompiledValue != null)
                        entryBox.Text = Item.PrecompiledValue;

                    // Disabled inputs stay registered, so their text is still validated and
                    // returned.
                    if (!Item.Enabled)
                    {
                        entryBox.IsEnabled = false;
                        entryBox.BackgroundColor = Color.Silver;
                    }

                    CreateGridItem2Columns(grid, CreateLabel(Item.Name, Item.Description), entryBox, row, Item.ErrorMessage, Item.Icon);
                    FormItemsToCheck.Add(row, new FormItemCheck
                    {
                        Row = row,
                        Key = Item.Key,
                        Entry = entryBox,
                        FormRuleIsValid = Item.RuleIsValid,
                        Keyboard = Item.Keyboard
                    });
                }

                if (Item.Type == FormItemType.TextLarge)
                {
                    var editorBox = CreateEditor();
                    editorBox.Keyboard = Item.Keyboard;

                    if (Item.DinamicValue != null)
                        editorBox.Text = Item.DinamicValue();
                    else if (Item.PrecompiledValue != null)
                        editorBox.Text = Item.PrecompiledValue;

                    if (!Item.Enabled)
                    {
                        editorBox.IsEnabled = false;
                        editorBox.BackgroundColor = Color.Silver;
                    }

                    CreateGridItem2Columns(grid, CreateLabel(Item.Name, Item.Description), editorBox, row, Item.ErrorMessage, Item.Icon);
                    FormItemsToCheck.Add(row, new FormItemCheck
                    {
                        Row = row,
                        Key = Item.Key,
                        Editor = editorBox,
                        FormRuleIsValid = Item.RuleIsValid,
                        Keyboard = Item.Keyboard
                    });
                }



                // Incremented for every item, whatever its type.
                row += 1;

            }

            createSectionRunning = false;

            if (CreateSectionOperationList.Count > 0)
            {
                // Each queued build is removed from the list before it runs, because the recursive
                // CreateSection can add further operations to the same list.
                for (var i = 0; i < CreateSectionOperationList.Count; i++)
                {
                    var r = CreateSectionOperationList[i];
                    CreateSectionOperationList.Remove(r);
                    CreateSection(r.grid, r.Items, r.lastSectionLength);
                }
            }

        }

        /// <summary>
        /// Adds one Auto-height row with child1 in column 0 and a stack of child2 over its hidden
        /// error label in column 1. Without an icon the stack spans columns 1 and 2 and the row
        /// counts 2 children. With an icon, an Image fills column 2 and the row counts 3.
        /// CreateSection later removes exactly these counts.
        /// </summary>
        void CreateGridItem2Columns(Grid grid, View child1, View child2, int _row, string errorMessage, string icon)
        {
            if (NumberOfChildrenInRow.ContainsKey(_row))
                NumberOfChildrenInRow.Remove(_row);


            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(child1, 0, _row);
            // Opacity 0 hides the message but keeps its space, so showing it in CheckAll does not
            // reflow the row.
            var errorMessageLabel = new Label
            {
                Opacity = 0.0,
                Text = errorMessage,
                TextColor = Color.Red,
                FontSize = 12
            };

            if (icon == null)
            {
                NumberOfChildrenInRow[_row] = 2;

                var childStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children = {
                        child2,
                        errorMessageLabel
                    }
                };

                grid.Children.Add(childStackLayout, 1, _row);
                Grid.SetColumnSpan(childStackLayout, 2);
            }
            else
            {
                NumberOfChildrenInRow[_row] = 3;

                var childStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children = {
                        child2,
                        errorMessageLabel
                    }
                };

                grid.Children.Add(childStackLayout, 1, _row);

                var iconImage = new Image { Source = icon, HeightRequest = 30, VerticalOptions = LayoutOptions.Start };
                grid.Children.Add(iconImage, 2, _row);
            }

            if (RowToMessageLabelDict.ContainsKey(_row))
                RowToMessageLabelDict.Remove(_row);
            RowToMessageLabelDict[_row] = errorMessageLabel;
        }

        /// <summary>
        /// Variant that stacks both views and the error label in one view spanning columns 0 and 1,
        /// counted as a single child.
        /// </summary>
        void CreateGridItem1Column(Grid grid, View child1, View child2, int _row, string errorMessage)
        {
            if (NumberOfChildrenInRow.ContainsKey(_row))
                NumberOfChildrenInRow.Remove(_row);

            NumberOfChildrenInRow[_row] = 1;
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var errorMessageLabel = new Label
            {
                Opacity = 0.0,
                Text = errorMessage,
                TextColor = Color.Red,
                FontSize = 12
            };

            var childStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = {
                    child1,
                    child2,
                    errorMessageLabel
                }
            };
            grid.Children.Add(childStackLayout, 0, _row);
            Grid.SetColumnSpan(childStackLayout, 2);

            if (RowToMessageLabelDict.ContainsKey(_row))
                RowToMessageLabelDict.Remove(_row);
            RowToMessageLabelDict[_row] = errorMessageLabel;
        }

        /// <summary>
        /// Number of views each row added to grid.Children, keyed by row, so that removal can pop
        /// exactly that many.
        /// </summary>
        Dictionary<int, int> NumberOfChildrenInRow = new Dictionary<int, int>();

        /// <summary>
        /// Builds the name, with its first letter upper-cased by Helper, over a smaller grey
        /// description.
        /// </summary>
        StackLayout CreateLabel(string text, string description)
        {
            var labelStackLayous = new StackLayout { Orientation = StackOrientation.Vertical };
            var textLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Text = Helper.FirstCharToUpper(text),
                TextColor = Color.FromHex("#021d49")
            };

            var descriptionLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Text = description,
                FontSize = 11,
                TextColor = Color.Silver
            };

            labelStackLayous.Children.Add(textLabel);
            labelStackLayous.Children.Add(descriptionLabel);

            return labelStackLayous;
        }

        CustomEditor CreateEditor()
        {
            return new CustomEditor
            {
                HeightRequest = 200,
                BackgroundColor = Color.Silver
            };
        }

        /// <summary>
        /// Style comes from the application's resource dictionary under "entryStyle".
        /// </summary>
        Entry CreateEntry()
        {
            var entry = new Entry();
            entry.Style = (Style)Xamarin.Forms.Application.Current.Resources["entryStyle"];
            return entry;
        }

        /// <summary>
        /// Styled the same way from "buttonStyle".
        /// </summary>
        Button CreateButton(string text)
        {
            var button = new Button();
            button.Style = (Style)Xamarin.Forms.Application.Current.Resources["buttonStyle"];
            button.Text = text;
            return button;
        }

        /// <summary>
        /// Defaults to the current date and time; a preset value or the user's choice replaces it.
        /// </summary>
        DatePicker CreateDatePicker()
        {
            var datepicker = new DatePicker
            {
                Date = DateTime.Now,
            };
            return datepicker;
        }

        /// <summary>
        /// Stack of (picker key, rows added) for every section opened by a picker, in the order
        /// they were added; trailing entries match the grid's trailing rows.
        /// </summary>
        List<Tuple<string, int>> AddedSectionsNumberOfRows = new List<Tuple<string, int>>();

        /// <summary>
        /// As async void this cannot be awaited by the caller: it returns at the await, and the
        /// grid and buttons are added to the layout only once CreateSection has finished on the
        /// thread-pool task.
        /// </summary>
        public async void CreateForm(string titleStr, StackLayout layout, Page _page)
        {
            page = _page;

            layout.Children.Clear();

            var title = new Label
            {
                Text = titleStr,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness { Bottom = 50 }
            };

            layout.Children.Add(title);

            var grid = new Grid();

            // Label and input share the width in a 35 to 65 proportion, plus a fixed 30-unit
            // column for the optional icon.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) });

            
            await System.Threading.Tasks.Task.Run(() =>
            {
                CreateSection(grid, RootSection);
            });
            

            layout.Children.Add(grid);

            var buttonsStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

            if (Buttons.Count > 0)
            {
                foreach (var _Button in Buttons)
                {
                    var button = new Button
                    {
                        Text = _Button.Text,
                        Margin = new Thickness { Right = 30 }
                    };

                    // Validation runs first so the error labels are updated, then values are
                    // gathered. Click receives both, including values that failed validation.
                    button.Clicked += delegate (object sender, System.EventArgs e)
                    {
                        var check = CheckAll();
                        var result = GetAllValuesAsync();
                        _Button.Click(check, result);
                    };

                    buttonsStackLayout.Children.Add(button);
                }
            }
            else
            {
                // Fallback single button, used only when Buttons is empty.
                var button = new Button
                {
                    Text = Button.Text,
                };

                button.Clicked += delegate (object sender, System.EventArgs e)
                {
                    var check = CheckAll();
                    var result = GetAllValuesAsync();
                    Button.Click(check, result);
                };

                buttonsStackLayout.Children.Add(button);
            }
            layout.Children.Add(buttonsStackLayout);


        }

        /// <summary>
        /// Collects one FormItemResult per registered row, keyed by the item's Key, so rows sharing
        /// a Key keep only one result. Label rows are not registered and never appear.
        /// </summary>
        public Dictionary<string, FormItemResult> GetAllValuesAsync()
        {
            var results = new Dictionary<string, FormItemResult>();

            foreach (KeyValuePair<int, FormItemCheck> entry in FormItemsToCheck)
            {
                if (entry.Value.Entry != null)
                {
                    var value = entry.Value.Entry.Text;

                    // Numeric input normalises the decimal comma, e.g. "3,5" becomes "3.5".
                    if (entry.Value.Keyboard == Keyboard.Numeric && value != null)
                        value = value.Replace(",", ".");

                    results[entry.Value.Key] = new FormItemResult
                    {
                        Key = entry.Value.Key,
                        StringValue = value
                    };
                }
                if (entry.Value.Editor != null)
                {
                    string value = entry.Value.Editor.Text;

                    if (entry.Value.Keyboard == Keyboard.Numeric && value != null)
                        value = value.Replace(",", ".");

                    results[entry.Value.Key] = new FormItemResult
                    {
                        Key = entry.Value.Key,
                        StringValue = value
                    };
                }
                if (entry.Value.Picker != null)
                {
                    // StringValue is the key of the selected display value, or null when
                    // SelectedIndex is -1; the index itself is returned as well.
                    results[entry.Value.Key] = new FormItemResult
                    {
                        Key = entry.Value.Key,
                        StringValue = entry.Value.Picker.SelectedIndex >= 0 ? entry.Value.ValueMultiple.Keys.ToList()[entry.Value.Picker.SelectedIndex] : null,
                        SelectedIndex = entry.Value.Picker.SelectedIndex
                    };
                }

                if (entry.Value.DatePicker != null)
                {
                    results[entry.Value.Key] = new FormItemResult
                    {
                        Key = entry.Value.Key,
                        StringValue = entry.Value.DatePicker.Date.ToString(entry.Value.DateFormat)
                    };
                }

                if (entry.Value.ImageStackLayout != null)
                {
                    results[entry.Value.Key] = new FormItemResult
                    {
                        Key = entry.Value.Key,
                        PathValues = entry.Value.Paths
                    };
                }

            }

            return results;

        }

        /// <summary>
        /// Runs every registered row's rule, shows or hides that row's error label, and returns
        /// true only if all rules pass. Each rule is called before the &amp;&amp;, so an early
        /// failure does not skip updating the remaining labels.
        /// </summary>
        public bool CheckAll()
        {
            var allIsValid = true;

            foreach (KeyValuePair<int, FormItemCheck> entry in FormItemsToCheck)
            {
                if (entry.Value.Entry != null)
                {
                    var value = entry.Value.Entry.Text;

                    if (entry.Value.Keyboard == Keyboard.Numeric && value != null)
                        value = value.Replace(",", ".");
                    // Rules see the same normalised text that GetAllValuesAsync returns.
                    var res = entry.Value.FormRuleIsValid(value);
                    if (!res)
                        RowToMessageLabelDict[entry.Value.Row].Opacity = 1.0;
                    else
                        RowToMessageLabelDict[entry.Value.Row].Opacity = 0.0;
                    allIsValid = allIsValid && res;
                }

                if (entry.Value.Editor != null)
                {
                    string value = entry.Value.Editor.Text;

                    if (entry.Value.Keyboard == Keyboard.Numeric && value != null)
                        value = value.Replace(",", ".");

                    var res = entry.Value.FormRuleIsValid(value);
                    if (!res)
                        RowToMessageLabelDict[entry.Value.Row].Opacity = 1.0;
                    else
                        RowToMessageLabelDict[entry.Value.Row].Opacity = 0.0;
                    allIsValid = allIsValid && res;
                }

                if (entry.Value.Picker != null)
                {
                    // Unlike the results, the picker rule receives the displayed text, not the
                    // key.
                    var res = entry.Value.FormRuleIsValid((string)entry.Value.Picker.SelectedItem);
                    if (!res)
                        RowToMessageLabelDict[entry.Value.Row].Opacity = 1.0;
                    else
                        RowToMessageLabelDict[entry.Value.Row].Opacity = 0.0;
                    allIsValid = allIsValid && res;
                }

                if (entry.Value.DatePicker != null)
                {
                    var value = entry.Value.DatePicker.Date.ToString(entry.Value.DateFormat);
                    var res = entry.Value.FormRuleIsValid(value);
                    if (!res)
                        RowToMessageLabelDict[entry.Value.Row].Opacity = 1.0;
                    else
                        RowToMessageLabelDict[entry.Value.Row].Opacity = 0.0;
                    allIsValid = allIsValid && res;
                }

                if (entry.Value.ImageStackLayout != null)
                {
                    // With no paths, the rule receives an empty string.
                    var value = entry.Value.Paths.Count() > 0 ? entry.Value.Paths.ToString() : "";
                    var res = entry.Value.FormRuleIsValid(value);
                    if (!res)
                        RowToMessageLabelDict[entry.Value.Row].Opacity = 1.0;
                    else
                        RowToMessageLabelDict[entry.Value.Row].Opacity = 0.0;
                    allIsValid = allIsValid && res;
                }


            }

            return allIsValid;

        }

    }
}
