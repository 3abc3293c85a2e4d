/*
 * Handles the form's button, menu and file actions for a shift request. It writes the monthly
 * input as a YAML file in the export folder and mirrors the whole form into a companion JSON state
 * file in the settings folder, keyed by the YAML's base name. Each YAML save first runs
 * ResolveScheduleConflicts, which can delete grid rows. It then refreshes the preview, writes the
 * BuildYamlPreview output, writes the state file, and updates _currentYamlPath and the saved-file
 * list. Copy, rename and delete act on the YAML first and its state file second, and
 * LoadStateJsonFromFile restores the form from the keys the saver writes.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;

namespace ShiftRequestTool;

public partial class Form1 : Form
{
    /// <summary>
    /// 休み・休暇と予定（公休・有給・研修・会議など）の日付・誰が同日なら、ダイアログで優先を選ぶ。
    /// 予定側を優先 → 休み側の行を削除。休み側を優先 → 予定側の行を削除。
    /// キャンセルで保存・出力を中止。矛盾がある場合のみダイアログ。
    /// </summary>
    private bool ResolveScheduleConflicts()
    {
        // Both loops run from the last row down, so removing a row never shifts an index still to
        // be visited. Each absence row that has a staff name, a date and a leave or rest code is
        // compared with every monthly event row. Each match shows its own dialog, and after Yes
        // the scan goes on, so a second event on the same day prompts again.
        for (var ai = dgvAbsenceRequests.Rows.Count - 1; ai >= 0; ai--)
        {
            var abRow = dgvAbsenceRequests.Rows[ai];
            if (abRow.IsNewRow)
            {
                continue;
            }

            var staff = GetCellText(abRow, 0);
            // Dates on both grids go through NormalizeDateText, so a hyphenated or unpadded entry
            // on one grid still equals the padded slash form on the other.
            var dateText = NormalizeDateText(GetCellText(abRow, 1));
            var absenceCode = GetCellText(abRow, 2);
            if (string.IsNullOrWhiteSpace(staff) || string.IsNullOrWhiteSpace(dateText) || !IsLeaveOrRestCode(absenceCode))
            {
                continue;
            }

            for (var mi = dgvMonthlyEvents.Rows.Count - 1; mi >= 0; mi--)
            {
                var evRow = dgvMonthlyEvents.Rows[mi];
                if (evRow.IsNewRow)
                {
                    continue;
                }

                var evDate = NormalizeDateText(GetCellText(evRow, 0));
                var evStaff = GetCellText(evRow, 1);
                var evType = GetCellText(evRow, 2);
                // Staff names match case-insensitively after trimming, while dates must be equal
                // as normalized text.
                if (string.IsNullOrWhiteSpace(evStaff) || string.IsNullOrWhiteSpace(evDate) || !SameStaff(staff, evStaff) || evDate != dateText)
                {
                    continue;
                }

                var message =
                    $"{staff}さんの{dateText}は、休み・休暇（{absenceCode}）と予定（{evType}）が重複しています。\n\n" +
                    "どちらを優先しますか？\n\n" +
                    "［はい］休み・休暇を優先して、予定を削除します。\n" +
                    "［いいえ］予定を優先して、休み・休暇を削除します。\n" +
                    "［キャンセル］保存・出力を中止します。";
                var choice = MessageBox.Show(message, "予定の重複確認", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (choice == DialogResult.Cancel)
                {
                    // Cancel returns false at once, but rows removed by earlier answers in this
                    // pass stay removed.
                    return false;
                }

                if (choice == DialogResult.Yes)
                {
                    // Yes keeps the absence: the event row is removed and the inner scan looks for
                    // further events on the same absence.
                    dgvMonthlyEvents.Rows.Remove(evRow);
                }
                else
                {
                    dgvAbsenceRequests.Rows.Remove(abRow);
                }

                // The preview is refreshed after every removal, so it matches the grids even if a
                // later dialog is cancelled.
                RefreshYamlPreview();
                // No removed the absence row, so the inner loop must stop; going on would compare
                // events against a row no longer in the grid.
                if (choice == DialogResult.No)
                {
                    break;
                }
            }
        }

        return true;
    }

    private static string GetCellText(DataGridViewRow row, int index)
    {
        // An index outside the row's cells yields an empty string instead of throwing; a null
        // value also becomes empty, and text is trimmed.
        if (index < 0 || index >= row.Cells.Count)
        {
            return string.Empty;
        }

        return Convert.ToString(row.Cells[index].Value)?.Trim() ?? string.Empty;
    }

    private static bool SameStaff(string a, string b)
    {
        return string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
    }

    private static bool IsLeaveOrRestCode(string code)
    {
        // Only these eight trimmed codes count as leave or rest; any other code, including an
        // empty one, keeps the absence row out of the conflict check.
        return code.Trim() switch
        {
            "休" or "公" or "有" or "子看" or "看休" or "介休" or "特" or "配" => true,
            _ => false
        };
    }

    private static string NormalizeDateText(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return string.Empty;
        }

        // Hyphens become slashes before parsing, and a parsed value is rewritten as four-digit
        // year and two-digit month and day, so unpadded and hyphenated entries compare equal.
        // Parsing uses the current culture. Text that does not parse is returned trimmed with
        // hyphens replaced and then matches only identical text.
        text = text.Trim().Replace('-', '/');
        if (DateTime.TryParse(text, out var d))
        {
            return d.ToString("yyyy/MM/dd");
        }

        return text;
    }

    #region ボタンイベント

    /// <summary>
    /// Saves only the state JSON, named from the request base name; unlike the YAML saves, it runs
    /// no conflict check and writes no YAML file.
    /// </summary>
    private void btnSaveInputData_Click(object? sender, EventArgs e)
    {
        try
        {
            Directory.CreateDirectory(_settingsFolder);
            string jsonPath = Path.Combine(_settingsFolder, GetRequestFileBaseName() + ".state.json");
            SaveCurrentStateToPath(jsonPath);
            RefreshSavedRequestsFromDisk();
            MessageBox.Show("入力データを保存しました。\n\n" + jsonPath, "保存完了", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            MessageBox.Show("入力データの保存に失敗しました。\n\n" + ex.Message, "保存エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>現在の入力データを指定パスの内部データとして保存する。</summary>
    private void SaveCurrentStateToPath(string jsonPath)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(jsonPath) ?? _settingsFolder);
        // The YAML base name is recovered by removing ".state": GetFileNameWithoutExtension turns
        // "X.state.json" into "X.state", and the replace leaves "X". Every occurrence of ".state"
        // in the name is removed, not only the suffix.
        string yamlBase = Path.GetFileNameWithoutExtension(jsonPath).Replace(".state", string.Empty);
        // This YAML path is used only to derive the companion path; no YAML is written here.
        string yamlPath = Path.Combine(_exportFolder, yamlBase + ".yaml");
        SaveCurrentStateToCompanion(yamlPath);
        string companionPath = GetCompanionStatePath(yamlPath);
        // SaveCurrentStateToCompanion always writes into the settings folder, so when jsonPath
        // points elsewhere the written file is copied to it. When both paths are the same, as from
        // btnSaveInputData_Click, nothing is copied.
        if (!string.Equals(companionPath, jsonPath, StringComparison.OrdinalIgnoreCase) && File.Exists(companionPath))
        {
            File.Copy(companionPath, jsonPath, overwrite: true);
        }
    }

    private void btnCopyYamlMonthly_Click(object? sender, EventArgs e)
    {
        // The preview is rebuilt first so the clipboard holds the current grid contents rather
        // than stale text.
        RefreshYamlPreview();
        Clipboard.SetText(txtYamlPreviewMonthly.Text);
        MessageBox.Show("送信用YAMLをクリップボードへコピーしました。", "コピー完了", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void btnSaveYamlMonthly_Click(object? sender, EventArgs e)
    {
        SaveYamlFile();
    }

    private void btnCreateRequestTop_Click(object? sender, EventArgs e)
    {
        RefreshYamlPreview();
        SaveYamlFile();
    }

    private void btnNew_Click(object? sender, EventArgs e)
    {
        var confirm = MessageBox.Show(
            "新しい依頼を作成します。月次入力（休み希望・研修・欠員・臨時応援）を初期化してよいですか？\n\n施設設定・職員情報・勤務コードは残します。",
            "新規作成",
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question);

        if (confirm != DialogResult.Yes)
        {
            return;
        }

        ResetMonthlyInputs();
        // Clearing the current path makes the next overwrite fall back to the selected saved file,
        // or to a new default-named file, instead of the previous request.
        _currentYamlPath = null;
        MessageBox.Show("新規作成用に月次入力を初期化しました。", "新規作成", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void btnLoadSaved_Click(object? sender, EventArgs e)
    {
        LoadSavedYamlFromDialog();
    }

    private void btnNotice_Click(object? sender, EventArgs e)
    {
        MessageBox.Show(
            "このツールは、ChatGPT / Gemini に送信するための『シフト作成依頼.yaml』を作成します。\n\n" +
            "・よく使う入力は左側のタブに配置しています。\n" +
            "・固定設定は赤系タブです。通常は毎月変更しません。\n" +
            "・『送信用ファイル』で作成されたYAMLをAIにドラッグ＆ドロップし、『このファイルでシフト作成して』と送信してください。\n" +
            "・CSV出力後、空のExcelシフト表を送ると転記を依頼できます。",
            "注意事項",
            MessageBoxButtons.OK,
            MessageBoxIcon.Information);
    }

    /// <summary>
    /// Returns the written path, or an empty string when the conflict dialog is cancelled or any
    /// step throws.
    /// </summary>
    private string SaveYamlFile()
    {
        try
        {
            if (!ResolveScheduleConflicts())
            {
                return string.Empty;
            }

            Directory.CreateDirectory(_exportFolder);
            Directory.CreateDirectory(_settingsFolder);

            // Refreshed after conflict resolution so the preview shown matches the rows left after
            // any deletions.
            RefreshYamlPreview();
            // The default path comes from the request base name, so an existing file of that name
            // in the export folder is overwritten without asking.
            string path = GetDefaultYamlPath();
            File.WriteAllText(path, BuildYamlPreview(), Encoding.UTF8);
            // The state JSON is written after the YAML; if that write throws, the YAML stays on
            // disk and the error dialog is shown.
            SaveCurrentStateToCompanion(path);

            _currentYamlPath = path;
            RefreshSavedRequestsFromDisk();
            MessageBox.Show("送信用ファイルを作成しました。\n\n" + path, "作成完了", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return path;
        }
        catch (Exception ex)
        {
            MessageBox.Show("送信用ファイルを作成できませんでした。\n\n保存先フォルダの権限、フォルダの存在、ファイル名を確認してください。\n\n" + ex.Message, "作成エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return string.Empty;
        }
    }

    private void btnOverwriteMonthly_Click(object? sender, EventArgs e)
    {
        try
        {
            if (!ResolveScheduleConflicts())
            {
                return;
            }

            Directory.CreateDirectory(_exportFolder);
            Directory.CreateDirectory(_settingsFolder);

            RefreshYamlPreview();

            // Target order is the current file if it still exists, then the file selected in the
            // saved list, and otherwise a new file via SaveYamlFile. That call repeats the
            // conflict check, which finds nothing, because every overlap met above was resolved
            // before returning true.
            string path = _currentYamlPath;
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                path = GetSelectedSavedFilePath();
            }

            if (string.IsNullOrWhiteSpace(path))
            {
                SaveYamlFile();
                return;
            }

            File.WriteAllText(path, BuildYamlPreview(), Encoding.UTF8);
            SaveCurrentStateToCompanion(path);

            _currentYamlPath = path;
            RefreshSavedRequestsFromDisk();
            MessageBox.Show("上書き保存しました。\n\n" + path, "保存完了", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            MessageBox.Show("上書き保存できませんでした。\n\n保存先フォルダの権限、ファイルの使用状態、ファイル名を確認してください。\n\n" + ex.Message, "保存エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void btnSaveAsMonthly_Click(object? sender, EventArgs e)
    {
        try
        {
            if (!ResolveScheduleConflicts())
            {
                return;
            }

            Directory.CreateDirectory(_exportFolder);
            Directory.CreateDirectory(_settingsFolder);

            RefreshYamlPreview();

            // The dialog starts in the export folder with the default file name. The chosen path
            // can be anywhere, but its state JSON still goes to the settings folder under the
            // chosen base name, so two YAMLs with the same base name share one state file.
            using var dialog = new SaveFileDialog
            {
                Title = "送信用YAMLを別名で保存",
                InitialDirectory = _exportFolder,
                FileName = Path.GetFileName(GetDefaultYamlPath()),
                Filter = "YAMLファイル (*.yaml)|*.yaml|すべてのファイル (*.*)|*.*",
                DefaultExt = "yaml",
                AddExtension = true
            };

            // Cancelling the dialog returns without writing, but deletions made during conflict
            // resolution stay.
            if (dialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            File.WriteAllText(dialog.FileName, BuildYamlPreview(), Encoding.UTF8);
            SaveCurrentStateToCompanion(dialog.FileName);

            _currentYamlPath = dialog.FileName;
            RefreshSavedRequestsFromDisk();
            MessageBox.Show("別名で保存しました。\n\n" + dialog.FileName, "保存完了", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            MessageBox.Show("別名保存できませんでした。\n\n保存先フォルダの権限、ファイルの使用状態、ファイル名を確認してください。\n\n" + ex.Message, "保存エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>SelectionMode が FullRowSelect だと右クリックしても行がカレントセルにならず、先頭行の削除になることがあるため、メニュー表示時に明示選択する。</summary>
    private void WireSavedRequestFileManagementControls()
    {
        if (dgvSavedRequests == null)
        {
            return;
        }

        // Unsubscribing first keeps the handler attached only once even if this method runs again;
        // each call also replaces the grid's context menu with a new one.
        dgvSavedRequests.MouseDown -= DgvSavedRequests_MouseDownForContext;
        dgvSavedRequests.MouseDown += DgvSavedRequests_MouseDownForContext;

        var rowMenu = new ContextMenuStrip();
        var deleteItem = new ToolStripMenuItem("ファイルを削除する");
        // The menu item and the delete button both go through DeleteSelectedSavedRequestFile,
        // which reads the selected row, so the selection made in the MouseDown handler decides
        // which file is deleted.
        deleteItem.Click += (_, _) => DeleteSelectedSavedRequestFile();
        rowMenu.Items.Add(deleteItem);
        dgvSavedRequests.ContextMenuStrip = rowMenu;
    }

    private void DgvSavedRequests_MouseDownForContext(object? sender, MouseEventArgs e)
    {
        if (sender is not DataGridView dgv || e.Button != MouseButtons.Right)
        {
            return;
        }

        // MouseDown fires before the context menu opens, so selecting the hit row here makes the
        // menu act on the row under the cursor. Clicks on headers or empty space give a negative
        // row index and leave the selection unchanged. A row-header click gives column -1, so the
        // row is selected without moving the current cell.
        var hit = dgv.HitTest(e.X, e.Y);
        if (hit.RowIndex >= 0 && hit.RowIndex < dgv.Rows.Count && !dgv.Rows[hit.RowIndex].IsNewRow)
        {
            dgv.ClearSelection();
            dgv.Rows[hit.RowIndex].Selected = true;
            if (hit.ColumnIndex >= 0)
            {
                dgv.CurrentCell = dgv.Rows[hit.RowIndex].Cells[hit.ColumnIndex];
            }
        }
    }

    private void btnSavedRefresh_Click(object? sender, EventArgs e)
    {
        RefreshSavedRequestsFromDisk();
    }

    private void btnCopyMessage_Click(object? sender, EventArgs e)
    {
        // The copied text is the same instruction the notice dialog tells the user to send with
        // the YAML.
        Clipboard.SetText("このファイルでシフト作成して");
        MessageBox.Show("送信用メッセージをコピーしました。", "コピー完了", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void btnOpenFolder_Click(object? sender, EventArgs e)
    {
        try
        {
            // The folder is created first so the shell has something to open; UseShellExecute lets
            // a folder path open in the file browser instead of being started as a program.
            Directory.CreateDirectory(_exportFolder);
            Process.Start(new ProcessStartInfo
            {
                FileName = _exportFolder,
                UseShellExecute = true
            });
        }
        catch (Exception ex)
        {
            MessageBox.Show(
                "出力フォルダを開けませんでした。\n\n保存先設定を確認してください。\n\n" + ex.Message,
                "フォルダを開けません",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }
    }

    private void btnSavedLoad_Click(object? sender, EventArgs e)
    {
        LoadSavedYamlSelectedOrDialog();
    }

    private void btnSavedCopy_Click(object? sender, EventArgs e)
    {
        try
        {
            string selected = GetSelectedSavedFilePath();
            if (string.IsNullOrWhiteSpace(selected) || !File.Exists(selected))
            {
                MessageBox.Show("複製する保存済みファイルを選択してください。", "選択なし", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Directory.CreateDirectory(_exportFolder);
            Directory.CreateDirectory(_settingsFolder);

            string name = Path.GetFileNameWithoutExtension(selected);
            // The copy gets a timestamp suffix to the second. File.Copy with overwrite false
            // throws on a name collision, and the catch reports it.
            string exportPath = Path.Combine(_exportFolder, $"{name}_コピー_{DateTime.Now:yyyyMMdd_HHmmss}.yaml");

            File.Copy(selected, exportPath, false);

            // The state file is copied only if one exists. The YAML copy already exists at this
            // point, so a failure here leaves a YAML copy without its state.
            string oldJson = GetCompanionStatePath(selected);
            string newJson = GetCompanionStatePath(exportPath);
            if (File.Exists(oldJson))
            {
                File.Copy(oldJson, newJson, false);
            }

            // The copy becomes the current file, so a following overwrite targets it rather than
            // the original.
            _currentYamlPath = exportPath;
            LoadYamlFileIntoPreview(exportPath);
            RefreshSavedRequestsFromDisk();
            MessageBox.Show("複製しました。\n\n" + exportPath, "複製完了", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            MessageBox.Show("保存済みファイルを複製できませんでした。\n\n保存先フォルダの権限、ファイルの使用状態を確認してください。\n\n" + ex.Message, "複製エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void btnSavedRename_Click(object? sender, EventArgs e)
    {
        try
        {
            string selected = GetSelectedSavedFilePath();
            if (string.IsNullOrWhiteSpace(selected) || !File.Exists(selected))
            {
                MessageBox.Show("名前変更する保存済みファイルを選択してください。", "選択なし", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string currentName = Path.GetFileNameWithoutExtension(selected);
            string input = ShowInputDialog("名前変更", "新しいファイル名を入力してください。拡張子は不要です。", currentName);
            if (string.IsNullOrWhiteSpace(input))
            {
                return;
            }

            // Characters invalid in file names become underscores before SanitizeFileName runs,
            // and a name that ends up blank is rejected.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                input = input.Replace(c, '_');
            }

            input = SanitizeFileName(input);
            if (string.IsNullOrWhiteSpace(input))
            {
                MessageBox.Show("ファイル名を入力してください。", "名前変更不可", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Directory.CreateDirectory(_exportFolder);
            Directory.CreateDirectory(_settingsFolder);

            // The renamed file always lands in the export folder, with ".yaml" appended unless the
            // input already ends with it in any letter case.
            string newPath = Path.Combine(_exportFolder, input.EndsWith(".yaml", StringComparison.OrdinalIgnoreCase) ? input : input + ".yaml");
            // An existing target is refused instead of overwritten.
            if (File.Exists(newPath))
            {
                MessageBox.Show("同じ名前のファイルが既にあります。別の名前を指定してください。", "名前変更不可", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Both state paths are computed before the move, since the old one depends on the old
            // name.
            string oldJson = GetCompanionStatePath(selected);
            string newJson = GetCompanionStatePath(newPath);

            // The YAML moves first; if the state move then throws, the catch reports it with the
            // YAML already renamed.
            File.Move(selected, newPath);
            if (File.Exists(oldJson))
            {
                File.Move(oldJson, newJson);
            }

            _currentYamlPath = newPath;
            LoadYamlFileIntoPreview(newPath);
            RefreshSavedRequestsFromDisk();
            MessageBox.Show("名前を変更しました。\n\n" + newPath, "名前変更完了", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            MessageBox.Show("保存済みファイルの名前を変更できませんでした。\n\n保存先フォルダの権限、ファイルの使用状態、ファイル名を確認してください。\n\n" + ex.Message, "名前変更エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void btnSavedDelete_Click(object? sender, EventArgs e)
    {
        DeleteSelectedSavedRequestFile();
    }

    private void DeleteSelectedSavedRequestFile()
    {
        try
        {
            string selected = GetSelectedSavedFilePath();
            if (string.IsNullOrWhiteSpace(selected) || !File.Exists(selected))
            {
                MessageBox.Show("削除する保存済みファイルを選択してください。", "選択なし", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var confirm = MessageBox.Show(
                "このファイルを削除しますか？\n\n" + selected,
                "削除確認",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning);

            if (confirm != DialogResult.Yes)
            {
                return;
            }

            // The YAML is deleted before its state file, and a missing state file is skipped.
            File.Delete(selected);

            string json = GetCompanionStatePath(selected);
            if (File.Exists(json))
            {
                File.Delete(json);
            }

            // If the deleted file was the current one, the current path is cleared so later saves
            // do not aim at it.
            if (string.Equals(_currentYamlPath, selected, StringComparison.OrdinalIgnoreCase))
            {
                _currentYamlPath = null;
            }

            RefreshSavedRequestsFromDisk();
            MessageBox.Show("削除しました。", "削除完了", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            MessageBox.Show("保存済みファイルを削除できませんでした。\n\nファイルが開かれていないか、保存先フォルダの権限を確認してください。\n\n" + ex.Message, "削除エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Unlike btnNew_Click, this keeps _currentYamlPath, so a following overwrite writes the
    /// cleared input into the same file.
    /// </summary>
    private void btnClear_Click(object? sender, EventArgs e)
    {
        var result = MessageBox.Show(
            "月次入力内容をクリアしますか？\n\n施設設定・職員情報・勤務コードは残します。",
            "確認",
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question);

        if (result == DialogResult.Yes)
        {
            ResetMonthlyInputs();
        }
    }

    private void ResetMonthlyInputs()
    {
        // Only the monthly grids and special conditions are cleared; facility, staff and code
        // grids keep their rows.
        dgvAbsenceRequests.Rows.Clear();
        dgvMonthlyEvents.Rows.Clear();
        dgvSuddenChanges.Rows.Clear();
        dgvTemporaryStaff.Rows.Clear();
        dgvTemporaryAssignments.Rows.Clear();
        txtSpecialConditions.Clear();
        ApplyAbsenceTimeInputCellStates();
        // The staff holiday table is rebuilt from the staff list rather than left empty.
        RepopulateStaffHolidayFromStaff();

        // With year Y, month M and department D, the name becomes "Y年M月 Dシフト".
        txtRequestName.Text = $"{cboYear.Text}年{cboMonth.Text}月 {txtDepartmentName.Text}シフト";
        lblLastUpdated.Text = $"最終更新：{DateTime.Now:yyyy/MM/dd HH:mm}";
        RefreshYamlPreview();
    }

    /// <summary>職員名から職員別公休数の表を作り直す（各職員の公休数は標準公休数の現在値）。</summary>
    private void RepopulateStaffHolidayFromStaff()
    {
        // Each non-blank staff name gets one row holding the standard holiday count, and the third
        // column starts empty. The cast drops any fraction, and staff rows with an empty first
        // cell are skipped.
        dgvStaffHoliday.Rows.Clear();
        foreach (DataGridViewRow r in dgvStaff.Rows)
        {
            if (r.IsNewRow)
            {
                continue;
            }

            string name = r.Cells.Count > 0 ? r.Cells[0].Value?.ToString() ?? string.Empty : string.Empty;
            if (string.IsNullOrWhiteSpace(name))
            {
                continue;
            }

            dgvStaffHoliday.Rows.Add(name, ((int)numStandardHoliday.Value).ToString(), string.Empty);
        }
    }

    /// <summary>
    /// The state path depends only on the YAML's base name, so YAMLs with the same base name in
    /// different folders map to one settings-folder file. The folder is created as a side effect.
    /// </summary>
    private string GetCompanionStatePath(string yamlPath)
    {
        Directory.CreateDirectory(_settingsFolder);
        string baseName = Path.GetFileNameWithoutExtension(yamlPath);
        return Path.Combine(_settingsFolder, baseName + ".state.json");
    }

    private void SaveCurrentStateToCompanion(string yamlPath)
    {
        Directory.CreateDirectory(_settingsFolder);

        string jsonPath = GetCompanionStatePath(yamlPath);

        // The keys must match those read by LoadStateJsonFromFile, which reads each other grid key
        // through LoadGridRows and hands the workload grids to LoadWorkloadRows. lastUpdated
        // records the save time, not a value from the form.
        var state = new Dictionary<string, object?>
        {
            ["requestName"] = txtRequestName.Text,
            ["facilityName"] = txtFacilityName.Text,
            ["departmentName"] = txtDepartmentName.Text,
            ["facilityType"] = cboFacilityType.Text,
            ["shiftSystem"] = cboShiftSystem.Text,
            ["year"] = cboYear.Text,
            ["month"] = cboMonth.Text,
            ["standardHoliday"] = (int)numStandardHoliday.Value,
            ["lastUpdated"] = DateTime.Now.ToString("yyyy/MM/dd HH:mm"),

            ["workCodes"] = GridToRows(dgvWorkCodes),
            ["absenceCodes"] = GridToRows(dgvAbsenceCodes),
            ["staff"] = GridToRows(dgvStaff),
            ["lifecycle"] = GridToRows(dgvLifecycle),
            ["recurring"] = GridToRows(dgvRecurring),
            ["staffingRequirements"] = GridToRows(dgvStaffingRequirements),
            ["timeBandRequirements"] = GridToRows(dgvTimeBandRequirements),
            ["pairRules"] = GridToRows(dgvPairRules),
            ["allocationPriority"] = GridToRows(dgvAllocationPriority),
            ["workloadCommonRules"] = GridToRows(dgvWorkloadRules),
            ["workloadPersonalRules"] = GridToRows(dgvPersonalWorkloadRules),
            ["levelRules"] = GridToRows(dgvLevelRules),

            ["staffHoliday"] = GridToRows(dgvStaffHoliday),
            ["absenceRequests"] = GridToRows(dgvAbsenceRequests),
            ["monthlyEvents"] = GridToRows(dgvMonthlyEvents),
            ["suddenChanges"] = GridToRows(dgvSuddenChanges),
            ["temporaryStaff"] = GridToRows(dgvTemporaryStaff),
            ["temporaryAssignments"] = GridToRows(dgvTemporaryAssignments),
            ["specialConditions"] = txtSpecialConditions.Text
        };

        // Indented output is written as UTF-8 and replaces any previous state file for this base
        // name.
        var options = new JsonSerializerOptions { WriteIndented = true };
        File.WriteAllText(jsonPath, JsonSerializer.Serialize(state, options), Encoding.UTF8);
    }

    private static List<List<object>> GridToRows(DataGridView grid)
    {
        var rows = new List<List<object>>();

        foreach (DataGridViewRow row in grid.Rows)
        {
            if (row.IsNewRow)
            {
                continue;
            }

            var values = new List<object>();
            bool hasValue = false;

            // Each kept row holds exactly one value per column, in column order, so positions line
            // up with the grid's columns.
            for (int c = 0; c < grid.Columns.Count; c++)
            {
                var value = row.Cells[c].Value;

                // Checkbox cells always yield a bool: a real bool, text accepted by
                // TryParseJapaneseBoolean, or otherwise false. Only the first two count as
                // content. A row with blank text and a checkbox holding false is kept, while one
                // with a null checkbox and blank text is dropped.
                if (grid.Columns[c] is DataGridViewCheckBoxColumn)
                {
                    if (value is bool b)
                    {
                        values.Add(b);
                        hasValue = true;
                    }
                    else if (value != null && TryParseJapaneseBoolean(value.ToString() ?? string.Empty, out bool parsed))
                    {
                        values.Add(parsed);
                        hasValue = true;
                    }
                    else
                    {
                        values.Add(false);
                    }
                }
                else
                {
                    var text = value?.ToString() ?? string.Empty;
                    values.Add(text);

                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        hasValue = true;
                    }
                }
            }

            // Rows without any content are left out, so blank rows are not saved.
            if (hasValue)
            {
                rows.Add(values);
            }
        }

        return rows;
    }

    /// <summary>
    /// JSON から各入力欄・各グリッドを復元する。
    /// </summary>
    private void LoadStateJsonFromFile(string jsonPath)
    {
        string json = File.ReadAllText(jsonPath, Encoding.UTF8);
        using JsonDocument doc = JsonDocument.Parse(json);
        JsonElement root = doc.RootElement;

        txtRequestName.Text = GetString(root, "requestName", txtRequestName.Text);
        txtFacilityName.Text = GetString(root, "facilityName", txtFacilityName.Text);
        txtDepartmentName.Text = GetString(root, "departmentName", txtDepartmentName.Text);
        SetComboText(cboFacilityType, GetString(root, "facilityType", cboFacilityType.Text));
        SetComboText(cboShiftSystem, GetString(root, "shiftSystem", cboShiftSystem.Text));
        SetComboText(cboYear, GetString(root, "year", cboYear.Text));
        SetComboText(cboMonth, GetString(root, "month", cboMonth.Text));

        // NumericUpDown throws on values outside its range, so the stored number is clamped: with
        // a range of 0 to 15, a stored 20 loads as 15. A missing or non-integer value leaves the
        // control unchanged.
        if (root.TryGetProperty("standardHoliday", out JsonElement holidayElement) && holidayElement.TryGetInt32(out int holidayValue))
        {
            numStandardHoliday.Value = Math.Max(numStandardHoliday.Minimum, Math.Min(numStandardHoliday.Maximum, holidayValue));
        }

        ClearAllGridRows();

        LoadGridRows(root, "workCodes", dgvWorkCodes);
        LoadGridRows(root, "absenceCodes", dgvAbsenceCodes);
        LoadGridRows(root, "staff", dgvStaff);
        LoadGridRows(root, "lifecycle", dgvLifecycle);
        LoadGridRows(root, "recurring", dgvRecurring);
        LoadGridRows(root, "staffingRequirements", dgvStaffingRequirements);
        LoadGridRows(root, "timeBandRequirements", dgvTimeBandRequirements);
        LoadGridRows(root, "pairRules", dgvPairRules);
        LoadGridRows(root, "allocationPriority", dgvAllocationPriority);
        LoadWorkloadRows(root);
        LoadGridRows(root, "levelRules", dgvLevelRules);
        LoadGridRows(root, "staffHoliday", dgvStaffHoliday);
        LoadGridRows(root, "absenceRequests", dgvAbsenceRequests);
        LoadGridRows(root, "monthlyEvents", dgvMonthlyEvents);
        LoadGridRows(root, "suddenChanges", dgvSuddenChanges);
        LoadGridRows(root, "temporaryStaff", dgvTemporaryStaff);
        LoadGridRows(root, "temporaryAssignments", dgvTemporaryAssignments);

        // Special conditions default to empty rather than to the current text, unlike the scalar
        // fields above.
        txtSpecialConditions.Text = GetString(root, "specialConditions", string.Empty);

        // Lookup sources and the absence time-cell states are refreshed only after every grid is
        // filled, and the preview is rebuilt last so it reflects the restored values.
        RefreshLookupComboSources();
        ApplyAbsenceTimeInputCellStates();
        lblLastUpdated.Text = "最終更新：" + GetString(root, "lastUpdated", DateTime.Now.ToString("yyyy/MM/dd HH:mm"));
        RefreshYamlPreview();
        RefreshSavedRequestsFromDisk();
    }

    /// <summary>
    /// SaveYamlFile and the Save As dialog's suggested name both use this export-folder path, built
    /// from the same base name as btnSaveInputData_Click's state file.
    /// </summary>
    private string GetDefaultYamlPath()
    {
        string baseName = GetRequestFileBaseName();
        return Path.Combine(_exportFolder, baseName + ".yaml");
    }

    #endregion
}
