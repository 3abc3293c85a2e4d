/*
 * Builds request YAML from the form and parses it with YamlDotNet to check its structure, and also
 * checks the saved-request list and its buttons. The helpers assume the first document's root is a
 * mapping and look up children by scalar key. Text and List throw on a missing key, while Dates
 * treats an absent dates key as no dates. A fresh form targets 2026/6 unless cboMonth is changed,
 * and the expected recurring dates follow that month's weekdays.
 */
using System.Text;
using Xunit;
using YamlDotNet.RepresentationModel;

namespace ShiftRequestTool.Tests;

public class YamlTests
{
    private static YamlMappingNode Parse(string yaml)
    {
        var stream = new YamlStream();
        stream.Load(new StringReader(yaml));
        return (YamlMappingNode)stream.Documents[0].RootNode;
    }

    private static string Text(YamlNode node, string key) => ((YamlScalarNode)((YamlMappingNode)node).Children[new YamlScalarNode(key)]).Value;

    private static YamlSequenceNode List(YamlNode node, string key) => (YamlSequenceNode)((YamlMappingNode)node).Children[new YamlScalarNode(key)];

    private static bool Has(YamlNode node, string key) => ((YamlMappingNode)node).Children.ContainsKey(new YamlScalarNode(key));

    private static List<string> Dates(YamlNode rule) => Has(rule, "dates") ? List(rule, "dates").Select(d => ((YamlScalarNode)d).Value).ToList() : [];

    [Fact]
    public void RequestYamlHoldsMonthStaffTimedAbsenceAndWeeklyRule()
    {
        using Form1 form = FormHarness.StartForm();
        // The second name holds a colon, quotes and #, so the YAML writer must quote it for the
        // name to parse back unchanged.
        form.AddStaff("佐藤", "鈴木: \"主任\" #1");
        form.Grid("dgvAbsenceRequests").Rows.Add("佐藤", "2026/06/10", "有", "時間指定", "09:00", "12:00", "通院\n午後は出勤");
        form.Grid("dgvRecurring").Rows.Add("鈴木: \"主任\" #1", "火曜休み", "固定休み", "毎週", "火曜", "終日", "休", "絶対", "");
        form.Get<TextBox>("txtSpecialConditions").Text = "  6/20は行事: 日勤を厚めに\r\n# 6/25は外出レク";

        YamlMappingNode root = Parse(form.Call("BuildYamlPreview") as string);

        Assert.Equal("2026", Text(root["target"], "year"));
        Assert.Equal("6", Text(root["target"], "month"));
        Assert.Equal(["佐藤", "鈴木: \"主任\" #1"], List(root, "staff").Select(s => Text(s, "name")));
        YamlNode absence = Assert.Single(List(root, "absence_requests"));
        Assert.Equal(("09:00", "12:00", "通院\n午後は出勤"), (Text(absence, "startTime"), Text(absence, "endTime"), Text(absence, "note")));
        Assert.Equal(["2026/06/02", "2026/06/09", "2026/06/16", "2026/06/23", "2026/06/30"], Dates(Assert.Single(List(root, "recurring_rules"))));
        // The expected text shows CRLF turned into LF and a trailing newline added, with the
        // leading spaces and the # line kept as content rather than read as a comment.
        Assert.Equal("  6/20は行事: 日勤を厚めに\n# 6/25は外出レク\n", Text(root, "special_conditions"));
    }

    [Fact]
    public void AllDayAbsenceLeavesOutTimes()
    {
        using Form1 form = FormHarness.StartForm();
        form.AddStaff("佐藤");
        form.Grid("dgvAbsenceRequests").Rows.Add("佐藤", "2026/06/10", "休", "終日", "", "", "");

        YamlNode absence = Assert.Single(List(Parse(form.Call("BuildYamlPreview") as string), "absence_requests"));

        // All-day absences omit the time keys entirely rather than writing empty values.
        Assert.False(Has(absence, "startTime"));
        Assert.False(Has(absence, "endTime"));
    }

    [Fact]
    public void SavedYamlWithoutStateShowsMonthAndStaffCount()
    {
        using Form1 form = FormHarness.StartForm();
        form.AddStaff("佐藤", "鈴木", "高橋");
        form.Get<ComboBox>("cboMonth").Text = "11";
        // Only the YAML is written, with no companion state, so the list row must be filled from
        // the YAML's own target and staff entries.
        File.WriteAllText(Path.Combine(form.Get<string>("_exportFolder"), "11月依頼.yaml"), form.Call("BuildYamlPreview") as string, Encoding.UTF8);

        form.Call("RefreshSavedRequestsFromDisk");

        DataGridViewRow row = Assert.Single(form.Grid("dgvSavedRequests").DataRows());
        Assert.Equal("11月依頼", row.Cells["name"].Value);
        Assert.Equal("2026年11月", row.Cells["month"].Value);
        Assert.Equal("3人", row.Cells["staff"].Value);
    }

    [Fact]
    public void SavedListButtonsStayInsideTheirPanelUnderTheList()
    {
        using Form1 form = FormHarness.StartForm();
        // The saved panel's button layout is checked only after the Shown handler has run.
        form.Call("Form1_Shown", form, EventArgs.Empty);

        Panel panel = form.Get<Panel>("panelSaved");
        foreach (string name in new[] { "btnSavedLoad", "btnSavedCopy", "btnSavedRename", "btnSavedOpenFolder" })
        {
            Button button = form.Get<Button>(name);
            Assert.True(panel.ClientRectangle.Contains(button.Bounds), name);
            Assert.True(button.Top >= form.Grid("dgvSavedRequests").Bottom, name);
        }
    }

    [Fact]
    public void RecurringRulesExpandEveryOtherWeekNthAndLastWeekday()
    {
        using Form1 form = FormHarness.StartForm();
        form.AddStaff("佐藤");
        DataGridView recurring = form.Grid("dgvRecurring");
        // Tuesdays fall on days 2, 9, 16, 23 and 30, and every other week from the first gives 2,
        // 16 and 30.
        recurring.Rows.Add("佐藤", "隔週火曜", "固定休み", "隔週", "火曜", "終日", "休", "絶対", "");
        recurring.Rows.Add("佐藤", "第5水曜会議", "定期会議", "毎月第5", "水曜", "終日", "会", "絶対", "");
        recurring.Rows.Add("佐藤", "最終金曜委員会", "定期委員会", "毎月最終", "金曜", "終日", "委", "絶対", "");
        recurring.Rows.Add("佐藤", "第2月曜と木曜", "定期研修", "毎月第2", "月曜・木曜", "終日", "研", "絶対", "");

        var rules = List(Parse(form.Call("BuildYamlPreview") as string), "recurring_rules").ToList();

        Assert.Equal(["2026/06/02", "2026/06/16", "2026/06/30"], Dates(rules[0]));
        // No fifth Wednesday exists (the Wednesdays are 3, 10, 17 and 24), so the rule keeps its
        // name but has no dates.
        Assert.Empty(Dates(rules[1]));
        Assert.Equal("第5水曜会議", Text(rules[1], "rule"));
        Assert.Equal(["2026/06/26"], Dates(rules[2]));
        // Two weekdays joined by ・ expand separately: the second Monday is day 8 and the second
        // Thursday is day 11.
        Assert.Equal(["2026/06/08", "2026/06/11"], Dates(rules[3]));
    }
}
