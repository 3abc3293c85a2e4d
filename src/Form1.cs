/*
 * Sets up the main form. The constructor builds the controls, loads the folder configuration and
 * then wires each tab and grid behaviour. Layout is recalculated whenever the form, one of three
 * flow panels or the selected tab changes. ApplyResponsiveGridLayout runs three resize routines
 * that stretch group boxes to the usable width of their flow panel and share out the remaining
 * height, and it gives every grid fill sizing and minimum header sizes. LoadDirectorySettings
 * reads the settings and export folders from a JSON file, falls back to the defaults on any
 * failure, and derives the sample data file path from the settings folder.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Windows.Forms;

namespace ShiftRequestTool
{
    public partial class Form1 : Form
    {
        private string _currentYamlPath;

        // ============================================================
        // 設定フォルダ・出力フォルダ編集タブ
        // ============================================================
        private TabPage _tabDirectorySettings;
        private TextBox _txtSettingsFolderPath;
        private TextBox _txtExportFolderPath;
        private Label _lblDirectoryStatus;

        private TextBox _txtValidationCsv;
        private DataGridView _dgvValidationErrors;
        private Label _lblValidationSummary;
        // ============================================================
        // DataGridViewカレンダー表示専用コントロール。
        // ============================================================
        private DateTimePicker _gridDatePicker;
        /// <summary>
        /// These fields record which grid cell the shared date picker belongs to. Row and column
        /// start at -1 before any cell has been recorded.
        /// </summary>
        private DataGridView _gridDatePickerOwner;
        private int _gridDatePickerRowIndex = -1;
        private int _gridDatePickerColumnIndex = -1;
        /// <summary>
        /// Flag for the periods when the date picker's value is being set from code.
        /// </summary>
        private bool _isSettingGridDatePicker;
        /// <summary>
        /// Embedded JSON used as the default sample data. It prefills work codes, absence codes,
        /// staffing and time-band requirements, allocation priority, a workload rule and level
        /// rules. Staff, requests and other per-month lists start empty. Each row is a positional
        /// array, so the order of its entries has to match the columns of the grid it fills.
        /// </summary>
        private const string DefaultSampleDataJson = "{\n  \"requestName\": \"\",\n  \"facilityName\": \"\",\n  \"departmentName\": \"\",\n  \"facilityType\": \"入所系介護施設\",\n  \"shiftSystem\": \"変則勤務\",\n  \"year\": \"2026\",\n  \"month\": \"6\",\n  \"standardHoliday\": 9,\n  \"lastUpdated\": \"\",\n  \"workCodes\": [\n    [\"早\", \"早番\", \"07:00\", \"16:00\", \"60\", \"日中勤務\", false, \"\", true, \"起床・朝食対応\"],\n    [\"日\", \"日勤\", \"09:00\", \"18:00\", \"60\", \"日中勤務\", false, \"\", true, \"通常勤務\"],\n    [\"遅\", \"遅番\", \"10:30\", \"19:30\", \"60\", \"日中勤務\", false, \"\", true, \"夕食対応\"],\n    [\"夜\", \"夜勤入り\", \"16:30\", \"翌09:30\", \"120\", \"夜勤\", true, \"明\", true, \"翌日は明け\"],\n    [\"明\", \"夜勤明け\", \"\", \"\", \"\", \"明け\", false, \"\", false, \"夜勤翌日\"]\n  ],\n  \"absenceCodes\": [\n    [\"休\", \"公休\", \"勤務扱いしない\", \"いいえ\", true, false, \"通常の休み\"],\n    [\"有\", \"年次有給休暇\", \"勤務扱いしない\", \"いいえ\", false, false, \"有給休暇\"],\n    [\"子看\", \"子の看護等休暇\", \"勤務扱いしない\", \"いいえ\", false, false, \"子の看護等休暇\"],\n    [\"看休\", \"看護休暇\", \"勤務扱いしない\", \"いいえ\", false, false, \"看護休暇\"],\n    [\"介休\", \"介護休暇\", \"勤務扱いしない\", \"いいえ\", false, false, \"介護休暇\"],\n    [\"特\", \"特別休暇\", \"勤務扱いしない\", \"いいえ\", false, false, \"慶弔・法人独自休暇など\"],\n    [\"配\", \"配慮休\", \"勤務扱いしない\", \"いいえ\", false, false, \"施設判断の休み\"],\n    [\"研\", \"研修\", \"勤務扱い\", \"いいえ\", false, false, \"現場人数に含めない\"],\n    [\"出\", \"出張\", \"勤務扱い\", \"いいえ\", false, false, \"現場人数に含めない\"],\n    [\"会\", \"会議\", \"勤務扱い\", \"条件による\", false, true, \"指定時間に勤務内配置\"],\n    [\"委\", \"委員会\", \"勤務扱い\", \"条件による\", false, true, \"指定時間に勤務内配置\"]\n  ],\n  \"staff\": [],\n  \"lifecycle\": [],\n  \"recurring\": [],\n  \"staffingRequirements\": [\n    [\"平日\", \"早\", \"1\", \"レベル3以上を1人以上\", \"起床・朝食対応\"],\n    [\"平日\", \"日\", \"2\", \"レベル3以上を1人以上\", \"通常業務\"],\n    [\"平日\", \"遅\", \"1\", \"レベル3以上を1人以上\", \"夕食対応\"],\n    [\"平日\", \"夜\", \"1\", \"レベル4以上\", \"夜勤\"],\n    [\"土曜\", \"早\", \"1\", \"レベル3以上を1人以上\", \"土曜早番\"],\n    [\"土曜\", \"日\", \"2\", \"レベル3以上を1人以上\", \"土曜日勤\"],\n    [\"土曜\", \"遅\", \"1\", \"レベル3以上を1人以上\", \"土曜遅番\"],\n    [\"土曜\", \"夜\", \"1\", \"レベル4以上\", \"土曜夜勤\"],\n    [\"日曜\", \"早\", \"1\", \"レベル3以上を1人以上\", \"日曜早番\"],\n    [\"日曜\", \"日\", \"2\", \"指定なし\", \"日曜日勤\"],\n    [\"日曜\", \"遅\", \"1\", \"レベル3以上を1人以上\", \"日曜遅番\"],\n    [\"日曜\", \"夜\", \"1\", \"レベル4以上\", \"日曜夜勤\"]\n  ],\n  \"timeBandRequirements\": [\n    [\"平日\", \"07:00-09:00\", \"2\", \"レベル3以上を1人以上\", \"起床・朝食\"],\n    [\"平日\", \"11:30-13:30\", \"3\", \"レベル3以上を1人以上\", \"昼食介助\"],\n    [\"平日\", \"17:00-19:00\", \"2\", \"レベル3以上を1人以上\", \"夕食介助\"]\n  ],\n  \"pairRules\": [],\n  \"allocationPriority\": [\n    [\"人が少ない時\", \"1\", \"夜\", \"人不足でも削らない\", \"絶対\", \"夜勤は最優先で確保する\"],\n    [\"人が少ない時\", \"2\", \"早\", \"優先して埋める\", \"できれば\", \"朝の起床・朝食対応を優先する\"],\n    [\"人が多い時\", \"1\", \"日\", \"人が多い時に厚くする\", \"参考\", \"入浴・記録・フロア対応を厚めにする\"]\n  ],\n  \"workloadCommonRules\": [\n    [\"連勤制限\", \"4連勤以上禁止\", \"4\", \"絶対\", \"4連勤以上は組まない。つまり3連勤までを上限にする\"]\n  ],\n  \"workloadPersonalRules\": [],\n  \"levelRules\": [\n    [\"介護力が高い職員の分散\", \"全日\", \"介護力レベル4以上\", \"2\", \"1\", \"できれば\"],\n    [\"新人だけにしない\", \"全日\", \"新人・経験が浅い職員だけにしない\", \"\", \"\", \"絶対\"]\n  ],\n  \"staffHoliday\": [],\n  \"absenceRequests\": [],\n  \"monthlyEvents\": [],\n  \"suddenChanges\": [],\n  \"temporaryStaff\": [],\n  \"temporaryAssignments\": [],\n  \"savedRequests\": [],\n  \"specialConditions\": \"\"\n}";

        /// <summary>
        /// Control fields for the header, the main tabs and their panels, grids, split containers
        /// and buttons. The layout methods below reference them by name.
        /// </summary>
        private IContainer components;
        private Panel panelHeader;
        private Button btnClear;
        private Button btnOpenExportFolderTop;
        private Button btnCreateRequestTop;
        private Button btnLoadSaved;
        private Button btnSaveInputData;
        private Button btnNew;
        private Label lblLastUpdated;
        private Label lblNameCount;
        private Label lblRequestName;
        private TextBox txtRequestName;
        private Panel panelNotice;
        private Button btnNotice;
        private Label lblNotice;
        private TabControl tabMain;
        private TabPage tabBasic;
        private TabPage tabWorkCodes;
        private TabPage tabAbsenceCodes;
        private TabPage tabStaff;
        private TabPage tabLifecycle;
        private TabPage tabRecurring;
        private TabPage tabStaffing;
        private TabPage tabNight;
        private TabPage tabPairLevel;
        private TabPage tabAllocationPriority;
        private TabPage tabWorkloadRules;
        private TabPage tabMonthly;
        private TabPage tabSuddenSupport;
        private TabPage tabOutput;
        private Panel pnlBasic;
        private Panel pnlWorkCodes;
        private Panel pnlAbsenceCodes;
        private Panel pnlStaff;
        private Panel pnlLifecycle;
        private Panel pnlRecurring;
        private Panel pnlStaffing;
        private Panel pnlNight;
        private Panel pnlPairLevel;
        private Panel pnlAllocationPriority;
        private Panel pnlWorkloadRules;
        private Panel pnlMonthly;
        private Panel pnlSudden;
        private Panel pnlOutput;
        private FlowLayoutPanel flowMonthly;
        private FlowLayoutPanel flowSudden;
        private FlowLayoutPanel flowOutputLeft;
        private FlowLayoutPanel flowBasic;
        private TabControl tabMonthlyDetails;
        private TabPage tabMonthlyHoliday;
        private TabPage tabMonthlyAbsence;
        private TabPage tabMonthlyEvents;
        private GroupBox grpBasicFlow;
        private GroupBox grpFacility;
        private TextBox txtBasicFlow;
        private TextBox txtDepartmentName;
        private TextBox txtFacilityName;
        private Label lblDepartmentName;
        private Label lblFacilityName;
        private Label lblFacilityType;
        private Label lblShiftSystem;
        private ComboBox cboFacilityType;
        private ComboBox cboShiftSystem;
        private Label lblFixedGuideWork;
        private Label lblFixedGuideAbsence;
        private Label lblNormalGuideStaff;
        private Label lblFixedGuideLifecycle;
        private Label lblFixedGuideRecurring;
        private Label lblFixedGuideStaffing;
        private Label lblFixedGuideNight;
        private Label lblFixedGuidePairLevel;
        private Label lblFixedGuideAllocationPriority;
        private Label lblFixedGuideWorkloadRules;
        private Label lblMonthlyGuideSudden;
        private DataGridView dgvWorkCodes;
        private DataGridView dgvAbsenceCodes;
        private DataGridView dgvStaff;
        private DataGridView dgvLifecycle;
        private DataGridView dgvRecurring;
        private DataGridView dgvStaffingRequirements;
        private DataGridView dgvTimeBandRequirements;
        private DataGridView dgvPairRules;
        private DataGridView dgvAllocationPriority;
        private DataGridView dgvWorkloadRules;
        private DataGridView dgvPersonalWorkloadRules;
        private DataGridView dgvLevelRules;
        private DataGridView dgvStaffHoliday;
        private DataGridView dgvAbsenceRequests;
        private DataGridView dgvMonthlyEvents;
        private DataGridView dgvSuddenChanges;
        private DataGridView dgvTemporaryStaff;
        private DataGridView dgvTemporaryAssignments;
        private DataGridView dgvSavedRequests;
        private SplitContainer splitStaffing;
        private SplitContainer splitPairLevel;
        private SplitContainer splitMonthly;
        private SplitContainer splitOutput;
        private SplitContainer splitWorkloadRules;
        private GroupBox grpStaffingWork;
        private GroupBox grpStaffingTime;
        private GroupBox grpNightRules;
        private GroupBox grpPairRules;
        private GroupBox grpLevelRules;
        private GroupBox grpWorkloadCommon;
        private GroupBox grpWorkloadPersonal;
        private ComboBox cboNightEntryCode;
        private ComboBox cboAfterNightCode;
        private ComboBox cboPostNightRest;
        private ComboBox cboPostNightRestCode;
        private Label lblNightEntry;
        private Label lblAfterNight;
        private Label lblPostNightRest;
        private Label lblPostNightRestCode;
        private CheckBox chkAfterNightCounts;
        private CheckBox chkAfterNightHoliday;
        private CheckBox chkProhibitAfterNightWork;
        private CheckBox chkProhibitAfterNightTraining;
        private Panel pnlMonthlyLeft;
        private Panel pnlMonthlyRight;
        private GroupBox grpMonthlyBasics;
        private GroupBox grpStaffHoliday;
        private GroupBox grpAbsenceRequests;
        private GroupBox grpMonthlyEvents;
        private GroupBox grpSpecialConditions;
        private GroupBox grpYamlPreviewMonthly;
        private ComboBox cboYear;
        private ComboBox cboMonth;
        private Label lblYear;
        private Label lblMonth;
        private Label lblStandardHoliday;
        private Label lblMonthlyInfo;
        private NumericUpDown numStandardHoliday;
        private TextBox txtSpecialConditions;
        private TextBox txtYamlPreviewMonthly;
        private Panel panelMonthlyActions;
        private Button btnCopyYamlMonthly;
        private Button btnSaveYamlMonthly;
        private Button btnOverwriteMonthly;
        private Button btnSaveAsMonthly;
        private GroupBox grpSuddenChanges;
        private GroupBox grpTemporaryStaff;
        private GroupBox grpTemporaryAssignments;
        private GroupBox grpOutputInstructions;
        private GroupBox grpFinalYaml;
        private TextBox txtOutputInstructions;
        private TextBox txtFinalYaml;
        private Panel panelOutputButtons;
        private Panel panelSaved;
        private Button btnCreateSendFile;
        private Button btnCopyMessage;
        private Button btnOpenFolder;
        private Button btnSavedOpenFolder;
        private Button btnSavedDelete;
        private Button btnSavedRefresh;
        private Button btnSavedRename;
        private Button btnSavedCopy;
        private Button btnSavedLoad;
        private Label lblSaveFolder;
        private Label lblSavedTitle;

        /// <summary>
        /// Both folders start at their defaults. LoadDirectorySettings replaces them when a
        /// configuration file can be read.
        /// </summary>
        private string _settingsFolder = DefaultSettingsFolder;
        private string _exportFolder = DefaultExportFolder;
        /// <summary>
        /// Initial path under the default settings folder. UpdateSampleDataFilePath recomputes it
        /// once the configured settings folder is known.
        /// </summary>
        private string _sampleDataFile = Path.Combine(DefaultSettingsFolder, "default_shift_settings.json");
        /// <summary>
        /// Delays are in milliseconds: a tip appears after 0.45 s, stays for 12 s, and reappears
        /// after 0.1 s when moving between controls. ShowAlways displays tips even when the form is
        /// not active.
        /// </summary>
        private readonly ToolTip _helpTip = new ToolTip
        {
            AutoPopDelay = 12000,
            InitialDelay = 450,
            ReshowDelay = 100,
            ShowAlways = true
        };
        /// <summary>
        /// -1 is the starting value before any tab index has been recorded.
        /// </summary>
        private int _lastHelpTabIndex = -1;

        /// <summary>
        /// InitializeComponent has to run first, because the wiring calls attach handlers to
        /// controls such as dgvStaff. LoadDirectorySettings runs before the tab configuration
        /// calls, so the folder fields already hold the loaded values when those run. The resize
        /// handler is also tied to the flow panels and to tab changes, because a panel on a hidden
        /// tab may report zero width until its tab is shown.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            ApplyApplicationIcon();
            LoadDirectorySettings();
            ConfigureDirectorySettingsTab();
            ConfigureValidationTab();
            ConfigureMainTabLabels();
            ConfigureMonthlyDetailsTabs();
            ConfigureRuntimeTabColors();
            WireGridErrorHandling();
            WireDateInputCalendarControls();
            WireAbsenceTimeControls();
            WireLookupGridControls();
            WireWorkCodeCellControls();
            ConfigureHelpTooltips();
            WireGridDeleteButtons();
            WireSavedRequestFileManagementControls();
            Shown += Form1_Shown;
            Resize += Form1_Resize;
            flowMonthly.Resize += Form1_Resize;
            flowSudden.Resize += Form1_Resize;
            flowOutputLeft.Resize += Form1_Resize;
            tabMain.SelectedIndexChanged += Form1_Resize;
        }

        /// <summary>
        /// The icon is optional. The form only uses it if AppIcon.ico exists under AppRoot. Any
        /// error while loading it is swallowed so that startup continues with the default icon.
        /// </summary>
        private void ApplyApplicationIcon()
        {
            try
            {
                var iconPath = Path.Combine(AppRoot, "AppIcon.ico");
                if (File.Exists(iconPath))
                {
                    Icon = new System.Drawing.Icon(iconPath);
                }
            }
            catch
            {
                // アイコンファイルが無い場合や形式が異なる場合も、本体画面は起動する
            }
        }

        /// <summary>
        /// Splitters are positioned on Shown rather than in the constructor. Before the form is
        /// shown the split containers may not have their final height, and
        /// SafeSetHorizontalSplitter does nothing at zero height.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            SafeSetHorizontalSplitter(splitStaffing, 0.50, 120, 120);
            SafeSetHorizontalSplitter(splitPairLevel, 0.50, 120, 120);
            ApplyResponsiveGridLayout();
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            ApplyResponsiveGridLayout();
        }

        /// <summary>
        /// Places a side-by-side splitter at a fraction of the width while keeping both minimum
        /// sizes valid. Each requested minimum is capped at a third of the width, but never below
        /// 25. Example: width 300 with minimums of 120 gives minimums of 100. With a 4-pixel
        /// splitter the allowed range is 100 to 196, so a 0.5 ratio puts the splitter at 150. If
        /// the range collapses, the splitter is left where it is.
        /// </summary>
        private static void SafeSetVerticalSplitter(SplitContainer split, double ratio, int panel1Min, int panel2Min)
        {
            if (split.Width <= 0) return;

            split.Panel1MinSize = Math.Min(panel1Min, Math.Max(25, split.Width / 3));
            split.Panel2MinSize = Math.Min(panel2Min, Math.Max(25, split.Width / 3));

            var safeMin = split.Panel1MinSize;
            // safeMax is the largest distance that still leaves Panel2 its minimum size plus room
            // for the splitter bar.
            var safeMax = split.Width - split.SplitterWidth - split.Panel2MinSize;
            if (safeMax <= safeMin) return;

            var target = (int)(split.Width * ratio);
            split.SplitterDistance = Math.Max(safeMin, Math.Min(safeMax, target));
        }

        /// <summary>
        /// The same calculation as the vertical version, using height for stacked panels. Example:
        /// height 600, ratio 0.5 and minimums of 120 keep 120 as the minimum, because 600 / 3 is
        /// 200, and place the splitter at 300.
        /// </summary>
        private static void SafeSetHorizontalSplitter(SplitContainer split, double ratio, int panel1Min, int panel2Min)
        {
            if (split.Height <= 0) return;

            split.Panel1MinSize = Math.Min(panel1Min, Math.Max(25, split.Height / 3));
            split.Panel2MinSize = Math.Min(panel2Min, Math.Max(25, split.Height / 3));

            var safeMin = split.Panel1MinSize;
            var safeMax = split.Height - split.SplitterWidth - split.Panel2MinSize;
            if (safeMax <= safeMin) return;

            var target = (int)(split.Height * ratio);
            split.SplitterDistance = Math.Max(safeMin, Math.Min(safeMax, target));
        }

        /// <summary>
        /// Skipped in the designer, where sizes are not final. Each grid except dgvSavedRequests is
        /// docked to fill its parent. The saved-request grid is placed by explicit Location and
        /// Size in ResizeOutputGroups, and docking would override that. Header height and row
        /// header width are only ever raised to 32, never reduced.
        /// </summary>
        private void ApplyResponsiveGridLayout()
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;

            ResizeMonthlyInputGroups();
            ResizeSuddenSupportGroups();
            ResizeOutputGroups();

            foreach (var grid in GetDataGridViews(this))
            {
                if (grid != dgvSavedRequests) grid.Dock = DockStyle.Fill;
                grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
                grid.ColumnHeadersHeight = Math.Max(grid.ColumnHeadersHeight, 32);
                grid.RowHeadersWidth = Math.Max(grid.RowHeadersWidth, 32);
                grid.ScrollBars = ScrollBars.Both;
            }
        }

        /// <summary>
        /// Widens the monthly groups to the flow panel's content width. The details tab gets
        /// whatever height is left after the basics and special-conditions groups and a 70-pixel
        /// margin, but never less than 320. If no height is left, its current height is kept.
        /// </summary>
        private void ResizeMonthlyInputGroups()
        {
            if (flowMonthly == null || flowMonthly.ClientSize.Width <= 0) return;
            var contentWidth = GetFlowContentWidth(flowMonthly);

            SetControlWidth(grpMonthlyBasics, contentWidth);
            SetControlWidth(tabMonthlyDetails, contentWidth);
            SetControlWidth(grpSpecialConditions, contentWidth);

            var available = flowMonthly.ClientSize.Height - flowMonthly.Padding.Vertical - grpMonthlyBasics.Height - grpSpecialConditions.Height - 70;
            if (available > 0)
            {
                tabMonthlyDetails.Height = Math.Max(320, available);
            }
        }

        /// <summary>
        /// Shares the remaining height evenly among three groups, with a minimum of 170 each.
        /// Example: client height 700, no padding and a 40-pixel guide label give (700 - 40 - 55) /
        /// 3, which is 201 pixels each.
        /// </summary>
        private void ResizeSuddenSupportGroups()
        {
            if (flowSudden == null || flowSudden.ClientSize.Width <= 0) return;
            var contentWidth = GetFlowContentWidth(flowSudden);

            SetControlWidth(lblMonthlyGuideSudden, contentWidth);
            SetControlWidth(grpSuddenChanges, contentWidth);
            SetControlWidth(grpTemporaryStaff, contentWidth);
            SetControlWidth(grpTemporaryAssignments, contentWidth);

            var available = flowSudden.ClientSize.Height - flowSudden.Padding.Vertical - lblMonthlyGuideSudden.Height - 55;
            var each = Math.Max(170, available / 3);
            grpSuddenChanges.Height = each;
            grpTemporaryStaff.Height = each;
            grpTemporaryAssignments.Height = each;
        }

        /// <summary>
        /// Lays out the output tab by hand: width-matched groups, a send-file button sized from the
        /// content width, and fixed rows of buttons around the saved-request grid. The grid's
        /// height is derived from the panel height, and the buttons below it are placed relative to
        /// its bottom edge, so the grid has to be sized first.
        /// </summary>
        private void ResizeOutputGroups()
        {
            if (flowOutputLeft == null || flowOutputLeft.ClientSize.Width <= 0) return;
            var contentWidth = GetFlowContentWidth(flowOutputLeft);

            SetControlWidth(grpOutputInstructions, contentWidth);
            SetControlWidth(panelOutputButtons, contentWidth);
            SetControlWidth(lblSaveFolder, contentWidth);
            SetControlWidth(panelSaved, contentWidth);

            txtOutputInstructions.Height = Math.Max(80, grpOutputInstructions.Height - 24);
            lblSaveFolder.Width = Math.Max(320, contentWidth - 10);
            // The button width is a third of the content width less 30, kept between 220 and 320.
            // Example: content width 953 gives 307, and content width 600 gives 220.
            btnCreateSendFile.Size = new System.Drawing.Size(Math.Min(320, Math.Max(220, (contentWidth - 30) / 3)), 48);
            btnOpenFolder.Size = new System.Drawing.Size(btnCreateSendFile.Width, 36);

            var available = flowOutputLeft.ClientSize.Height - flowOutputLeft.Padding.Vertical - grpOutputInstructions.Height - panelOutputButtons.Height - 80;
            panelSaved.Height = Math.Max(320, available);

            btnOpenFolder.Location = new System.Drawing.Point(0, 100);
            // Each button in the row starts 10 pixels to the right of the previous one. Because
            // btnSavedRefresh is positioned before its size is set, its right edge reflects its
            // previous width until the next layout pass.
            btnSavedRefresh.Location = new System.Drawing.Point(btnOpenFolder.Right + 10, 100);
            btnSavedDelete.Location = new System.Drawing.Point(btnSavedRefresh.Right + 10, 100);
            btnSavedRefresh.Size = new System.Drawing.Size(100, 36);
            btnSavedDelete.Size = new System.Drawing.Size(220, 36);

            dgvSavedRequests.Location = new System.Drawing.Point(10, 48);
            dgvSavedRequests.Width = Math.Max(320, panelSaved.ClientSize.Width - 22);
            // 145 pixels are kept for the title row above the grid and the two button rows below
            // it, with a minimum grid height of 160.
            dgvSavedRequests.Height = Math.Max(160, panelSaved.ClientSize.Height - 145);

            var buttonY = dgvSavedRequests.Bottom + 12;
            var buttonW = 120;
            btnSavedLoad.Location = new System.Drawing.Point(10, buttonY);
            btnSavedCopy.Location = new System.Drawing.Point(10 + buttonW + 10, buttonY);
            // Three 120-pixel buttons with 10-pixel gaps: x is 10, 140 and 270. The folder button
            // goes on a second row 42 pixels lower.
            btnSavedRename.Location = new System.Drawing.Point(10 + (buttonW + 10) * 2, buttonY);
            btnSavedOpenFolder.Location = new System.Drawing.Point(10, buttonY + 42);
            btnSavedLoad.Size = new System.Drawing.Size(buttonW, 34);
            btnSavedCopy.Size = new System.Drawing.Size(buttonW, 34);
            btnSavedRename.Size = new System.Drawing.Size(buttonW, 34);
            btnSavedOpenFolder.Size = new System.Drawing.Size(220, 34);
        }

        /// <summary>
        /// Usable width inside a flow panel, after padding, a visible vertical scrollbar and a
        /// 10-pixel margin, with a floor of 320. Example: width 1000, padding 10 on each side and a
        /// 17-pixel scrollbar give 953.
        /// </summary>
        private static int GetFlowContentWidth(FlowLayoutPanel flow)
        {
            var vscroll = flow.VerticalScroll.Visible ? SystemInformation.VerticalScrollBarWidth : 0;
            return Math.Max(320, flow.ClientSize.Width - flow.Padding.Left - flow.Padding.Right - vscroll - 10);
        }

        /// <summary>
        /// Null controls are ignored, and a control's MinimumSize width takes precedence over the
        /// requested width.
        /// </summary>
        private static void SetControlWidth(Control control, int width)
        {
            if (control == null) return;
            control.Width = Math.Max(control.MinimumSize.Width, width);
        }

        /// <summary>
        /// Resets both folders to their defaults first, so a missing file keeps the defaults. It
        /// then reads the folders from the JSON configuration. A read or parse failure restores
        /// both defaults, even if one value was already set. The sample data path is recomputed in
        /// every case.
        /// </summary>
        private void LoadDirectorySettings()
        {
            _settingsFolder = DefaultSettingsFolder;
            _exportFolder = DefaultExportFolder;

            try
            {
                if (File.Exists(DirectoryConfigPath))
                {
                    var text = File.ReadAllText(DirectoryConfigPath, Encoding.UTF8);
                    using var doc = JsonDocument.Parse(text);
                    var root = doc.RootElement;
                    _settingsFolder = NormalizeFolderPath(GetString(root, "settingsFolder", DefaultSettingsFolder), DefaultSettingsFolder);
                    _exportFolder = NormalizeFolderPath(GetString(root, "exportFolder", DefaultExportFolder), DefaultExportFolder);
                }
            }
            catch
            {
                _settingsFolder = DefaultSettingsFolder;
                _exportFolder = DefaultExportFolder;
            }

            UpdateSampleDataFilePath();
        }

        /// <summary>
        /// Blank input gives the fallback. Otherwise environment variables such as %USERPROFILE%
        /// are expanded and the path is made absolute, so a relative path resolves against the
        /// current working directory. An invalid path also gives the fallback instead of throwing.
        /// </summary>
        private static string NormalizeFolderPath(string path, string fallback)
        {
            if (string.IsNullOrWhiteSpace(path)) return fallback;
            try
            {
                var expanded = Environment.ExpandEnvironmentVariables(path.Trim());
                return Path.GetFullPath(expanded);
            }
            catch
            {
                return fallback;
            }
        }

        /// <summary>
        /// Keeps the sample data file inside whichever settings folder is currently in effect. It
        /// has to run again after _settingsFolder changes.
        /// </summary>
        private void UpdateSampleDataFilePath()
        {
            _sampleDataFile = Path.Combine(_settingsFolder, "default_shift_settings.json");
        }
    }
}
