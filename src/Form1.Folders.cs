using System.Text;
using System.Text.Json;

namespace ShiftRequestTool;

public partial class Form1
{
    // ===================== 設定フォルダ・出力フォルダ =====================

    /// <summary>実行ファイルがあるフォルダ。</summary>
    private static string AppRoot => AppDomain.CurrentDomain.BaseDirectory;

    /// <summary>既定の設定フォルダ：実行ファイル横の「設定ファイル」。</summary>
    private static string DefaultSettingsFolder => Path.Combine(AppRoot, "設定ファイル");

    /// <summary>既定の出力フォルダ：実行ファイル横の「出力ファイル」。</summary>
    private static string DefaultExportFolder => Path.Combine(AppRoot, "出力ファイル");

    /// <summary>設定フォルダ・出力フォルダの保存先（settingsFolder / exportFolder）。</summary>
    private static string DirectoryConfigPath => Path.Combine(AppRoot, "directory_settings.json");

    private void EnsureWorkingFolders()
    {
        // CreateDirectory does nothing when the folder already exists, and it also creates missing
        // parent folders.
        Directory.CreateDirectory(_settingsFolder);
        Directory.CreateDirectory(_exportFolder);
        lblSaveFolder.Text = "出力ファイル保存先：" + _exportFolder;
    }

    private void ConfigureDirectorySettingsTab()
    {
        _tabDirectorySettings = new TabPage("15. 保存先フォルダ")
        {
            Tag = "settings",
            UseVisualStyleBackColor = true,
            Padding = new Padding(8)
        };

        Panel panel = new Panel { Dock = DockStyle.Fill, BackColor = Color.WhiteSmoke };
        Label guide = new Label
        {
            Dock = DockStyle.Top,
            Height = 38,
            BorderStyle = BorderStyle.FixedSingle,
            BackColor = Color.FromArgb(232, 242, 255),
            TextAlign = ContentAlignment.MiddleLeft,
            Text = "設定ファイル（入力データ）と出力ファイル（送信用YAML）の保存先を変更できます。空欄にすると実行ファイル横の既定フォルダに戻ります。"
        };

        // The group is not docked. Its Y of 58 leaves room below the 38-pixel guide docked at the
        // top.
        GroupBox group = new GroupBox { Text = "保存先フォルダ", Location = new Point(20, 58), Size = new Size(900, 200) };
        _txtSettingsFolderPath = new TextBox { Location = new Point(150, 34), Width = 600, Text = _settingsFolder };
        _txtExportFolderPath = new TextBox { Location = new Point(150, 74), Width = 600, Text = _exportFolder };
        Button btnBrowseSettings = new Button { Text = "参照...", Location = new Point(760, 32), Size = new Size(110, 27) };
        Button btnBrowseExport = new Button { Text = "参照...", Location = new Point(760, 72), Size = new Size(110, 27) };
        Button btnSaveFolders = new Button { Text = "保存先を保存", Location = new Point(150, 116), Size = new Size(160, 34) };
        _lblDirectoryStatus = new Label { Location = new Point(22, 160), Size = new Size(860, 30), Text = "現在の保存先を表示しています。" };

        group.Controls.Add(new Label { Text = "設定フォルダ", Location = new Point(22, 38), AutoSize = true });
        group.Controls.Add(new Label { Text = "出力フォルダ", Location = new Point(22, 78), AutoSize = true });
        group.Controls.Add(_txtSettingsFolderPath);
        group.Controls.Add(_txtExportFolderPath);
        group.Controls.Add(btnBrowseSettings);
        group.Controls.Add(btnBrowseExport);
        group.Controls.Add(btnSaveFolders);
        group.Controls.Add(_lblDirectoryStatus);

        panel.Controls.Add(group);
        panel.Controls.Add(guide);
        _tabDirectorySettings.Controls.Add(panel);
        tabMain.TabPages.Add(_tabDirectorySettings);

        btnBrowseSettings.Click += (sender, e) => BrowseFolderInto(_txtSettingsFolderPath, "設定フォルダを選択してください。");
        btnBrowseExport.Click += (sender, e) => BrowseFolderInto(_txtExportFolderPath, "出力フォルダを選択してください。");
        btnSaveFolders.Click += btnSaveDirectorySettings_Click;
    }

    private void BrowseFolderInto(TextBox textBox, string description)
    {
        using (FolderBrowserDialog dialog = new FolderBrowserDialog())
        {
            dialog.Description = description;
            // The dialog opens at the current text. On cancel the box is left unchanged.
            dialog.SelectedPath = textBox.Text;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                textBox.Text = dialog.SelectedPath;
            }
        }
    }

    private void btnSaveDirectorySettings_Click(object? sender, EventArgs e)
    {
        // Each box is normalized against its own default folder before anything is created.
        string settingsFolder = NormalizeFolderPath(_txtSettingsFolderPath.Text, DefaultSettingsFolder);
        string exportFolder = NormalizeFolderPath(_txtExportFolderPath.Text, DefaultExportFolder);

        try
        {
            // Both folders are created before the config is written, so a path that cannot be
            // created is never saved.
            Directory.CreateDirectory(settingsFolder);
            Directory.CreateDirectory(exportFolder);
            var config = new Dictionary<string, string>
            {
                ["settingsFolder"] = settingsFolder,
                ["exportFolder"] = exportFolder
            };
            // The whole file next to the executable is overwritten each time, holding only the
            // keys settingsFolder and exportFolder.
            File.WriteAllText(DirectoryConfigPath, JsonSerializer.Serialize(config, new JsonSerializerOptions { WriteIndented = true }), Encoding.UTF8);
        }
        catch (Exception ex)
        {
            _lblDirectoryStatus.Text = "保存先を保存できませんでした：" + ex.Message;
            return;
        }

        // The fields change only after creation and writing succeed. On failure the previous
        // folders stay in use, and the boxes keep what the user typed.
        _settingsFolder = settingsFolder;
        _exportFolder = exportFolder;
        // This is called only after the fields hold the new folders.
        UpdateSampleDataFilePath();
        // The boxes are refilled with the normalized paths so they show exactly what was saved.
        _txtSettingsFolderPath.Text = settingsFolder;
        _txtExportFolderPath.Text = exportFolder;
        EnsureWorkingFolders();
        // Saved requests are reloaded only after the new folders exist.
        RefreshSavedRequestsFromDisk();
        _lblDirectoryStatus.Text = $"保存しました。設定フォルダ：{settingsFolder}　出力フォルダ：{exportFolder}";
    }
}
