/*
 * Builds, from the work-code grid, every ordered pair of day-type codes where the first starts
 * later than the second, so a later-starting shift followed by an earlier one can be flagged.
 * GetReturnShiftComparableWorkCodes reads each row, drops night, after-night and rest codes
 * through IsNightOrNonDayCodeForReturnShift, and turns start text into minutes.
 * BuildReturnShiftProhibitedSequences compares all those codes pairwise, and IsReturnShiftSequence
 * looks a pair up in the result. The list reflects the grid and combo boxes only at the moment it
 * is built.
 */
using Microsoft.Win32;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows.Forms;

namespace ShiftRequestTool;

public partial class Form1 : Form
{
    /// <summary>
    /// NG判定に必要な情報だけを持つ軽量な作業コード定義。
    /// </summary>
    private class WorkCodeTiming
    {
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Category { get; set; } = string.Empty;
        public string StartText { get; set; } = string.Empty;
        /// <summary>
        /// Minutes from midnight; a "翌" prefix adds 1440, so next-day starts sort after all
        /// same-day ones.
        /// </summary>
        public int StartMinutes { get; set; }
    }

    /// <summary>
    /// 作業コード一覧から、夜勤・明け・休み系を除外し、
    /// 開始時刻を数値化したリストを取得する。
    /// 数値が小さい時刻（例: 06:00）ほど「早い時刻」として扱う。
    /// </summary>
    private List<WorkCodeTiming> GetReturnShiftComparableWorkCodes()
    {
        var result = new List<WorkCodeTiming>();

        foreach (DataGridViewRow row in dgvWorkCodes.Rows)
        {
            if (row.IsNewRow)
            {
                continue;
            }

            string code = GetCellText(row, 0);
            string startText = GetCellText(row, 2);
            string category = GetCellText(row, 5);

            // A row without a code or start time cannot be ordered, so it is skipped.
            if (string.IsNullOrWhiteSpace(code) || string.IsNullOrWhiteSpace(startText))
            {
                continue;
            }

            if (IsNightOrNonDayCodeForReturnShift(row, code, category))
            {
                continue;
            }

            // Start text that does not parse is dropped silently rather than reported.
            if (!TryParseStartMinutes(startText, out int startMinutes))
            {
                continue;
            }

            result.Add(new WorkCodeTiming
            {
                Code = code,
                Name = GetCellText(row, 1),
                Category = category,
                StartText = startText,
                StartMinutes = startMinutes
            });
        }

        return result;
    }

    private bool IsNightOrNonDayCodeForReturnShift(DataGridViewRow row, string code, string category)
    {
        // A blank combo box falls back to "明" or "休"; the row code is then compared ignoring case.
        string afterNightCode = string.IsNullOrWhiteSpace(cboAfterNightCode.Text) ? "明" : cboAfterNightCode.Text.Trim();
        string postNightRestCode = string.IsNullOrWhiteSpace(cboPostNightRestCode.Text) ? "休" : cboPostNightRestCode.Text.Trim();

        if (string.Equals(code, afterNightCode, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if (string.Equals(code, postNightRestCode, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        // Substring match, so any category containing one of these words is excluded.
        if (category.Contains("夜勤") || category.Contains("明け") || category.Contains("休み"))
        {
            return true;
        }

        // Column 6 is read only when it exists; a bool value is used as is, text is parsed as
        // "True" or "False", and anything else counts as not excluded.
        object? rawValue = row.Cells.Count > 6
            ? row.Cells[6].Value
            : null;

        if (rawValue is bool flag)
        {
            return flag;
        }

        if (bool.TryParse(Convert.ToString(rawValue), out bool parsedFlag))
        {
            return parsedFlag;
        }

        return false;
    }

    private static bool TryParseStartMinutes(string text, out int minutes)
    {
        minutes = 0;
        text = (text ?? string.Empty).Trim();

        // Example: "翌06:30" becomes 6*60+30+1440 = 1830.
        bool nextDay = text.StartsWith("翌", StringComparison.Ordinal);
        if (nextDay)
        {
            text = text.Substring(1);
        }

        if (TimeSpan.TryParse(text, out TimeSpan ts))
        {
            minutes = (int)ts.TotalMinutes + (nextDay ? 24 * 60 : 0);
            // A negative time such as "-1:00" parses but is rejected here.
            return minutes >= 0;
        }

        return false;
    }

    /// <summary>
    /// 前シフトの開始時刻 ＞ 次シフトの開始時刻 となる組み合わせをすべて列挙する。
    /// 開始時刻が一致する場合は逆転ではないため除外する。
    /// </summary>
    private List<(string PreviousCode, string NextCode, int PreviousStart, int NextStart)> BuildReturnShiftProhibitedSequences()
    {
        List<WorkCodeTiming> comparable = GetReturnShiftComparableWorkCodes();
        var prohibited = new List<(string PreviousCode, string NextCode, int PreviousStart, int NextStart)>();

        foreach (WorkCodeTiming previous in comparable)
        {
            foreach (WorkCodeTiming next in comparable)
            {
                // Strict comparison, so equal starts and a code paired with itself are never
                // added; n codes can yield up to n(n-1)/2 pairs.
                if (previous.StartMinutes > next.StartMinutes)
                {
                    prohibited.Add((
                        previous.Code,
                        next.Code,
                        previous.StartMinutes,
                        next.StartMinutes));
                }
            }
        }

        return prohibited;
    }

    private static bool IsReturnShiftSequence(
        string previousCode,
        string nextCode,
        List<(string PreviousCode, string NextCode, int PreviousStart, int NextStart)> prohibitedSequences)
    {
        // Linear scan over the whole list for each lookup.
        return prohibitedSequences.Any(sequence =>
            string.Equals(sequence.PreviousCode, previousCode, StringComparison.OrdinalIgnoreCase) &&
            string.Equals(sequence.NextCode, nextCode, StringComparison.OrdinalIgnoreCase));
    }

    private static string MinutesToTimeText(int minutes)
    {
        // No 24-hour wrap: 1830 gives "30:30".
        int hour = minutes / 60;
        int min = minutes % 60;
        return $"{hour:00}:{min:00}";
    }
}
