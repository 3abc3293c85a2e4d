/*
 * Builds and loads the list of saved shift requests shown in a read-only grid, and produces the
 * file name a new request is saved under. The grid is refilled from the export folder's YAML
 * files, newest first. Each row's target month and staff count come from the companion state JSON
 * when it exists, then from the YAML text, and for the month only, finally from a year-month
 * pattern in the file name. Each row's Tag holds the full path, which the selection helper reads
 * back. The load actions take that path, or one picked in a file dialog, and restore either the
 * state JSON or the raw YAML into the editor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ShiftRequestTool;

public partial class Form1 : Form
{
        /// <summary>
        /// Uses the typed request name when there is one. Otherwise it joins facility, year and
        /// month, using fixed defaults for any blank field. A trailing .yaml or .yml is stripped.
        /// If sanitizing leaves nothing, a fixed fallback name is returned.
        /// </summary>
        private string GetRequestFileBaseName()
        {
            string baseName;

            if (!string.IsNullOrWhiteSpace(txtRequestName.Text))
            {
                baseName = txtRequestName.Text.Trim();
            }
            else
            {
                string facility = string.IsNullOrWhiteSpace(txtFacilityName.Text) ? "施設名未設定" : txtFacilityName.Text.Trim();
                string year = string.IsNullOrWhiteSpace(cboYear.Text) ? "2026" : cboYear.Text.Trim();
                string month = string.IsNullOrWhiteSpace(cboMonth.Text) ? "6" : cboMonth.Text.Trim();

                baseName = $"{facility}_{year}年{month}月_シフト作成依頼";
            }

            // For example, "June plan.yaml" becomes "June plan", so the extension is not doubled
            // when one is added later.
            if (baseName.EndsWith(".yaml", StringComparison.OrdinalIgnoreCase) ||
                baseName.EndsWith(".yml", StringComparison.OrdinalIgnoreCase))
            {
                baseName = Path.GetFileNameWithoutExtension(baseName);
            }

            baseName = SanitizeFileName(baseName);

            return string.IsNullOrWhiteSpace(baseName) ? "シフト作成依頼" : baseName;
        }

        /// <summary>
        /// For example, "a/b   c.." becomes "a_b   c.." after replacing '/', then "a_b c.." after
        /// collapsing whitespace, then "a_b c" after trimming and removing trailing dots. The
        /// result can be empty.
        /// </summary>
        private static string SanitizeFileName(string fileName)
        {
            string result = fileName.Trim();

            foreach (char ch in Path.GetInvalidFileNameChars())
            {
                result = result.Replace(ch, '_');
            }

            result = Regex.Replace(result, @"\s+", " ");
            result = result.Trim().TrimEnd('.');

            return result;
        }

        /// <summary>
        /// Rows are only ever added by code, and users cannot edit cells.
        /// </summary>
        private void ConfigureSavedRequestsGrid()
        {
            dgvSavedRequests.AllowUserToAddRows = false;
            dgvSavedRequests.AllowUserToDeleteRows = false;
            dgvSavedRequests.ReadOnly = true;
        }

        private void RefreshSavedRequestsFromDisk()
        {
            // エクスポートフォルダの *.yaml を一覧にし、
            // 対象月とスタッフ数をできる限りファイル内容から復元して表示します。
            try
            {
                Directory.CreateDirectory(_exportFolder);
                dgvSavedRequests.Rows.Clear();

                // Sorting by last write time puts the most recently saved request in the first
                // row.
                foreach (string yamlPath in Directory.EnumerateFiles(_exportFolder, "*.yaml")
                             .OrderByDescending(File.GetLastWriteTime))
                {
                    FileInfo info = new FileInfo(yamlPath);
                    string fileName = Path.GetFileNameWithoutExtension(yamlPath);
                    string shiftMonth = GetSavedRequestShiftMonth(yamlPath, fileName);
                    string staffCount = GetSavedRequestStaffCount(yamlPath);

                    int rowIndex = dgvSavedRequests.Rows.Add(
                        info.LastWriteTime.ToString("yyyy/MM/dd HH:mm"),
                        fileName,
                        shiftMonth,
                        staffCount,
                        Path.GetFileName(yamlPath)
                    );

                    // The full path goes in the Tag because the visible columns hold only the name
                    // and file name. GetSelectedSavedFilePath reads it back from there.
                    dgvSavedRequests.Rows[rowIndex].Tag = yamlPath;
                }
            }
            catch (Exception ex)
            {
                // On any failure the grid shows one placeholder row with the error message. That
                // row has no Tag, so it can never be loaded.
                dgvSavedRequests.Rows.Clear();
                dgvSavedRequests.Rows.Add("-", "保存済み一覧を読み込めません", "-", "-", ex.Message);
            }
        }

        /// <summary>
        /// Each source returns an empty string when it has no usable month, so the first non-blank
        /// result wins and "-" marks none found.
        /// </summary>
        private string GetSavedRequestShiftMonth(string yamlPath, string displayName)
        {
            // 1) 同名の .state.json があれば、画面保存時の year / month を最優先にする。
            string monthFromState = TryGetTargetMonthFromState(GetCompanionStatePath(yamlPath));
            if (!string.IsNullOrWhiteSpace(monthFromState))
            {
                return monthFromState;
            }

            // 2) state.json が無い場合は YAML 本文の年・月を見る。
            string monthFromYaml = TryGetTargetMonthFromYaml(yamlPath);
            if (!string.IsNullOrWhiteSpace(monthFromYaml))
            {
                return monthFromYaml;
            }

            // 3) 旧形式ファイル名に「2026年6月」が入っている場合の保険。
            string monthFromName = ExtractTargetMonth(displayName);
            if (!string.IsNullOrWhiteSpace(monthFromName))
            {
                return monthFromName;
            }

            return "-";
        }

        /// <summary>
        /// The state count wins even when it is zero, because only a null result falls through to
        /// the YAML count.
        /// </summary>
        private string GetSavedRequestStaffCount(string yamlPath)
        {
            int? fromState = TryGetStaffCountFromState(GetCompanionStatePath(yamlPath));
            if (fromState.HasValue)
            {
                return $"{fromState.Value}人";
            }

            int? fromYaml = TryGetStaffCountFromYaml(yamlPath);
            if (fromYaml.HasValue)
            {
                return $"{fromYaml.Value}人";
            }

            return "-";
        }

        /// <summary>
        /// Returns an empty string if the file is missing or unparsable, if either value is not an
        /// integer, or if the month is outside 1–12.
        /// </summary>
        private static string TryGetTargetMonthFromState(string statePath)
        {
            if (!File.Exists(statePath))
            {
                return string.Empty;
            }

            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(statePath, Encoding.UTF8)))
                {
                    JsonElement root = doc.RootElement;
                    string yearText = GetString(root, "year", string.Empty);
                    string monthText = GetString(root, "month", string.Empty);

                    int year;
                    int month;
                    if (int.TryParse(yearText, out year) && int.TryParse(monthText, out month))
                    {
                        return FormatShiftMonth(year, month);
                    }
                }
            }
            catch
            {
                // 古いファイルそのものが壊れていても一覧表示全体は止めない。
            }

            return string.Empty;
        }

        /// <summary>
        /// Takes the first line of the form "year: 2026" (quoted or not, any indentation) and the
        /// first "month: 6" line. These produce "2026年6月".
        /// </summary>
        private static string TryGetTargetMonthFromYaml(string yamlPath)
        {
            if (!File.Exists(yamlPath))
            {
                return string.Empty;
            }

            try
            {
                string yaml = File.ReadAllText(yamlPath, Encoding.UTF8);
                Match yearMatch = Regex.Match(yaml, @"(?m)^\s*year:\s*""?(\d{4})""?\s*$");
                Match monthMatch = Regex.Match(yaml, @"(?m)^\s*month:\s*""?(\d{1,2})""?\s*$");

                int year;
                int month;
                if (yearMatch.Success && monthMatch.Success &&
                    int.TryParse(yearMatch.Groups[1].Value, out year) &&
                    int.TryParse(monthMatch.Groups[1].Value, out month))
                {
                    return FormatShiftMonth(year, month);
                }
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Counts only rows with a non-blank name. An array row uses its first element as the name,
        /// and an object row uses its "name" property. For example, [["A"], [""], {"name":"B"}]
        /// gives 2. It returns null when the file is missing, unreadable, or has no "staff" array.
        /// </summary>
        private static int? TryGetStaffCountFromState(string statePath)
        {
            if (!File.Exists(statePath))
            {
                return null;
            }

            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(statePath, Encoding.UTF8)))
                {
                    JsonElement root = doc.RootElement;
                    JsonElement staff;
                    if (!root.TryGetProperty("staff", out staff) || staff.ValueKind != JsonValueKind.Array)
                    {
                        return null;
                    }

                    int count = 0;
                    foreach (JsonElement row in staff.EnumerateArray())
                    {
                        if (row.ValueKind == JsonValueKind.Array)
                        {
                            List<JsonElement> values = row.EnumerateArray().ToList();
                            if (values.Count > 0)
                            {
                                string name = ElementToDisplayValue(values[0])?.ToString() ?? string.Empty;
                                if (!string.IsNullOrWhiteSpace(name))
                                {
                                    count++;
                                }
                            }
                        }
                        else if (row.ValueKind == JsonValueKind.Object)
                        {
                            string name = GetString(row, "name", string.Empty);
                            if (name.Trim().Length > 0)
                            {
                                count++;
                            }
                        }
                    }

                    return count;
                }
            }
            catch
            {
            }

            return null;
        }

        private static int? TryGetStaffCountFromYaml(string yamlPath)
        {
            if (!File.Exists(yamlPath))
            {
                return null;
            }

            try
            {
                string yaml = File.ReadAllText(yamlPath, Encoding.UTF8);
                // Captures the lines after a column-0 "staff:" key, up to the next column-0 key
                // made of letters or underscores, or to the end of the text.
                Match match = Regex.Match(yaml, @"(?ms)^staff:\s*\r?\n(?<block>.*?)(?=^[A-Za-z_]+:|\z)");
                if (!match.Success)
                {
                    return null;
                }

                string block = match.Groups["block"].Value;
                // Each list item starting with "- name:" counts as one staff member. Items keyed
                // differently are not counted.
                return Regex.Matches(block, @"(?m)^\s*-\s*name:\s*").Count;
            }
            catch
            {
            }

            return null;
        }

        private static string ExtractTargetMonth(string text)
        {
            // Only years from 2000 to 2099 match, so a name without such a year yields an empty
            // string.
            Match match = Regex.Match(text, @"(20\d{2})年(\d{1,2})月");
            int year;
            int month;
            if (match.Success &&
                int.TryParse(match.Groups[1].Value, out year) &&
                int.TryParse(match.Groups[2].Value, out month))
            {
                return FormatShiftMonth(year, month);
            }

            return string.Empty;
        }

        /// <summary>
        /// Out-of-range months give an empty string, so the callers fall through to their next
        /// source.
        /// </summary>
        private static string FormatShiftMonth(int year, int month)
        {
            if (month < 1 || month > 12)
            {
                return string.Empty;
            }

            return $"{year}年{month}月";
        }

        /// <summary>
        /// Prefers the current row and falls back to the first selected row. A path counts only if
        /// it still exists on disk, so a row for a file deleted since the last refresh gives null.
        /// </summary>
        private string GetSelectedSavedFilePath()
        {
            string rowPath = dgvSavedRequests.CurrentRow?.Tag as string;
            if (!string.IsNullOrWhiteSpace(rowPath) && File.Exists(rowPath))
            {
                return rowPath;
            }

            if (dgvSavedRequests.SelectedRows.Count > 0)
            {
                string selectedRowPath = dgvSavedRequests.SelectedRows[0].Tag as string;
                if (!string.IsNullOrWhiteSpace(selectedRowPath) && File.Exists(selectedRowPath))
                {
                    return selectedRowPath;
                }
            }

            return null;
        }

        /// <summary>
        /// ファイル選択画面を出して、既存の保存済みデータを読み込む。
        /// 初期表示は設定フォルダ。
        /// </summary>
        private void LoadSavedYamlFromDialog()
        {
            Directory.CreateDirectory(_settingsFolder);
            Directory.CreateDirectory(_exportFolder);

            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "保存済みデータを選択して読み込む";
                dialog.InitialDirectory = _settingsFolder;
                // The first filter accepts both state JSON and YAML, so one dialog serves both
                // load paths in LoadSavedFile.
                dialog.Filter = "保存データ (*.state.json;*.json;*.yaml)|*.state.json;*.json;*.yaml|設定データ (*.state.json;*.json)|*.state.json;*.json|YAMLファイル (*.yaml)|*.yaml|すべてのファイル (*.*)|*.*";

                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                LoadSavedFile(dialog.FileName);
            }
        }

        /// <summary>
        /// Unlike LoadSavedYamlFromDialog, this opens no dialog when nothing is selected. It only
        /// tells the user how to pick a file.
        /// </summary>
        private void LoadSavedYamlSelectedOrDialog()
        {
            string selected = GetSelectedSavedFilePath();
            if (string.IsNullOrWhiteSpace(selected))
            {
                MessageBox.Show(
                    "読み込む保存済みファイルを一覧から選択してください。\n\n上部の『保存済みを読み込む』ボタンでは、ファイル選択画面から読み込めます。",
                    "選択なし",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                );
                return;
            }

            LoadSavedFile(selected);
        }

        /// <summary>
        /// Paths ending in .json load as state, and every other extension is treated as YAML.
        /// Errors from either path end up in one error dialog.
        /// </summary>
        private void LoadSavedFile(string path)
        {
            try
            {
                if (path.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
                {
                    LoadStateJsonFromFile(path);
                    // For example, "X.state.json" gives "X.state" and then "X". The YAML is then
                    // looked for as X.yaml in the export folder, and the current YAML path is
                    // cleared when that file is absent.
                    string baseName = Path.GetFileNameWithoutExtension(path).Replace(".state", string.Empty);
                    string yamlPath = Path.Combine(_exportFolder, baseName + ".yaml");
                    _currentYamlPath = File.Exists(yamlPath) ? yamlPath : null;
                    tabMain.SelectedTab = tabMonthly;
                    MessageBox.Show("保存済み入力データを画面に反映しました。", "読込完了", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                bool restoredEditor = LoadYamlFileIntoPreview(path);
                MessageBox.Show(
                    restoredEditor
                        ? "保存済みYAMLを読み込み、対応する入力データを画面へ反映しました。"
                        : "保存済みYAMLを読み込みました。対応する入力データがないため、YAML本文だけを内部に読み込みました。",
                    "読込完了",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                );
            }
            catch (Exception ex)
            {
                MessageBox.Show("保存済みデータの読み込みに失敗しました。\n\n" + path + "\n\n" + ex.Message, "読込エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns true when a companion state file exists. In that case the state is restored
        /// instead of the YAML text. Otherwise the raw YAML fills both previews, the request name
        /// becomes the file name, and false is returned.
        /// </summary>
        private bool LoadYamlFileIntoPreview(string path)
        {
            string statePath = GetCompanionStatePath(path);
            if (File.Exists(statePath))
            {
                LoadStateJsonFromFile(statePath);
                // The path is set only after LoadStateJsonFromFile returns, so an exception there
                // leaves the previous current YAML path unchanged.
                _currentYamlPath = path;
                tabMain.SelectedTab = tabOutput;
                return true;
            }

            string yaml = File.ReadAllText(path, Encoding.UTF8);
            txtYamlPreviewMonthly.Text = yaml;
            txtFinalYaml.Text = yaml;
            txtRequestName.Text = Path.GetFileNameWithoutExtension(path);
            _currentYamlPath = path;
            tabMain.SelectedTab = tabOutput;
            return false;
        }

        /// <summary>
        /// Returns the trimmed text when OK is pressed and null on cancel. AcceptButton and
        /// CancelButton make Enter and Esc act as OK and Cancel.
        /// </summary>
        private static string ShowInputDialog(string title, string prompt, string defaultValue)
        {
            using (Form form = new Form())
            {
                form.Text = title;
                form.StartPosition = FormStartPosition.CenterParent;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ClientSize = new System.Drawing.Size(420, 145);

                Label label = new Label() { Left = 12, Top = 12, Width = 390, Height = 36, Text = prompt };
                TextBox textBox = new TextBox() { Left = 12, Top = 54, Width = 390, Text = defaultValue };
                Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Left = 246, Width = 75, Top = 95 };
                Button cancel = new Button() { Text = "キャンセル", DialogResult = DialogResult.Cancel, Left = 327, Width = 75, Top = 95 };

                form.Controls.Add(label);
                form.Controls.Add(textBox);
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                return form.ShowDialog() == DialogResult.OK ? textBox.Text.Trim() : null;
            }
        }

        /// <summary>
        /// The components container is disposed only on an explicit dispose, and the base class is
        /// always called last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
}
