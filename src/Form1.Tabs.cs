/*
 * Builds and decorates the tab pages: a common layout for grid-only pages, uniform grid styling,
 * renumbered tab titles, owner-drawn tab headers and hover tooltips on the main tabs. The tooltip
 * for a tab reuses text already on its page. The monthly and output pages supply one specific
 * control's text. Every other page supplies the first label with a FixedSingle border found by a
 * depth-first search, which is the border SetupGridPage gives its guide label.
 */
using System.Text.RegularExpressions;

namespace ShiftRequestTool;

public partial class Form1
{
    // ===================== タブ・ページ構成 =====================

    /// <summary>
    /// 表だけのページを、手作りのページ（必要人数・組み合わせ・連勤）と同じ形に組み立てる。
    /// </summary>
    private static void SetupGridPage(TabPage page, Panel panel, Label guide, DataGridView grid, string text, string tag, string guideText)
    {
        // The grid is added before the guide, which puts the grid ahead of the guide in z-order.
        // Docking therefore places the guide at the top first, and the grid fills the space below
        // it.
        page.Controls.Add(panel);
        page.Padding = new Padding(8);
        page.Tag = tag;
        page.Text = text;
        page.UseVisualStyleBackColor = true;

        panel.BackColor = Color.WhiteSmoke;
        panel.Controls.Add(grid);
        panel.Controls.Add(guide);
        panel.Dock = DockStyle.Fill;

        // Pages tagged fixed get a red-tinted guide, and all others a green one.
        guide.BackColor = tag == "fixed" ? Color.FromArgb(255, 239, 239) : Color.FromArgb(232, 248, 239);
        // FindGuideLabel looks for this FixedSingle border. Changing it would make the page's tab
        // tooltip empty.
        guide.BorderStyle = BorderStyle.FixedSingle;
        guide.Dock = DockStyle.Top;
        guide.Height = 38;
        guide.Text = guideText;
        guide.TextAlign = ContentAlignment.MiddleLeft;

        grid.Dock = DockStyle.Fill;
    }

    /// <summary>
    /// すべての表を同じ見た目にそろえる。フォームへ追加する前に呼ばれるため、tabMain から探す。
    /// </summary>
    private void StyleAllGrids()
    {
        // The search is recursive from tabMain, so grids nested inside panels and split containers
        // are styled too.
        foreach (DataGridView grid in GetDataGridViews(tabMain))
        {
            grid.BackgroundColor = Color.White;
            grid.BorderStyle = BorderStyle.FixedSingle;
            grid.GridColor = Color.FromArgb(220, 220, 220);
            grid.EnableHeadersVisualStyles = false;
            grid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(240, 240, 240);
            grid.ColumnHeadersDefaultCellStyle.Font = new Font("Yu Gothic UI", 9F, FontStyle.Bold);
            grid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(250, 250, 250);
            grid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(205, 228, 250);
            grid.DefaultCellStyle.SelectionForeColor = Color.Black;
        }
    }

    /// <summary>
    /// タブの番号を並び順どおりに 1, 2, 3 ... と振り直す（名前はそのまま）。
    /// </summary>
    private void ConfigureMainTabLabels()
    {
        for (int i = 0; i < tabMain.TabPages.Count; i++)
        {
            TabPage page = tabMain.TabPages[i];
            // The regex strips any existing leading number and dot, so renumbering can run again
            // without stacking numbers. For example, a first tab titled "3. X" becomes "1. X".
            page.Text = $"{i + 1}. " + Regex.Replace(page.Text, @"^\s*\d+\.\s*", string.Empty);
        }
    }

    private void ConfigureRuntimeTabColors()
    {
        tabMain.DrawMode = TabDrawMode.OwnerDrawFixed;
        // Detaching before attaching keeps one draw handler even if this runs twice.
        tabMain.DrawItem -= tabMain_DrawItem;
        tabMain.DrawItem += tabMain_DrawItem;
    }

    private void ConfigureMonthlyDetailsTabs()
    {
        tabMonthlyDetails.DrawMode = TabDrawMode.OwnerDrawFixed;
        tabMonthlyDetails.DrawItem -= tabMonthlyDetails_DrawItem;
        tabMonthlyDetails.DrawItem += tabMonthlyDetails_DrawItem;
    }

    private void ConfigureHelpTooltips()
    {
        _helpTip.SetToolTip(lblRequestName, "依頼管理名は、保存する送信用ファイルの名前と、保存済み依頼一覧の名前になります。\n空欄のときは「施設名_年月_シフト作成依頼」になります。");

        // Finds the index of the tab header under the pointer, or -1 when the pointer is over no
        // header.
        tabMain.MouseMove += (sender, e) =>
        {
            int index = -1;
            for (int i = 0; i < tabMain.TabPages.Count; i++)
            {
                if (tabMain.GetTabRect(i).Contains(e.Location))
                {
                    index = i;
                    break;
                }
            }

            // The tooltip is changed only when the hovered tab changes, not on every mouse move.
            if (index == _lastHelpTabIndex)
            {
                return;
            }

            _lastHelpTabIndex = index;
            _helpTip.SetToolTip(tabMain, index >= 0 ? GetTabHelpText(tabMain.TabPages[index]) : string.Empty);
        };

        tabMain.MouseLeave += (sender, e) =>
        {
            // Resetting the index makes the next hover over any tab set the text again.
            _lastHelpTabIndex = -1;
            _helpTip.SetToolTip(tabMain, string.Empty);
        };
    }

    /// <summary>
    /// タブにマウスを置いた時に出す、そのページ自身の説明文。
    /// </summary>
    private string GetTabHelpText(TabPage page)
    {
        if (page == tabMonthly)
        {
            return lblMonthlyInfo.Text;
        }

        if (page == tabOutput)
        {
            return txtOutputInstructions.Text;
        }

        return FindGuideLabel(page)?.Text ?? string.Empty;
    }

    private static Label FindGuideLabel(Control parent)
    {
        // A SplitContainer is searched through its two panels. The search is depth-first and
        // returns the first bordered label it finds, or null when there is none.
        foreach (Control child in parent is SplitContainer split ? [split.Panel1, split.Panel2] : parent.Controls.Cast<Control>())
        {
            if (child is Label label && label.BorderStyle == BorderStyle.FixedSingle)
            {
                return label;
            }

            Label found = FindGuideLabel(child);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }

    private static void InitializeValidationSplitter(SplitContainer root)
    {
        SafeSetHorizontalSplitter(root, 0.50, 120, 120);
    }
}
