/*
 * Adds input helpers to the form's editable grids: data-error and parsing handlers, an after-night
 * code cell that can only be edited on rows whose night box is checked, one shared date picker
 * laid over date cells, and a delete-selected-rows bar. Each Wire method detaches a handler before
 * it attaches it, so calling the method again still leaves one subscription. The date picker is a
 * single control that moves from grid to grid. Its owner, row and column fields, together with the
 * _isSettingGridDatePicker flag, keep value changes made by the code from being written back into
 * cells or from closing the picker.
 */
namespace ShiftRequestTool;

public partial class Form1
{
    // ===================== 表の入力補助 =====================

    private void WireGridErrorHandling()
    {
        foreach (DataGridView grid in GetInputGrids())
        {
            // Removing first keeps each handler attached exactly once, even if this method runs
            // more than once. Removing a handler that was never attached does nothing.
            grid.DataError -= Grid_DataError;
            grid.DataError += Grid_DataError;
            grid.CellParsing -= Grid_CellParsing;
            grid.CellParsing += Grid_CellParsing;
        }
    }

    private void WireAbsenceTimeControls()
    {
        // The same detach-then-attach pattern keeps one subscription per event for the absence
        // grid.
        dgvAbsenceRequests.CurrentCellDirtyStateChanged -= dgvAbsenceRequests_CurrentCellDirtyStateChanged;
        dgvAbsenceRequests.CurrentCellDirtyStateChanged += dgvAbsenceRequests_CurrentCellDirtyStateChanged;
        dgvAbsenceRequests.CellValueChanged -= dgvAbsenceRequests_CellValueChanged;
        dgvAbsenceRequests.CellValueChanged += dgvAbsenceRequests_CellValueChanged;
        dgvAbsenceRequests.RowsAdded -= dgvAbsenceRequests_RowsAdded;
        dgvAbsenceRequests.RowsAdded += dgvAbsenceRequests_RowsAdded;
        dgvAbsenceRequests.CellBeginEdit -= dgvAbsenceRequests_CellBeginEdit;
        dgvAbsenceRequests.CellBeginEdit += dgvAbsenceRequests_CellBeginEdit;
    }

    // ===================== 勤務の種類：翌日に明けを入れる =====================

    private void WireWorkCodeCellControls()
    {
        // One handler serves both the dirty-state event and the content-click event, so a checkbox
        // toggle is committed whichever event reports it.
        dgvWorkCodes.CurrentCellDirtyStateChanged -= dgvWorkCodes_CommitCheckBoxEdit;
        dgvWorkCodes.CurrentCellDirtyStateChanged += dgvWorkCodes_CommitCheckBoxEdit;
        dgvWorkCodes.CellContentClick -= dgvWorkCodes_CommitCheckBoxEdit;
        dgvWorkCodes.CellContentClick += dgvWorkCodes_CommitCheckBoxEdit;
        dgvWorkCodes.CellValueChanged -= dgvWorkCodes_CellValueChanged;
        dgvWorkCodes.CellValueChanged += dgvWorkCodes_CellValueChanged;
        dgvWorkCodes.RowsAdded -= dgvWorkCodes_RowsAdded;
        dgvWorkCodes.RowsAdded += dgvWorkCodes_RowsAdded;
        dgvWorkCodes.CellBeginEdit -= dgvWorkCodes_CellBeginEdit;
        dgvWorkCodes.CellBeginEdit += dgvWorkCodes_CellBeginEdit;
    }

    private void dgvWorkCodes_CommitCheckBoxEdit(object? sender, EventArgs e)
    {
        // チェックボックスの変更をすぐに確定する（Mono はクリックしても IsCurrentCellDirty にならないため、CellContentClick でも確定する）。
        if (dgvWorkCodes.CurrentCell is DataGridViewCheckBoxCell && dgvWorkCodes.IsCurrentCellInEditMode)
        {
            // Committing pushes the checkbox value into the cell so CellValueChanged fires now
            // rather than when focus leaves the cell. This lets the after column react as soon as
            // night is toggled.
            dgvWorkCodes.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }

    private void dgvWorkCodes_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        // Header cells report index -1 and have no data cell to inspect.
        if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
        // Only a change in the night column can change whether the after cell is editable.
        if (dgvWorkCodes.Columns[e.ColumnIndex].Name != "night") return;

        UpdateWorkCodeAfterCell(dgvWorkCodes.Rows[e.RowIndex]);
    }

    private void dgvWorkCodes_RowsAdded(object? sender, DataGridViewRowsAddedEventArgs e)
    {
        // RowsAdded reports a block of e.RowCount rows starting at e.RowIndex. Each row in the
        // block gets its after cell set up, and the bounds check skips indexes outside the row
        // collection.
        for (int i = 0; i < e.RowCount; i++)
        {
            var rowIndex = e.RowIndex + i;
            if (rowIndex >= 0 && rowIndex < dgvWorkCodes.Rows.Count)
            {
                UpdateWorkCodeAfterCell(dgvWorkCodes.Rows[rowIndex]);
            }
        }
    }

    private void dgvWorkCodes_CellBeginEdit(object? sender, DataGridViewCellCancelEventArgs e)
    {
        if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
        if (dgvWorkCodes.Columns[e.ColumnIndex].Name != "after") return;

        // Cancelling blocks editing of the after cell on rows not marked night. This backs up the
        // ReadOnly flag that UpdateWorkCodeAfterCell sets.
        if (!IsNightEntryWorkCode(dgvWorkCodes.Rows[e.RowIndex]))
        {
            e.Cancel = true;
        }
    }

    private static bool IsNightEntryWorkCode(DataGridViewRow row) => IsCheckedValue(row.Cells["night"].Value);

    /// <summary>チェックボックス列の値（bool、または はい / ○ / 1 などの文字）がチェック済みか。</summary>
    private static bool IsCheckedValue(object value)
    {
        // A bool is used as is. Any other value is read as text and counts as checked only when
        // TryParseJapaneseBoolean both succeeds and gives true, so text it cannot parse reads as
        // unchecked.
        return value is bool flag ? flag : TryParseJapaneseBoolean(Convert.ToString(value) ?? string.Empty, out bool parsed) && parsed;
    }

    /// <summary>
    /// 夜勤入りの行だけ「翌日に明けを入れる」を入力可能にし、空欄なら夜勤タブの明けコードを入れる。
    /// </summary>
    private void UpdateWorkCodeAfterCell(DataGridViewRow row)
    {
        // The new-row placeholder is skipped, so it never receives a default after code.
        if (row == null || row.IsNewRow) return;

        var cell = row.Cells["after"];
        bool enabled = IsNightEntryWorkCode(row);
        // ReadOnly, the colours, the tooltip and the value are all recomputed from the night flag,
        // so the method can run on the same row any number of times.
        cell.ReadOnly = !enabled;

        if (enabled)
        {
            cell.Style.BackColor = Color.White;
            cell.Style.ForeColor = Color.FromArgb(30, 30, 30);
            cell.ToolTipText = "夜勤入りの翌日に入れる明けコードです。";
            if (string.IsNullOrWhiteSpace(Convert.ToString(cell.Value)))
            {
                // An empty after cell takes the trimmed code from the night settings box, or 明
                // when that box is blank. An existing value is kept.
                cell.Value = string.IsNullOrWhiteSpace(cboAfterNightCode.Text) ? "明" : cboAfterNightCode.Text.Trim();
            }
        }
        else
        {
            cell.Style.BackColor = Color.FromArgb(235, 235, 235);
            cell.Style.ForeColor = Color.FromArgb(130, 130, 130);
            cell.ToolTipText = "「夜勤入り」にチェックした勤務だけ入力できます。";
            // On rows that are not night entries, any after code is cleared so no stale value
            // stays in a disabled cell.
            if (!string.IsNullOrWhiteSpace(Convert.ToString(cell.Value)))
            {
                cell.Value = string.Empty;
            }
        }
    }

    // ===================== 日付セルのカレンダー =====================

    private void WireDateInputCalendarControls()
    {
        // One hidden picker is created here and later moved into whichever grid shows it. Its
        // format matches the yyyy/MM/dd text that is written into cells.
        _gridDatePicker = new DateTimePicker
        {
            Format = DateTimePickerFormat.Custom,
            CustomFormat = "yyyy/MM/dd",
            Visible = false
        };
        _gridDatePicker.ValueChanged += GridDatePicker_ValueChanged;
        // Closing the drop-down calendar hides the picker and resets its owner fields.
        _gridDatePicker.CloseUp += (sender, e) => HideGridDatePicker();

        // Only these five grids get the calendar. IsDateInputColumn decides which of their columns
        // are date columns.
        foreach (DataGridView grid in new[] { dgvAbsenceRequests, dgvMonthlyEvents, dgvSuddenChanges, dgvTemporaryAssignments, dgvLifecycle })
        {
            grid.CellClick += DateGrid_CellClick;
            grid.CurrentCellChanged += (sender, e) =>
            {
                // Moving to any cell other than the one the picker was opened for hides it. The
                // picker stays while the current cell stays on that same cell.
                if (grid != _gridDatePickerOwner || grid.CurrentCell == null ||
                    grid.CurrentCell.RowIndex != _gridDatePickerRowIndex || grid.CurrentCell.ColumnIndex != _gridDatePickerColumnIndex)
                {
                    HideGridDatePicker();
                }
            };
            // The picker's bounds are taken once when it is shown, so scrolling would leave it
            // over the wrong cell.
            grid.Scroll += (sender, e) => HideGridDatePicker();
            // A begin-edit raised while ShowGridDatePicker is placing the picker is ignored, so
            // only the user starting to type closes it.
            grid.CellBeginEdit += (sender, e) =>
            {
                // 手入力を始めたらカレンダーを閉じる。
                if (!_isSettingGridDatePicker) HideGridDatePicker();
            };
        }
    }

    private bool IsDateInputColumn(DataGridView grid, int columnIndex)
    {
        if (columnIndex < 0) return false;
        string name = grid.Columns[columnIndex].Name;
        // In the lifecycle grid, every column except name, status and note holds a date. The other
        // grids have a single column named date.
        if (grid == dgvLifecycle) return name != "name" && name != "status" && name != "note";
        return name == "date";
    }

    private void DateGrid_CellClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (sender is not DataGridView grid || e.RowIndex < 0 || !IsDateInputColumn(grid, e.ColumnIndex)) return;
        ShowGridDatePicker(grid, e.RowIndex, e.ColumnIndex);
    }

    private void ShowGridDatePicker(DataGridView grid, int rowIndex, int columnIndex)
    {
        // If the year or month box does not parse, today's year or month is used for the fallback
        // date.
        int year = int.TryParse(cboYear.Text, out int y) ? y : DateTime.Today.Year;
        int month = int.TryParse(cboMonth.Text, out int m) ? m : DateTime.Today.Month;
        string current = NormalizeDateText(Convert.ToString(grid.Rows[rowIndex].Cells[columnIndex].Value) ?? string.Empty);

        // The flag stays set until the finally block. While it is set, the Value assignment below
        // is not written back to the cell by GridDatePicker_ValueChanged, and any calls to hide
        // the picker are ignored.
        _isSettingGridDatePicker = true;
        try
        {
            // Adding the picker to this grid's Controls takes it out of its previous parent, which
            // is how one picker serves every grid.
            if (_gridDatePicker.Parent != grid)
            {
                grid.Controls.Add(_gridDatePicker);
            }

            _gridDatePickerOwner = grid;
            _gridDatePickerRowIndex = rowIndex;
            _gridDatePickerColumnIndex = columnIndex;
            // A date already in the cell opens the picker on that date. Otherwise the picker opens
            // on day 1 of the year and month taken from the year and month boxes.
            _gridDatePicker.Value = DateTime.TryParse(current, out DateTime date) ? date : new DateTime(year, month, 1);
            // The picker is sized to the cell's displayed rectangle so that it covers the cell.
            _gridDatePicker.Bounds = grid.GetCellDisplayRectangle(columnIndex, rowIndex, false);
            _gridDatePicker.Visible = true;
            _gridDatePicker.BringToFront();
        }
        finally
        {
            _isSettingGridDatePicker = false;
        }
    }

    private void GridDatePicker_ValueChanged(object? sender, EventArgs e)
    {
        // Changes made while the picker is being placed, or after it has been hidden, are not
        // written to any cell.
        if (_isSettingGridDatePicker || _gridDatePickerOwner == null) return;
        // The saved row index can be stale after rows were removed, so it is checked against the
        // current row count.
        if (_gridDatePickerRowIndex < 0 || _gridDatePickerRowIndex >= _gridDatePickerOwner.Rows.Count) return;

        DataGridView grid = _gridDatePickerOwner;
        // Setting the flag stops the hide calls raised by adding a row or writing the cell from
        // clearing the saved position partway through.
        _isSettingGridDatePicker = true;
        try
        {
            // The new-row placeholder has to become a real row before it can hold a value.
            // Rows.Add inserts the new row before the placeholder, so the same index then points
            // at the added row.
            if (grid.Rows[_gridDatePickerRowIndex].IsNewRow)
            {
                // 新しい行で選んだ時は、その位置に行を追加する（新しい行は下へずれる）。
                grid.Rows.Add();
            }

            grid.Rows[_gridDatePickerRowIndex].Cells[_gridDatePickerColumnIndex].Value = _gridDatePicker.Value.ToString("yyyy/MM/dd");
        }
        finally
        {
            _isSettingGridDatePicker = false;
        }
    }

    private void HideGridDatePicker()
    {
        // Hiding is skipped while the flag is set, so events caused by the picker's own placement
        // or write-back never close it.
        if (_gridDatePicker == null || _isSettingGridDatePicker) return;
        _gridDatePicker.Visible = false;
        _gridDatePickerOwner = null;
        // A value of -1 means no cell is open. The CurrentCellChanged check compares the current
        // cell against these fields.
        _gridDatePickerRowIndex = -1;
        _gridDatePickerColumnIndex = -1;
    }

    // ===================== 選択行の削除 =====================

    private void WireGridDeleteButtons()
    {
        foreach (DataGridView grid in GetInputGrids())
        {
            // Each input grid gets its own button, and the click handler captures that grid.
            Button button = new Button { Text = "選択行を削除", Width = 120, Height = 28 };
            button.Click += (sender, e) => DeleteSelectedGridRows(grid);

            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            bar.Controls.Add(button);
            // The bar is docked at the bottom of the grid's parent, so the grid must already have
            // a parent when this runs.
            grid.Parent.Controls.Add(bar);
        }
    }

    private void DeleteSelectedGridRows(DataGridView grid)
    {
        // Rows are gathered from whole-row selections and from the rows of any selected cells,
        // leaving out the new-row placeholder. Distinct removes a row that was picked in both ways
        // or through several of its cells.
        var rows = grid.SelectedRows.Cast<DataGridViewRow>()
            .Concat(grid.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow))
            .Where(row => !row.IsNewRow)
            .Distinct()
            .ToList();

        if (rows.Count == 0)
        {
            MessageBox.Show("削除する行を選択してください。", "選択なし", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // Ending the edit first commits any pending cell edit before its row is removed.
        grid.EndEdit();
        foreach (DataGridViewRow row in rows)
        {
            grid.Rows.Remove(row);
        }

        // The lookup sources and the YAML preview are rebuilt from the rows that remain.
        RefreshLookupComboSources();
        RefreshYamlPreview();
    }
}
