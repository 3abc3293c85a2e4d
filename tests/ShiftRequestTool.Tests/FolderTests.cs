/*
 * Checks the folder settings end to end by driving a real form through FormHarness. Chosen
 * settings and export folders must survive a restart and receive a built request and its state
 * file. A blank export box must fall back to the default folder. An export path that cannot be
 * created must show a failure message and leave the folder in use unchanged. Each test begins from
 * a temp-folder config written by FormHarness.StartForm.
 */
using System.Text;
using Xunit;

namespace ShiftRequestTool.Tests;

public class FolderTests
{
    [Fact]
    public void ChosenFoldersAreSavedUsedAfterRestartAndReceiveRequests()
    {
        string root = FormHarness.NewTempFolder();
        string settings = Path.Combine(root, "選んだ設定");
        string export = Path.Combine(root, "選んだ出力");
        // The first form is disposed before a second Form1 loads, so the second form sees only
        // what was saved to disk.
        using (Form1 form = FormHarness.StartForm())
        {
            form.Get<TextBox>("_txtSettingsFolderPath").Text = settings;
            form.Get<TextBox>("_txtExportFolderPath").Text = export;
            form.Call("btnSaveDirectorySettings_Click", null, EventArgs.Empty);
            Assert.Contains(export, form.Get<Label>("lblSaveFolder").Text);
        }

        using Form1 restarted = new Form1();
        restarted.Call("Form1_Load", null, EventArgs.Empty);
        Assert.Equal(settings, restarted.Get<string>("_settingsFolder"));
        Assert.Equal(export, restarted.Get<string>("_exportFolder"));
        Assert.True(File.Exists(Path.Combine(settings, "default_shift_settings.json")));

        // The request file and its state file are written directly, and then the saved-request
        // list is reloaded from disk.
        string yamlPath = (string)restarted.Call("GetDefaultYamlPath");
        File.WriteAllText(yamlPath, (string)restarted.Call("BuildYamlPreview"), Encoding.UTF8);
        restarted.Call("SaveCurrentStateToCompanion", yamlPath);
        restarted.Call("RefreshSavedRequestsFromDisk");

        Assert.Equal(export, Path.GetDirectoryName(yamlPath));
        // The state file is expected in the settings folder, named after the request file with
        // .state.json, while the request itself is expected in the export folder.
        Assert.True(File.Exists(Path.Combine(settings, Path.GetFileNameWithoutExtension(yamlPath) + ".state.json")));
        // Assert.Single also checks that exactly one saved request is listed.
        Assert.Equal(Path.GetFileNameWithoutExtension(yamlPath), Assert.Single(restarted.Grid("dgvSavedRequests").DataRows()).Cells["name"].Value);
    }

    [Fact]
    public void EmptiedFolderBoxFallsBackToDefaultFolder()
    {
        using Form1 form = FormHarness.StartForm();
        // Whitespace-only text is entered to check that it is treated as empty.
        form.Get<TextBox>("_txtExportFolderPath").Text = "  ";
        form.Call("btnSaveDirectorySettings_Click", null, EventArgs.Empty);

        string defaultExport = form.Get<string>("DefaultExportFolder");
        Assert.Equal(defaultExport, form.Get<string>("_exportFolder"));
        Assert.Equal(defaultExport, form.Get<TextBox>("_txtExportFolderPath").Text);
        Assert.Contains("exportFolder", File.ReadAllText(FormHarness.ConfigPath));
    }

    [Fact]
    public void UnwritableConfigShowsFailureAndKeepsFolders()
    {
        using Form1 form = FormHarness.StartForm();
        string export = form.Get<string>("_exportFolder");
        // A plain file is used as the parent folder, so a folder beneath it cannot be created.
        string blocker = Path.Combine(FormHarness.NewTempFolder(), "file");
        File.WriteAllText(blocker, "");
        form.Get<TextBox>("_txtExportFolderPath").Text = Path.Combine(blocker, "sub");

        form.Call("btnSaveDirectorySettings_Click", null, EventArgs.Empty);

        Assert.StartsWith("保存先を保存できませんでした", form.Get<Label>("_lblDirectoryStatus").Text);
        // The export folder in use must stay the same as before the failed save.
        Assert.Equal(export, form.Get<string>("_exportFolder"));
    }
}
