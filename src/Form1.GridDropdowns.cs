/*
 * Keeps the combo-box columns of the scheduling grids in step with the master grids for staff,
 * temporary staff, work codes and absence codes. Cells that hold several values are edited through
 * a checklist dialog instead of by typing. WireLookupGridControls attaches the handlers. Any value
 * change, row addition or row removal in a master grid calls RefreshLookupComboSources, which
 * reads the master columns, rebuilds the dependent item lists, puts back values already stored in
 * cells, and then normalizes the staff grid's numeric columns. Absence request rows unlock their
 * start and end time cells only for a timed absence, and checkbox columns turn blank or text input
 * into booleans during cell parsing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;

namespace ShiftRequestTool
{
    public partial class Form1 : Form
    {
        // ===================== ドロップダウン連携 =====================

        private void WireLookupGridControls()
        {
            // 職員名・勤務の種類・欠勤区分を変更したら、各表のドロップダウンに自動反映する。
            dgvStaff.CellValueChanged -= LookupSourceGrid_CellValueChanged;
            // Each handler is removed before it is added. Removing a handler that is not attached
            // does nothing, so this method can run more than once and each grid still ends up with
            // exactly one subscription per event. Without the removal, a second call would make
            // every refresh run twice.
            dgvStaff.CellValueChanged += LookupSourceGrid_CellValueChanged;
            dgvStaff.RowsAdded -= LookupSourceGrid_RowsAdded;
            dgvStaff.RowsAdded += LookupSourceGrid_RowsAdded;
            dgvStaff.RowsRemoved -= LookupSourceGrid_RowsRemoved;
            dgvStaff.RowsRemoved += LookupSourceGrid_RowsRemoved;

            // The work code grid feeds the code columns of several dependent grids and also the
            // option list of the work-code checklist dialog.
            dgvWorkCodes.CellValueChanged -= LookupSourceGrid_CellValueChanged;
            dgvWorkCodes.CellValueChanged += LookupSourceGrid_CellValueChanged;
            dgvWorkCodes.RowsAdded -= LookupSourceGrid_RowsAdded;
            dgvWorkCodes.RowsAdded += LookupSourceGrid_RowsAdded;
            dgvWorkCodes.RowsRemoved -= LookupSourceGrid_RowsRemoved;
            dgvWorkCodes.RowsRemoved += LookupSourceGrid_RowsRemoved;

            // Absence codes feed the absence type columns. They also come first in the combined
            // code list used by the recurring grid.
            dgvAbsenceCodes.CellValueChanged -= LookupSourceGrid_CellValueChanged;
            dgvAbsenceCodes.CellValueChanged += LookupSourceGrid_CellValueChanged;
            dgvAbsenceCodes.RowsAdded -= LookupSourceGrid_RowsAdded;
            dgvAbsenceCodes.RowsAdded += LookupSourceGrid_RowsAdded;
            dgvAbsenceCodes.RowsRemoved -= LookupSourceGrid_RowsRemoved;
            dgvAbsenceCodes.RowsRemoved += LookupSourceGrid_RowsRemoved;

            // Temporary staff names are merged with regular staff names only for the temporary
            // assignment grid, so this grid also triggers a refresh.
            dgvTemporaryStaff.CellValueChanged -= LookupSourceGrid_CellValueChanged;
            dgvTemporaryStaff.CellValueChanged += LookupSourceGrid_CellValueChanged;
            dgvTemporaryStaff.RowsAdded -= LookupSourceGrid_RowsAdded;
            dgvTemporaryStaff.RowsAdded += LookupSourceGrid_RowsAdded;
            dgvTemporaryStaff.RowsRemoved -= LookupSourceGrid_RowsRemoved;
            dgvTemporaryStaff.RowsRemoved += LookupSourceGrid_RowsRemoved;

            // 複数選択用セル編集は、ドロップダウンではなくチェック式ダイアログで行う。
            dgvStaff.CellBeginEdit -= dgvStaff_CellBeginEdit;
            // The staff grid is the only one that also fills new rows with default numbers and
            // clamps its numeric cells when an edit ends.
            dgvStaff.CellBeginEdit += dgvStaff_CellBeginEdit;
            dgvStaff.CellDoubleClick -= dgvStaff_CellDoubleClick;
            dgvStaff.CellDoubleClick += dgvStaff_CellDoubleClick;
            dgvStaff.DefaultValuesNeeded -= dgvStaff_DefaultValuesNeeded;
            dgvStaff.DefaultValuesNeeded += dgvStaff_DefaultValuesNeeded;
            dgvStaff.CellEndEdit -= dgvStaff_CellEndEdit;
            dgvStaff.CellEndEdit += dgvStaff_CellEndEdit;

            // Temporary staff rows have their own "codes" column, which is edited through the same
            // checklist dialog as the staff grid.
            dgvTemporaryStaff.CellBeginEdit -= dgvTemporaryStaff_CellBeginEdit;
            dgvTemporaryStaff.CellBeginEdit += dgvTemporaryStaff_CellBeginEdit;
            dgvTemporaryStaff.CellDoubleClick -= dgvTemporaryStaff_CellDoubleClick;
            dgvTemporaryStaff.CellDoubleClick += dgvTemporaryStaff_CellDoubleClick;

            // In the recurring grid the checklist dialog is used for the "target" weekday column
            // rather than for codes.
            dgvRecurring.CellBeginEdit -= dgvRecurring_CellBeginEdit;
            dgvRecurring.CellBeginEdit += dgvRecurring_CellBeginEdit;
            dgvRecurring.CellDoubleClick -= dgvRecurring_CellDoubleClick;
            dgvRecurring.CellDoubleClick += dgvRecurring_CellDoubleClick;
        }

        /// <summary>
        /// A committed value change can rename a staff member or code, so the combo lists are
        /// rebuilt and the YAML preview is regenerated.
        /// </summary>
        private void LookupSourceGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            RefreshLookupComboSources();
            RefreshYamlPreview();
        }

        /// <summary>
        /// Row additions only affect the option lists. The preview is not refreshed here because a
        /// new row carries no values until a cell changes.
        /// </summary>
        private void LookupSourceGrid_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            RefreshLookupComboSources();
        }

        /// <summary>
        /// A removed master row takes its name or code out of the supplied lists. Values still
        /// stored in dependent cells are added back by the later steps of the refresh.
        /// </summary>
        private void LookupSourceGrid_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            RefreshLookupComboSources();
        }

        /// <summary>
        /// Rebuilds every dependent combo column from the current master grids in three passes.
        /// First it sets each column's supplied list, then it adds values already present in cells,
        /// then it clamps staff numbers. The order matters: SetComboColumnItems clears Items, so
        /// the cell-value pass has to run after it. Otherwise loaded values missing from the lists
        /// would no longer be valid combo entries, and the grid reports a combo cell whose value is
        /// not in Items as a data error.
        /// </summary>
        private void RefreshLookupComboSources()
        {
            var staffNames = GetGridColumnValues(dgvStaff, "name");
            var temporaryStaffNames = GetGridColumnValues(dgvTemporaryStaff, "name");
            var workCodes = GetGridColumnValues(dgvWorkCodes, "code");
            var absenceCodes = GetGridColumnValues(dgvAbsenceCodes, "code");

            // Example: staff [A, B] and temporary staff [B, C] become [A, B, C]. Regular staff
            // keep their order first, and duplicates across the two grids collapse to a single
            // entry.
            var assignmentStaff = staffNames
                .Concat(temporaryStaffNames)
                .Distinct()
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .ToList();

            // Absence codes are placed before work codes. Example: absence [休, 有] and work [早, 日]
            // give [休, 有, 早, 日]. Only the recurring grid's code column uses this combined list.
            var assignmentCodes = absenceCodes
                .Concat(workCodes)
                .Distinct()
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .ToList();

            // 欠勤者は担当勤務の中からではなく、全職員から選べるようにする。
            SetComboColumnItems(dgvStaffHoliday, "staff", staffNames);
            // Absence requests and monthly events both take their type from absence codes only.
            // Work codes never appear there.
            SetComboColumnItems(dgvAbsenceRequests, "staff", staffNames);
            SetComboColumnItems(dgvAbsenceRequests, "type", absenceCodes);
            SetComboColumnItems(dgvMonthlyEvents, "staff", staffNames);
            SetComboColumnItems(dgvMonthlyEvents, "type", absenceCodes);
            SetComboColumnItems(dgvSuddenChanges, "staff", staffNames);
            SetComboColumnItems(dgvLifecycle, "name", staffNames);

            // Recurring entries may name either a work code or an absence code. Staffing,
            // temporary assignment and allocation grids accept work codes only.
            SetComboColumnItems(dgvRecurring, "staff", staffNames);
            SetComboColumnItems(dgvRecurring, "code", assignmentCodes);
            SetComboColumnItems(dgvStaffingRequirements, "code", workCodes);
            // Only temporary assignments can choose temporary staff. Every other staff column
            // lists regular staff alone.
            SetComboColumnItems(dgvTemporaryAssignments, "staff", assignmentStaff);
            SetComboColumnItems(dgvTemporaryAssignments, "code", workCodes);
            SetComboColumnItems(dgvAllocationPriority, "code", workCodes);
            SetComboColumnItems(dgvPersonalWorkloadRules, "staff", staffNames);
            SetComboColumnItems(dgvPairRules, "a", staffNames);
            SetComboColumnItems(dgvPairRules, "b", staffNames);

            // 読込済みの値が一覧外でも消さないように、現在値も選択肢へ足す。
            EnsureExistingValuesInComboColumns(dgvStaffHoliday, "staff", "count");
            // This pass also covers columns that get no supplied list above, such as "count",
            // "time" and "level". Their items come from designer setup plus whatever values the
            // rows already hold, and nothing is ever removed.
            EnsureExistingValuesInComboColumns(dgvAbsenceRequests, "staff", "type", "time");
            EnsureExistingValuesInComboColumns(dgvMonthlyEvents, "staff", "type", "time");
            EnsureExistingValuesInComboColumns(dgvSuddenChanges, "staff", "type");
            EnsureExistingValuesInComboColumns(dgvLifecycle, "name", "status");
            EnsureExistingValuesInComboColumns(dgvRecurring, "staff", "type", "freq", "time", "code", "priority");
            EnsureExistingValuesInComboColumns(dgvStaffingRequirements, "day", "code", "count", "level");
            EnsureExistingValuesInComboColumns(dgvTimeBandRequirements, "day", "band", "count", "level");
            EnsureExistingValuesInComboColumns(dgvTemporaryStaff, "aff", "role", "qual", "level");
            EnsureExistingValuesInComboColumns(dgvTemporaryAssignments, "staff", "code", "type");
            EnsureExistingValuesInComboColumns(dgvPairRules, "a", "b", "relation", "scope", "strict");
            EnsureExistingValuesInComboColumns(dgvAllocationPriority, "condition", "priorityOrder", "code", "policy", "strict");
            EnsureExistingValuesInComboColumns(dgvWorkloadRules, "ruleType", "policy", "value", "strict");
            EnsureExistingValuesInComboColumns(dgvPersonalWorkloadRules, "ruleType", "staff", "policy", "value", "strict");
            EnsureExistingValuesInComboColumns(dgvLevelRules, "scope", "high", "sameDay", "sameBand", "strict");
            // The staff grid appears here even though it is a master grid. Its combo columns such
            // as gender and level receive no supplied list, so loaded values have to be added to
            // their items.
            EnsureExistingValuesInComboColumns(dgvStaff, "gender", "emp", "level", "maxConsecutive", "nightPref", "nightMin", "nightMax");

            // 職員表の数値項目を範囲内の値に整える。
            EnsureStaffMaxConsecutiveDefaults();
        }

        /// <summary>
        /// Returns the trimmed, non-blank values of one column in row order, keeping the first
        /// occurrence of each. The uncommitted new row is skipped. A missing column yields an empty
        /// list instead of an exception. A null cell becomes an empty string through
        /// Convert.ToString and is dropped.
        /// </summary>
        private static List<string> GetGridColumnValues(DataGridView grid, string columnName)
        {
            var values = new List<string>();
            if (!grid.Columns.Contains(columnName)) return values;

            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow) continue;
                var text = Convert.ToString(row.Cells[columnName].Value)?.Trim() ?? string.Empty;
                if (!string.IsNullOrWhiteSpace(text) && !values.Contains(text)) values.Add(text);
            }
            return values;
        }

        /// <summary>
        /// Replaces a combo column's items with the supplied values followed by any values already
        /// in its cells. Example: supplied [A, B] with a row holding "Z" gives [A, B, Z]. A missing
        /// column, or one that is not a combo column, is left untouched.
        /// </summary>
        private static void SetComboColumnItems(DataGridView grid, string columnName, IEnumerable<string> values)
        {
            if (!grid.Columns.Contains(columnName)) return;
            if (!(grid.Columns[columnName] is DataGridViewComboBoxColumn combo)) return;

            // The cell values are collected before Items is cleared, so that a name removed from
            // the master grid but still used in a row remains a valid choice.
            var existing = new HashSet<string>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow) continue;
                var text = Convert.ToString(row.Cells[columnName].Value)?.Trim();
                if (!string.IsNullOrWhiteSpace(text)) existing.Add(text);
            }

            combo.Items.Clear();
            foreach (var value in values.Concat(existing).Where(v => !string.IsNullOrWhiteSpace(v)).Distinct())
            {
                combo.Items.Add(value);
            }
        }

        /// <summary>
        /// Adds each trimmed, non-blank cell value to its column's items if it is not already
        /// there. Columns that are missing or are not combo columns are skipped, so grids can list
        /// columns they do not have.
        /// </summary>
        private static void EnsureExistingValuesInComboColumns(DataGridView grid, params string[] columnNames)
        {
            foreach (var columnName in columnNames)
            {
                if (!grid.Columns.Contains(columnName)) continue;
                if (!(grid.Columns[columnName] is DataGridViewComboBoxColumn combo)) continue;

                foreach (DataGridViewRow row in grid.Rows)
                {
                    if (row.IsNewRow) continue;
                    var value = Convert.ToString(row.Cells[columnName].Value)?.Trim();
                    if (!string.IsNullOrWhiteSpace(value) && !combo.Items.Contains(value)) combo.Items.Add(value);
                }
            }
        }

        /// <summary>
        /// New staff rows start with the same string values that the clamping routines use as
        /// defaults: level 3, four consecutive days, and 5 for each night setting. Cells therefore
        /// hold text in the same form the end-edit clamping writes back.
        /// </summary>
        private void dgvStaff_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            if (dgvStaff.Columns.Contains("level")) e.Row.Cells["level"].Value = "3";
            if (dgvStaff.Columns.Contains("maxConsecutive")) e.Row.Cells["maxConsecutive"].Value = "4";
            if (dgvStaff.Columns.Contains("nightPref")) e.Row.Cells["nightPref"].Value = "5";
            if (dgvStaff.Columns.Contains("nightMin")) e.Row.Cells["nightMin"].Value = "5";
            if (dgvStaff.Columns.Contains("nightMax")) e.Row.Cells["nightMax"].Value = "5";
        }

        /// <summary>
        /// Normalizes the edited staff cell to text within its range. Examples: level "9" becomes
        /// "5", level "abc" becomes "3", nightMin "0" becomes "1", and maxConsecutive "20" becomes
        /// "15". Other columns are left as typed.
        /// </summary>
        private void dgvStaff_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            var columnName = dgvStaff.Columns[e.ColumnIndex].Name;
            var cell = dgvStaff.Rows[e.RowIndex].Cells[e.ColumnIndex];

            if (columnName == "maxConsecutive")
            {
                cell.Value = ParseMaxConsecutiveWorkDays(cell.Value?.ToString()).ToString();
            }
            else if (columnName == "level")
            {
                cell.Value = ClampIntText(cell.Value?.ToString(), 1, 5, 3);
            }
            else if (columnName == "nightPref" || columnName == "nightMin" || columnName == "nightMax")
            {
                cell.Value = ClampIntText(cell.Value?.ToString(), 1, 15, 5);
            }
        }

        /// <summary>
        /// Clamps every named staff row's numeric cells. Writing a cell can raise CellValueChanged,
        /// which calls RefreshLookupComboSources and comes back here. The flag makes that nested
        /// call return at once instead of recursing. Rows with a blank name are skipped, so a
        /// half-filled row keeps its typed values until a name is entered. The "name" column is
        /// read without a check, so dgvStaff has to have one.
        /// </summary>
        private void EnsureStaffMaxConsecutiveDefaults()
        {
            if (!dgvStaff.Columns.Contains("maxConsecutive") || _isEnsuringStaffDefaults) return;
            _isEnsuringStaffDefaults = true;

            foreach (DataGridViewRow row in dgvStaff.Rows)
            {
                if (row.IsNewRow) continue;

                var name = row.Cells["name"].Value?.ToString();
                if (string.IsNullOrWhiteSpace(name)) continue;

                if (dgvStaff.Columns.Contains("level")) row.Cells["level"].Value = ClampIntText(row.Cells["level"].Value?.ToString(), 1, 5, 3);
                row.Cells["maxConsecutive"].Value = ParseMaxConsecutiveWorkDays(row.Cells["maxConsecutive"].Value?.ToString()).ToString();
                if (dgvStaff.Columns.Contains("nightPref")) row.Cells["nightPref"].Value = ClampIntText(row.Cells["nightPref"].Value?.ToString(), 1, 15, 5);
                if (dgvStaff.Columns.Contains("nightMin")) row.Cells["nightMin"].Value = ClampIntText(row.Cells["nightMin"].Value?.ToString(), 1, 15, 5);
                if (dgvStaff.Columns.Contains("nightMax")) row.Cells["nightMax"].Value = ClampIntText(row.Cells["nightMax"].Value?.ToString(), 1, 15, 5);
            }

            _isEnsuringStaffDefaults = false;
        }

        /// <summary>
        /// Gives the consecutive-work-day limit as a number from 1 to 15. Text that does not parse,
        /// including null or blank, gives 4. Examples: "0" gives 1, "7" gives 7, "30" gives 15.
        /// </summary>
        private static int ParseMaxConsecutiveWorkDays(string value)
        {
            if (int.TryParse(value, out var days))
            {
                if (days < 1) return 1;
                if (days > 15) return 15;
                return days;
            }

            return 4;
        }

        /// <summary>
        /// Builds the rule sentence from the limit and the limit plus one. Example: 3 fills in 3 as
        /// the allowed run and 4 as the prohibited run.
        /// </summary>
        private static string BuildMaxConsecutiveRuleText(int days)
        {
            return $"{days}連勤まで可、{days + 1}連勤以上禁止";
        }

        /// <summary>
        /// Parses with int.TryParse, which accepts surrounding spaces but not decimals. So " 7 "
        /// with range 1 to 15 gives "7", "3.5" gives the default, and "-2" gives the minimum. The
        /// result is always text, for string cells.
        /// </summary>
        private static string ClampIntText(string value, int min, int max, int defaultValue)
        {
            if (int.TryParse(value, out var n))
            {
                if (n < min) return min.ToString();
                if (n > max) return max.ToString();
                return n.ToString();
            }
            return defaultValue.ToString();
        }

        /// <summary>
        /// Cancelling the edit stops the text editor from opening on the "codes" cell. The
        /// checklist dialog writes the value instead.
        /// </summary>
        private void dgvStaff_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (dgvStaff.Columns[e.ColumnIndex].Name != "codes") return;
            e.Cancel = true;
            EditStaffAvailableCodes(e.RowIndex);
        }

        /// <summary>
        /// A double-click also opens the dialog, so the "codes" cell can be reached with the mouse
        /// as well as through a normal edit attempt.
        /// </summary>
        private void dgvStaff_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (dgvStaff.Columns[e.ColumnIndex].Name != "codes") return;
            EditStaffAvailableCodes(e.RowIndex);
        }

        /// <summary>
        /// Uses the shared checklist routine with the staff grid's "codes" column and dialog text
        /// for regular staff.
        /// </summary>
        private void EditStaffAvailableCodes(int rowIndex)
        {
            EditWorkCodeSelectionCell(dgvStaff, rowIndex, "codes", "入れる勤務", "その職員が入れる勤務を選択してください。");
        }

        /// <summary>
        /// Same interception as in the staff grid: an edit on the temporary staff "codes" cell is
        /// cancelled in favour of the dialog.
        /// </summary>
        private void dgvTemporaryStaff_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (dgvTemporaryStaff.Columns[e.ColumnIndex].Name != "codes") return;
            e.Cancel = true;
            EditTemporaryStaffAvailableCodes(e.RowIndex);
        }

        /// <summary>
        /// Double-click entry point for the temporary staff "codes" dialog.
        /// </summary>
        private void dgvTemporaryStaff_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (dgvTemporaryStaff.Columns[e.ColumnIndex].Name != "codes") return;
            EditTemporaryStaffAvailableCodes(e.RowIndex);
        }

        /// <summary>
        /// Same dialog as for regular staff, with a title and prompt for temporary staff.
        /// </summary>
        private void EditTemporaryStaffAvailableCodes(int rowIndex)
        {
            EditWorkCodeSelectionCell(dgvTemporaryStaff, rowIndex, "codes", "応援職員が入れる勤務", "応援職員が入れる勤務を選択してください。");
        }

        /// <summary>
        /// Lets the user tick work codes for one cell. The options are read fresh from the work
        /// code grid, and the cell's current text is split to pre-tick matches. After OK, the
        /// ticked codes are joined with commas in work-grid order. Codes in the cell that are no
        /// longer in the work code grid cannot be ticked, so they disappear after OK. Cancel leaves
        /// the cell unchanged. With no work codes registered, a message is shown instead of an
        /// empty dialog.
        /// </summary>
        private void EditWorkCodeSelectionCell(DataGridView grid, int rowIndex, string columnName, string title, string message)
        {
            if (rowIndex < 0 || rowIndex >= grid.Rows.Count) return;
            if (!grid.Columns.Contains(columnName)) return;

            var codes = GetGridColumnValues(dgvWorkCodes, "code");
            if (codes.Count == 0)
            {
                MessageBox.Show("勤務の種類タブに勤務を登録してください。", "勤務未登録", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var current = Convert.ToString(grid.Rows[rowIndex].Cells[columnName].Value) ?? string.Empty;
            // A null result means the dialog was cancelled or closed. That is different from OK
            // with nothing ticked, which writes an empty string.
            var selected = ShowCheckedListSelectionDialog(title, message, codes, SplitSelections(current));
            if (selected == null) return;

            // The value is assigned directly, not through an editor, so the preview is refreshed
            // here explicitly.
            grid.Rows[rowIndex].Cells[columnName].Value = string.Join(",", selected);
            RefreshYamlPreview();
        }

        /// <summary>
        /// The "target" weekday cell of the recurring grid is never typed into. Its edit is
        /// cancelled and the weekday checklist opens.
        /// </summary>
        private void dgvRecurring_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (dgvRecurring.Columns[e.ColumnIndex].Name != "target") return;
            e.Cancel = true;
            EditRecurringTargetWeekdays(e.RowIndex);
        }

        /// <summary>
        /// Double-click entry point for the weekday checklist.
        /// </summary>
        private void dgvRecurring_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (dgvRecurring.Columns[e.ColumnIndex].Name != "target") return;
            EditRecurringTargetWeekdays(e.RowIndex);
        }

        /// <summary>
        /// The chosen weekdays are written in Monday-to-Sunday order, whatever order they were
        /// ticked in. Example: ticking Friday and then Monday stores "月曜・金曜". Text in the cell that
        /// does not match a listed weekday is dropped after OK.
        /// </summary>
        private void EditRecurringTargetWeekdays(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= dgvRecurring.Rows.Count) return;

            var weekdays = new List<string> { "月曜", "火曜", "水曜", "木曜", "金曜", "土曜", "日曜" };
            var current = Convert.ToString(dgvRecurring.Rows[rowIndex].Cells["target"].Value) ?? string.Empty;
            var selected = ShowCheckedListSelectionDialog("対象曜日", "対象にする曜日を選択してください。", weekdays, SplitSelections(current));
            if (selected == null) return;

            dgvRecurring.Rows[rowIndex].Cells["target"].Value = string.Join("・", selected);
            RefreshYamlPreview();
        }

        /// <summary>
        /// Splits stored text on half-width commas, ideographic commas, middle dots, slashes, and
        /// half- or full-width spaces. Any of these separators therefore pre-ticks correctly.
        /// Example: "早,日・夜" gives {早, 日, 夜}.
        /// </summary>
        private static HashSet<string> SplitSelections(string current)
        {
            return current.Split(new[] { ',', '、', '・', '/', ' ', '　' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim())
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .ToHashSet();
        }

        /// <summary>
        /// Shows a modal fixed-size checklist and returns the ticked items in list order, or null
        /// unless OK was pressed. Enter triggers OK and Escape triggers Cancel through AcceptButton
        /// and CancelButton. The using blocks dispose the form and its controls when it closes.
        /// </summary>
        private static List<string> ShowCheckedListSelectionDialog(string title, string message, IReadOnlyList<string> items, HashSet<string> selectedItems)
        {
            using (var form = new Form())
            using (var label = new Label())
            using (var list = new CheckedListBox())
            using (var ok = new Button())
            using (var cancel = new Button())
            {
                form.Text = title;
                form.StartPosition = FormStartPosition.CenterParent;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ClientSize = new Size(380, 430);

                label.Left = 12;
                label.Top = 12;
                label.Width = 350;
                label.Height = 36;
                label.Text = message;

                list.Left = 12;
                list.Top = 54;
                list.Width = 350;
                list.Height = 300;
                // With CheckOnClick a single click toggles a box. Without it, the first click only
                // selects the row.
                list.CheckOnClick = true;
                foreach (var item in items)
                {
                    var index = list.Items.Add(item);
                    // Pre-selected values that are not among the items are ignored, because only
                    // listed items can be ticked.
                    if (selectedItems.Contains(item)) list.SetItemChecked(index, true);
                }

                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Left = 206;
                ok.Width = 75;
                ok.Top = 372;

                cancel.Text = "キャンセル";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.Left = 287;
                cancel.Width = 75;
                cancel.Top = 372;

                form.Controls.Add(label);
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                if (form.ShowDialog() != DialogResult.OK) return null;
                // CheckedItems is read before the using blocks dispose the list. The items are
                // cast to string because only strings were added.
                return list.CheckedItems.Cast<string>().ToList();
            }
        }

        /// <summary>
        /// A combo cell normally commits only when the user leaves the cell. Committing while it is
        /// still dirty raises CellValueChanged straight away, so choosing a time band locks or
        /// unlocks the time cells at once.
        /// </summary>
        private void dgvAbsenceRequests_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // コンボボックス列の変更をすぐに確定し、時間入力欄の編集可否へ反映させる。
            if (dgvAbsenceRequests.IsCurrentCellDirty)
            {
                dgvAbsenceRequests.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Only the "staff" and "time" columns trigger extra work. Other column changes in this
        /// grid do nothing here.
        /// </summary>
        private void dgvAbsenceRequests_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;

            var columnName = dgvAbsenceRequests.Columns[e.ColumnIndex].Name;
            var row = dgvAbsenceRequests.Rows[e.RowIndex];

            if (columnName == "staff")
            {
                // 欠勤者を選んだら、欠勤区分と時間帯の空欄だけ既定値を入れる。
                ApplyDefaultAbsenceValuesAfterStaffSelected(row);
                // Setting defaults can change "time", so the time cells' state is updated after
                // the defaults are applied.
                UpdateAbsenceTimeInputCells(row);
                RefreshYamlPreview();
                return;
            }

            if (columnName == "time")
            {
                UpdateAbsenceTimeInputCells(row);
                RefreshYamlPreview();
            }
        }

        /// <summary>
        /// After a staff member is chosen, a blank absence type becomes "休" and a blank time band
        /// becomes "終日". Values already filled in are kept. A blank staff cell leaves the row as it
        /// is.
        /// </summary>
        private void ApplyDefaultAbsenceValuesAfterStaffSelected(DataGridViewRow row)
        {
            if (!dgvAbsenceRequests.Columns.Contains("staff")) return;

            var staffName = Convert.ToString(row.Cells["staff"].Value)?.Trim() ?? string.Empty;
            if (string.IsNullOrWhiteSpace(staffName)) return;

            if (dgvAbsenceRequests.Columns.Contains("type"))
            {
                var absenceType = Convert.ToString(row.Cells["type"].Value)?.Trim() ?? string.Empty;
                if (string.IsNullOrWhiteSpace(absenceType)) row.Cells["type"].Value = "休";
            }

            if (dgvAbsenceRequests.Columns.Contains("time"))
            {
                var absenceTime = Convert.ToString(row.Cells["time"].Value)?.Trim() ?? string.Empty;
                if (string.IsNullOrWhiteSpace(absenceTime)) row.Cells["time"].Value = "終日";
            }
        }

        /// <summary>
        /// Applies the locked or unlocked state to each added row in the reported range. The bounds
        /// check protects against an index past the end. The new-row placeholder is skipped by
        /// UpdateAbsenceTimeInputCells.
        /// </summary>
        private void dgvAbsenceRequests_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            for (int i = 0; i < e.RowCount; i++)
            {
                var rowIndex = e.RowIndex + i;
                if (rowIndex >= 0 && rowIndex < dgvAbsenceRequests.Rows.Count)
                {
                    UpdateAbsenceTimeInputCells(dgvAbsenceRequests.Rows[rowIndex]);
                }
            }
        }

        /// <summary>
        /// Blocks editing of start and end time unless the row's time band is "時間指定". ReadOnly
        /// already marks these cells, so this is a second guard for any edit started by other
        /// means.
        /// </summary>
        private void dgvAbsenceRequests_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            var columnName = dgvAbsenceRequests.Columns[e.ColumnIndex].Name;
            if (columnName != "startTime" && columnName != "endTime") return;

            if (!IsAbsenceTimeSpecified(dgvAbsenceRequests.Rows[e.RowIndex]))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Re-evaluates every row's time cells, for example after rows are filled in bulk without
        /// RowsAdded handling each value change.
        /// </summary>
        private void ApplyAbsenceTimeInputCellStates()
        {
            foreach (DataGridViewRow row in dgvAbsenceRequests.Rows)
            {
                UpdateAbsenceTimeInputCells(row);
            }
        }

        /// <summary>
        /// Enables both time cells only when a specific time is chosen. Null rows and the new-row
        /// placeholder are left alone.
        /// </summary>
        private void UpdateAbsenceTimeInputCells(DataGridViewRow row)
        {
            if (row == null || row.IsNewRow) return;

            bool enabled = IsAbsenceTimeSpecified(row);
            SetAbsenceTimeCellState(row, "startTime", enabled);
            SetAbsenceTimeCellState(row, "endTime", enabled);
        }

        /// <summary>
        /// Without a "time" column this always returns false, so the time cells stay locked.
        /// </summary>
        private bool IsAbsenceTimeSpecified(DataGridViewRow row)
        {
            if (!dgvAbsenceRequests.Columns.Contains("time")) return false;
            var timeBand = Convert.ToString(row.Cells["time"].Value)?.Trim() ?? string.Empty;
            return timeBand == "時間指定";
        }

        /// <summary>
        /// An enabled cell is white and editable. A disabled cell turns grey, becomes read-only and
        /// loses its value. Switching a row's band away from "時間指定" therefore erases any start or
        /// end time entered earlier.
        /// </summary>
        private void SetAbsenceTimeCellState(DataGridViewRow row, string columnName, bool enabled)
        {
            if (!dgvAbsenceRequests.Columns.Contains(columnName)) return;

            var cell = row.Cells[columnName];
            cell.ReadOnly = !enabled;

            if (enabled)
            {
                cell.Style.BackColor = Color.White;
                cell.Style.ForeColor = Color.FromArgb(30, 30, 30);
                cell.ToolTipText = "時間指定時のみ入力します。例：09:00";
            }
            else
            {
                cell.Style.BackColor = Color.FromArgb(235, 235, 235);
                cell.Style.ForeColor = Color.FromArgb(130, 130, 130);
                cell.ToolTipText = "時間帯で「時間指定」を選んだ時だけ入力できます。";

                if (!string.IsNullOrWhiteSpace(Convert.ToString(cell.Value)))
                {
                    cell.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Converts typed or pasted text in checkbox columns into a bool. Values that are already
        /// bool pass through. When TryParseJapaneseBoolean fails, ParsingApplied stays false and
        /// the grid falls back to its own parsing.
        /// </summary>
        private void Grid_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            if (sender is DataGridView grid && e.ColumnIndex >= 0 && grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                if (e.Value is bool) return;

                var text = Convert.ToString(e.Value)?.Trim();

                // チェックボックス列の空白セルはチェック解除として扱う。
                if (string.IsNullOrEmpty(text))
                {
                    // Setting ParsingApplied tells the grid that e.Value is final, so it does not
                    // try to convert the empty text again.
                    e.Value = false;
                    e.ParsingApplied = true;
                    return;
                }

                if (TryParseJapaneseBoolean(text, out var boolValue))
                {
                    e.Value = boolValue;
                    e.ParsingApplied = true;
                }
            }
        }
    }
}
