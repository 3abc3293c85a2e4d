/*
 * Checks grid editing rules on a freshly started form. Cell values set from code must trigger the
 * same defaults, locks and clearing as user edits, and deleting a staff member must reach the
 * dependent drop-downs and the YAML preview.
 */
using Xunit;

namespace ShiftRequestTool.Tests;

public class GridEditingTests
{
    [Fact]
    public void AbsenceTimeCellsOpenOnlyForTimedAbsence()
    {
        using Form1 form = FormHarness.StartForm();
        form.AddStaff("佐藤");
        DataGridView grid = form.Grid("dgvAbsenceRequests");
        DataGridViewRow row = grid.Rows[grid.Rows.Add()];

        row.Cells["staff"].Value = "佐藤";
        Assert.Equal(("休", "終日"), (row.Cells["type"].Value, row.Cells["time"].Value));
        Assert.True(row.Cells["startTime"].ReadOnly && row.Cells["endTime"].ReadOnly);

        row.Cells["time"].Value = "時間指定";
        Assert.False(row.Cells["startTime"].ReadOnly || row.Cells["endTime"].ReadOnly);
        row.Cells["startTime"].Value = "09:00";

        // Returning to all-day must relock the start time and blank it, so the 09:00 entered above
        // is not kept.
        row.Cells["time"].Value = "終日";
        Assert.True(row.Cells["startTime"].ReadOnly);
        Assert.Equal(string.Empty, row.Cells["startTime"].Value);
    }

    [Fact]
    public void NightEntryWorkCodeGetsAfterNightCode()
    {
        using Form1 form = FormHarness.StartForm();
        DataGridView grid = form.Grid("dgvWorkCodes");
        DataGridViewRow row = grid.Rows[grid.Rows.Add("準", "準夜", "16:00", "翌01:00", "60", "夜勤", false, "", true, "")];
        Assert.True(row.Cells["after"].ReadOnly);

        // Turning night on fills the after cell with 明 and unlocks it; turning it off clears the
        // cell and relocks it.
        row.Cells["night"].Value = true;
        Assert.Equal("明", row.Cells["after"].Value);
        Assert.False(row.Cells["after"].ReadOnly);

        row.Cells["night"].Value = false;
        Assert.Equal(string.Empty, row.Cells["after"].Value);
        Assert.True(row.Cells["after"].ReadOnly);
    }

    [Fact]
    public void DeleteButtonRemovesSelectedStaffFromDropDowns()
    {
        using Form1 form = FormHarness.StartForm();
        form.AddStaff("佐藤", "鈴木");
        DataGridView staff = form.Grid("dgvStaff");
        // Single throws if the staff grid's parent ever holds a second FlowLayoutPanel, or that
        // panel holds a second button.
        Button delete = staff.Parent.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single();
        Assert.Equal("選択行を削除", delete.Text);

        staff.ClearSelection();
        // Only row 1 (鈴木) is selected, so only that name may disappear from the grid, the
        // drop-down and the preview.
        staff.Rows[1].Selected = true;
        FormHarness.Raise(delete, "OnClick", EventArgs.Empty);

        Assert.Equal(["佐藤"], staff.DataRows().Select(r => r.Cells["name"].Value));
        var names = ((DataGridViewComboBoxColumn)form.Grid("dgvAbsenceRequests").Columns["staff"]).Items.Cast<string>();
        Assert.Equal(["佐藤"], names);
        Assert.DoesNotContain("鈴木", (string)form.Call("BuildYamlPreview"));
    }

    [Fact]
    public void PickedCalendarDateLandsInTheDateCell()
    {
        using Form1 form = FormHarness.StartForm();
        form.AddStaff("佐藤");
        DataGridView grid = form.Grid("dgvMonthlyEvents");
        // Row 0 is the new row because no events exist yet, and the picker opens on the first day
        // of the target month.
        FormHarness.Raise(grid, "OnCellClick", new DataGridViewCellEventArgs(grid.Columns["date"].Index, 0));

        DateTimePicker picker = form.Get<DateTimePicker>("_gridDatePicker");
        Assert.Equal(new DateTime(2026, 6, 1), picker.Value.Date);
        picker.Value = new DateTime(2026, 6, 15);

        // Picking a date commits the new row with a yyyy/MM/dd value, so a fresh new row appears
        // at index 1.
        Assert.Equal("2026/06/15", Assert.Single(grid.DataRows()).Cells["date"].Value);
        Assert.True(grid.Rows[1].IsNewRow);
    }
}
