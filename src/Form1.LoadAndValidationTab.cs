/*
 * Fills the form at startup from a JSON sample file, custom-draws the tab headers, keeps the YAML
 * preview current, and builds a validation tab for checking pasted shift CSV. Form1_Load sets
 * defaults first, then loads the JSON values into text boxes, combo boxes and grids, and only then
 * refreshes lookups and the preview, so those read the loaded rows. Row loading converts each JSON
 * array into display values, rewrites older row shapes by grid name, and registers combo values
 * before adding a row. The validation tab sends pasted text to ValidateShiftCsvText, shows the
 * issues in a grid with a colored summary, and can copy them as text to the clipboard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Windows.Forms;

namespace ShiftRequestTool
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Trims and lowercases with the invariant culture before matching, so " YES " and "X" are
        /// recognised. Unknown tokens return false with value set to false, so callers must check
        /// the return value rather than value alone. text must not be null, because Trim is called
        /// on it.
        /// </summary>
        private static bool TryParseJapaneseBoolean(string text, out bool value)
        {
            switch (text.Trim().ToLowerInvariant())
            {
                case "true":
                case "yes":
                case "はい":
                case "あり":
                case "1":
                case "y":
                case "○":
                case "◯":
                case "可":
                case "有":
                    value = true;
                    return true;
                case "いいえ":
                case "no":
                case "不可":
                case "なし":
                case "false":
                case "0":
                case "n":
                case "x":
                case "×":
                case "無":
                    value = false;
                    return true;
                default:
                    value = false;
                    return false;
            }
        }

        /// <summary>
        /// Sets ThrowException to false so a bad cell value does not raise an exception. The cell
        /// gets an error mark instead. Header positions (index -1) have no cell to mark and are
        /// skipped.
        /// </summary>
        private void Grid_DataError(object? sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;

            if (sender is DataGridView grid && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "入力値を確認してください";
            }
        }

        /// <summary>
        /// The order matters. Placeholders and combo defaults are set first and can be overwritten
        /// by the sample file. ConfigureSavedRequestsGrid runs before LoadExternalSampleData, which
        /// adds rows to dgvSavedRequests. The lookup, count and preview refreshes run last so they
        /// see the loaded data.
        /// </summary>
        private void Form1_Load(object? sender, EventArgs e)
        {
            EnsureWorkingFolders();
            ConfigureInputPlaceholders();

            // Index 0 on an empty item list would throw, so an empty list gets -1 (no selection).
            cboFacilityType.SelectedIndex = cboFacilityType.Items.Count > 0 ? 0 : -1;
            cboShiftSystem.SelectedIndex = cboShiftSystem.Items.Count > 0 ? 0 : -1;
            ConfigureSavedRequestsGrid();
            LoadExternalSampleData();
            RefreshLookupComboSources();
            UpdateNameCount();
            RefreshYamlPreview();
            RefreshSavedRequestsFromDisk();
            ApplyResponsiveGridLayout();
        }

        private void ConfigureInputPlaceholders()
        {
            txtRequestName.PlaceholderText = "例：2026年6月 3階Aユニットシフト";
            txtFacilityName.PlaceholderText = "例：テスト老人ホーム";
            txtDepartmentName.PlaceholderText = "例：3階Aユニット";
            txtSpecialConditions.PlaceholderText = "例：6/20は行事のため日勤を厚めにしたい。6/25は外出レクのためレベル4以上を2名以上配置したい。";
        }

        /// <summary>
        /// Every scalar falls back to the control's current value when its property is missing. Any
        /// exception, such as unreadable JSON or a failed file write, is caught and shown as a
        /// warning. If the failure happens after ClearAllGridRows, the grids are left partly
        /// filled.
        /// </summary>
        private void LoadExternalSampleData()
        {
            try
            {
                EnsureSampleDataFile();

                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(_sampleDataFile, Encoding.UTF8)))
                {
                    JsonElement root = doc.RootElement;

                    txtRequestName.Text = GetString(root, "requestName", txtRequestName.Text);
                    txtFacilityName.Text = GetString(root, "facilityName", txtFacilityName.Text);
                    txtDepartmentName.Text = GetString(root, "departmentName", txtDepartmentName.Text);
                    SetComboText(cboFacilityType, GetString(root, "facilityType", cboFacilityType.Text));
                    SetComboText(cboShiftSystem, GetString(root, "shiftSystem", cboShiftSystem.Text));
                    // Year and month fall back to the fixed texts "2026" and "6", not to the
                    // current combo text.
                    SetComboText(cboYear, GetString(root, "year", "2026"));
                    SetComboText(cboMonth, GetString(root, "month", "6"));

                    if (root.TryGetProperty("standardHoliday", out JsonElement holidayElement) && holidayElement.TryGetInt32(out int holidayValue))
                    {
                        // The value is clamped into the control's Minimum..Maximum so assigning it
                        // cannot throw; a value above Maximum becomes Maximum. A non-integer such
                        // as 8.5, or a string, fails TryGetInt32 and leaves the control unchanged.
                        numStandardHoliday.Value = Math.Max(numStandardHoliday.Minimum, Math.Min(numStandardHoliday.Maximum, holidayValue));
                    }

                    // Clearing first keeps a repeated load from appending duplicate rows.
                    ClearAllGridRows();

                    LoadGridRows(root, "workCodes", dgvWorkCodes);
                    LoadGridRows(root, "absenceCodes", dgvAbsenceCodes);
                    LoadGridRows(root, "staff", dgvStaff);
                    LoadGridRows(root, "lifecycle", dgvLifecycle);
                    LoadGridRows(root, "recurring", dgvRecurring);
                    LoadGridRows(root, "staffingRequirements", dgvStaffingRequirements);
                    LoadGridRows(root, "timeBandRequirements", dgvTimeBandRequirements);
                    LoadGridRows(root, "pairRules", dgvPairRules);
                    LoadGridRows(root, "allocationPriority", dgvAllocationPriority);
                    // Workload grids go through their own loader because older files use a
                    // different property and row shape.
                    LoadWorkloadRows(root);
                    LoadGridRows(root, "levelRules", dgvLevelRules);
                    LoadGridRows(root, "staffHoliday", dgvStaffHoliday);
                    LoadGridRows(root, "absenceRequests", dgvAbsenceRequests);
                    LoadGridRows(root, "monthlyEvents", dgvMonthlyEvents);
                    LoadGridRows(root, "suddenChanges", dgvSuddenChanges);
                    LoadGridRows(root, "temporaryStaff", dgvTemporaryStaff);
                    LoadGridRows(root, "temporaryAssignments", dgvTemporaryAssignments);
                    LoadGridRows(root, "savedRequests", dgvSavedRequests);

                    txtSpecialConditions.Text = GetString(root, "specialConditions", string.Empty);
                    // Runs after the absence request rows exist, so it applies to the loaded rows.
                    ApplyAbsenceTimeInputCellStates();
                    // When lastUpdated is missing, the label shows the current time in yyyy/MM/dd
                    // HH:mm form.
                    lblLastUpdated.Text = "最終更新：" + GetString(root, "lastUpdated", DateTime.Now.ToString("yyyy/MM/dd HH:mm"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "外部テストデータの読み込みに失敗しました。\n\n" + _sampleDataFile + "\n\n" + ex.Message,
                    "読込エラー",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// CreateDirectory does nothing if the folder already exists. The default JSON is written
        /// only when the file is missing, so an edited file is never overwritten.
        /// </summary>
        private void EnsureSampleDataFile()
        {
            Directory.CreateDirectory(_settingsFolder);

            if (!File.Exists(_sampleDataFile))
            {
                File.WriteAllText(_sampleDataFile, DefaultSampleDataJson, Encoding.UTF8);
            }
        }

        /// <summary>
        /// A missing property gives defaultValue. A present one goes through ElementToDisplayValue,
        /// which never returns null. So a JSON null becomes an empty string rather than the
        /// default, and a JSON true becomes "True".
        /// </summary>
        private static string GetString(JsonElement root, string propertyName, string defaultValue)
        {
            if (!root.TryGetProperty(propertyName, out JsonElement element))
            {
                return defaultValue;
            }

            return ElementToDisplayValue(element)?.ToString() ?? defaultValue;
        }

        /// <summary>
        /// Blank text is ignored, so the current selection stays. Text not yet in the list is added
        /// first so the combo can show it, e.g. a year "2027" missing from cboYear. The Contains
        /// check prevents duplicate entries.
        /// </summary>
        private static void SetComboText(ComboBox combo, string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            if (!combo.Items.Contains(text))
            {
                combo.Items.Add(text);
            }

            combo.Text = text;
        }

        /// <summary>
        /// Maps shorthand and older labels to the current ones. "午前" becomes "午前休み". "午後" and
        /// "午後休み" both become "午後休". Blank becomes "終日". Anything else is returned trimmed. text
        /// must not be null.
        /// </summary>
        private static string NormalizeAbsenceTimeBand(string text)
        {
            return text.Trim() switch
            {
                "午前" => "午前休み",
                "午後" => "午後休",
                "午後休み" => "午後休",
                "" => "終日",
                _ => text.Trim()
            };
        }


        /// <summary>
        /// Clears every grid returned by GetDataGridViews. The two workload grids are cleared by
        /// name as well.
        /// </summary>
        private void ClearAllGridRows()
        {
            foreach (DataGridView grid in GetDataGridViews(this))
            {
                grid.Rows.Clear();
            }

            dgvWorkloadRules.Rows.Clear();
            dgvPersonalWorkloadRules.Rows.Clear();
        }

        /// <summary>
        /// A workloadCommonRules property wins. Otherwise the older workloadRules arrays are read,
        /// and only elements 3 to 6 are kept, under the fixed type "連勤制限". For example,
        /// ["a","b","c","d","e","f","g"] becomes ["連勤制限","d","e","f","g"]. Rows with fewer than 7
        /// elements, and non-array rows, are skipped. Personal rules load regardless of which
        /// common format was found.
        /// </summary>
        private void LoadWorkloadRows(JsonElement root)
        {
            // 旧YAMLとの互換。
            if (root.TryGetProperty("workloadCommonRules", out _))
            {
                LoadGridRows(root, "workloadCommonRules", dgvWorkloadRules);
            }
            else if (root.TryGetProperty("workloadRules", out JsonElement rules) && rules.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement rule in rules.EnumerateArray())
                {
                    if (rule.ValueKind != JsonValueKind.Array)
                    {
                        continue;
                    }

                    object[] values = rule.EnumerateArray().Select(ElementToDisplayValue).ToArray();
                    if (values.Length >= 7)
                    {
                        // The values must be in the combo columns' item lists before Rows.Add;
                        // otherwise the combo cells hold values outside their lists and the grid
                        // raises DataError.
                        EnsureComboBoxItemsForRow(dgvWorkloadRules, new object[] { "連勤制限", values[3], values[4], values[5], values[6] });
                        dgvWorkloadRules.Rows.Add(new object[]
                        {
                            "連勤制限",
                            values[3],
                            values[4],
                            values[5],
                            values[6]
                        });
                    }
                }
            }

            if (root.TryGetProperty("workloadPersonalRules", out _))
            {
                LoadGridRows(root, "workloadPersonalRules", dgvPersonalWorkloadRules);
            }
        }

        /// <summary>
        /// A missing property or a non-array property leaves the grid untouched, and non-array rows
        /// are skipped. Each row is converted element by element, rewritten if it has an older
        /// shape, and its combo values are registered before it is added.
        /// </summary>
        private static void LoadGridRows(JsonElement root, string propertyName, DataGridView grid)
        {
            if (!root.TryGetProperty(propertyName, out JsonElement rows) || rows.ValueKind != JsonValueKind.Array)
            {
                return;
            }

            foreach (JsonElement row in rows.EnumerateArray())
            {
                if (row.ValueKind != JsonValueKind.Array)
                {
                    continue;
                }

                object[] values = row.EnumerateArray().Select(ElementToDisplayValue).ToArray();

                // The match is on the control's Name string, so renaming the grid would silently
                // turn this conversion off. A 5-value row [n, d, t, "午後", "memo"] becomes 7 values
                // [n, d, t, "午後休", "", "", "memo"]; the two inserted blanks fill the new time
                // columns.
                if (grid.Name == "dgvAbsenceRequests" && values.Length == 5)
                {
                    // 過去YAML互換：[name, date, timing, timeBand, note]
                    values = new object[] { values[0], values[1], values[2], NormalizeAbsenceTimeBand(Convert.ToString(values[3]) ?? string.Empty), string.Empty, string.Empty, values[4] };
                }

                // A 13-value staff row gets "4" inserted at index 8, making 14 values. The
                // sanitising below then sees index 8 as the max consecutive days column.
                if (grid.Name == "dgvStaff" && values.Length == 13)
                {
                    // 過去YAML互換：最大連勤日数の列を補う。
                    values = values.Take(8).Concat(new object[] { "4" }).Concat(values.Skip(8)).ToArray();
                }

                if (grid.Name == "dgvStaff")
                {
                    if (values.Length > 6)
                    {
                        // Index 6 goes through ClampIntText with bounds 1 and 5 and a fallback of
                        // 3. Indexes 9 to 11 below use bounds 1 and 15 with a fallback of 5. Each
                        // index is touched only when the row is long enough.
                        values[6] = ClampIntText(Convert.ToString(values[6]), 1, 5, 3);
                    }

                    if (values.Length > 8)
                    {
                        values[8] = ParseMaxConsecutiveWorkDays(Convert.ToString(values[8])).ToString();
                    }

                    if (values.Length > 9)
                    {
                        values[9] = ClampIntText(Convert.ToString(values[9]), 1, 15, 5);
                    }

                    if (values.Length > 10)
                    {
                        values[10] = ClampIntText(Convert.ToString(values[10]), 1, 15, 5);
                    }

                    if (values.Length > 11)
                    {
                        values[11] = ClampIntText(Convert.ToString(values[11]), 1, 15, 5);
                    }
                }

                EnsureComboBoxItemsForRow(grid, values);
                grid.Rows.Add(values);
            }
        }

        /// <summary>
        /// For every value that falls in a combo column, its string form is added to that column's
        /// items if it is missing; null becomes an empty-string item. Values beyond the column
        /// count are ignored.
        /// </summary>
        private static void EnsureComboBoxItemsForRow(DataGridView grid, object[] values)
        {
            for (int i = 0; i < values.Length && i < grid.Columns.Count; i++)
            {
                if (grid.Columns[i] is DataGridViewComboBoxColumn combo)
                {
                    string text = values[i]?.ToString() ?? string.Empty;
                    if (!combo.Items.Contains(text))
                    {
                        combo.Items.Add(text);
                    }
                }
            }
        }

        /// <summary>
        /// Strings are returned as they are. Numbers that fit in an int become their decimal text.
        /// Other numbers, such as 2.5 or 3000000000, keep their raw JSON text. Booleans stay as
        /// bool objects. Null becomes an empty string, and arrays or objects become their JSON
        /// text.
        /// </summary>
        private static object ElementToDisplayValue(JsonElement element)
        {
            return element.ValueKind switch
            {
                JsonValueKind.String => element.GetString() ?? string.Empty,
                JsonValueKind.Number => element.TryGetInt32(out int intValue) ? intValue.ToString() : element.ToString(),
                JsonValueKind.True => true,
                JsonValueKind.False => false,
                JsonValueKind.Null => string.Empty,
                _ => element.ToString()
            };
        }

        /// <summary>
        /// Owner-draw handler for the monthly sub-tabs. An index outside the page range draws
        /// nothing. Absence, events and holiday pages each get their own color pair, and every
        /// other page gets a default. Each color pair has a selected and an unselected shade.
        /// </summary>
        private void tabMonthlyDetails_DrawItem(object? sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= tabMonthlyDetails.TabPages.Count)
            {
                return;
            }

            TabPage page = tabMonthlyDetails.TabPages[e.Index];
            bool isSelected = e.Index == tabMonthlyDetails.SelectedIndex;

            Color backColor;
            Color textColor;

            if (page == tabMonthlyAbsence)
            {
                backColor = isSelected ? Color.FromArgb(30, 144, 90) : Color.FromArgb(214, 245, 225);
                textColor = isSelected ? Color.White : Color.FromArgb(20, 70, 40);
            }
            else if (page == tabMonthlyEvents)
            {
                backColor = isSelected ? Color.FromArgb(210, 120, 20) : Color.FromArgb(255, 235, 200);
                textColor = isSelected ? Color.White : Color.FromArgb(95, 55, 0);
            }
            else if (page == tabMonthlyHoliday)
            {
                backColor = isSelected ? Color.FromArgb(205, 160, 0) : Color.FromArgb(255, 245, 170);
                textColor = isSelected ? Color.White : Color.FromArgb(80, 65, 0);
            }
            else
            {
                backColor = isSelected ? Color.FromArgb(60, 120, 210) : Color.FromArgb(240, 240, 240);
                textColor = isSelected ? Color.White : Color.FromArgb(40, 40, 40);
            }

            using (SolidBrush brush = new SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }

            using (Pen pen = new Pen(Color.FromArgb(170, 170, 170)))
            {
                // Width and Height are reduced by 1 so the 1-pixel border stays inside the bounds
                // instead of being clipped on the right and bottom.
                e.Graphics.DrawRectangle(pen, e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
            }

            // Only the selected tab gets a new bold Font. The unselected tab shares the control's
            // own Font.
            Font font = isSelected
                ? new Font(tabMonthlyDetails.Font, FontStyle.Bold)
                : tabMonthlyDetails.Font;

            try
            {
                TextRenderer.DrawText(
                    e.Graphics,
                    page.Text,
                    font,
                    e.Bounds,
                    textColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            finally
            {
                // Only the Font created above is disposed. Disposing the shared control font would
                // break later drawing.
                if (isSelected)
                {
                    font.Dispose();
                }
            }
        }

        /// <summary>
        /// Colors come from the page Tag: "settings", "fixed" and "monthly" each have their own
        /// pair, and a missing or other Tag is treated as "normal". The validation tab is tagged
        /// "monthly", so it is drawn in green.
        /// </summary>
        private void tabMain_DrawItem(object? sender, DrawItemEventArgs e)
        {
            TabPage page = tabMain.TabPages[e.Index];
            string role = page.Tag?.ToString() ?? "normal";
            bool isSelected = e.Index == tabMain.SelectedIndex;

            Color normalBack = role switch
            {
                "settings" => Color.FromArgb(232, 242, 255),
                "fixed" => Color.FromArgb(255, 232, 232),
                "monthly" => Color.FromArgb(232, 248, 238),
                _ => Color.FromArgb(242, 242, 242)
            };

            Color selectedBack = role switch
            {
                "settings" => Color.FromArgb(60, 120, 210),
                "fixed" => Color.FromArgb(230, 92, 92),
                "monthly" => Color.FromArgb(42, 163, 94),
                _ => Color.FromArgb(60, 120, 210)
            };

            Color backColor = isSelected ? selectedBack : normalBack;
            using (SolidBrush brush = new SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
                Color textColor = isSelected ? Color.White : Color.FromArgb(40, 40, 40);
                TextRenderer.DrawText(
                    e.Graphics,
                    page.Text,
                    tabMain.Font,
                    e.Bounds,
                    textColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        /// <summary>
        /// Shared handler that rebuilds the whole preview on every input change.
        /// </summary>
        private void AnyInputChanged(object? sender, EventArgs e)
        {
            RefreshYamlPreview();
        }

        private void txtRequestName_TextChanged(object? sender, EventArgs e)
        {
            UpdateNameCount();
            RefreshYamlPreview();
        }

        private void UpdateNameCount()
        {
            // Shows used and allowed length, e.g. 12 characters with a MaxLength of 50 shows
            // "12/50".
            lblNameCount.Text = $"{txtRequestName.TextLength}/{txtRequestName.MaxLength}";
        }

        /// <summary>
        /// The same YAML string goes to both the monthly preview and the final output box, so the
        /// two always match.
        /// </summary>
        private void RefreshYamlPreview()
        {
            string yaml = BuildYamlPreview();
            txtYamlPreviewMonthly.Text = yaml;
            txtFinalYaml.Text = yaml;
        }

        /// <summary>
        /// Builds the validation tab in code. Input and help go on top, and the summary and error
        /// grid go below. The tab is inserted right after tabOutput, or at the end if tabOutput is
        /// not in the tab list.
        /// </summary>
        private void ConfigureValidationTab()
        {
            TabPage page = new TabPage("7. 検証")
            {
                Tag = "monthly",
                UseVisualStyleBackColor = true,
                Padding = new Padding(8)
            };

            SplitContainer root = new SplitContainer
            {
                Dock = DockStyle.Fill,
                Orientation = Orientation.Horizontal
            };

            // A local captured by the SizeChanged lambda. Once the splitter has been placed, later
            // resizes keep whatever position is current unless a panel has collapsed to zero
            // height.
            bool validationSplitterInitialized = false;

            root.SizeChanged += (sender, e) =>
            {
                int totalHeight = root.Height;

                // 起動直後は高さ0になることがあるためスキップ
                if (totalHeight <= 0)
                {
                    return;
                }

                // Aims for the middle, e.g. a height of 600 gives 300.
                int top = totalHeight / 2;

                // すでに初期化済みでも、
                // サイズ0になってしまった場合は再初期化
                if (validationSplitterInitialized && root.Panel1.Height > 0 && root.Panel2.Height > 0)
                {
                    return;
                }

                // The target is clamped between the panel minimums. With the default minimums of
                // 25 and a height of 40, min(15, 20) gives 15, and max(25, 15) gives 25. That
                // still exceeds 40 - 25, so the assignment can throw. The catch below absorbs it,
                // and the flag stays false so a later resize retries.
                top = Math.Max(root.Panel1MinSize, Math.Min(totalHeight - root.Panel2MinSize, top));

                try
                {
                    root.SplitterDistance = top;
                    validationSplitterInitialized = true;
                }
                catch
                {
                    // UIサイズ確定前の例外は無視する。
                    // 次のSizeChangedで再度試行される。
                }
            };

            Label help = new Label
            {
                Dock = DockStyle.Top,
                Height = 42,
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = Color.FromArgb(232, 248, 239),
                TextAlign = ContentAlignment.MiddleLeft,
                Text = "Gemini / ChatGPT が出力したCSVを貼り付けて、完成扱いにできるかを機械的に検証します。公休数・夜勤整合性・戻り勤務・最大連勤・必要人数の違反はエラー扱いです。"
            };

            Panel csvPanel = new Panel
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(0, 6, 0, 0)
            };

            FlowLayoutPanel btnPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Top,
                Height = 40,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = false
            };

            Button btnValidate = new Button { Text = "CSVを検証", Width = 130, Height = 30 };
            Button btnClear = new Button { Text = "クリア", Width = 90, Height = 30 };
            Button btnCopyErrors = new Button { Text = "エラー一覧をコピー", Width = 150, Height = 30 };

            btnPanel.Controls.Add(btnValidate);
            btnPanel.Controls.Add(btnClear);
            btnPanel.Controls.Add(btnCopyErrors);

            _txtValidationCsv = new TextBox
            {
                Dock = DockStyle.Fill,
                Multiline = true,
                ScrollBars = ScrollBars.Both,
                Font = new Font("Consolas", 10),
                WordWrap = false,
                PlaceholderText = "ここにAIが出力したCSVを貼り付けてください。列は date, weekday, staff_name, work_code ... を想定します。"
            };

            // The Fill control is added before the Top-docked one. Docking lays out the last-added
            // control first, so the button strip takes its top band and the text box fills the
            // rest. Both panels of the split container below follow the same order.
            csvPanel.Controls.Add(_txtValidationCsv);
            csvPanel.Controls.Add(btnPanel);

            _lblValidationSummary = new Label
            {
                Dock = DockStyle.Top,
                Height = 36,
                BorderStyle = BorderStyle.FixedSingle,
                TextAlign = ContentAlignment.MiddleLeft,
                Text = "未検証"
            };

            _dgvValidationErrors = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RowHeadersWidth = 28
            };
            _dgvValidationErrors.Columns.Add("severity", "種別");
            _dgvValidationErrors.Columns.Add("check", "チェック項目");
            _dgvValidationErrors.Columns.Add("staff", "職員名");
            _dgvValidationErrors.Columns.Add("date", "日付");
            _dgvValidationErrors.Columns.Add("detail", "エラー内容");
            _dgvValidationErrors.Columns.Add("reason", "理由");

            root.Panel1.Controls.Add(csvPanel);
            root.Panel1.Controls.Add(help);
            root.Panel2.Controls.Add(_dgvValidationErrors);
            root.Panel2.Controls.Add(_lblValidationSummary);

            page.Controls.Add(root);
            int outputIndex = tabMain.TabPages.IndexOf(tabOutput);
            // IndexOf returns -1 when tabOutput is missing, and the page is then appended at the
            // end.
            tabMain.TabPages.Insert(outputIndex >= 0 ? outputIndex + 1 : tabMain.TabPages.Count, page);

            // InitializeValidationSplitter runs both when the handle is created and when the form
            // is first shown, so it runs again once the form is on screen.
            root.HandleCreated += (sender, e) =>
            {
                InitializeValidationSplitter(root);
            };

            Shown += (sender, e) =>
            {
                InitializeValidationSplitter(root);
            };

            btnValidate.Click += (sender, e) => ValidatePastedShiftCsv();
            // Clear resets the text, the rows and the summary text, but leaves the summary's
            // background color as it was.
            btnClear.Click += (sender, e) =>
            {
                _txtValidationCsv.Clear();
                _dgvValidationErrors.Rows.Clear();
                _lblValidationSummary.Text = "未検証";
            };
            btnCopyErrors.Click += (sender, e) => CopyValidationErrors();
        }

        /// <summary>
        /// Returns silently if the validation tab has not been built. Otherwise it replaces the
        /// grid contents with the new issues and picks one of three outcomes. With no errors or
        /// warnings, the summary is green. With warnings only, it is yellow. With any error, it is
        /// red, and the CSV is reported as not usable as finished.
        /// </summary>
        private void ValidatePastedShiftCsv()
        {
            if (_txtValidationCsv == null || _dgvValidationErrors == null || _lblValidationSummary == null)
            {
                return;
            }

            _dgvValidationErrors.Rows.Clear();

            List<ValidationIssue> issues =
                ValidateShiftCsvText(_txtValidationCsv.Text);

            foreach (ValidationIssue issue in issues)
            {
                _dgvValidationErrors.Rows.Add(
                    issue.Severity,
                    issue.CheckName,
                    issue.StaffName,
                    issue.DateText,
                    issue.Detail,
                    issue.Reason);
            }

            // Counts match the exact texts "エラー" and "警告". An issue with any other severity
            // appears in the grid but in neither count, so it cannot block the "no errors" result.
            int errorCount =
                issues.Count(i => i.Severity == "エラー");

            int warningCount =
                issues.Count(i => i.Severity == "警告");

            if (errorCount == 0 && warningCount == 0)
            {
                _lblValidationSummary.Text =
                    "検証結果：エラーなし。現在のCSVは完成扱いにできます。";

                _lblValidationSummary.BackColor =
                    Color.FromArgb(232, 248, 239);

                MessageBox.Show(
                    "検証結果：エラーなしです。",
                    "検証完了",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                return;
            }

            if (errorCount == 0)
            {
                _lblValidationSummary.Text =
                    $"検証結果：エラー 0件、警告 {warningCount}件。CSV自体は致命的エラーなしですが、警告内容を確認してください。";

                _lblValidationSummary.BackColor =
                    Color.FromArgb(255, 249, 224);

                MessageBox.Show(
                    "致命的エラーはありませんが、警告があります。内容を確認してください。",
                    "検証警告",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return;
            }

            _lblValidationSummary.Text =
                $"検証結果：エラー {errorCount}件、警告 {warningCount}件。エラーが1件でもあるため完成扱いにできません。";

            _lblValidationSummary.BackColor =
                Color.FromArgb(255, 239, 239);

            MessageBox.Show(
                "整合性エラーがあります。エラーが1件でもあるCSVは完成扱いにできません。",
                "検証エラー",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Builds a plain-text report for pasting back to an AI: two fixed header lines, then one
        /// "- [severity] check / staff / date / detail / 理由：reason" line per row, read by column
        /// position. The empty-grid check stops a report that has headers but no items. The header
        /// lines keep the clipboard text from ever being empty.
        /// </summary>
        private void CopyValidationErrors()
        {
            if (_dgvValidationErrors == null || _dgvValidationErrors.Rows.Count == 0)
            {
                MessageBox.Show("コピーできるエラー一覧がありません。", "コピー", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("現在の出力には整合性エラーがあります。エラーが1件でもある場合、シフトCSVは完成扱いにせず、修正後に再検証してください。");
            sb.AppendLine("特に、公休数違反、夜勤整合性違反、戻り勤務違反、最大連勤違反、勤務可能コード違反、必要人数不足は必須エラーです。");
            foreach (DataGridViewRow row in _dgvValidationErrors.Rows)
            {
                // The grid disallows user-added rows, so this only skips a placeholder row if one
                // is ever present.
                if (row.IsNewRow)
                {
                    continue;
                }

                sb.AppendLine($"- [{row.Cells[0].Value}] {row.Cells[1].Value} / {row.Cells[2].Value} / {row.Cells[3].Value} / {row.Cells[4].Value} / 理由：{row.Cells[5].Value}");
            }

            Clipboard.SetText(sb.ToString());
            MessageBox.Show("エラー一覧をコピーしました。AIに貼り付けて修正指示に使えます。", "コピー完了", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
