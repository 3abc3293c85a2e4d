/*
 * Covers startup, saving and month reset. Loading writes the default settings JSON and fills the
 * code grids from it. A saved YAML path gets a companion state file that restores staff, absences
 * and the target month. ResetMonthlyInputs empties the monthly grids and rebuilds the per-staff
 * holidays.
 */
using Xunit;

namespace ShiftRequestTool.Tests;

public class StartupTests
{
    [Fact]
    public void LoadWritesDefaultDataFileAndFillsGridsFromIt()
    {
        using Form1 form = FormHarness.StartForm();

        string dataFile = form.Get<string>("_sampleDataFile");
        Assert.Equal(Path.Combine(form.Get<string>("_settingsFolder"), "default_shift_settings.json"), dataFile);
        Assert.True(File.Exists(dataFile));
        // These row counts are those of the default data file written on first load.
        Assert.Equal(5, form.Grid("dgvWorkCodes").DataRows().Count);
        Assert.Equal(11, form.Grid("dgvAbsenceCodes").DataRows().Count);
        Assert.Equal(12, form.Grid("dgvStaffingRequirements").DataRows().Count);
    }

    [Fact]
    public void SavedStateReloadsStaffAbsencesAndTargetMonth()
    {
        using Form1 form = FormHarness.StartForm();
        form.AddStaff("佐藤", "鈴木");
        form.Grid("dgvAbsenceRequests").Rows.Add("佐藤", "2026/07/10", "有", "終日", "", "", "通院");
        form.Get<ComboBox>("cboYear").Text = "2027";
        form.Get<ComboBox>("cboMonth").Text = "7";
        string yamlPath = Path.Combine(form.Get<string>("_exportFolder"), "保存テスト.yaml");
        form.Call("SaveCurrentStateToCompanion", yamlPath);

        // Before reloading, the monthly inputs and the staff are wiped and the year is changed, so
        // every value asserted below must come back from the state file.
        form.Call("ResetMonthlyInputs");
        form.Grid("dgvStaff").Rows.Clear();
        form.Get<ComboBox>("cboYear").Text = "2026";
        // The state is read back from the path GetCompanionStatePath derives from the YAML path,
        // which must match the place where the save wrote it.
        form.Call("LoadStateJsonFromFile", form.Call("GetCompanionStatePath", yamlPath));

        Assert.Equal(["佐藤", "鈴木"], form.Grid("dgvStaff").DataRows().Select(r => r.Cells["name"].Value));
        var absence = Assert.Single(form.Grid("dgvAbsenceRequests").DataRows());
        Assert.Equal("2026/07/10", absence.Cells["date"].Value);
        Assert.Equal("有", absence.Cells["type"].Value);
        Assert.Equal("2027", form.Get<ComboBox>("cboYear").Text);
        Assert.Equal("7", form.Get<ComboBox>("cboMonth").Text);
    }

    [Fact]
    public void NewMonthClearsMonthlyGridsAndRefillsStaffHolidays()
    {
        using Form1 form = FormHarness.StartForm();
        form.AddStaff("佐藤", "鈴木");
        form.Grid("dgvAbsenceRequests").Rows.Add("佐藤", "2026/06/10", "休", "終日", "", "", "");
        form.Grid("dgvMonthlyEvents").Rows.Add("2026/06/11", "鈴木", "研", "終日", "");
        form.Grid("dgvStaffHoliday").Rows.Add("佐藤", "3", "");
        form.Get<NumericUpDown>("numStandardHoliday").Value = 10;

        // The reset drops the 3 typed for 佐藤 and gives each staff member the standard count of 10,
        // in staff-grid order.
        form.Call("ResetMonthlyInputs");

        Assert.Empty(form.Grid("dgvAbsenceRequests").DataRows());
        Assert.Empty(form.Grid("dgvMonthlyEvents").DataRows());
        var holidays = form.Grid("dgvStaffHoliday").DataRows();
        Assert.Equal(["佐藤", "鈴木"], holidays.Select(r => r.Cells["staff"].Value));
        Assert.All(holidays, r => Assert.Equal("10", r.Cells["count"].Value));
    }
}
