/*
 * Runs ValidateShiftCsvText against generated shift CSVs and checks the issues it reports. xUnit
 * creates a new instance for each test, so the constructor builds a fresh form with two staff, no
 * staffing requirements and a standard holiday count of 10. That count equals the ten days
 * divisible by 3 that Csv marks as 休, so an unchanged Csv yields no issues, and each test alters
 * one thing to trigger a check.
 */
using Xunit;

namespace ShiftRequestTool.Tests;

public class ValidationTests : IDisposable
{
    private readonly Form1 _form = FormHarness.StartForm();

    public ValidationTests()
    {
        _form.AddStaff("佐藤", "鈴木");
        _form.Grid("dgvStaffingRequirements").Rows.Clear();
        _form.Get<NumericUpDown>("numStandardHoliday").Value = 10;
    }

    public void Dispose() => _form.Dispose();

    /// <summary>2026年6月の全日付・2人分のCSV。3の倍数の日が『休』、ほかは『日』。changes で (職員, 日) の勤務を差し替え、null なら行を消す。</summary>
    private static string Csv(string header = "date,weekday,staff_name,work_code", Func<int, string> date = null, params (string Staff, int Day, string Code)[] changes)
    {
        var lines = new List<string> { header };
        foreach (string staff in new[] { "佐藤", "鈴木" })
        {
            for (int day = 1; day <= 30; day++)
            {
                string code = day % 3 == 0 ? "休" : "日";
                // When several changes match the same staff member and day, the last one wins.
                foreach (var change in changes.Where(c => c.Staff == staff && c.Day == day)) code = change.Code;
                // The weekday column is always 月, yet the Saturday staffing check fires on day 6,
                // so weekdays come from the date itself.
                if (code != null) lines.Add($"{(date ?? (d => $"2026/06/{d:00}"))(day)},月,{staff},{code}");
            }
        }

        return string.Join("\n", lines);
    }

    private List<(string Severity, string Check, string Staff, string Date)> Validate(string csv)
    {
        // Issue objects are read by reflection through their Severity, CheckName, StaffName and
        // DateText properties, so renaming any of them breaks every test here.
        var issues = (System.Collections.IEnumerable)_form.Call("ValidateShiftCsvText", csv);
        return issues.Cast<object>().Select(i => (
            (string)i.GetType().GetProperty("Severity").GetValue(i),
            (string)i.GetType().GetProperty("CheckName").GetValue(i),
            (string)i.GetType().GetProperty("StaffName").GetValue(i),
            (string)i.GetType().GetProperty("DateText").GetValue(i))).ToList();
    }

    [Fact]
    public void ValidationFindsNightHolidayAndMissingDayErrorsAndPassesCleanCsv()
    {
        Assert.Empty(Validate(Csv()));

        // Example: 鈴木 working on day 30 leaves 9 holidays against the standard 10, which gives the
        // month-level 公休数 error, and removing 佐藤's day 14 line gives 未入力.
        var issues = Validate(Csv(changes: [("佐藤", 1, "夜"), ("佐藤", 14, null), ("鈴木", 30, "日")]));

        Assert.Contains(("エラー", "夜勤整合性", "佐藤", "2026/06/01"), issues);
        Assert.Contains(("エラー", "公休数", "鈴木", "対象月"), issues);
        Assert.Contains(("エラー", "未入力", "佐藤", "2026/06/14"), issues);
    }

    [Fact]
    public void CsvWithoutHeaderOrWithJapaneseHeaderAndShortDatesIsRead()
    {
        // An empty header still adds a leading blank line, and bare day numbers are accepted as
        // dates.
        Assert.Empty(Validate(Csv(header: "", date: day => day.ToString())));
        Assert.Empty(Validate(Csv(header: "日付,曜日,職員名,勤務コード", date: day => $"6/{day}")));
        Assert.Empty(Validate(Csv(header: "date,staff_id,staff_name,work_code")));
        // The extra 6月32日 line is an impossible date, and it is reported with its text as written.
        Assert.Contains(("エラー", "日付", "佐藤", "6月32日"), Validate(Csv(changes: [("佐藤", 1, "日")]) + "\n6月32日,月,佐藤,日"));
        Assert.Contains("CSV読込", Validate("これはCSVではありません").Select(i => i.Check));
    }

    [Fact]
    public void ReturnShiftIsAnErrorOnlyWhenTheNextStartIsEarlier()
    {
        Assert.Contains(("エラー", "戻り勤務", "佐藤", "2026/06/02"), Validate(Csv(changes: [("佐藤", 1, "遅"), ("佐藤", 2, "早")])));
        Assert.DoesNotContain("戻り勤務", Validate(Csv(changes: [("佐藤", 1, "早"), ("佐藤", 2, "遅")])).Select(i => i.Check));
    }

    [Fact]
    public void MaxConsecutiveWorkComesFromEachStaffMember()
    {
        // Only 佐藤 gets a limit of 1, so working both day 1 and day 2 gives an error on day 2.
        _form.Grid("dgvStaff").Rows[0].Cells["maxConsecutive"].Value = "1";

        var issues = Validate(Csv());

        Assert.Contains(("エラー", "最大連勤", "佐藤", "2026/06/02"), issues);
        Assert.DoesNotContain("鈴木", issues.Where(i => i.Check == "最大連勤").Select(i => i.Staff));
    }

    [Fact]
    public void NightAtMonthEdgesIsWarned()
    {
        var issues = Validate(Csv(changes: [("佐藤", 1, "明"), ("鈴木", 30, "夜")]));

        Assert.Contains(("警告", "月初夜勤連動", "佐藤", "2026/06/01"), issues);
        Assert.Contains(("警告", "月末夜勤連動", "鈴木", "2026/06/30"), issues);
        Assert.DoesNotContain(issues, i => i.Check == "夜勤整合性" && i.Date == "2026/06/01");
    }

    [Fact]
    public void StaffingShortageIsAnError()
    {
        // Saturdays need 2 staff on 日. Day 6 is a multiple of 3, so both staff are off and the
        // check fails. On day 20 both work 日, so it passes. Day 8 is a Monday and has no
        // requirement.
        _form.Grid("dgvStaffingRequirements").Rows.Add("土曜", "日", "2", "指定なし", "");

        var issues = Validate(Csv());

        Assert.Contains(("エラー", "必要人数", "全体", "2026/06/06"), issues);
        Assert.DoesNotContain(("エラー", "必要人数", "全体", "2026/06/20"), issues);
        Assert.DoesNotContain(issues, i => i.Check == "必要人数" && i.Date == "2026/06/08");
    }

    [Fact]
    public void EveryPageIsInTheMainTabsOnceNumberedInOrder()
    {
        TabControl tabs = _form.Get<TabControl>("tabMain");
        var pages = tabs.TabPages.Cast<TabPage>().ToList();

        Assert.Equal(pages.Count, pages.Distinct().Count());
        Assert.Contains(_form.Get<TabPage>("tabWorkloadRules"), pages);
        Assert.Contains(_form.Get<TabPage>("_tabDirectorySettings"), pages);
        // Each tab text must start with its 1-based position and a space, e.g. "3. " for the third
        // page. A text without a space yields an empty prefix and fails.
        Assert.Equal(Enumerable.Range(1, pages.Count).Select(n => $"{n}. "), pages.Select(p => p.Text.Substring(0, p.Text.IndexOf(' ') + 1)));
        Assert.Equal(16, pages.Count);
        TabPage validation = pages.Single(p => p.Text.EndsWith(". 検証"));
        Assert.StartsWith("Gemini / ChatGPT が出力したCSV", (string)_form.Call("GetTabHelpText", validation));
    }
}
