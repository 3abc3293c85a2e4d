/*
 * Turns everything entered on the form into one YAML request text. The text holds the header
 * fields, the target year and month, fixed output and rule instructions written as sentences,
 * every input grid as a list of mappings, the night-shift settings, the computed return-shift
 * prohibitions and the free-text special conditions. All user text goes through YamlQuote, so each
 * text scalar is a double-quoted, escaped string. Numbers and booleans are written bare only where
 * the code derives them. AppendYamlGrid is the shared row writer, and per-grid delegates can
 * replace cell values or add extra lines.
 */
using System.Text;

namespace ShiftRequestTool;

public partial class Form1
{
    // ===================== 送信用YAML =====================

    /// <summary>
    /// 画面の入力内容すべてから、ChatGPT / Gemini へ渡す1つのYAMLを作る。
    /// </summary>
    private string BuildYamlPreview()
    {
        var sb = new StringBuilder();
        // The non-short-circuit & runs both TryParse calls, so year and month are both assigned.
        // hasMonth is true only for a year of 1 or more and a month from 1 to 12, which
        // DaysInMonth and ExpandRecurringDates below rely on.
        bool hasMonth = int.TryParse(cboYear.Text, out int year) & int.TryParse(cboMonth.Text, out int month) && year >= 1 && month >= 1 && month <= 12;
        // Blank code boxes fall back to 夜, 明 and 休. The same values feed the rule sentences,
        // night_rules and GetWorkCodesByMarker, so all of them agree.
        string nightCode = string.IsNullOrWhiteSpace(cboNightEntryCode.Text) ? "夜" : cboNightEntryCode.Text.Trim();
        string afterCode = string.IsNullOrWhiteSpace(cboAfterNightCode.Text) ? "明" : cboAfterNightCode.Text.Trim();
        string restCode = string.IsNullOrWhiteSpace(cboPostNightRestCode.Text) ? "休" : cboPostNightRestCode.Text.Trim();
        int standardHoliday = (int)numStandardHoliday.Value;

        sb.AppendLine("# シフト作成依頼ファイル：このファイルの条件をすべて守って、対象月のシフトをCSVで作成してください。");
        sb.AppendLine($"request_name: {YamlQuote(txtRequestName.Text)}");
        sb.AppendLine("facility:");
        sb.AppendLine($"  name: {YamlQuote(txtFacilityName.Text)}");
        sb.AppendLine($"  department: {YamlQuote(txtDepartmentName.Text)}");
        sb.AppendLine($"  type: {YamlQuote(cboFacilityType.Text)}");
        sb.AppendLine($"  shift_system: {YamlQuote(cboShiftSystem.Text)}");
        sb.AppendLine("target:");
        // A valid target is written as bare numbers. Otherwise the raw box text is quoted so the
        // output stays valid YAML.
        sb.AppendLine($"  year: {(hasMonth ? year.ToString() : YamlQuote(cboYear.Text))}");
        sb.AppendLine($"  month: {(hasMonth ? month.ToString() : YamlQuote(cboMonth.Text))}");
        if (hasMonth)
        {
            sb.AppendLine($"  days_in_month: {DateTime.DaysInMonth(year, month)}");
        }

        sb.AppendLine($"  standard_holidays: {standardHoliday}");

        sb.AppendLine("output:");
        sb.AppendLine("  format: \"CSV\"");
        sb.AppendLine("  columns: [\"date\", \"weekday\", \"staff_name\", \"work_code\"]");
        sb.AppendLine("  date_format: \"yyyy/MM/dd\"");
        sb.AppendLine("  rows: \"1行＝職員1人×1日。staff の全職員について、対象月の1日から末日まですべての日付を1行ずつ出力する\"");
        sb.AppendLine("  work_code: \"work_codes または absence_codes の code だけを使う\"");
        sb.AppendLine("rules:");
        // The rule sentences embed the current codes and holiday count, so they match the
        // structured sections written later.
        sb.AppendLine($"  - {YamlQuote($"公休数：各職員の『休』の日数を staff_holidays の count と完全一致させる。指定のない職員は standard_holidays（{standardHoliday}日）と一致させる")}");
        sb.AppendLine($"  - {YamlQuote($"夜勤：『{nightCode}』の翌日は必ず『{afterCode}』、『{afterCode}』の翌日は『{restCode}』（明け翌日休み：{cboPostNightRest.Text}）にする。『{afterCode}』は前日が『{nightCode}』の時だけ使う")}");
        sb.AppendLine($"  - {YamlQuote("戻り勤務：return_shift_prohibitions の並び（前日より翌日の開始時刻が早くなる並び）は禁止")}");
        sb.AppendLine($"  - {YamlQuote("連勤：各職員の maxConsecutive（最大連勤日数）を超えて連続勤務させない")}");
        sb.AppendLine($"  - {YamlQuote("勤務可能コード：各職員の codes にない勤務は割り当てない")}");
        sb.AppendLine($"  - {YamlQuote("必要人数：staffing_requirements の日種別（day）ごとに、勤務コード（code）の人数を count 以上にする")}");
        sb.AppendLine($"  - {YamlQuote("希望休・休暇：absence_requests の日付と休みの種類をそのまま入れる")}");

        AppendYamlGrid(sb, "work_codes", dgvWorkCodes);
        AppendYamlGrid(sb, "absence_codes", dgvAbsenceCodes);
        // Staff rows use StaffYamlValue for codes and maxConsecutive. Each row also gets an extra
        // maxConsecutiveRule line built from the text in cell 8, which is read by position.
        AppendYamlGrid(sb, "staff", dgvStaff, StaffYamlValue,
            row => [$"maxConsecutiveRule: {YamlQuote(BuildMaxConsecutiveRuleText(ParseMaxConsecutiveWorkDays(GetCellText(row, 8))))}"]);
        AppendYamlGrid(sb, "lifecycle", dgvLifecycle);
        AppendYamlGrid(sb, "staffing_requirements", dgvStaffingRequirements);
        AppendYamlGrid(sb, "time_band_requirements", dgvTimeBandRequirements);
        AppendYamlGrid(sb, "pair_rules", dgvPairRules);
        AppendYamlGrid(sb, "level_rules", dgvLevelRules);
        AppendYamlGrid(sb, "allocation_priority", dgvAllocationPriority);
        AppendYamlGrid(sb, "workload_common_rules", dgvWorkloadRules);
        AppendYamlGrid(sb, "workload_personal_rules", dgvPersonalWorkloadRules);

        sb.AppendLine("night_rules:");
        sb.AppendLine($"  night_entry_code: {YamlQuote(nightCode)}");
        sb.AppendLine($"  after_night_code: {YamlQuote(afterCode)}");
        sb.AppendLine($"  post_night_rest: {YamlQuote(cboPostNightRest.Text)}");
        sb.AppendLine($"  post_night_rest_code: {YamlQuote(restCode)}");
        sb.AppendLine($"  after_night_counts_for_staffing: {YamlBool(chkAfterNightCounts.Checked)}");
        sb.AppendLine($"  after_night_counts_as_holiday: {YamlBool(chkAfterNightHoliday.Checked)}");
        sb.AppendLine($"  prohibit_work_on_after_night: {YamlBool(chkProhibitAfterNightWork.Checked)}");
        sb.AppendLine($"  prohibit_training_on_after_night: {YamlBool(chkProhibitAfterNightTraining.Checked)}");
        sb.AppendLine($"  night_related_codes: {YamlList(GetWorkCodesByMarker(nightCode, afterCode))}");

        var prohibited = BuildReturnShiftProhibitedSequences();
        // An empty list is written inline as []. Otherwise each sequence becomes a mapping of the
        // two codes and their start times, converted from minutes by MinutesToTimeText.
        sb.AppendLine(prohibited.Count == 0 ? "return_shift_prohibitions: []" : "return_shift_prohibitions:");
        foreach (var sequence in prohibited)
        {
            sb.AppendLine($"  - previous: {YamlQuote(sequence.PreviousCode)}");
            sb.AppendLine($"    previous_start: {YamlQuote(MinutesToTimeText(sequence.PreviousStart))}");
            sb.AppendLine($"    next: {YamlQuote(sequence.NextCode)}");
            sb.AppendLine($"    next_start: {YamlQuote(MinutesToTimeText(sequence.NextStart))}");
        }

        AppendYamlGrid(sb, "staff_holidays", dgvStaffHoliday);
        // Start and end times are left out when IsAbsenceTimeSpecified is false for the row,
        // because AppendYamlGrid skips any column whose value is null.
        AppendYamlGrid(sb, "absence_requests", dgvAbsenceRequests, (row, column) =>
            (column.Name == "startTime" || column.Name == "endTime") && !IsAbsenceTimeSpecified(row) ? null : YamlCell(row.Cells[column.Index]));
        AppendYamlGrid(sb, "monthly_events", dgvMonthlyEvents);
        AppendYamlGrid(sb, "sudden_changes", dgvSuddenChanges);
        AppendYamlGrid(sb, "temporary_staff", dgvTemporaryStaff, StaffYamlValue);
        AppendYamlGrid(sb, "temporary_assignments", dgvTemporaryAssignments);
        // Each recurring rule gets a dates list for the target month, built from the frequency in
        // cell 3 and the targets in cell 4. No line is added when the month is invalid or when
        // nothing expands.
        AppendYamlGrid(sb, "recurring_rules", dgvRecurring, null, row =>
        {
            if (!hasMonth) return [];
            var dates = ExpandRecurringDates(GetCellText(row, 3), GetCellText(row, 4), year, month);
            return dates.Count == 0 ? [] : [$"dates: {YamlList(dates.Select(d => d.ToString("yyyy/MM/dd")))}"];
        });

        // Line endings are normalised to \n and trailing blank lines are dropped before the text
        // is written as a literal block.
        string special = txtSpecialConditions.Text.Replace("\r\n", "\n").Replace('\r', '\n').TrimEnd('\n');
        if (special.Trim().Length == 0)
        {
            sb.AppendLine("special_conditions: \"\"");
        }
        else
        {
            // If the first line starts with whitespace, the explicit indentation indicator |2 is
            // needed. Without it, YAML would take the block's indentation from that first line and
            // lose the leading spaces.
            sb.AppendLine(char.IsWhiteSpace(special[0]) ? "special_conditions: |2" : "special_conditions: |");
            foreach (string line in special.Split('\n'))
            {
                // Empty lines are written with no indentation, and they still count as blank
                // content lines inside the block.
                sb.AppendLine(line.Length == 0 ? string.Empty : "  " + line);
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// 表の各行を、列名（Name）をキーにしたYAMLの一覧として書く。空の行は書かない。
    /// </summary>
    private static void AppendYamlGrid(StringBuilder sb, string key, DataGridView grid,
        Func<DataGridViewRow, DataGridViewColumn, string> valueOf = null, Func<DataGridViewRow, IEnumerable<string>> extraLines = null)
    {
        // Without a delegate, every column is written through YamlCell.
        valueOf ??= (row, column) => YamlCell(row.Cells[column.Index]);
        // A row is kept if any of its cells is a checked bool, or holds non-blank text and is not
        // a checkbox cell. So a row whose only entries are unchecked boxes, or checkbox cells
        // holding text, counts as empty and is not written.
        var rows = grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow && row.Cells.Cast<DataGridViewCell>().Any(cell =>
            cell.Value is bool flag ? flag : !string.IsNullOrWhiteSpace(Convert.ToString(cell.Value)) && !(cell is DataGridViewCheckBoxCell))).ToList();

        if (rows.Count == 0)
        {
            sb.AppendLine($"{key}: []");
            return;
        }

        // A comment line lists each column's Name with its header text, ahead of the list.
        sb.AppendLine("# " + string.Join(" / ", grid.Columns.Cast<DataGridViewColumn>().Select(column => $"{column.Name}={column.HeaderText}")));
        sb.AppendLine($"{key}:");
        foreach (DataGridViewRow row in rows)
        {
            // The first key written for a row carries the list marker. Later keys and any extra
            // lines line up under it with four spaces.
            string prefix = "  - ";
            foreach (DataGridViewColumn column in grid.Columns)
            {
                string value = valueOf(row, column);
                // A null from valueOf leaves that key out for this row only.
                if (value == null) continue;
                sb.AppendLine($"{prefix}{column.Name}: {value}");
                prefix = "    ";
            }

            foreach (string line in extraLines?.Invoke(row) ?? [])
            {
                sb.AppendLine(prefix + line);
            }
        }
    }

    /// <summary>職員表・応援職員表：入れる勤務は一覧、最大連勤日数は数値で書く。</summary>
    private static string StaffYamlValue(DataGridViewRow row, DataGridViewColumn column)
    {
        string text = Convert.ToString(row.Cells[column.Index].Value) ?? string.Empty;
        // codes is split into a YAML list, and maxConsecutive is written as the parsed number
        // without quotes. Every other column falls back to YamlCell.
        return column.Name switch
        {
            "codes" => YamlList(SplitSelections(text)),
            "maxConsecutive" => ParseMaxConsecutiveWorkDays(text).ToString(),
            _ => YamlCell(row.Cells[column.Index])
        };
    }

    private static string YamlCell(DataGridViewCell cell)
    {
        if (cell is DataGridViewCheckBoxCell)
        {
            // Checkbox cells become bare true or false, whether they hold a bool or text.
            return YamlBool(IsCheckedValue(cell.Value));
        }

        // Text is trimmed and quoted. A null value becomes an empty quoted string.
        return YamlQuote(Convert.ToString(cell.Value)?.Trim() ?? string.Empty);
    }

    private static string YamlBool(bool value) => value ? "true" : "false";

    private static string YamlList(IEnumerable<string> values) => "[" + string.Join(", ", values.Select(YamlQuote)) + "]";

    /// <summary>入力された文字がそのままでもYAMLとして壊れないよう、ダブルクォートで囲んでエスケープする。</summary>
    private static string YamlQuote(string text)
    {
        // Backslash, double quote, newline, carriage return and tab use YAML escapes. Other
        // control characters become \x plus two hex digits; for example, character 1 becomes \x01.
        // Every control character is at most 0x9F, so two digits always suffice, and the result
        // never spans more than one line.
        var sb = new StringBuilder("\"");
        foreach (char ch in text ?? string.Empty)
        {
            switch (ch)
            {
                case '\\': sb.Append("\\\\"); break;
                case '"': sb.Append("\\\""); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (char.IsControl(ch)) sb.Append($"\\x{(int)ch:X2}");
                    else sb.Append(ch);
                    break;
            }
        }

        return sb.Append('"').ToString();
    }

    /// <summary>
    /// 固定予定（毎週・隔週・毎月第1〜第5・毎月最終）を対象月の日付に展開する。日付にならない予定は空。
    /// </summary>
    private static List<DateTime> ExpandRecurringDates(string frequency, string target, int year, int month)
    {
        frequency = (frequency ?? string.Empty).Trim();
        // days holds every date of the target month, in order.
        var days = Enumerable.Range(1, DateTime.DaysInMonth(year, month)).Select(day => new DateTime(year, month, day)).ToList();
        var result = new List<DateTime>();

        foreach (string token in SplitSelections(target ?? string.Empty))
        {
            // Each target is matched by its first character against this string, whose index
            // equals DayOfWeek, running from Sunday as 0 to Saturday as 6. Tokens that start with
            // any other character are skipped.
            int weekday = "日月火水木金土".IndexOf(token[0]);
            if (weekday < 0) continue;

            // Every weekday occurs 4 or 5 times in any month, so matches is never empty and 毎月最終
            // always has a last date.
            var matches = days.Where(d => (int)d.DayOfWeek == weekday).ToList();
            // 隔週 takes occurrences 0, 2 and 4. 毎月第n parses the text after the three-character
            // prefix and adds nothing when n is larger than the number of occurrences; for
            // example, 毎月第5 in a month with four Mondays adds nothing. Frequencies not matched
            // here also add nothing.
            if (frequency == "毎週") result.AddRange(matches);
            else if (frequency == "隔週") result.AddRange(matches.Where((d, i) => i % 2 == 0));
            else if (frequency == "毎月最終") result.Add(matches[matches.Count - 1]);
            else if (frequency.StartsWith("毎月第") && int.TryParse(frequency.Substring(3), out int n) && n >= 1 && n <= matches.Count) result.Add(matches[n - 1]);
        }

        // Distinct removes a date added twice when the same weekday is listed more than once, and
        // the result is sorted.
        return result.Distinct().OrderBy(d => d).ToList();
    }
}
