/*
 * Declares the staff-defaults guard flag, the two record types used by CSV validation, and grid
 * lookups that other parts of the form use to style, wire and export tables. GetDataGridViews
 * collects grids at any depth. GetInputGrids narrows that list to the grids the user edits, which
 * are the only grids that get the error handlers and delete buttons in the wiring code.
 */
namespace ShiftRequestTool;

public partial class Form1
{
    /// <summary>
    /// 職員表の値を整えている最中か。Mono の DataGridView は同じ値の代入でも CellValueChanged を起こすため、
    /// ドロップダウン更新との呼び合いがここで止まるようにする。
    /// </summary>
    private bool _isEnsuringStaffDefaults;

    /// <summary>
    /// CSV検証で見つかった問題1件。検証タブのエラー一覧の1行になる。
    /// </summary>
    private class ValidationIssue
    {
        public string Severity { get; set; } = string.Empty;
        public string CheckName { get; set; } = string.Empty;
        public string StaffName { get; set; } = string.Empty;
        public string DateText { get; set; } = string.Empty;
        public string Detail { get; set; } = string.Empty;
        public string Reason { get; set; } = string.Empty;
    }

    /// <summary>
    /// AIが出力したシフトCSVの1行（職員・日付・勤務コード）。
    /// </summary>
    private class ScheduleCsvRow
    {
        public string StaffName { get; set; } = string.Empty;
        public DateTime Date { get; set; }
        public string WorkCode { get; set; } = string.Empty;
        public string RawLine { get; set; } = string.Empty;
    }

    /// <summary>
    /// 指定したコントロール配下（何階層でも）にあるDataGridViewをすべて返す。
    /// </summary>
    private static List<DataGridView> GetDataGridViews(Control parent)
    {
        var grids = new List<DataGridView>();
        foreach (Control child in parent.Controls)
        {
            if (child is DataGridView grid)
            {
                grids.Add(grid);
            }

            grids.AddRange(GetDataGridViews(child));
        }

        return grids;
    }

    /// <summary>
    /// 入力用の表（保存済み依頼一覧と検証結果を除く）。
    /// </summary>
    private List<DataGridView> GetInputGrids()
    {
        // The saved-request list and the validation-error grid are excluded by reference, so they
        // get no delete bar and no input error handlers.
        return GetDataGridViews(tabMain)
            .Where(grid => grid != dgvSavedRequests && grid != _dgvValidationErrors)
            .ToList();
    }
}
