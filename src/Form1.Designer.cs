using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.Json;
using System.Windows.Forms;

namespace ShiftRequestTool
{
    public partial class Form1 : Form
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panelHeader = new System.Windows.Forms.Panel();
            btnClear = new System.Windows.Forms.Button();
            btnOpenExportFolderTop = new System.Windows.Forms.Button();
            btnCreateRequestTop = new System.Windows.Forms.Button();
            btnLoadSaved = new System.Windows.Forms.Button();
            btnSaveInputData = new System.Windows.Forms.Button();
            btnNew = new System.Windows.Forms.Button();
            lblLastUpdated = new System.Windows.Forms.Label();
            lblNameCount = new System.Windows.Forms.Label();
            txtRequestName = new System.Windows.Forms.TextBox();
            lblRequestName = new System.Windows.Forms.Label();
            panelNotice = new System.Windows.Forms.Panel();
            btnNotice = new System.Windows.Forms.Button();
            lblNotice = new System.Windows.Forms.Label();
            tabMain = new System.Windows.Forms.TabControl();

            // ステップ1：月次入力
            tabMonthly = new System.Windows.Forms.TabPage();
            pnlMonthly = new System.Windows.Forms.Panel();
            splitMonthly = new System.Windows.Forms.SplitContainer();
            pnlMonthlyLeft = new System.Windows.Forms.Panel();
            flowMonthly = new System.Windows.Forms.FlowLayoutPanel();
            tabMonthlyDetails = new System.Windows.Forms.TabControl();
            tabMonthlyHoliday = new System.Windows.Forms.TabPage();
            tabMonthlyAbsence = new System.Windows.Forms.TabPage();
            tabMonthlyEvents = new System.Windows.Forms.TabPage();
            grpMonthlyBasics = new System.Windows.Forms.GroupBox();
            numStandardHoliday = new System.Windows.Forms.NumericUpDown();
            lblStandardHoliday = new System.Windows.Forms.Label();
            cboMonth = new System.Windows.Forms.ComboBox();
            lblMonth = new System.Windows.Forms.Label();
            cboYear = new System.Windows.Forms.ComboBox();
            lblYear = new System.Windows.Forms.Label();
            grpStaffHoliday = new System.Windows.Forms.GroupBox();
            dgvStaffHoliday = new System.Windows.Forms.DataGridView();
            grpAbsenceRequests = new System.Windows.Forms.GroupBox();
            dgvAbsenceRequests = new System.Windows.Forms.DataGridView();
            grpMonthlyEvents = new System.Windows.Forms.GroupBox();
            dgvMonthlyEvents = new System.Windows.Forms.DataGridView();
            grpSpecialConditions = new System.Windows.Forms.GroupBox();
            txtSpecialConditions = new System.Windows.Forms.TextBox();
            pnlMonthlyRight = new System.Windows.Forms.Panel();
            grpYamlPreviewMonthly = new System.Windows.Forms.GroupBox();
            txtYamlPreviewMonthly = new System.Windows.Forms.TextBox();
            panelMonthlyActions = new System.Windows.Forms.Panel();
            btnCopyYamlMonthly = new System.Windows.Forms.Button();
            btnSaveYamlMonthly = new System.Windows.Forms.Button();
            btnOverwriteMonthly = new System.Windows.Forms.Button();
            btnSaveAsMonthly = new System.Windows.Forms.Button();
            lblMonthlyInfo = new System.Windows.Forms.Label();

            // ステップ2：欠員・応援
            tabSuddenSupport = new System.Windows.Forms.TabPage();
            pnlSudden = new System.Windows.Forms.Panel();
            flowSudden = new System.Windows.Forms.FlowLayoutPanel();
            lblMonthlyGuideSudden = new System.Windows.Forms.Label();
            grpSuddenChanges = new System.Windows.Forms.GroupBox();
            dgvSuddenChanges = new System.Windows.Forms.DataGridView();
            grpTemporaryStaff = new System.Windows.Forms.GroupBox();
            dgvTemporaryStaff = new System.Windows.Forms.DataGridView();
            grpTemporaryAssignments = new System.Windows.Forms.GroupBox();
            dgvTemporaryAssignments = new System.Windows.Forms.DataGridView();

            // ステップ6：送信用ファイル
            tabOutput = new System.Windows.Forms.TabPage();
            pnlOutput = new System.Windows.Forms.Panel();
            splitOutput = new System.Windows.Forms.SplitContainer();
            flowOutputLeft = new System.Windows.Forms.FlowLayoutPanel();
            grpOutputInstructions = new System.Windows.Forms.GroupBox();
            txtOutputInstructions = new System.Windows.Forms.TextBox();
            panelOutputButtons = new System.Windows.Forms.Panel();
            btnCreateSendFile = new System.Windows.Forms.Button();
            btnCopyMessage = new System.Windows.Forms.Button();
            btnOpenFolder = new System.Windows.Forms.Button();
            lblSaveFolder = new System.Windows.Forms.Label();
            grpFinalYaml = new System.Windows.Forms.GroupBox();
            txtFinalYaml = new System.Windows.Forms.TextBox();
            panelSaved = new System.Windows.Forms.Panel();
            btnSavedOpenFolder = new System.Windows.Forms.Button();
            btnSavedDelete = new System.Windows.Forms.Button();
            btnSavedRefresh = new System.Windows.Forms.Button();
            btnSavedRename = new System.Windows.Forms.Button();
            btnSavedCopy = new System.Windows.Forms.Button();
            btnSavedLoad = new System.Windows.Forms.Button();
            dgvSavedRequests = new System.Windows.Forms.DataGridView();
            lblSavedTitle = new System.Windows.Forms.Label();

            // 後ろのタブ
            tabBasic = new System.Windows.Forms.TabPage();
            pnlBasic = new System.Windows.Forms.Panel();
            flowBasic = new System.Windows.Forms.FlowLayoutPanel();
            grpFacility = new System.Windows.Forms.GroupBox();
            txtDepartmentName = new System.Windows.Forms.TextBox();
            lblDepartmentName = new System.Windows.Forms.Label();
            txtFacilityName = new System.Windows.Forms.TextBox();
            lblFacilityName = new System.Windows.Forms.Label();
            cboFacilityType = new System.Windows.Forms.ComboBox();
            lblFacilityType = new System.Windows.Forms.Label();
            cboShiftSystem = new System.Windows.Forms.ComboBox();
            lblShiftSystem = new System.Windows.Forms.Label();
            grpBasicFlow = new System.Windows.Forms.GroupBox();
            txtBasicFlow = new System.Windows.Forms.TextBox();

            tabStaff = new System.Windows.Forms.TabPage();
            pnlStaff = new System.Windows.Forms.Panel();
            lblNormalGuideStaff = new System.Windows.Forms.Label();
            dgvStaff = new System.Windows.Forms.DataGridView();

            tabLifecycle = new System.Windows.Forms.TabPage();
            pnlLifecycle = new System.Windows.Forms.Panel();
            lblFixedGuideLifecycle = new System.Windows.Forms.Label();
            dgvLifecycle = new System.Windows.Forms.DataGridView();

            tabRecurring = new System.Windows.Forms.TabPage();
            pnlRecurring = new System.Windows.Forms.Panel();
            lblFixedGuideRecurring = new System.Windows.Forms.Label();
            dgvRecurring = new System.Windows.Forms.DataGridView();

            tabWorkCodes = new System.Windows.Forms.TabPage();
            pnlWorkCodes = new System.Windows.Forms.Panel();
            lblFixedGuideWork = new System.Windows.Forms.Label();
            dgvWorkCodes = new System.Windows.Forms.DataGridView();

            tabAbsenceCodes = new System.Windows.Forms.TabPage();
            pnlAbsenceCodes = new System.Windows.Forms.Panel();
            lblFixedGuideAbsence = new System.Windows.Forms.Label();
            dgvAbsenceCodes = new System.Windows.Forms.DataGridView();

            tabStaffing = new System.Windows.Forms.TabPage();
            pnlStaffing = new System.Windows.Forms.Panel();
            lblFixedGuideStaffing = new System.Windows.Forms.Label();
            splitStaffing = new System.Windows.Forms.SplitContainer();
            grpStaffingWork = new System.Windows.Forms.GroupBox();
            dgvStaffingRequirements = new System.Windows.Forms.DataGridView();
            grpStaffingTime = new System.Windows.Forms.GroupBox();
            dgvTimeBandRequirements = new System.Windows.Forms.DataGridView();

            tabNight = new System.Windows.Forms.TabPage();
            pnlNight = new System.Windows.Forms.Panel();
            lblFixedGuideNight = new System.Windows.Forms.Label();
            grpNightRules = new System.Windows.Forms.GroupBox();
            cboNightEntryCode = new System.Windows.Forms.ComboBox();
            lblNightEntry = new System.Windows.Forms.Label();
            cboAfterNightCode = new System.Windows.Forms.ComboBox();
            lblAfterNight = new System.Windows.Forms.Label();
            cboPostNightRest = new System.Windows.Forms.ComboBox();
            lblPostNightRest = new System.Windows.Forms.Label();
            cboPostNightRestCode = new System.Windows.Forms.ComboBox();
            lblPostNightRestCode = new System.Windows.Forms.Label();
            chkAfterNightCounts = new System.Windows.Forms.CheckBox();
            chkAfterNightHoliday = new System.Windows.Forms.CheckBox();
            chkProhibitAfterNightWork = new System.Windows.Forms.CheckBox();
            chkProhibitAfterNightTraining = new System.Windows.Forms.CheckBox();

            tabPairLevel = new System.Windows.Forms.TabPage();
            pnlPairLevel = new System.Windows.Forms.Panel();
            lblFixedGuidePairLevel = new System.Windows.Forms.Label();
            splitPairLevel = new System.Windows.Forms.SplitContainer();
            grpPairRules = new System.Windows.Forms.GroupBox();
            dgvPairRules = new System.Windows.Forms.DataGridView();
            grpLevelRules = new System.Windows.Forms.GroupBox();
            dgvLevelRules = new System.Windows.Forms.DataGridView();

            tabAllocationPriority = new System.Windows.Forms.TabPage();
            pnlAllocationPriority = new System.Windows.Forms.Panel();
            lblFixedGuideAllocationPriority = new System.Windows.Forms.Label();
            dgvAllocationPriority = new System.Windows.Forms.DataGridView();

            tabWorkloadRules = new System.Windows.Forms.TabPage();
            pnlWorkloadRules = new System.Windows.Forms.Panel();
            lblFixedGuideWorkloadRules = new System.Windows.Forms.Label();
            splitWorkloadRules = new System.Windows.Forms.SplitContainer();
            grpWorkloadCommon = new System.Windows.Forms.GroupBox();
            grpWorkloadPersonal = new System.Windows.Forms.GroupBox();
            dgvWorkloadRules = new System.Windows.Forms.DataGridView();
            dgvPersonalWorkloadRules = new System.Windows.Forms.DataGridView();

            panelHeader.SuspendLayout();
            panelNotice.SuspendLayout();
            tabMain.SuspendLayout();
            tabMonthly.SuspendLayout();
            pnlMonthly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(splitMonthly)).BeginInit();
            splitMonthly.Panel1.SuspendLayout();
            splitMonthly.Panel2.SuspendLayout();
            splitMonthly.SuspendLayout();
            pnlMonthlyLeft.SuspendLayout();
            flowMonthly.SuspendLayout();
            tabMonthlyDetails.SuspendLayout();
            tabMonthlyHoliday.SuspendLayout();
            tabMonthlyAbsence.SuspendLayout();
            tabMonthlyEvents.SuspendLayout();
            grpMonthlyBasics.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(numStandardHoliday)).BeginInit();
            grpStaffHoliday.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvStaffHoliday)).BeginInit();
            grpAbsenceRequests.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvAbsenceRequests)).BeginInit();
            grpMonthlyEvents.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvMonthlyEvents)).BeginInit();
            grpSpecialConditions.SuspendLayout();
            pnlMonthlyRight.SuspendLayout();
            grpYamlPreviewMonthly.SuspendLayout();
            panelMonthlyActions.SuspendLayout();
            tabSuddenSupport.SuspendLayout();
            pnlSudden.SuspendLayout();
            flowSudden.SuspendLayout();
            grpSuddenChanges.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvSuddenChanges)).BeginInit();
            grpTemporaryStaff.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvTemporaryStaff)).BeginInit();
            grpTemporaryAssignments.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvTemporaryAssignments)).BeginInit();
            tabOutput.SuspendLayout();
            pnlOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(splitOutput)).BeginInit();
            splitOutput.Panel1.SuspendLayout();
            splitOutput.Panel2.SuspendLayout();
            splitOutput.SuspendLayout();
            flowOutputLeft.SuspendLayout();
            grpOutputInstructions.SuspendLayout();
            panelOutputButtons.SuspendLayout();
            grpFinalYaml.SuspendLayout();
            panelSaved.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvSavedRequests)).BeginInit();
            tabBasic.SuspendLayout();
            pnlBasic.SuspendLayout();
            flowBasic.SuspendLayout();
            grpFacility.SuspendLayout();
            grpBasicFlow.SuspendLayout();
            tabStaff.SuspendLayout();
            pnlStaff.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvStaff)).BeginInit();
            tabLifecycle.SuspendLayout();
            pnlLifecycle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvLifecycle)).BeginInit();
            tabRecurring.SuspendLayout();
            pnlRecurring.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvRecurring)).BeginInit();
            tabWorkCodes.SuspendLayout();
            pnlWorkCodes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvWorkCodes)).BeginInit();
            tabAbsenceCodes.SuspendLayout();
            pnlAbsenceCodes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvAbsenceCodes)).BeginInit();
            tabStaffing.SuspendLayout();
            pnlStaffing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(splitStaffing)).BeginInit();
            splitStaffing.Panel1.SuspendLayout();
            splitStaffing.Panel2.SuspendLayout();
            splitStaffing.SuspendLayout();
            grpStaffingWork.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvStaffingRequirements)).BeginInit();
            grpStaffingTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvTimeBandRequirements)).BeginInit();
            tabNight.SuspendLayout();
            pnlNight.SuspendLayout();
            grpNightRules.SuspendLayout();
            tabPairLevel.SuspendLayout();
            pnlPairLevel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(splitPairLevel)).BeginInit();
            splitPairLevel.Panel1.SuspendLayout();
            splitPairLevel.Panel2.SuspendLayout();
            splitPairLevel.SuspendLayout();
            grpPairRules.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvPairRules)).BeginInit();
            grpLevelRules.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvLevelRules)).BeginInit();
            tabAllocationPriority.SuspendLayout();
            pnlAllocationPriority.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvAllocationPriority)).BeginInit();
            SuspendLayout();

            // ====== Header ======
            panelHeader.BackColor = System.Drawing.Color.White;
            panelHeader.Controls.Add(btnClear);
            panelHeader.Controls.Add(btnOpenExportFolderTop);
            panelHeader.Controls.Add(btnCreateRequestTop);
            panelHeader.Controls.Add(btnLoadSaved);
            panelHeader.Controls.Add(btnNew);
            panelHeader.Controls.Add(lblLastUpdated);
            panelHeader.Controls.Add(lblNameCount);
            panelHeader.Controls.Add(txtRequestName);
            panelHeader.Controls.Add(lblRequestName);
            panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            panelHeader.Location = new System.Drawing.Point(0, 0);
            panelHeader.Name = "panelHeader";
            panelHeader.Size = new System.Drawing.Size(1280, 86);
            panelHeader.TabIndex = 0;

            lblRequestName.AutoSize = true;
            lblRequestName.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Bold);
            lblRequestName.Location = new System.Drawing.Point(18, 14);
            lblRequestName.Name = "lblRequestName";
            lblRequestName.Size = new System.Drawing.Size(211, 15);
            lblRequestName.Text = "依頼管理名（自由に設定できます） ？";

            txtRequestName.Font = new System.Drawing.Font("Yu Gothic UI", 11F);
            txtRequestName.Location = new System.Drawing.Point(18, 38);
            txtRequestName.MaxLength = 50;
            txtRequestName.Name = "txtRequestName";
            txtRequestName.Size = new System.Drawing.Size(270, 27);
            txtRequestName.TabIndex = 1;
            txtRequestName.PlaceholderText = "例：2026年6月 3階Aユニットシフト";
            txtRequestName.TextChanged += new System.EventHandler(this.txtRequestName_TextChanged);

            lblNameCount.AutoSize = true;
            lblNameCount.Location = new System.Drawing.Point(304, 48);
            lblNameCount.Name = "lblNameCount";
            lblNameCount.Size = new System.Drawing.Size(32, 15);
            lblNameCount.Text = "0/50";

            lblLastUpdated.AutoSize = true;
            lblLastUpdated.Location = new System.Drawing.Point(360, 48);
            lblLastUpdated.Name = "lblLastUpdated";
            lblLastUpdated.Size = new System.Drawing.Size(169, 15);
            lblLastUpdated.Text = "最終更新：未保存";

            btnNew.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnNew.BackColor = System.Drawing.Color.White;
            btnNew.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(42, 163, 94);
            btnNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnNew.Font = new System.Drawing.Font("Yu Gothic UI", 10F, System.Drawing.FontStyle.Bold);
            btnNew.ForeColor = System.Drawing.Color.FromArgb(24, 137, 75);
            btnNew.Location = new System.Drawing.Point(550, 24);
            btnNew.Name = "btnNew";
            btnNew.Size = new System.Drawing.Size(110, 42);
            btnNew.Text = "＋ 新規作成";
            btnNew.UseVisualStyleBackColor = false;
            btnNew.Click += new System.EventHandler(this.btnNew_Click);

            btnLoadSaved.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnLoadSaved.BackColor = System.Drawing.Color.White;
            btnLoadSaved.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(190, 170, 140);
            btnLoadSaved.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnLoadSaved.Location = new System.Drawing.Point(670, 24);
            btnLoadSaved.Name = "btnLoadSaved";
            btnLoadSaved.Size = new System.Drawing.Size(145, 42);
            btnLoadSaved.Text = "保存済みを読み込む";
            btnLoadSaved.UseVisualStyleBackColor = false;
            btnLoadSaved.Click += new System.EventHandler(this.btnLoadSaved_Click);

            // 後ろの古い保存ボタンは使わないため非表示
            btnSaveInputData.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnSaveInputData.BackColor = System.Drawing.Color.White;
            btnSaveInputData.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(70, 140, 210);
            btnSaveInputData.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSaveInputData.Location = new System.Drawing.Point(640, 24);
            btnSaveInputData.Name = "btnSaveInputData";
            btnSaveInputData.Size = new System.Drawing.Size(140, 42);
            btnSaveInputData.Text = "入力データを保存";
            btnSaveInputData.UseVisualStyleBackColor = false;
            btnSaveInputData.Visible = false;
            btnSaveInputData.Click += new System.EventHandler(this.btnSaveInputData_Click);

            btnCreateRequestTop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnCreateRequestTop.BackColor = System.Drawing.Color.White;
            btnCreateRequestTop.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(170, 130, 200);
            btnCreateRequestTop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCreateRequestTop.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Bold);
            btnCreateRequestTop.ForeColor = System.Drawing.Color.FromArgb(110, 65, 150);
            btnCreateRequestTop.Location = new System.Drawing.Point(825, 24);
            btnCreateRequestTop.Name = "btnCreateRequestTop";
            btnCreateRequestTop.Size = new System.Drawing.Size(155, 42);
            btnCreateRequestTop.Text = "送信用ファイルを作成";
            btnCreateRequestTop.UseVisualStyleBackColor = false;
            btnCreateRequestTop.Click += new System.EventHandler(this.btnCreateRequestTop_Click);

            btnOpenExportFolderTop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnOpenExportFolderTop.BackColor = System.Drawing.Color.White;
            btnOpenExportFolderTop.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(100, 150, 180);
            btnOpenExportFolderTop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnOpenExportFolderTop.Location = new System.Drawing.Point(990, 24);
            btnOpenExportFolderTop.Name = "btnOpenExportFolderTop";
            btnOpenExportFolderTop.Size = new System.Drawing.Size(145, 42);
            btnOpenExportFolderTop.Text = "出力フォルダを開く";
            btnOpenExportFolderTop.UseVisualStyleBackColor = false;
            btnOpenExportFolderTop.Click += new System.EventHandler(this.btnOpenFolder_Click);

            btnClear.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnClear.BackColor = System.Drawing.Color.White;
            btnClear.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(210, 210, 210);
            btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnClear.Location = new System.Drawing.Point(1145, 24);
            btnClear.Name = "btnClear";
            btnClear.Size = new System.Drawing.Size(80, 42);
            btnClear.Text = "クリア";
            btnClear.UseVisualStyleBackColor = false;
            btnClear.Click += new System.EventHandler(this.btnClear_Click);

            // ====== Notice ======
            panelNotice.BackColor = System.Drawing.Color.FromArgb(255, 250, 235);
            panelNotice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panelNotice.Controls.Add(btnNotice);
            panelNotice.Controls.Add(lblNotice);
            panelNotice.Dock = System.Windows.Forms.DockStyle.Top;
            panelNotice.Location = new System.Drawing.Point(0, 86);
            panelNotice.Name = "panelNotice";
            panelNotice.Size = new System.Drawing.Size(1280, 38);
            panelNotice.TabIndex = 1;

            lblNotice.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblNotice.Location = new System.Drawing.Point(18, 9);
            lblNotice.Name = "lblNotice";
            lblNotice.Size = new System.Drawing.Size(1040, 18);
            lblNotice.Text = "このツールは、ChatGPT / Gemini にシフト作成を依頼するための YAML ファイルを作成します。設定は実行ファイル横の「設定ファイル」、出力は「出力ファイル」に保存します。";

            btnNotice.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnNotice.BackColor = System.Drawing.Color.White;
            btnNotice.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(210, 210, 210);
            btnNotice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnNotice.Location = new System.Drawing.Point(1128, 6);
            btnNotice.Name = "btnNotice";
            btnNotice.Size = new System.Drawing.Size(130, 24);
            btnNotice.Text = "？ 注意事項";
            btnNotice.UseVisualStyleBackColor = false;
            btnNotice.Click += new System.EventHandler(this.btnNotice_Click);

            tabMain.Controls.Add(tabMonthly);
            tabMain.Controls.Add(tabSuddenSupport);
            tabMain.Controls.Add(tabRecurring);
            tabMain.Controls.Add(tabPairLevel);
            tabMain.Controls.Add(tabAllocationPriority);
            tabMain.Controls.Add(tabWorkloadRules);
            tabMain.Controls.Add(tabOutput);
            tabMain.Controls.Add(tabStaff);
            tabMain.Controls.Add(tabLifecycle);
            tabMain.Controls.Add(tabBasic);
            tabMain.Controls.Add(tabWorkCodes);
            tabMain.Controls.Add(tabAbsenceCodes);
            tabMain.Controls.Add(tabStaffing);
            tabMain.Controls.Add(tabNight);
            tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tabMain.DrawMode = System.Windows.Forms.TabDrawMode.Normal;
            tabMain.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            tabMain.Location = new System.Drawing.Point(0, 124);
            tabMain.Multiline = true;
            tabMain.Name = "tabMain";
            tabMain.Padding = new System.Drawing.Point(10, 5);
            tabMain.SelectedIndex = 0;
            tabMain.Size = new System.Drawing.Size(1280, 656);
            tabMain.SizeMode = System.Windows.Forms.TabSizeMode.Normal;
            tabMain.TabIndex = 2;

            // ====== ステップ1：月次入力 ======
            tabMonthly.Controls.Add(pnlMonthly);
            tabMonthly.Location = new System.Drawing.Point(4, 26);
            tabMonthly.Name = "tabMonthly";
            tabMonthly.Padding = new System.Windows.Forms.Padding(8);
            tabMonthly.Size = new System.Drawing.Size(1272, 626);
            tabMonthly.TabIndex = 0;
            tabMonthly.Tag = "monthly";
            tabMonthly.Text = "1. 月次入力";
            tabMonthly.UseVisualStyleBackColor = true;

            pnlMonthly.BackColor = System.Drawing.Color.WhiteSmoke;
            pnlMonthly.Controls.Add(flowMonthly);
            pnlMonthly.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlMonthly.Location = new System.Drawing.Point(8, 8);
            pnlMonthly.Name = "pnlMonthly";
            pnlMonthly.Size = new System.Drawing.Size(1256, 610);
            pnlMonthly.TabIndex = 0;

            splitMonthly.Dock = System.Windows.Forms.DockStyle.Fill;
            splitMonthly.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            splitMonthly.Location = new System.Drawing.Point(0, 0);
            splitMonthly.Name = "splitMonthly";
            splitMonthly.Panel1.Controls.Add(pnlMonthlyLeft);
            splitMonthly.Panel1MinSize = 520;
            splitMonthly.Panel2.Controls.Add(pnlMonthlyRight);
            splitMonthly.Panel2MinSize = 360;
            splitMonthly.Size = new System.Drawing.Size(1256, 610);
            splitMonthly.SplitterDistance = 760;
            splitMonthly.SplitterWidth = 6;
            splitMonthly.TabIndex = 0;

            pnlMonthlyLeft.BackColor = System.Drawing.Color.WhiteSmoke;
            pnlMonthlyLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlMonthlyLeft.Name = "pnlMonthlyLeft";

            flowMonthly.AutoScroll = true;
            flowMonthly.BackColor = System.Drawing.Color.WhiteSmoke;
            flowMonthly.Controls.Add(grpMonthlyBasics);
            flowMonthly.Controls.Add(tabMonthlyDetails);
            flowMonthly.Controls.Add(grpSpecialConditions);
            flowMonthly.Dock = System.Windows.Forms.DockStyle.Fill;
            flowMonthly.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowMonthly.Location = new System.Drawing.Point(0, 0);
            flowMonthly.Name = "flowMonthly";
            flowMonthly.Padding = new System.Windows.Forms.Padding(12, 10, 10, 20);
            flowMonthly.WrapContents = false;

            grpMonthlyBasics.Controls.Add(numStandardHoliday);
            grpMonthlyBasics.Controls.Add(lblStandardHoliday);
            grpMonthlyBasics.Controls.Add(cboMonth);
            grpMonthlyBasics.Controls.Add(lblMonth);
            grpMonthlyBasics.Controls.Add(cboYear);
            grpMonthlyBasics.Controls.Add(lblYear);
            grpMonthlyBasics.Location = new System.Drawing.Point(15, 13);
            grpMonthlyBasics.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
            grpMonthlyBasics.Name = "grpMonthlyBasics";
            grpMonthlyBasics.Size = new System.Drawing.Size(1220, 92);
            grpMonthlyBasics.TabIndex = 0;
            grpMonthlyBasics.TabStop = false;
            grpMonthlyBasics.Text = "対象年月・標準公休数";

            lblYear.AutoSize = true;
            lblYear.Location = new System.Drawing.Point(22, 42);
            lblYear.Name = "lblYear";
            lblYear.Size = new System.Drawing.Size(19, 15);
            lblYear.Text = "年";

            cboYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboYear.FormattingEnabled = true;
            cboYear.Items.AddRange(new object[] { "2025", "2026", "2027", "2028" });
            cboYear.Location = new System.Drawing.Point(52, 38);
            cboYear.Name = "cboYear";
            cboYear.Size = new System.Drawing.Size(88, 23);
            cboYear.TabIndex = 0;
            cboYear.SelectedIndexChanged += new System.EventHandler(this.AnyInputChanged);

            lblMonth.AutoSize = true;
            lblMonth.Location = new System.Drawing.Point(160, 42);
            lblMonth.Name = "lblMonth";
            lblMonth.Size = new System.Drawing.Size(19, 15);
            lblMonth.Text = "月";

            cboMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboMonth.FormattingEnabled = true;
            cboMonth.Items.AddRange(new object[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" });
            cboMonth.Location = new System.Drawing.Point(190, 38);
            cboMonth.Name = "cboMonth";
            cboMonth.Size = new System.Drawing.Size(70, 23);
            cboMonth.TabIndex = 1;
            cboMonth.SelectedIndexChanged += new System.EventHandler(this.AnyInputChanged);

            lblStandardHoliday.AutoSize = true;
            lblStandardHoliday.Location = new System.Drawing.Point(310, 42);
            lblStandardHoliday.Name = "lblStandardHoliday";
            lblStandardHoliday.Size = new System.Drawing.Size(88, 15);
            lblStandardHoliday.Text = "標準公休数（日）";

            numStandardHoliday.Location = new System.Drawing.Point(410, 38);
            numStandardHoliday.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            numStandardHoliday.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            numStandardHoliday.Name = "numStandardHoliday";
            numStandardHoliday.Size = new System.Drawing.Size(70, 23);
            numStandardHoliday.TabIndex = 2;
            numStandardHoliday.Value = new decimal(new int[] { 9, 0, 0, 0 });
            numStandardHoliday.ValueChanged += new System.EventHandler(this.AnyInputChanged);

            tabMonthlyDetails.Controls.Add(tabMonthlyHoliday);
            tabMonthlyDetails.Controls.Add(tabMonthlyAbsence);
            tabMonthlyDetails.Controls.Add(tabMonthlyEvents);
            tabMonthlyDetails.Location = new System.Drawing.Point(15, 116);
            tabMonthlyDetails.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
            tabMonthlyDetails.Name = "tabMonthlyDetails";
            tabMonthlyDetails.SelectedIndex = 1;
            tabMonthlyDetails.Size = new System.Drawing.Size(1220, 430);
            tabMonthlyDetails.TabIndex = 1;

            tabMonthlyHoliday.Controls.Add(grpStaffHoliday);
            tabMonthlyHoliday.Location = new System.Drawing.Point(4, 24);
            tabMonthlyHoliday.Name = "tabMonthlyHoliday";
            tabMonthlyHoliday.Padding = new System.Windows.Forms.Padding(8);
            tabMonthlyHoliday.Size = new System.Drawing.Size(1212, 402);
            tabMonthlyHoliday.TabIndex = 0;
            tabMonthlyHoliday.Text = "職員別公休数";
            tabMonthlyHoliday.UseVisualStyleBackColor = true;

            tabMonthlyAbsence.Controls.Add(grpAbsenceRequests);
            tabMonthlyAbsence.Location = new System.Drawing.Point(4, 24);
            tabMonthlyAbsence.Name = "tabMonthlyAbsence";
            tabMonthlyAbsence.Padding = new System.Windows.Forms.Padding(8);
            tabMonthlyAbsence.Size = new System.Drawing.Size(1212, 402);
            tabMonthlyAbsence.TabIndex = 1;
            tabMonthlyAbsence.Text = "ここに入力：休み希望・休暇";
            tabMonthlyAbsence.UseVisualStyleBackColor = true;

            tabMonthlyEvents.Controls.Add(grpMonthlyEvents);
            tabMonthlyEvents.Location = new System.Drawing.Point(4, 24);
            tabMonthlyEvents.Name = "tabMonthlyEvents";
            tabMonthlyEvents.Padding = new System.Windows.Forms.Padding(8);
            tabMonthlyEvents.Size = new System.Drawing.Size(1212, 402);
            tabMonthlyEvents.TabIndex = 2;
            tabMonthlyEvents.Text = "研修・出張・会議・委員会";
            tabMonthlyEvents.UseVisualStyleBackColor = true;

            grpStaffHoliday.Controls.Add(dgvStaffHoliday);
            grpStaffHoliday.Dock = System.Windows.Forms.DockStyle.Fill;
            grpStaffHoliday.Location = new System.Drawing.Point(8, 8);
            grpStaffHoliday.Margin = new System.Windows.Forms.Padding(0);
            grpStaffHoliday.Name = "grpStaffHoliday";
            grpStaffHoliday.Size = new System.Drawing.Size(1196, 386);
            grpStaffHoliday.TabIndex = 1;
            grpStaffHoliday.TabStop = false;
            grpStaffHoliday.Text = "職員別公休数";

            dgvStaffHoliday.Dock = System.Windows.Forms.DockStyle.Fill;
            dgvStaffHoliday.Location = new System.Drawing.Point(3, 19);
            dgvStaffHoliday.Name = "dgvStaffHoliday";
            dgvStaffHoliday.Size = new System.Drawing.Size(1190, 364);
            dgvStaffHoliday.TabIndex = 0;

            grpAbsenceRequests.Controls.Add(dgvAbsenceRequests);
            grpAbsenceRequests.Dock = System.Windows.Forms.DockStyle.Fill;
            grpAbsenceRequests.Location = new System.Drawing.Point(8, 8);
            grpAbsenceRequests.Margin = new System.Windows.Forms.Padding(0);
            grpAbsenceRequests.Name = "grpAbsenceRequests";
            grpAbsenceRequests.Size = new System.Drawing.Size(1196, 386);
            grpAbsenceRequests.TabIndex = 2;
            grpAbsenceRequests.TabStop = false;
            grpAbsenceRequests.Text = "ここに入力：休み希望・休暇（半休・時間休対応）";

            dgvAbsenceRequests.Dock = System.Windows.Forms.DockStyle.Fill;
            dgvAbsenceRequests.Location = new System.Drawing.Point(3, 19);
            dgvAbsenceRequests.Name = "dgvAbsenceRequests";
            dgvAbsenceRequests.Size = new System.Drawing.Size(1190, 364);
            dgvAbsenceRequests.TabIndex = 0;

            grpMonthlyEvents.Controls.Add(dgvMonthlyEvents);
            grpMonthlyEvents.Dock = System.Windows.Forms.DockStyle.Fill;
            grpMonthlyEvents.Location = new System.Drawing.Point(8, 8);
            grpMonthlyEvents.Margin = new System.Windows.Forms.Padding(0);
            grpMonthlyEvents.Name = "grpMonthlyEvents";
            grpMonthlyEvents.Size = new System.Drawing.Size(1196, 386);
            grpMonthlyEvents.TabIndex = 3;
            grpMonthlyEvents.TabStop = false;
            grpMonthlyEvents.Text = "研修・出張・会議・委員会";

            dgvMonthlyEvents.Dock = System.Windows.Forms.DockStyle.Fill;
            dgvMonthlyEvents.Location = new System.Drawing.Point(3, 19);
            dgvMonthlyEvents.Name = "dgvMonthlyEvents";
            dgvMonthlyEvents.Size = new System.Drawing.Size(1190, 364);
            dgvMonthlyEvents.TabIndex = 0;

            grpSpecialConditions.Controls.Add(txtSpecialConditions);
            grpSpecialConditions.Location = new System.Drawing.Point(15, 557);
            grpSpecialConditions.Margin = new System.Windows.Forms.Padding(3, 3, 3, 20);
            grpSpecialConditions.Name = "grpSpecialConditions";
            grpSpecialConditions.Size = new System.Drawing.Size(1220, 110);
            grpSpecialConditions.TabIndex = 4;
            grpSpecialConditions.TabStop = false;
            grpSpecialConditions.Text = "今月だけの特別な希望・条件（自由入力）";

            txtSpecialConditions.Dock = System.Windows.Forms.DockStyle.Fill;
            txtSpecialConditions.Location = new System.Drawing.Point(3, 19);
            txtSpecialConditions.Multiline = true;
            txtSpecialConditions.Name = "txtSpecialConditions";
            txtSpecialConditions.PlaceholderText = "例：6/20は行事のため日勤を厚めにしたい。";
            txtSpecialConditions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtSpecialConditions.Size = new System.Drawing.Size(1214, 88);
            txtSpecialConditions.TabIndex = 0;
            txtSpecialConditions.TextChanged += new System.EventHandler(this.AnyInputChanged);

            // 右側：YAMLプレビュー・保存ボタンを縦に並べる
            pnlMonthlyRight.BackColor = System.Drawing.Color.WhiteSmoke;
            pnlMonthlyRight.Controls.Add(grpYamlPreviewMonthly);
            pnlMonthlyRight.Controls.Add(panelMonthlyActions);
            pnlMonthlyRight.Controls.Add(lblMonthlyInfo);
            pnlMonthlyRight.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlMonthlyRight.Name = "pnlMonthlyRight";

            grpYamlPreviewMonthly.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpYamlPreviewMonthly.Controls.Add(txtYamlPreviewMonthly);
            grpYamlPreviewMonthly.Location = new System.Drawing.Point(10, 10);
            grpYamlPreviewMonthly.Name = "grpYamlPreviewMonthly";
            grpYamlPreviewMonthly.Size = new System.Drawing.Size(470, 425);
            grpYamlPreviewMonthly.TabIndex = 0;
            grpYamlPreviewMonthly.TabStop = false;
            grpYamlPreviewMonthly.Text = "送信用YAMLプレビュー";

            txtYamlPreviewMonthly.Dock = System.Windows.Forms.DockStyle.Fill;
            txtYamlPreviewMonthly.Font = new System.Drawing.Font("Consolas", 9F);
            txtYamlPreviewMonthly.Location = new System.Drawing.Point(3, 19);
            txtYamlPreviewMonthly.Multiline = true;
            txtYamlPreviewMonthly.Name = "txtYamlPreviewMonthly";
            txtYamlPreviewMonthly.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            txtYamlPreviewMonthly.Size = new System.Drawing.Size(464, 403);
            txtYamlPreviewMonthly.TabIndex = 0;
            txtYamlPreviewMonthly.WordWrap = false;

            panelMonthlyActions.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelMonthlyActions.Controls.Add(btnCopyYamlMonthly);
            panelMonthlyActions.Controls.Add(btnSaveYamlMonthly);
            panelMonthlyActions.Controls.Add(btnOverwriteMonthly);
            panelMonthlyActions.Controls.Add(btnSaveAsMonthly);
            panelMonthlyActions.Location = new System.Drawing.Point(10, 446);
            panelMonthlyActions.Name = "panelMonthlyActions";
            panelMonthlyActions.Size = new System.Drawing.Size(470, 70);
            panelMonthlyActions.TabIndex = 1;

            btnCopyYamlMonthly.Location = new System.Drawing.Point(0, 8);
            btnCopyYamlMonthly.Name = "btnCopyYamlMonthly";
            btnCopyYamlMonthly.Size = new System.Drawing.Size(110, 48);
            btnCopyYamlMonthly.TabIndex = 0;
            btnCopyYamlMonthly.Text = "YAMLコピー";
            btnCopyYamlMonthly.Click += new System.EventHandler(this.btnCopyYamlMonthly_Click);

            btnSaveYamlMonthly.Location = new System.Drawing.Point(118, 8);
            btnSaveYamlMonthly.Name = "btnSaveYamlMonthly";
            btnSaveYamlMonthly.Size = new System.Drawing.Size(110, 48);
            btnSaveYamlMonthly.TabIndex = 1;
            btnSaveYamlMonthly.Text = ".yaml保存";
            btnSaveYamlMonthly.Click += new System.EventHandler(this.btnSaveYamlMonthly_Click);

            btnOverwriteMonthly.Location = new System.Drawing.Point(236, 8);
            btnOverwriteMonthly.Name = "btnOverwriteMonthly";
            btnOverwriteMonthly.Size = new System.Drawing.Size(110, 48);
            btnOverwriteMonthly.TabIndex = 2;
            btnOverwriteMonthly.Text = "上書き保存";
            btnOverwriteMonthly.Click += new System.EventHandler(this.btnOverwriteMonthly_Click);

            btnSaveAsMonthly.Location = new System.Drawing.Point(354, 8);
            btnSaveAsMonthly.Name = "btnSaveAsMonthly";
            btnSaveAsMonthly.Size = new System.Drawing.Size(110, 48);
            btnSaveAsMonthly.TabIndex = 3;
            btnSaveAsMonthly.Text = "別名で保存";
            btnSaveAsMonthly.Click += new System.EventHandler(this.btnSaveAsMonthly_Click);

            lblMonthlyInfo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblMonthlyInfo.BackColor = System.Drawing.Color.FromArgb(235, 245, 255);
            lblMonthlyInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblMonthlyInfo.Location = new System.Drawing.Point(10, 526);
            lblMonthlyInfo.Name = "lblMonthlyInfo";
            lblMonthlyInfo.Size = new System.Drawing.Size(470, 72);
            lblMonthlyInfo.TabIndex = 2;
            lblMonthlyInfo.Text = "月次入力では、休み希望・休暇・研修・会議・職員別公休数を入力します。作成したYAMLはChatGPT / Geminiへ1ファイルだけ送ります。";
            lblMonthlyInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // ====== ステップ2：欠員・応援 ======
            tabSuddenSupport.Controls.Add(pnlSudden);
            tabSuddenSupport.Location = new System.Drawing.Point(4, 26);
            tabSuddenSupport.Name = "tabSuddenSupport";
            tabSuddenSupport.Padding = new System.Windows.Forms.Padding(8);
            tabSuddenSupport.Size = new System.Drawing.Size(1272, 626);
            tabSuddenSupport.TabIndex = 1;
            tabSuddenSupport.Tag = "monthly";
            tabSuddenSupport.Text = "2. 欠員・応援";
            tabSuddenSupport.UseVisualStyleBackColor = true;

            pnlSudden.BackColor = System.Drawing.Color.WhiteSmoke;
            pnlSudden.Controls.Add(flowSudden);
            pnlSudden.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlSudden.Location = new System.Drawing.Point(8, 8);
            pnlSudden.Name = "pnlSudden";
            pnlSudden.Size = new System.Drawing.Size(1256, 610);
            pnlSudden.TabIndex = 0;

            flowSudden.AutoScroll = true;
            flowSudden.Controls.Add(lblMonthlyGuideSudden);
            flowSudden.Controls.Add(grpSuddenChanges);
            flowSudden.Controls.Add(grpTemporaryStaff);
            flowSudden.Controls.Add(grpTemporaryAssignments);
            flowSudden.Dock = System.Windows.Forms.DockStyle.Fill;
            flowSudden.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowSudden.Location = new System.Drawing.Point(0, 0);
            flowSudden.Name = "flowSudden";
            flowSudden.Padding = new System.Windows.Forms.Padding(12, 10, 10, 20);
            flowSudden.WrapContents = false;

            lblMonthlyGuideSudden.BackColor = System.Drawing.Color.FromArgb(235, 248, 240);
            lblMonthlyGuideSudden.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblMonthlyGuideSudden.Location = new System.Drawing.Point(15, 10);
            lblMonthlyGuideSudden.Margin = new System.Windows.Forms.Padding(3, 0, 3, 8);
            lblMonthlyGuideSudden.Name = "lblMonthlyGuideSudden";
            lblMonthlyGuideSudden.Size = new System.Drawing.Size(1020, 38);
            lblMonthlyGuideSudden.Text = "急な休み・勤務変更・夜勤不可など、今月だけの変更を入力します。応援職員を使う場合は、来る職員と入る日も指定します。";
            lblMonthlyGuideSudden.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            grpSuddenChanges.Controls.Add(dgvSuddenChanges);
            grpSuddenChanges.Location = new System.Drawing.Point(15, 59);
            grpSuddenChanges.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
            grpSuddenChanges.Name = "grpSuddenChanges";
            grpSuddenChanges.Size = new System.Drawing.Size(1020, 170);
            grpSuddenChanges.Text = "急な休み・勤務変更";

            dgvSuddenChanges.Dock = System.Windows.Forms.DockStyle.Fill;

            grpTemporaryStaff.Controls.Add(dgvTemporaryStaff);
            grpTemporaryStaff.Location = new System.Drawing.Point(15, 240);
            grpTemporaryStaff.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
            grpTemporaryStaff.Name = "grpTemporaryStaff";
            grpTemporaryStaff.Size = new System.Drawing.Size(1020, 170);
            grpTemporaryStaff.Text = "応援に来る職員";

            dgvTemporaryStaff.Dock = System.Windows.Forms.DockStyle.Fill;

            grpTemporaryAssignments.Controls.Add(dgvTemporaryAssignments);
            grpTemporaryAssignments.Location = new System.Drawing.Point(15, 421);
            grpTemporaryAssignments.Margin = new System.Windows.Forms.Padding(3, 3, 3, 20);
            grpTemporaryAssignments.Name = "grpTemporaryAssignments";
            grpTemporaryAssignments.Size = new System.Drawing.Size(1020, 170);
            grpTemporaryAssignments.Text = "応援職員を入れる日";

            dgvTemporaryAssignments.Dock = System.Windows.Forms.DockStyle.Fill;

            // ====== ステップ6：送信用ファイル ======
            tabOutput.Controls.Add(pnlOutput);
            tabOutput.Location = new System.Drawing.Point(4, 26);
            tabOutput.Name = "tabOutput";
            tabOutput.Padding = new System.Windows.Forms.Padding(8);
            tabOutput.Size = new System.Drawing.Size(1272, 626);
            tabOutput.TabIndex = 2;
            tabOutput.Tag = "monthly";
            tabOutput.Text = "6. 送信用ファイル";
            tabOutput.UseVisualStyleBackColor = true;

            pnlOutput.BackColor = System.Drawing.Color.WhiteSmoke;
            pnlOutput.Controls.Add(flowOutputLeft);
            pnlOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlOutput.Location = new System.Drawing.Point(8, 8);
            pnlOutput.Name = "pnlOutput";
            pnlOutput.Size = new System.Drawing.Size(1256, 610);

            flowOutputLeft.AutoScroll = true;
            flowOutputLeft.Controls.Add(grpOutputInstructions);
            flowOutputLeft.Controls.Add(panelOutputButtons);
            flowOutputLeft.Controls.Add(panelSaved);
            flowOutputLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            flowOutputLeft.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowOutputLeft.Padding = new System.Windows.Forms.Padding(16, 12, 16, 20);
            flowOutputLeft.WrapContents = false;

            grpOutputInstructions.Controls.Add(txtOutputInstructions);
            grpOutputInstructions.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            grpOutputInstructions.Size = new System.Drawing.Size(1160, 120);
            grpOutputInstructions.Text = "送信方法";

            txtOutputInstructions.Dock = System.Windows.Forms.DockStyle.Fill;
            txtOutputInstructions.Multiline = true;
            txtOutputInstructions.ReadOnly = true;
            txtOutputInstructions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtOutputInstructions.Text = "1. 『送信用ファイルを作成』を押します。\r\n2. 作成された YAML を ChatGPT / Gemini にドラッグ＆ドロップします。\r\n3. 『このファイルでシフト作成して』と送信します。\r\n4. CSV出力後、必要なら空のExcel勤務表を送ります。";

            panelOutputButtons.Margin = new System.Windows.Forms.Padding(3, 3, 3, 12);
            panelOutputButtons.Size = new System.Drawing.Size(1160, 145);
            panelOutputButtons.Controls.Add(btnCreateSendFile);
            panelOutputButtons.Controls.Add(lblSaveFolder);
            panelOutputButtons.Controls.Add(btnOpenFolder);
            panelOutputButtons.Controls.Add(btnSavedRefresh);
            panelOutputButtons.Controls.Add(btnSavedDelete);

            btnCreateSendFile.Location = new System.Drawing.Point(0, 0);
            btnCreateSendFile.Size = new System.Drawing.Size(260, 48);
            btnCreateSendFile.Text = "送信用ファイルを作成";
            btnCreateSendFile.Click += new System.EventHandler(this.btnCreateRequestTop_Click);

            btnCopyMessage.Visible = false;

            lblSaveFolder.Location = new System.Drawing.Point(0, 60);
            lblSaveFolder.Size = new System.Drawing.Size(1100, 36);
            lblSaveFolder.Text = @"出力ファイル保存先：C:\ProgramData\ShiftRequestTool\出力ファイル";

            btnOpenFolder.Location = new System.Drawing.Point(0, 100);
            btnOpenFolder.Size = new System.Drawing.Size(260, 36);
            btnOpenFolder.Text = "出力フォルダを開く";
            btnOpenFolder.Click += new System.EventHandler(this.btnOpenFolder_Click);

            panelSaved.BackColor = System.Drawing.Color.White;
            panelSaved.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panelSaved.Controls.Add(btnSavedOpenFolder);
            panelSaved.Controls.Add(btnSavedRename);
            panelSaved.Controls.Add(btnSavedCopy);
            panelSaved.Controls.Add(btnSavedLoad);
            panelSaved.Controls.Add(dgvSavedRequests);
            panelSaved.Controls.Add(lblSavedTitle);
            panelSaved.Margin = new System.Windows.Forms.Padding(3, 3, 3, 20);
            panelSaved.Size = new System.Drawing.Size(1160, 390);

            lblSavedTitle.AutoSize = true;
            lblSavedTitle.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Bold);
            lblSavedTitle.ForeColor = System.Drawing.Color.FromArgb(40, 110, 180);
            lblSavedTitle.Location = new System.Drawing.Point(10, 10);
            lblSavedTitle.Text = "保存済み依頼一覧";

            btnSavedRefresh.Location = new System.Drawing.Point(270, 100);
            btnSavedRefresh.Size = new System.Drawing.Size(100, 36);
            btnSavedRefresh.Text = "更新";
            btnSavedRefresh.Click += new System.EventHandler(this.btnSavedRefresh_Click);

            btnSavedDelete.Location = new System.Drawing.Point(380, 100);
            btnSavedDelete.Size = new System.Drawing.Size(220, 36);
            btnSavedDelete.Text = "選択したファイルを削除";
            btnSavedDelete.Click += new System.EventHandler(this.btnSavedDelete_Click);

            dgvSavedRequests.Location = new System.Drawing.Point(10, 48);
            dgvSavedRequests.Size = new System.Drawing.Size(1138, 246);
            dgvSavedRequests.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

            btnSavedLoad.Location = new System.Drawing.Point(10, 308);
            btnSavedLoad.Size = new System.Drawing.Size(120, 34);
            btnSavedLoad.Text = "読込";
            btnSavedLoad.Click += new System.EventHandler(this.btnSavedLoad_Click);

            btnSavedCopy.Location = new System.Drawing.Point(140, 308);
            btnSavedCopy.Size = new System.Drawing.Size(120, 34);
            btnSavedCopy.Text = "複製";
            btnSavedCopy.Click += new System.EventHandler(this.btnSavedCopy_Click);

            btnSavedRename.Location = new System.Drawing.Point(270, 308);
            btnSavedRename.Size = new System.Drawing.Size(120, 34);
            btnSavedRename.Text = "名前変更";
            btnSavedRename.Click += new System.EventHandler(this.btnSavedRename_Click);

            btnSavedOpenFolder.Location = new System.Drawing.Point(10, 350);
            btnSavedOpenFolder.Size = new System.Drawing.Size(220, 34);
            btnSavedOpenFolder.Text = "出力フォルダを開く";
            btnSavedOpenFolder.Click += new System.EventHandler(this.btnOpenFolder_Click);

            grpFinalYaml.Controls.Add(txtFinalYaml);
            grpFinalYaml.Visible = false;
            grpFinalYaml.Text = "最終送信用YAML";

            txtFinalYaml.Dock = System.Windows.Forms.DockStyle.Fill;
            txtFinalYaml.Font = new System.Drawing.Font("Consolas", 9F);
            txtFinalYaml.Multiline = true;
            txtFinalYaml.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            txtFinalYaml.WordWrap = false;

            // ====== 残りの固定設定タブ ======
            tabBasic.Controls.Add(pnlBasic);
            tabBasic.Name = "tabBasic";
            tabBasic.Padding = new System.Windows.Forms.Padding(8);
            tabBasic.Tag = "fixed";
            tabBasic.Text = "9. 基本";
            tabBasic.UseVisualStyleBackColor = true;

            pnlBasic.BackColor = System.Drawing.Color.WhiteSmoke;
            pnlBasic.Controls.Add(flowBasic);
            pnlBasic.Dock = System.Windows.Forms.DockStyle.Fill;

            flowBasic.AutoScroll = true;
            flowBasic.Controls.Add(grpFacility);
            flowBasic.Controls.Add(grpBasicFlow);
            flowBasic.Dock = System.Windows.Forms.DockStyle.Fill;
            flowBasic.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowBasic.Padding = new System.Windows.Forms.Padding(12, 10, 10, 20);
            flowBasic.WrapContents = false;

            grpFacility.Controls.Add(txtDepartmentName);
            grpFacility.Controls.Add(lblDepartmentName);
            grpFacility.Controls.Add(txtFacilityName);
            grpFacility.Controls.Add(lblFacilityName);
            grpFacility.Controls.Add(cboFacilityType);
            grpFacility.Controls.Add(lblFacilityType);
            grpFacility.Controls.Add(cboShiftSystem);
            grpFacility.Controls.Add(lblShiftSystem);
            grpFacility.Size = new System.Drawing.Size(520, 210);
            grpFacility.Text = "施設・部署情報";

            lblFacilityName.Location = new System.Drawing.Point(22, 36);
            lblFacilityName.AutoSize = true;
            lblFacilityName.Text = "施設名";
            txtFacilityName.Location = new System.Drawing.Point(112, 32);
            txtFacilityName.Size = new System.Drawing.Size(240, 23);
            txtFacilityName.PlaceholderText = "例：テスト老人ホーム";
            txtFacilityName.TextChanged += new System.EventHandler(this.AnyInputChanged);

            lblDepartmentName.Location = new System.Drawing.Point(22, 76);
            lblDepartmentName.AutoSize = true;
            lblDepartmentName.Text = "部署名";
            txtDepartmentName.Location = new System.Drawing.Point(112, 72);
            txtDepartmentName.Size = new System.Drawing.Size(240, 23);
            txtDepartmentName.PlaceholderText = "例：3階Aユニット";
            txtDepartmentName.TextChanged += new System.EventHandler(this.AnyInputChanged);

            lblFacilityType.Location = new System.Drawing.Point(22, 116);
            lblFacilityType.AutoSize = true;
            lblFacilityType.Text = "施設種別";
            cboFacilityType.Location = new System.Drawing.Point(112, 112);
            cboFacilityType.Size = new System.Drawing.Size(240, 23);
            cboFacilityType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboFacilityType.Items.AddRange(new object[] { "入所系介護施設", "通所系介護施設", "有料老人ホーム", "グループホーム", "その他" });

            lblShiftSystem.Location = new System.Drawing.Point(22, 156);
            lblShiftSystem.AutoSize = true;
            lblShiftSystem.Text = "勤務体制";
            cboShiftSystem.Location = new System.Drawing.Point(112, 152);
            cboShiftSystem.Size = new System.Drawing.Size(240, 23);
            cboShiftSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboShiftSystem.Items.AddRange(new object[] { "変則勤務", "日勤中心", "24時間型", "その他" });

            grpBasicFlow.Controls.Add(txtBasicFlow);
            grpBasicFlow.Size = new System.Drawing.Size(760, 160);
            grpBasicFlow.Text = "現場での使い方";

            txtBasicFlow.Dock = System.Windows.Forms.DockStyle.Fill;
            txtBasicFlow.Multiline = true;
            txtBasicFlow.ReadOnly = true;
            txtBasicFlow.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtBasicFlow.Text = "1. 『月次入力』で休み希望・有給・研修・会議・個別公休数を入力します。\r\n2. 必要に応じて『欠員・応援』を入力します。\r\n3. 『送信用ファイル』で送信用ファイルを作成します。\r\n4. YAMLをChatGPT / Geminiへドラッグ＆ドロップし、『このファイルでシフト作成して』と送信します。";

            SetupGridPage(tabStaff, pnlStaff, lblNormalGuideStaff, dgvStaff, "7. 職員", "fixed", "職員ごとに、入れる勤務・夜勤の可否・介護力レベル・最大連勤日数・夜勤回数の目安を設定します。");
            SetupGridPage(tabLifecycle, pnlLifecycle, lblFixedGuideLifecycle, dgvLifecycle, "8. 入退職", "fixed", "固定設定：入職日、最終出勤日、退職日、休職・復職などを管理します。");
            SetupGridPage(tabRecurring, pnlRecurring, lblFixedGuideRecurring, dgvRecurring, "3. 固定予定", "monthly", "固定設定：毎週火曜休み、第2金曜委員会などを保存します。AI送信用では通常予定に展開します。");
            SetupGridPage(tabWorkCodes, pnlWorkCodes, lblFixedGuideWork, dgvWorkCodes, "10. 勤務の種類", "fixed", "ここでは、早番・日勤・遅番・夜勤・明けなど、シフト表で使う勤務の種類と時間を設定します。通常は最初に設定すれば、毎月変更する必要はありません。");
            SetupGridPage(tabAbsenceCodes, pnlAbsenceCodes, lblFixedGuideAbsence, dgvAbsenceCodes, "11. 休み・予定コード", "fixed", "ここでは、公休・有給・研修・会議・委員会などを、出勤扱いにするか、公休数に数えるか、必要人数に数えるかを設定します。通常は最初に設定すれば、毎月変更する必要はありません。");

            tabStaffing.Controls.Add(pnlStaffing);
            tabStaffing.Name = "tabStaffing";
            tabStaffing.Padding = new System.Windows.Forms.Padding(8);
            tabStaffing.Tag = "fixed";
            tabStaffing.Text = "12. 必要人数";
            tabStaffing.UseVisualStyleBackColor = true;

            pnlStaffing.BackColor = System.Drawing.Color.WhiteSmoke;
            pnlStaffing.Controls.Add(splitStaffing);
            pnlStaffing.Controls.Add(lblFixedGuideStaffing);
            pnlStaffing.Dock = System.Windows.Forms.DockStyle.Fill;

            lblFixedGuideStaffing.BackColor = System.Drawing.Color.FromArgb(255, 239, 239);
            lblFixedGuideStaffing.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblFixedGuideStaffing.Dock = System.Windows.Forms.DockStyle.Top;
            lblFixedGuideStaffing.Height = 38;
            lblFixedGuideStaffing.Text = "固定設定：勤務ごとの必要人数と、時間帯ごとの必要人数を設定します。";
            lblFixedGuideStaffing.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            splitStaffing.Dock = System.Windows.Forms.DockStyle.Fill;
            splitStaffing.Orientation = System.Windows.Forms.Orientation.Horizontal;
            splitStaffing.Size = new System.Drawing.Size(1256, 572);
            splitStaffing.Panel1MinSize = 120;
            splitStaffing.Panel2MinSize = 120;
            splitStaffing.Panel1.Controls.Add(grpStaffingWork);
            splitStaffing.Panel2.Controls.Add(grpStaffingTime);
            splitStaffing.SplitterDistance = 270;

            grpStaffingWork.Controls.Add(dgvStaffingRequirements);
            grpStaffingWork.Dock = System.Windows.Forms.DockStyle.Fill;
            grpStaffingWork.Text = "勤務ごとの必要人数";
            dgvStaffingRequirements.Dock = System.Windows.Forms.DockStyle.Fill;

            grpStaffingTime.Controls.Add(dgvTimeBandRequirements);
            grpStaffingTime.Dock = System.Windows.Forms.DockStyle.Fill;
            grpStaffingTime.Text = "時間帯別必要人数";
            dgvTimeBandRequirements.Dock = System.Windows.Forms.DockStyle.Fill;

            tabNight.Controls.Add(pnlNight);
            tabNight.Name = "tabNight";
            tabNight.Padding = new System.Windows.Forms.Padding(8);
            tabNight.Tag = "fixed";
            tabNight.Text = "13. 夜勤";
            tabNight.UseVisualStyleBackColor = true;

            pnlNight.BackColor = System.Drawing.Color.WhiteSmoke;
            pnlNight.Controls.Add(grpNightRules);
            pnlNight.Controls.Add(lblFixedGuideNight);
            pnlNight.Dock = System.Windows.Forms.DockStyle.Fill;

            lblFixedGuideNight.BackColor = System.Drawing.Color.FromArgb(255, 239, 239);
            lblFixedGuideNight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblFixedGuideNight.Dock = System.Windows.Forms.DockStyle.Top;
            lblFixedGuideNight.Height = 38;
            lblFixedGuideNight.Text = "固定設定：夜勤入り・明け・明け翌日休みなどを設定します。";
            lblFixedGuideNight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            grpNightRules.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpNightRules.Controls.Add(cboNightEntryCode);
            grpNightRules.Controls.Add(lblNightEntry);
            grpNightRules.Controls.Add(cboAfterNightCode);
            grpNightRules.Controls.Add(lblAfterNight);
            grpNightRules.Controls.Add(cboPostNightRest);
            grpNightRules.Controls.Add(lblPostNightRest);
            grpNightRules.Controls.Add(cboPostNightRestCode);
            grpNightRules.Controls.Add(lblPostNightRestCode);
            grpNightRules.Controls.Add(chkAfterNightCounts);
            grpNightRules.Controls.Add(chkAfterNightHoliday);
            grpNightRules.Controls.Add(chkProhibitAfterNightWork);
            grpNightRules.Controls.Add(chkProhibitAfterNightTraining);
            grpNightRules.Location = new System.Drawing.Point(20, 58);
            grpNightRules.Size = new System.Drawing.Size(740, 240);
            grpNightRules.Text = "夜勤ルール";

            lblNightEntry.Location = new System.Drawing.Point(22, 38);
            lblNightEntry.AutoSize = true;
            lblNightEntry.Text = "夜勤入りコード";
            cboNightEntryCode.Location = new System.Drawing.Point(150, 34);
            cboNightEntryCode.Size = new System.Drawing.Size(120, 23);
            cboNightEntryCode.Items.AddRange(new object[] { "夜" });
            cboNightEntryCode.Text = "夜";

            lblAfterNight.Location = new System.Drawing.Point(320, 38);
            lblAfterNight.AutoSize = true;
            lblAfterNight.Text = "明けコード";
            cboAfterNightCode.Location = new System.Drawing.Point(430, 34);
            cboAfterNightCode.Size = new System.Drawing.Size(120, 23);
            cboAfterNightCode.Items.AddRange(new object[] { "明" });
            cboAfterNightCode.Text = "明";

            lblPostNightRest.Location = new System.Drawing.Point(22, 78);
            lblPostNightRest.AutoSize = true;
            lblPostNightRest.Text = "明け翌日休み";
            cboPostNightRest.Location = new System.Drawing.Point(150, 74);
            cboPostNightRest.Size = new System.Drawing.Size(180, 23);
            cboPostNightRest.Items.AddRange(new object[] { "必ず休み", "できれば休み", "休みにしなくてよい" });
            cboPostNightRest.Text = "必ず休み";

            lblPostNightRestCode.Location = new System.Drawing.Point(360, 78);
            lblPostNightRestCode.AutoSize = true;
            lblPostNightRestCode.Text = "休みコード";
            cboPostNightRestCode.Location = new System.Drawing.Point(460, 74);
            cboPostNightRestCode.Size = new System.Drawing.Size(90, 23);
            cboPostNightRestCode.Items.AddRange(new object[] { "休", "有" });
            cboPostNightRestCode.Text = "休";

            chkAfterNightCounts.Location = new System.Drawing.Point(24, 124);
            chkAfterNightCounts.AutoSize = true;
            chkAfterNightCounts.Text = "明けを人数に数える";
            chkAfterNightHoliday.Location = new System.Drawing.Point(250, 124);
            chkAfterNightHoliday.AutoSize = true;
            chkAfterNightHoliday.Text = "明けを公休数に含める";
            chkProhibitAfterNightWork.Location = new System.Drawing.Point(24, 162);
            chkProhibitAfterNightWork.AutoSize = true;
            chkProhibitAfterNightWork.Text = "明け当日は勤務割当不可";
            chkProhibitAfterNightWork.Checked = true;
            chkProhibitAfterNightTraining.Location = new System.Drawing.Point(250, 162);
            chkProhibitAfterNightTraining.AutoSize = true;
            chkProhibitAfterNightTraining.Text = "明け当日の研修・会議不可";
            chkProhibitAfterNightTraining.Checked = true;

            tabPairLevel.Controls.Add(pnlPairLevel);
            tabPairLevel.Name = "tabPairLevel";
            tabPairLevel.Padding = new System.Windows.Forms.Padding(8);
            tabPairLevel.Tag = "monthly";
            tabPairLevel.Text = "4. 職員の組み合わせ";
            tabPairLevel.UseVisualStyleBackColor = true;

            pnlPairLevel.BackColor = System.Drawing.Color.WhiteSmoke;
            pnlPairLevel.Controls.Add(splitPairLevel);
            pnlPairLevel.Controls.Add(lblFixedGuidePairLevel);
            pnlPairLevel.Dock = System.Windows.Forms.DockStyle.Fill;

            lblFixedGuidePairLevel.BackColor = System.Drawing.Color.FromArgb(232, 248, 239);
            lblFixedGuidePairLevel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblFixedGuidePairLevel.Dock = System.Windows.Forms.DockStyle.Top;
            lblFixedGuidePairLevel.Height = 38;
            lblFixedGuidePairLevel.Text = "リーダーや新人、介護力の高い職員が偏らないように、職員同士の組み合わせを設定します。";
            lblFixedGuidePairLevel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            splitPairLevel.Dock = System.Windows.Forms.DockStyle.Fill;
            splitPairLevel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            splitPairLevel.Size = new System.Drawing.Size(1256, 572);
            splitPairLevel.Panel1MinSize = 120;
            splitPairLevel.Panel2MinSize = 120;
            splitPairLevel.Panel1.Controls.Add(grpPairRules);
            splitPairLevel.Panel2.Controls.Add(grpLevelRules);
            splitPairLevel.SplitterDistance = 270;

            grpPairRules.Controls.Add(dgvPairRules);
            grpPairRules.Dock = System.Windows.Forms.DockStyle.Fill;
            grpPairRules.Text = "一緒に入れる・離す職員";
            dgvPairRules.Dock = System.Windows.Forms.DockStyle.Fill;

            grpLevelRules.Controls.Add(dgvLevelRules);
            grpLevelRules.Dock = System.Windows.Forms.DockStyle.Fill;
            grpLevelRules.Text = "介護力の高い職員が偏らないようにする";
            dgvLevelRules.Dock = System.Windows.Forms.DockStyle.Fill;

            SetupGridPage(tabAllocationPriority, pnlAllocationPriority, lblFixedGuideAllocationPriority, dgvAllocationPriority, "5. 割振優先", "monthly", "よく使う設定：人が少ない時・多い時に、どの勤務を優先して埋めるかを設定します。");

            tabWorkloadRules.Controls.Add(pnlWorkloadRules);
            tabWorkloadRules.Padding = new System.Windows.Forms.Padding(8);
            tabWorkloadRules.Tag = "monthly";
            tabWorkloadRules.Text = "6. 連勤";
            tabWorkloadRules.UseVisualStyleBackColor = true;

            pnlWorkloadRules.BackColor = System.Drawing.Color.WhiteSmoke;
            pnlWorkloadRules.Controls.Add(splitWorkloadRules);
            pnlWorkloadRules.Controls.Add(lblFixedGuideWorkloadRules);
            pnlWorkloadRules.Dock = System.Windows.Forms.DockStyle.Fill;

            lblFixedGuideWorkloadRules.BackColor = System.Drawing.Color.FromArgb(232, 248, 239);
            lblFixedGuideWorkloadRules.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblFixedGuideWorkloadRules.Dock = System.Windows.Forms.DockStyle.Top;
            lblFixedGuideWorkloadRules.Height = 38;
            lblFixedGuideWorkloadRules.Text = "よく使う設定：全体共通の連勤制限と、職員ごとの個別連勤制限を設定します。デフォルトは4連勤以上禁止です。";
            lblFixedGuideWorkloadRules.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            splitWorkloadRules.Dock = System.Windows.Forms.DockStyle.Fill;
            splitWorkloadRules.Orientation = System.Windows.Forms.Orientation.Horizontal;
            splitWorkloadRules.Size = new System.Drawing.Size(1256, 572);
            splitWorkloadRules.SplitterDistance = 250;
            splitWorkloadRules.Panel1MinSize = 120;
            splitWorkloadRules.Panel2MinSize = 120;
            splitWorkloadRules.Panel1.Controls.Add(grpWorkloadCommon);
            splitWorkloadRules.Panel2.Controls.Add(grpWorkloadPersonal);

            grpWorkloadCommon.Controls.Add(dgvWorkloadRules);
            grpWorkloadCommon.Dock = System.Windows.Forms.DockStyle.Fill;
            grpWorkloadCommon.Text = "全体共通の連勤ルール";
            dgvWorkloadRules.Dock = System.Windows.Forms.DockStyle.Fill;

            grpWorkloadPersonal.Controls.Add(dgvPersonalWorkloadRules);
            grpWorkloadPersonal.Dock = System.Windows.Forms.DockStyle.Fill;
            grpWorkloadPersonal.Text = "職員別の連勤ルール";
            dgvPersonalWorkloadRules.Dock = System.Windows.Forms.DockStyle.Fill;

            AddColumns();
            StyleAllGrids();

            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1280, 780);
            Controls.Add(tabMain);
            Controls.Add(panelNotice);
            Controls.Add(panelHeader);
            Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            MinimumSize = new System.Drawing.Size(1100, 700);
            Name = "Form1";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "シフト作成依頼ファイル作成ツール";
            Load += new System.EventHandler(this.Form1_Load);

            panelHeader.ResumeLayout(false);
            panelHeader.PerformLayout();
            panelNotice.ResumeLayout(false);
            tabMain.ResumeLayout(false);
            tabMonthly.ResumeLayout(false);
            pnlMonthly.ResumeLayout(false);
            splitMonthly.Panel1.ResumeLayout(false);
            splitMonthly.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(splitMonthly)).EndInit();
            splitMonthly.ResumeLayout(false);
            pnlMonthlyLeft.ResumeLayout(false);
            flowMonthly.ResumeLayout(false);
            tabMonthlyDetails.ResumeLayout(false);
            tabMonthlyHoliday.ResumeLayout(false);
            tabMonthlyAbsence.ResumeLayout(false);
            tabMonthlyEvents.ResumeLayout(false);
            grpMonthlyBasics.ResumeLayout(false);
            grpMonthlyBasics.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(numStandardHoliday)).EndInit();
            grpStaffHoliday.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvStaffHoliday)).EndInit();
            grpAbsenceRequests.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvAbsenceRequests)).EndInit();
            grpMonthlyEvents.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvMonthlyEvents)).EndInit();
            grpSpecialConditions.ResumeLayout(false);
            grpSpecialConditions.PerformLayout();
            pnlMonthlyRight.ResumeLayout(false);
            grpYamlPreviewMonthly.ResumeLayout(false);
            grpYamlPreviewMonthly.PerformLayout();
            panelMonthlyActions.ResumeLayout(false);
            tabSuddenSupport.ResumeLayout(false);
            pnlSudden.ResumeLayout(false);
            flowSudden.ResumeLayout(false);
            grpSuddenChanges.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvSuddenChanges)).EndInit();
            grpTemporaryStaff.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvTemporaryStaff)).EndInit();
            grpTemporaryAssignments.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvTemporaryAssignments)).EndInit();
            tabOutput.ResumeLayout(false);
            pnlOutput.ResumeLayout(false);
            splitOutput.Panel1.ResumeLayout(false);
            splitOutput.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(splitOutput)).EndInit();
            splitOutput.ResumeLayout(false);
            flowOutputLeft.ResumeLayout(false);
            grpOutputInstructions.ResumeLayout(false);
            grpOutputInstructions.PerformLayout();
            panelOutputButtons.ResumeLayout(false);
            grpFinalYaml.ResumeLayout(false);
            grpFinalYaml.PerformLayout();
            panelSaved.ResumeLayout(false);
            panelSaved.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvSavedRequests)).EndInit();
            tabBasic.ResumeLayout(false);
            pnlBasic.ResumeLayout(false);
            flowBasic.ResumeLayout(false);
            grpFacility.ResumeLayout(false);
            grpFacility.PerformLayout();
            grpBasicFlow.ResumeLayout(false);
            grpBasicFlow.PerformLayout();
            tabStaff.ResumeLayout(false);
            pnlStaff.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvStaff)).EndInit();
            tabLifecycle.ResumeLayout(false);
            pnlLifecycle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvLifecycle)).EndInit();
            tabRecurring.ResumeLayout(false);
            pnlRecurring.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvRecurring)).EndInit();
            tabWorkCodes.ResumeLayout(false);
            pnlWorkCodes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvWorkCodes)).EndInit();
            tabAbsenceCodes.ResumeLayout(false);
            pnlAbsenceCodes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvAbsenceCodes)).EndInit();
            tabStaffing.ResumeLayout(false);
            pnlStaffing.ResumeLayout(false);
            splitStaffing.Panel1.ResumeLayout(false);
            splitStaffing.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(splitStaffing)).EndInit();
            splitStaffing.ResumeLayout(false);
            grpStaffingWork.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvStaffingRequirements)).EndInit();
            grpStaffingTime.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvTimeBandRequirements)).EndInit();
            tabNight.ResumeLayout(false);
            pnlNight.ResumeLayout(false);
            grpNightRules.ResumeLayout(false);
            grpNightRules.PerformLayout();
            tabPairLevel.ResumeLayout(false);
            pnlPairLevel.ResumeLayout(false);
            splitPairLevel.Panel1.ResumeLayout(false);
            splitPairLevel.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(splitPairLevel)).EndInit();
            splitPairLevel.ResumeLayout(false);
            grpPairRules.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvPairRules)).EndInit();
            grpLevelRules.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvLevelRules)).EndInit();
            tabAllocationPriority.ResumeLayout(false);
            pnlAllocationPriority.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvAllocationPriority)).EndInit();
            ResumeLayout(false);
        }
    }
}
