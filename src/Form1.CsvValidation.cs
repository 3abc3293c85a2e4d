/*
 * Checks a pasted one-month shift CSV against the rules entered in the form's grids and combo
 * boxes, and returns a list of errors and warnings. ValidateShiftCsvText parses the text into
 * rows, drops rows outside the selected month and duplicate staff/date rows, and builds a
 * per-staff, per-date schedule. It then runs each rule check in turn over that schedule, and every
 * check appends to one shared issue list. The helpers read year, month, code names and limits live
 * from the form's controls, so results follow the current UI state.
 */
using System.Data;
using System.Text;
using System.Text.Json;

namespace ShiftRequestTool;

public partial class Form1 : Form
{
    private List<ValidationIssue> ValidateShiftCsvText(string csvText)
    {
        var issues = new List<ValidationIssue>();
        // Parse errors go into the same list, so an early return still carries them alongside the
        // "no rows" error.
        var rows = ParseScheduleCsv(csvText, issues);
        if (rows.Count == 0)
        {
            AddValidationIssue(issues, "エラー", "CSV読込", "", "", "検証対象のCSV行を読み取れません。", "AI出力のCSV部分だけを貼り付けてください。");
            return issues;
        }

        // An unparsable year or month in the combo boxes falls back to today's, the same fallback
        // TryParseCsvDate uses, so both agree on the target month.
        int year = int.TryParse(cboYear.Text, out int y) ? y : DateTime.Today.Year;
        int month = int.TryParse(cboMonth.Text, out int m) ? m : DateTime.Today.Month;
        DateTime start = new(year, month, 1);
        DateTime end = new(year, month, DateTime.DaysInMonth(year, month));

        var staffNames = GetRegisteredStaffNames();
        var staffSet = new HashSet<string>(staffNames, StringComparer.OrdinalIgnoreCase);
        var schedule = new Dictionary<string, Dictionary<DateTime, ScheduleCsvRow>>(StringComparer.OrdinalIgnoreCase);
        var duplicateKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        foreach (var row in rows)
        {
            if (row.Date < start || row.Date > end)
            {
                AddValidationIssue(issues, "警告", "対象年月", row.StaffName, row.Date.ToString("yyyy/MM/dd"), "対象月外の日付が含まれています。", "この検証では対象年月の範囲外は判定対象外です。");
                continue;
            }
            // An unregistered name gets an error but, with no continue, its row still goes into
            // the schedule, so it still counts in ValidateStaffingRequirements.
            if (!staffSet.Contains(row.StaffName))
            {
                AddValidationIssue(issues, "エラー", "職員名", row.StaffName, row.Date.ToString("yyyy/MM/dd"), "職員タブに登録されていない職員がCSVに含まれています。", "登録職員以外を勝手に配置しないためです。");
            }
            // Staff names compare case-insensitively here and in the schedule dictionary, so "a"
            // and "A" on the same day count as a duplicate.
            string key = $"{row.StaffName}|{row.Date:yyyyMMdd}";
            // The first row for a staff/date pair is kept; every later copy is reported and
            // dropped, so the later checks see one code per cell.
            if (!duplicateKeys.Add(key))
            {
                AddValidationIssue(issues, "エラー", "重複", row.StaffName, row.Date.ToString("yyyy/MM/dd"), "同じ職員・同じ日付の行が複数あります。", "1人1日1コードにしないと公休数や夜勤整合性を正しく確認できません。");
                continue;
            }
            if (!schedule.TryGetValue(row.StaffName, out var perStaff))
            {
                perStaff = new Dictionary<DateTime, ScheduleCsvRow>();
                schedule[row.StaffName] = perStaff;
            }
            perStaff[row.Date] = row;
        }

        // Only registered staff are checked for full coverage. Each missing day gives its own
        // error, so a staff member with no rows gets one error per day of the month.
        foreach (var staff in staffNames)
        {
            for (DateTime d = start; d <= end; d = d.AddDays(1))
            {
                if (!schedule.TryGetValue(staff, out var perStaff) || !perStaff.ContainsKey(d))
                {
                    AddValidationIssue(issues, "エラー", "未入力", staff, d.ToString("yyyy/MM/dd"), "この職員の日付行がCSVにありません。", "公休数・連勤・夜勤整合性を検証できないため、全職員・全日付の行が必要です。");
                }
            }
        }

        // The rule checks read the filtered schedule only. Missing cells are usually skipped or
        // treated as a mismatch, because the loop above already reported them.
        ValidatePublicHolidayCounts(schedule, staffNames, issues);
        ValidateRequestedAbsences(schedule, start, end, issues);
        ValidateNightSequence(schedule, staffNames, start, end, issues);
        ValidateMonthBoundaryNightCarryover(schedule, staffNames, start, end, issues);
        ValidateReturnShift(schedule, staffNames, start, end, issues);
        ValidateMaxConsecutiveWork(schedule, staffNames, start, end, issues);
        ValidateAvailableWorkCodes(schedule, staffNames, issues);
        ValidateStaffingRequirements(schedule, start, end, issues);

        return issues;
    }

    private List<ScheduleCsvRow> ParseScheduleCsv(string csvText, List<ValidationIssue> issues)
    {
        var result = new List<ScheduleCsvRow>();
        if (string.IsNullOrWhiteSpace(csvText)) return result;

        // Line endings are normalised before splitting. Blank lines and Markdown code-fence lines
        // (starting with ```) are removed, so pasted chat output with ``` wrappers still parses.
        var lines = csvText.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n')
            .Select(l => l.Trim())
            .Where(l => !string.IsNullOrWhiteSpace(l) && !l.StartsWith("```"))
            .ToList();

        int headerIndex = -1;
        List<string> headers = [];
        for (int i = 0; i < lines.Count; i++)
        {
            var cols = ParseCsvLine(lines[i]);
            string joined = string.Join("|", cols).ToLowerInvariant();
            // The first line that mentions a date, staff and code word in any of its cells counts
            // as the header; lines above it are ignored.
            if ((joined.Contains("date") || joined.Contains("日付")) && (joined.Contains("staff") || joined.Contains("職員")) && (joined.Contains("work_code") || joined.Contains("勤務")))
            {
                headerIndex = i;
                headers = cols;
                break;
            }
        }

        // With no header line, the columns default to date=0, staff=2, code=3 and parsing starts
        // at the first line. For example "5,Mon,A,D" reads as day 5, staff "A", code "D".
        int colDate = 0, colStaff = 2, colCode = 3;
        if (headerIndex >= 0)
        {
            colDate = FindCsvColumn(headers, "date", "日付");
            colStaff = FindCsvColumn(headers, "staff_name", "staff", "職員名", "職員");
            colCode = FindCsvColumn(headers, "work_code", "勤務コード", "コード", "勤務");
            // If any of the three columns can't be matched, parsing stops with no rows, and the
            // caller then also adds its "no rows" error.
            if (colDate < 0 || colStaff < 0 || colCode < 0)
            {
                AddValidationIssue(issues, "エラー", "CSV列", "", "", "必要列を特定できません。", "date / staff_name / work_code の列名を含めてください。");
                return result;
            }
        }

        for (int i = headerIndex >= 0 ? headerIndex + 1 : 0; i < lines.Count; i++)
        {
            var cols = ParseCsvLine(lines[i]);
            // Lines too short to reach every needed column are skipped without an issue.
            if (cols.Count <= Math.Max(colDate, Math.Max(colStaff, colCode))) continue;
            string staff = cols[colStaff].Trim();
            string code = cols[colCode].Trim();
            // A row with both staff and code blank is skipped silently. A row missing only one of
            // them is reported below, after the date is checked.
            if (string.IsNullOrWhiteSpace(staff) && string.IsNullOrWhiteSpace(code)) continue;
            if (!TryParseCsvDate(cols[colDate], out DateTime date))
            {
                AddValidationIssue(issues, "エラー", "日付", staff, cols[colDate], "日付を読み取れません。", "yyyy/MM/dd、yyyy-MM-dd、または日だけの形式にしてください。");
                continue;
            }
            if (string.IsNullOrWhiteSpace(staff) || string.IsNullOrWhiteSpace(code))
            {
                AddValidationIssue(issues, "エラー", "CSV値", staff, date.ToString("yyyy/MM/dd"), "職員名または勤務コードが空です。", "全職員・全日付に勤務コードまたは休暇コードを入れてください。");
                continue;
            }
            // The time part of the date is dropped so dictionary lookups by calendar day match.
            result.Add(new ScheduleCsvRow { StaffName = staff, Date = date.Date, WorkCode = code, RawLine = lines[i] });
        }

        return result;
    }

    private bool TryParseCsvDate(string text, out DateTime date)
    {
        date = default;
        // Surrounding quotes are stripped and hyphens become slashes, so "2024-04-05" and
        // "2024/04/05" take the same path.
        text = (text ?? "").Trim().Trim('"').Replace('-', '/');
        int baseYear = int.TryParse(cboYear.Text, out int y) ? y : DateTime.Today.Year;
        int baseMonth = int.TryParse(cboMonth.Text, out int m) ? m : DateTime.Today.Month;
        // A bare number from 1 to 31 is a day of the selected month. A day past the month's end
        // fails rather than rolling over; for example "31" in a 30-day month returns false.
        if (int.TryParse(text, out int day) && day >= 1 && day <= 31)
        {
            if (day <= DateTime.DaysInMonth(baseYear, baseMonth))
            {
                date = new DateTime(baseYear, baseMonth, day);
                return true;
            }
            return false;
        }
        // A "M/d" value gets the selected year put in front before parsing, so "4/5" becomes the
        // 5th of April in that year.
        if (System.Text.RegularExpressions.Regex.IsMatch(text, @"^\d{1,2}/\d{1,2}$") && DateTime.TryParse($"{baseYear}/{text}", out DateTime md))
        {
            date = md.Date;
            return true;
        }
        // Anything else goes to DateTime.TryParse with the current culture, so a full date from
        // another month or year can parse and is then flagged by the caller's range check.
        if (DateTime.TryParse(text, out DateTime parsed))
        {
            date = parsed.Date;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Splits one line on commas outside double quotes and trims each field. A doubled quote inside
    /// a quoted field gives one literal quote. For example a,"b,c",d gives ["a", "b,c", "d"]. It
    /// always returns at least one field.
    /// </summary>
    private static List<string> ParseCsvLine(string line)
    {
        var result = new List<string>();
        var sb = new StringBuilder();
        bool inQuote = false;
        for (int i = 0; i < line.Length; i++)
        {
            char ch = line[i];
            if (ch == '"')
            {
                if (inQuote && i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
                else inQuote = !inQuote;
            }
            else if (ch == ',' && !inQuote)
            {
                result.Add(sb.ToString().Trim());
                sb.Clear();
            }
            else sb.Append(ch);
        }
        result.Add(sb.ToString().Trim());
        return result;
    }

    /// <summary>
    /// Tries the names in priority order, testing each against every header before the next name. A
    /// header matches if it equals or contains the name, so "staff" also matches a "staff_name"
    /// header. Returns -1 if nothing matches.
    /// </summary>
    private static int FindCsvColumn(List<string> headers, params string[] names)
    {
        foreach (var n in names)
        {
            string target = n.ToLowerInvariant();
            for (int i = 0; i < headers.Count; i++)
            {
                string h = headers[i].Trim().Trim('"').ToLowerInvariant();
                if (h == target || h.Contains(target)) return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Reads column 0 of the staff grid and keeps the first spelling of each name. Duplicates are
    /// removed case-insensitively and blanks are skipped.
    /// </summary>
    private List<string> GetRegisteredStaffNames()
    {
        var list = new List<string>();
        foreach (DataGridViewRow row in dgvStaff.Rows)
        {
            if (row.IsNewRow) continue;
            string name = GetCellText(row, 0);
            if (!string.IsNullOrWhiteSpace(name) && !list.Contains(name, StringComparer.OrdinalIgnoreCase)) list.Add(name);
        }
        return list;
    }

    /// <summary>
    /// Requires the count of exact "休" codes to equal the target. The target comes from the
    /// per-staff holiday grid, or else the standard holiday setting. For example, a target of 9
    /// with 8 "休" cells gives an error.
    /// </summary>
    private void ValidatePublicHolidayCounts(Dictionary<string, Dictionary<DateTime, ScheduleCsvRow>> schedule, List<string> staffNames, List<ValidationIssue> issues)
    {
        int defaultHoliday = (int)numStandardHoliday.Value;
        var targetMap = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        foreach (DataGridViewRow row in dgvStaffHoliday.Rows)
        {
            if (row.IsNewRow) continue;
            string name = GetCellText(row, 0);
            // A later grid row for the same name overwrites an earlier one. Rows whose day count
            // isn't an integer are ignored, so those staff fall back to the default.
            if (!string.IsNullOrWhiteSpace(name) && int.TryParse(GetCellText(row, 1), out int days)) targetMap[name] = days;
        }
        foreach (var staff in staffNames)
        {
            int target = targetMap.TryGetValue(staff, out int t) ? t : defaultHoliday;
            // A staff member with no rows counts as 0 holidays, so they are also flagged unless
            // their target is 0.
            int actual = schedule.TryGetValue(staff, out var perStaff) ? perStaff.Values.Count(v => string.Equals(v.WorkCode, "休", StringComparison.OrdinalIgnoreCase)) : 0;
            if (actual != target)
            {
                AddValidationIssue(issues, "エラー", "公休数", staff, "対象月", $"公休コード『休』が{actual}日です。指定公休数は{target}日です。", "有給・明け・研修・会議は公休数『休』に含めないため、休の数を完全一致させる必要があります。");
            }
        }
    }

    /// <summary>
    /// Each request row names a staff member, a date and a code. Only rows whose code
    /// IsLeaveOrRestCode accepts, and whose date falls in the selected month, are checked for an
    /// exact match in the schedule.
    /// </summary>
    private void ValidateRequestedAbsences(Dictionary<string, Dictionary<DateTime, ScheduleCsvRow>> schedule, DateTime start, DateTime end, List<ValidationIssue> issues)
    {
        foreach (DataGridViewRow row in dgvAbsenceRequests.Rows)
        {
            if (row.IsNewRow) continue;
            string staff = GetCellText(row, 0);
            string dateText = GetCellText(row, 1);
            string code = GetCellText(row, 2);
            if (string.IsNullOrWhiteSpace(staff) || string.IsNullOrWhiteSpace(dateText) || string.IsNullOrWhiteSpace(code)) continue;
            if (!IsLeaveOrRestCode(code)) continue;
            // The request date is parsed with the same rules as CSV dates, so a bare day number
            // means a day of the selected month.
            if (!TryParseCsvDate(dateText, out DateTime date) || date < start || date > end) continue;
            if (!schedule.TryGetValue(staff, out var perStaff) || !perStaff.TryGetValue(date.Date, out var actual))
            {
                AddValidationIssue(issues, "エラー", "希望休・休暇", staff, date.ToString("yyyy/MM/dd"), $"指定された『{code}』の行がありません。", "希望休・有給・休暇は最優先条件のため、最終CSVで保持する必要があります。");
                continue;
            }
            if (!string.Equals(actual.WorkCode, code, StringComparison.OrdinalIgnoreCase))
            {
                AddValidationIssue(issues, "エラー", "希望休・休暇", staff, date.ToString("yyyy/MM/dd"), $"指定は『{code}』ですが、CSVでは『{actual.WorkCode}』です。", "休み希望や有給を別コードに上書きしてはいけません。");
            }
        }
    }

    private void ValidateNightSequence(Dictionary<string, Dictionary<DateTime, ScheduleCsvRow>> schedule, List<string> staffNames, DateTime start, DateTime end, List<ValidationIssue> issues)
    {
        // The night-entry, after-night and post-night rest codes come from the combo boxes, with
        // defaults when blank. ValidateMonthBoundaryNightCarryover and IsWorkingCodeForValidation
        // read the same controls.
        string night = string.IsNullOrWhiteSpace(cboNightEntryCode.Text) ? "夜" : cboNightEntryCode.Text.Trim();
        string after = string.IsNullOrWhiteSpace(cboAfterNightCode.Text) ? "明" : cboAfterNightCode.Text.Trim();
        string rest = string.IsNullOrWhiteSpace(cboPostNightRestCode.Text) ? "休" : cboPostNightRestCode.Text.Trim();

        foreach (var staff in staffNames)
        {
            if (!schedule.TryGetValue(staff, out var perStaff)) continue;
            for (DateTime d = start; d <= end; d = d.AddDays(1))
            {
                if (!perStaff.TryGetValue(d, out var cur)) continue;
                string code = cur.WorkCode;
                DateTime prev = d.AddDays(-1);
                DateTime next = d.AddDays(1);

                // The next-day rule is skipped on the last day of the month; that case is left to
                // ValidateMonthBoundaryNightCarryover as a warning.
                if (string.Equals(code, night, StringComparison.OrdinalIgnoreCase) && next <= end)
                {
                    if (!perStaff.TryGetValue(next, out var nextRow) || !string.Equals(nextRow.WorkCode, after, StringComparison.OrdinalIgnoreCase))
                    {
                        AddValidationIssue(issues, "エラー", "夜勤整合性", staff, d.ToString("yyyy/MM/dd"), $"夜勤『{night}』の翌日が『{after}』ではありません。", "夜勤入りの翌日は必ず明けコードにする必要があります。");
                    }
                }
                if (string.Equals(code, after, StringComparison.OrdinalIgnoreCase))
                {
                    // On the first day of the month the previous day is outside the CSV, so the
                    // night-before check is skipped here.
                    if (d > start)
                    {
                        if (!perStaff.TryGetValue(prev, out var prevRow) || !string.Equals(prevRow.WorkCode, night, StringComparison.OrdinalIgnoreCase))
                        {
                            AddValidationIssue(issues, "エラー", "夜勤整合性", staff, d.ToString("yyyy/MM/dd"), $"明け『{after}』の前日が夜勤『{night}』ではありません。", "明けは前日に夜勤がある場合だけ成立します。有給・休み・日勤などの翌日に明けを入れてはいけません。");
                        }
                    }
                    if (next <= end)
                    {
                        // Example: night on the 10th, after-night on the 11th, and the day shift
                        // code on the 12th flags the 11th, because the 12th is not the rest code.
                        if (!perStaff.TryGetValue(next, out var nextRow) || !string.Equals(nextRow.WorkCode, rest, StringComparison.OrdinalIgnoreCase))
                        {
                            AddValidationIssue(issues, "エラー", "夜勤明け翌日休み", staff, d.ToString("yyyy/MM/dd"), $"明け『{after}』の翌日が休み『{rest}』ではありません。", "夜勤明けの翌日は必ず公休コード『休』にする条件です。");
                        }
                    }
                }
            }
        }
    }

    private void ValidateMonthBoundaryNightCarryover(Dictionary<string, Dictionary<DateTime, ScheduleCsvRow>> schedule, List<string> staffNames, DateTime start, DateTime end, List<ValidationIssue> issues)
    {
        string night = string.IsNullOrWhiteSpace(cboNightEntryCode.Text) ? "夜" : cboNightEntryCode.Text.Trim();
        string after = string.IsNullOrWhiteSpace(cboAfterNightCode.Text) ? "明" : cboAfterNightCode.Text.Trim();
        string rest = string.IsNullOrWhiteSpace(cboPostNightRestCode.Text) ? "休" : cboPostNightRestCode.Text.Trim();

        // CSVだけを検証しているため、月をまたぐ夜勤連動は完全には確認できません。
        // ただし、誤提出を防ぐため、月初の明けと月末の夜勤は警告として表示します。
        foreach (var staff in staffNames)
        {
            if (!schedule.TryGetValue(staff, out var perStaff)) continue;

            // An after-night code on day 1 can only be checked against the previous month, so it
            // gets a warning and never an error.
            if (perStaff.TryGetValue(start, out var first) && string.Equals(first.WorkCode, after, StringComparison.OrdinalIgnoreCase))
            {
                AddValidationIssue(issues, "警告", "月初夜勤連動", staff, start.ToString("yyyy/MM/dd"), $"月初が明け『{after}』です。前月末が夜勤『{night}』だったか確認が必要です。", "単月CSVだけでは前月からの夜勤連動を完全確認できないためです。");
            }
            if (perStaff.TryGetValue(end, out var last))
            {
                if (string.Equals(last.WorkCode, night, StringComparison.OrdinalIgnoreCase))
                    AddValidationIssue(issues, "警告", "月末夜勤連動", staff, end.ToString("yyyy/MM/dd"), $"月末が夜勤『{night}』です。翌月1日を明け『{after}』、翌月2日を休み『{rest}』として確保してください。", "単月CSVだけでは翌月への夜勤連動を完全確認できないためです。");
                else if (string.Equals(last.WorkCode, after, StringComparison.OrdinalIgnoreCase))
                    AddValidationIssue(issues, "警告", "月末夜勤連動", staff, end.ToString("yyyy/MM/dd"), $"月末が明け『{after}』です。翌月1日を休み『{rest}』として確保してください。", "単月CSVだけでは翌月への夜勤明け翌日休みを完全確認できないためです。");
            }
        }
    }

    private void ValidateReturnShift(Dictionary<string, Dictionary<DateTime, ScheduleCsvRow>> schedule, List<string> staffNames, DateTime start, DateTime end, List<ValidationIssue> issues)
    {
        // The list of forbidden pairs is built once and reused for every staff member and day.
        var prohibited = BuildReturnShiftProhibitedSequences();
        foreach (var staff in staffNames)
        {
            if (!schedule.TryGetValue(staff, out var perStaff)) continue;
            // The loop stops one day before the end so the next day always stays in the month. A
            // violation is dated on the second day of the pair.
            for (DateTime d = start; d < end; d = d.AddDays(1))
            {
                if (!perStaff.TryGetValue(d, out var today) || !perStaff.TryGetValue(d.AddDays(1), out var tomorrow)) continue;
                if (IsReturnShiftSequence(today.WorkCode, tomorrow.WorkCode, prohibited))
                {
                    AddValidationIssue(issues, "エラー", "戻り勤務", staff, d.AddDays(1).ToString("yyyy/MM/dd"), $"{d:MM/dd}『{today.WorkCode}』→{d.AddDays(1):MM/dd}『{tomorrow.WorkCode}』になっています。", "勤務コードタブの開始時刻を基準に、前日より翌日の開始時刻が早くなる戻り勤務は禁止です。戻り勤務違反は警告ではなく必須エラーで、1件でもあれば完成扱いにできません。");
                }
            }
        }
    }

    private void ValidateMaxConsecutiveWork(Dictionary<string, Dictionary<DateTime, ScheduleCsvRow>> schedule, List<string> staffNames, DateTime start, DateTime end, List<ValidationIssue> issues)
    {
        var maxMap = GetStaffMaxConsecutiveDays();
        foreach (var staff in staffNames)
        {
            // Falls back to 4 days when a name has no entry in the limit map.
            int max = maxMap.TryGetValue(staff, out int val) ? val : 4;
            int streak = 0;
            if (!schedule.TryGetValue(staff, out var perStaff)) continue;
            for (DateTime d = start; d <= end; d = d.AddDays(1))
            {
                // Any missing day or non-working code resets the streak to zero.
                if (perStaff.TryGetValue(d, out var row) && IsWorkingCodeForValidation(row.WorkCode)) streak++;
                else streak = 0;
                // Every day past the limit is reported. With a limit of 4, a 6-day run gives
                // issues on day 5 and day 6.
                if (streak > max)
                {
                    AddValidationIssue(issues, "エラー", "最大連勤", staff, d.ToString("yyyy/MM/dd"), $"{streak}連勤になっています。最大連勤は{max}日です。", "職員タブで指定した最大連勤日数を超える配置は不可です。");
                }
            }
        }
    }

    private Dictionary<string, int> GetStaffMaxConsecutiveDays()
    {
        var result = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        foreach (DataGridViewRow row in dgvStaff.Rows)
        {
            if (row.IsNewRow) continue;
            string name = GetCellText(row, 0);
            if (string.IsNullOrWhiteSpace(name)) continue;
            // Column 8 holds the limit text, which ParseMaxConsecutiveWorkDays turns into a
            // number. A later row with the same name overwrites an earlier one.
            result[name] = ParseMaxConsecutiveWorkDays(GetCellText(row, 8));
        }
        return result;
    }

    /// <summary>
    /// Decides if a code counts as a work day, checked in this order. A blank code, the after-night
    /// code, "休" and "公" are never work. Then the first matching absence-code row decides. Then
    /// IsLeaveOrRestCode rules out leave. Then a matching work-code row is not work if its category
    /// mentions 休み or 明け. Any unknown code counts as work.
    /// </summary>
    private bool IsWorkingCodeForValidation(string code)
    {
        code = (code ?? "").Trim();
        if (string.IsNullOrWhiteSpace(code)) return false;
        string after = string.IsNullOrWhiteSpace(cboAfterNightCode.Text) ? "明" : cboAfterNightCode.Text.Trim();
        if (string.Equals(code, after, StringComparison.OrdinalIgnoreCase)) return false;
        if (string.Equals(code, "休", StringComparison.OrdinalIgnoreCase) || string.Equals(code, "公", StringComparison.OrdinalIgnoreCase)) return false;

        foreach (DataGridViewRow row in dgvAbsenceCodes.Rows)
        {
            if (row.IsNewRow) continue;
            if (!string.Equals(GetCellText(row, 0), code, StringComparison.OrdinalIgnoreCase)) continue;
            string mode = GetCellText(row, 2);
            // An absence code counts as work only if its mode text says "勤務扱い" without "しない".
            // "勤務扱いしない" is not work, and a plain "勤務扱い" is. Because this check runs before
            // IsLeaveOrRestCode, it can mark a leave code as work.
            return mode.Contains("勤務扱い") && !mode.Contains("しない");
        }
        if (IsLeaveOrRestCode(code)) return false;
        foreach (DataGridViewRow row in dgvWorkCodes.Rows)
        {
            if (row.IsNewRow) continue;
            if (!string.Equals(GetCellText(row, 0), code, StringComparison.OrdinalIgnoreCase)) continue;
            string category = GetCellText(row, 5);
            if (category.Contains("休み") || category.Contains("明け")) return false;
            return true;
        }
        return true;
    }

    private void ValidateAvailableWorkCodes(Dictionary<string, Dictionary<DateTime, ScheduleCsvRow>> schedule, List<string> staffNames, List<ValidationIssue> issues)
    {
        var allowedMap = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
        foreach (DataGridViewRow row in dgvStaff.Rows)
        {
            if (row.IsNewRow) continue;
            string name = GetCellText(row, 0);
            if (string.IsNullOrWhiteSpace(name)) continue;
            // Column 4 holds the allowed codes as one cell, split by SplitSelections into a set
            // that ignores case.
            allowedMap[name] = new HashSet<string>(SplitSelections(GetCellText(row, 4)), StringComparer.OrdinalIgnoreCase);
        }
        foreach (var staff in staffNames)
        {
            // Staff with no rows, no grid entry or an empty allowed set skip this check, so an
            // empty cell means no limit on codes.
            if (!schedule.TryGetValue(staff, out var perStaff) || !allowedMap.TryGetValue(staff, out var allowed) || allowed.Count == 0) continue;
            foreach (var row in perStaff.Values)
            {
                // Only work codes are checked, so rest and leave codes never need to be listed as
                // allowed.
                if (IsWorkingCodeForValidation(row.WorkCode) && !allowed.Contains(row.WorkCode))
                {
                    AddValidationIssue(issues, "エラー", "勤務可能コード", staff, row.Date.ToString("yyyy/MM/dd"), $"勤務可能コードにない『{row.WorkCode}』が割り当てられています。", "職員タブの勤務可能コード以外は割り当て不可です。");
                }
            }
        }
    }

    private void ValidateStaffingRequirements(Dictionary<string, Dictionary<DateTime, ScheduleCsvRow>> schedule, DateTime start, DateTime end, List<ValidationIssue> issues)
    {
        foreach (DataGridViewRow row in dgvStaffingRequirements.Rows)
        {
            if (row.IsNewRow) continue;
            string dayType = GetCellText(row, 0);
            string code = GetCellText(row, 1);
            // Rows with a blank code, a non-integer count or a count of zero or less are skipped.
            // Each remaining row is checked on its own, so two rows for the same code both apply.
            if (string.IsNullOrWhiteSpace(code) || !int.TryParse(GetCellText(row, 2), out int required)) continue;
            if (required <= 0) continue;
            for (DateTime d = start; d <= end; d = d.AddDays(1))
            {
                if (!IsDayTypeMatch(dayType, d)) continue;
                // Counts every schedule entry with exactly this code on day d, unregistered names
                // included, because they stay in the schedule.
                int actual = schedule.Count(x => x.Value.TryGetValue(d, out var cell) && string.Equals(cell.WorkCode, code, StringComparison.OrdinalIgnoreCase));
                if (actual < required)
                {
                    AddValidationIssue(issues, "エラー", "必要人数", "全体", d.ToString("yyyy/MM/dd"), $"勤務コード『{code}』が{actual}人です。必要人数は{required}人です。", "勤務コード別必要人数を下回る日は完成扱いにできません。");
                }
            }
        }
    }

    /// <summary>
    /// Blank or "全日" matches every day, and "平日" matches Monday to Friday. "指定" and "行事" never
    /// match here. "土"/"土曜" match Saturday and "日"/"日曜" match Sunday. Any other text, such as "土日",
    /// matches no day, so that requirement is never checked.
    /// </summary>
    private static bool IsDayTypeMatch(string dayType, DateTime date)
    {
        dayType = (dayType ?? "").Trim();
        if (string.IsNullOrWhiteSpace(dayType) || dayType.Contains("全日")) return true;
        if (dayType.Contains("平日")) return date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday;
        if (dayType.Contains("指定") || dayType.Contains("行事")) return false;
        // An exact "土" or "日" is needed for the one-character forms, because a Contains("日") test
        // would also match "平日" or "全日".
        if (dayType.Contains("土曜") || dayType == "土" || dayType.Contains("土曜日")) return date.DayOfWeek == DayOfWeek.Saturday;
        if (dayType.Contains("日曜") || dayType == "日" || dayType.Contains("日曜日")) return date.DayOfWeek == DayOfWeek.Sunday;
        return false;
    }

    /// <summary>
    /// Issues are only appended, never merged, so the same problem found by two checks shows up
    /// twice.
    /// </summary>
    private static void AddValidationIssue(List<ValidationIssue> issues, string severity, string checkName, string staff, string date, string detail, string reason)
    {
        issues.Add(new ValidationIssue { Severity = severity, CheckName = checkName, StaffName = staff, DateText = date, Detail = detail, Reason = reason });
    }

    /// <summary>
    /// Collects the codes from the work-code grid whose code (column 0) or name (column 1) contains
    /// any non-blank marker. They are kept in grid order with exact-match duplicates removed.
    /// </summary>
    private List<string> GetWorkCodesByMarker(params string[] markers)
    {
        var list = new List<string>();
        foreach (DataGridViewRow row in dgvWorkCodes.Rows)
        {
            if (row.IsNewRow) continue;
            string code = GetCellText(row, 0);
            string name = GetCellText(row, 1);
            if (string.IsNullOrWhiteSpace(code)) continue;
            if (markers.Any(marker => !string.IsNullOrWhiteSpace(marker) && (code.Contains(marker) || name.Contains(marker))) && !list.Contains(code)) list.Add(code);
        }
        return list;
    }
}
