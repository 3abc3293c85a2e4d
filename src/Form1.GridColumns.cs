/*
 * Builds the column layout of the form's data grids in one pass, so each grid has its columns
 * before any row is added or loaded. Each column gets a Name, which is the key a cell is reached
 * by through row.Cells[name], and a Japanese header shown to the user. Free-text fields use plain
 * text columns, choice fields use combo columns with fixed string item lists, and yes/no fields
 * use bool checkbox columns. The workload-rule grid also gets one starting row once all of its
 * columns exist.
 */
using System.Text.Json;

namespace ShiftRequestTool;
public partial class Form1
{
        /// <summary>
        /// Columns.Add appends rather than replaces, so running this a second time would give each
        /// grid a duplicate set of columns and the workload grid a second starting row. A combo
        /// cell only accepts a value equal to one of its column's items, and every item here is a
        /// string. Code that fills these grids must therefore supply text such as "3" or "08:30",
        /// not numbers or TimeSpan values. Any other value raises the grid's DataError when the
        /// cell is shown.
        /// </summary>
        private void AddColumns()
        {
            // The two-argument Add overload creates plain text columns, so code and name accept
            // any typed text.
            dgvWorkCodes.Columns.Add("code", "シフト記号");
            dgvWorkCodes.Columns.Add("name", "シフト名");
            // Start times run in 30-minute steps from 06:00 to 22:00. A value such as 06:15 is not
            // in the list, so it fails the combo's check and is not displayed.
            dgvWorkCodes.Columns.Add(new DataGridViewComboBoxColumn { Name = "start", HeaderText = "開始時刻", FlatStyle = FlatStyle.Flat, Items = { "", "06:00", "06:30", "07:00", "07:30", "08:00", "08:30", "09:00", "09:30", "10:00", "10:30", "11:00", "11:30", "12:00", "12:30", "13:00", "13:30", "14:00", "14:30", "15:00", "15:30", "16:00", "16:30", "17:00", "17:30", "18:00", "18:30", "19:00", "19:30", "20:00", "20:30", "21:00", "21:30", "22:00" } });
            // The end list repeats the same-day times and then adds next-day entries marked 翌 from
            // 06:00 to 12:00. This lets an overnight shift such as 22:00 to 翌07:00 be chosen. The
            // start list has no 翌 entries, so only the end of a shift can fall on the next day.
            dgvWorkCodes.Columns.Add(new DataGridViewComboBoxColumn { Name = "end", HeaderText = "終了時刻", FlatStyle = FlatStyle.Flat, Items = { "", "06:00", "06:30", "07:00", "07:30", "08:00", "08:30", "09:00", "09:30", "10:00", "10:30", "11:00", "11:30", "12:00", "12:30", "13:00", "13:30", "14:00", "14:30", "15:00", "15:30", "16:00", "16:30", "17:00", "17:30", "18:00", "18:30", "19:00", "19:30", "20:00", "20:30", "21:00", "21:30", "22:00", "翌06:00", "翌06:30", "翌07:00", "翌07:30", "翌08:00", "翌08:30", "翌09:00", "翌09:30", "翌10:00", "翌10:30", "翌11:00", "翌11:30", "翌12:00" } });
            // Break length in minutes, stored as text. Only these eight amounts and the blank
            // entry pass the combo's check.
            dgvWorkCodes.Columns.Add(new DataGridViewComboBoxColumn { Name = "break", HeaderText = "休憩時間", FlatStyle = FlatStyle.Flat, Items = { "", "0", "30", "45", "60", "90", "120", "150", "180" } });
            dgvWorkCodes.Columns.Add(new DataGridViewComboBoxColumn { Name = "category", HeaderText = "勤務の種類", FlatStyle = FlatStyle.Flat, Items = { "", "日中勤務", "早番", "日勤", "遅番", "夜勤", "明け", "休み", "研修", "出張", "会議", "委員会", "その他" } });
            // The true and false values make the cell hold a bool instead of a CheckState. The
            // indeterminate value is also false, so no third value can appear.
            dgvWorkCodes.Columns.Add(new DataGridViewCheckBoxColumn { Name = "night", HeaderText = "夜勤入り", TrueValue = true, FalseValue = false, IndeterminateValue = false });
            // This is a plain text column, unlike the checkboxes beside it, so the grid does not
            // restrict what is entered here.
            dgvWorkCodes.Columns.Add("after", "翌日に明けを入れる");
            dgvWorkCodes.Columns.Add(new DataGridViewCheckBoxColumn { Name = "counts", HeaderText = "人数に数える", TrueValue = true, FalseValue = false, IndeterminateValue = false });
            dgvWorkCodes.Columns.Add("note", "メモ");

            // The absence-code grid repeats the code and name text columns of the work-code grid,
            // with its own headers.
            dgvAbsenceCodes.Columns.Add("code", "シフト表の記号");
            dgvAbsenceCodes.Columns.Add("name", "内容");
            // Both combo lists offer 条件による as a third answer beside yes and no. Code reading these
            // cells therefore gets one of three strings, not a bool.
            dgvAbsenceCodes.Columns.Add(new DataGridViewComboBoxColumn { Name = "work", HeaderText = "出勤扱い", FlatStyle = FlatStyle.Flat, Items = { "", "勤務扱いしない", "勤務扱い", "条件による" } });
            dgvAbsenceCodes.Columns.Add(new DataGridViewComboBoxColumn { Name = "onsite", HeaderText = "人数に数える", FlatStyle = FlatStyle.Flat, Items = { "", "はい", "いいえ", "条件による" } });
            dgvAbsenceCodes.Columns.Add(new DataGridViewCheckBoxColumn { Name = "holiday", HeaderText = "公休に数える", TrueValue = true, FalseValue = false, IndeterminateValue = false });
            dgvAbsenceCodes.Columns.Add(new DataGridViewCheckBoxColumn { Name = "assign", HeaderText = "時間指定の予定", TrueValue = true, FalseValue = false, IndeterminateValue = false });
            dgvAbsenceCodes.Columns.Add("note", "説明");

            // In the staff grid, the gender and employment lists below have no blank entry. Once a
            // choice is made, the dropdown has no empty item to go back to.
            dgvStaff.Columns.Add("name", "職員名");
            dgvStaff.Columns.Add(new DataGridViewComboBoxColumn { Name = "gender", HeaderText = "性別", FlatStyle = FlatStyle.Flat, Items = { "男性", "女性" } });
            dgvStaff.Columns.Add(new DataGridViewComboBoxColumn { Name = "emp", HeaderText = "雇用形態", FlatStyle = FlatStyle.Flat, Items = { "常勤", "非常勤", "パート", "派遣", "契約", "嘱託", "その他" } });
            dgvStaff.Columns.Add("qualification", "資格");
            dgvStaff.Columns.Add("codes", "入れる勤務");
            dgvStaff.Columns.Add(new DataGridViewCheckBoxColumn { Name = "night", HeaderText = "夜勤できる", TrueValue = true, FalseValue = false, IndeterminateValue = false });
            // The ComboBox display style with DisplayStyleForCurrentCellOnly set to false draws
            // the dropdown in every cell of the column, not only in the cell being edited. The
            // consecutive-day column and the three night-count columns use the same setting.
            DataGridViewComboBoxColumn levelCol = new() { Name = "level", HeaderText = "介護力レベル", FlatStyle = FlatStyle.Flat, DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox, DisplayStyleForCurrentCellOnly = false };
            // Levels are added as the strings "1" to "5". There is no blank item, unlike the level
            // column of the temporary-staff grid.
            for (int i = 1; i <= 5; i++) levelCol.Items.Add(i.ToString());
            dgvStaff.Columns.Add(levelCol);
            dgvStaff.Columns.Add(new DataGridViewCheckBoxColumn { Name = "leader", HeaderText = "リーダー可", TrueValue = true, FalseValue = false, IndeterminateValue = false });
            // Maximum consecutive working days are offered as the strings "1" through "15".
            DataGridViewComboBoxColumn maxCol = new() { Name = "maxConsecutive", HeaderText = "最大連勤日数", FlatStyle = FlatStyle.Flat, DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox, DisplayStyleForCurrentCellOnly = false };
            for (int i = 1; i <= 15; i++) maxCol.Items.Add(i.ToString());
            dgvStaff.Columns.Add(maxCol);
            // The preferred, minimum and maximum night counts share one range, which the loop
            // below fills.
            DataGridViewComboBoxColumn nightPrefCol = new() { Name = "nightPref", HeaderText = "夜勤希望回数", FlatStyle = FlatStyle.Flat, DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox, DisplayStyleForCurrentCellOnly = false };
            DataGridViewComboBoxColumn nightMinCol = new() { Name = "nightMin", HeaderText = "夜勤最少回数", FlatStyle = FlatStyle.Flat, DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox, DisplayStyleForCurrentCellOnly = false };
            DataGridViewComboBoxColumn nightMaxCol = new() { Name = "nightMax", HeaderText = "夜勤最多回数", FlatStyle = FlatStyle.Flat, DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox, DisplayStyleForCurrentCellOnly = false };
            // A single loop fills all three lists, so they hold the same strings "1" to "15". "0"
            // is not among them, so a cell holds a count from 1 to 15 or stays empty.
            for (int i = 1; i <= 15; i++) { nightPrefCol.Items.Add(i.ToString()); nightMinCol.Items.Add(i.ToString()); nightMaxCol.Items.Add(i.ToString()); }
            dgvStaff.Columns.Add(nightPrefCol);
            dgvStaff.Columns.Add(nightMinCol);
            dgvStaff.Columns.Add(nightMaxCol);
            dgvStaff.Columns.Add("tags", "特記事項タグ");
            dgvStaff.Columns.Add("note", "メモ");

            // The staff-name combo in the lifecycle grid is created with no items. Any name put
            // into it fails the combo's check until names are added to the column's Items. The
            // same holds for every item-less combo column below.
            dgvLifecycle.Columns.Add(new DataGridViewComboBoxColumn { Name = "name", HeaderText = "職員名", FlatStyle = FlatStyle.Flat });
            dgvLifecycle.Columns.Add(new DataGridViewComboBoxColumn { Name = "status", HeaderText = "状態", FlatStyle = FlatStyle.Flat, Items = { "在籍", "入職予定", "退職予定", "退職済み", "休職中", "復職予定", "対象外" } });
            // The date columns here are plain text, so the grid enforces no date format.
            dgvLifecycle.Columns.Add("hire", "入職日");
            dgvLifecycle.Columns.Add("start", "シフト対象開始");
            dgvLifecycle.Columns.Add("last", "最終出勤日");
            dgvLifecycle.Columns.Add("retire", "退職日");
            dgvLifecycle.Columns.Add("leaveStart", "休職開始");
            dgvLifecycle.Columns.Add("leaveEnd", "休職終了");
            dgvLifecycle.Columns.Add("note", "備考");

            // The staff and code combos in the recurring-schedule grid start with no items, so
            // both need items before they can hold a value.
            dgvRecurring.Columns.Add(new DataGridViewComboBoxColumn { Name = "staff", HeaderText = "職員名", FlatStyle = FlatStyle.Flat });
            dgvRecurring.Columns.Add("rule", "ルール名");
            dgvRecurring.Columns.Add(new DataGridViewComboBoxColumn { Name = "type", HeaderText = "予定の種類", FlatStyle = FlatStyle.Flat, Items = { "", "固定休み", "勤務不可", "勤務可能", "定期イベント", "定期会議", "定期委員会", "定期研修", "定期出張" } });
            dgvRecurring.Columns.Add(new DataGridViewComboBoxColumn { Name = "freq", HeaderText = "頻度", FlatStyle = FlatStyle.Flat, Items = { "", "毎週", "隔週", "毎月第1", "毎月第2", "毎月第3", "毎月第4", "毎月第5", "毎月最終", "毎月日付指定", "単発" } });
            dgvRecurring.Columns.Add("target", "対象");
            // The time list mixes named periods with fixed one-hour slots. The monthly-event grid
            // uses the same list.
            dgvRecurring.Columns.Add(new DataGridViewComboBoxColumn { Name = "time", HeaderText = "時間", FlatStyle = FlatStyle.Flat, Items = { "", "終日", "午前", "午後", "時間指定", "09:00-10:00", "10:00-11:00", "13:00-14:00", "14:00-15:00", "15:00-16:00", "16:00-17:00" } });
            dgvRecurring.Columns.Add(new DataGridViewComboBoxColumn { Name = "code", HeaderText = "コード", FlatStyle = FlatStyle.Flat });
            // The priority list has no blank entry, unlike the strictness lists in later grids.
            dgvRecurring.Columns.Add(new DataGridViewComboBoxColumn { Name = "priority", HeaderText = "優先度", FlatStyle = FlatStyle.Flat, Items = { "絶対", "できれば", "参考" } });
            dgvRecurring.Columns.Add("note", "備考");

            // This day-type list is the same as the one in the time-band grid.
            dgvStaffingRequirements.Columns.Add(new DataGridViewComboBoxColumn { Name = "day", HeaderText = "日種別", FlatStyle = FlatStyle.Flat, Items = { "", "平日", "土曜", "日曜", "祝日", "全日", "行事日", "指定日" } });
            dgvStaffingRequirements.Columns.Add(new DataGridViewComboBoxColumn { Name = "code", HeaderText = "入る勤務", FlatStyle = FlatStyle.Flat });
            // Required headcount runs from "0" to "20". Including "0" lets a requirement of no
            // staff be chosen.
            var staffingCountCol = new DataGridViewComboBoxColumn { Name = "count", HeaderText = "必要人数", FlatStyle = FlatStyle.Flat };
            for (int i = 0; i <= 20; i++) staffingCountCol.Items.Add(i.ToString());
            dgvStaffingRequirements.Columns.Add(staffingCountCol);
            // This list gives some thresholds in two wordings, the 以上を1人以上 form and the 介護力レベル
            // form. The time-band grid's list lacks the 介護力レベル entries, so a value valid here is
            // not always valid there.
            dgvStaffingRequirements.Columns.Add(new DataGridViewComboBoxColumn { Name = "level", HeaderText = "必要な介護力", FlatStyle = FlatStyle.Flat, Items = { "", "指定なし", "レベル3以上を1人以上", "レベル4以上を1人以上", "レベル5を1人以上", "介護力レベル4以上", "介護力レベル3以上", "新人だけ禁止" } });
            dgvStaffingRequirements.Columns.Add("note", "メモ");

            dgvTimeBandRequirements.Columns.Add(new DataGridViewComboBoxColumn { Name = "day", HeaderText = "日種別", FlatStyle = FlatStyle.Flat, Items = { "", "平日", "土曜", "日曜", "祝日", "全日", "行事日", "指定日" } });
            // The bands include 19:00-翌07:00, which crosses midnight, and a 時間指定 entry alongside
            // the fixed bands.
            dgvTimeBandRequirements.Columns.Add(new DataGridViewComboBoxColumn { Name = "band", HeaderText = "時間", FlatStyle = FlatStyle.Flat, Items = { "", "07:00-09:00", "09:00-11:30", "11:30-13:30", "13:30-16:00", "16:00-19:00", "19:00-翌07:00", "時間指定" } });
            var bandCountCol = new DataGridViewComboBoxColumn { Name = "count", HeaderText = "必要人数", FlatStyle = FlatStyle.Flat };
            for (int i = 0; i <= 20; i++) bandCountCol.Items.Add(i.ToString());
            dgvTimeBandRequirements.Columns.Add(bandCountCol);
            dgvTimeBandRequirements.Columns.Add(new DataGridViewComboBoxColumn { Name = "level", HeaderText = "必要な介護力", FlatStyle = FlatStyle.Flat, Items = { "", "指定なし", "レベル3以上を1人以上", "レベル4以上を1人以上", "レベル5を1人以上", "新人だけ禁止" } });
            dgvTimeBandRequirements.Columns.Add("note", "メモ");

            dgvPairRules.Columns.Add("rule", "ルール名");
            // Both staff combos of the pair-rule grid start with no items, so each needs names
            // added before it can hold a value.
            dgvPairRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "a", HeaderText = "職員1", FlatStyle = FlatStyle.Flat });
            dgvPairRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "b", HeaderText = "職員2", FlatStyle = FlatStyle.Flat });
            dgvPairRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "relation", HeaderText = "組ませ方", FlatStyle = FlatStyle.Flat, Items = { "", "なるべく同日", "必ず同日", "なるべく別日", "必ず別日", "同時間帯を避ける", "夜勤ペア不可", "夜勤ペア推奨", "新人指導", "リーダー分散" } });
            dgvPairRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "scope", HeaderText = "対象の日・勤務", FlatStyle = FlatStyle.Flat, Items = { "", "全日", "日中", "夜勤", "早番", "遅番", "土日", "平日" } });
            dgvPairRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "strict", HeaderText = "どれくらい守るか", FlatStyle = FlatStyle.Flat, Items = { "", "絶対", "できれば", "参考" } });

            dgvLevelRules.Columns.Add("rule", "ルール名");
            dgvLevelRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "scope", HeaderText = "対象の日・勤務", FlatStyle = FlatStyle.Flat, Items = { "", "全日", "日中", "夜勤", "平日", "土日", "早番", "遅番" } });
            dgvLevelRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "high", HeaderText = "対象にする職員", FlatStyle = FlatStyle.Flat, Items = { "", "介護力レベル3以上", "介護力レベル4以上", "介護力レベル5", "リーダー層", "夜勤主力" } });
            // The per-day and per-shift caps share the range "0" to "20", which one loop below
            // fills.
            var sameDayCol = new DataGridViewComboBoxColumn { Name = "sameDay", HeaderText = "同じ日に入れる上限", FlatStyle = FlatStyle.Flat };
            var sameBandCol = new DataGridViewComboBoxColumn { Name = "sameBand", HeaderText = "同じ勤務に入れる上限", FlatStyle = FlatStyle.Flat };
            for (int i = 0; i <= 20; i++) { sameDayCol.Items.Add(i.ToString()); sameBandCol.Items.Add(i.ToString()); }
            dgvLevelRules.Columns.Add(sameDayCol);
            dgvLevelRules.Columns.Add(sameBandCol);
            dgvLevelRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "strict", HeaderText = "どれくらい守るか", FlatStyle = FlatStyle.Flat, Items = { "", "絶対", "できれば", "参考" } });

            dgvStaffHoliday.Columns.Add(new DataGridViewComboBoxColumn { Name = "staff", HeaderText = "職員名", FlatStyle = FlatStyle.Flat });
            // The monthly holiday count runs from "0" to "31", which covers the longest month.
            var staffHolidayCol = new DataGridViewComboBoxColumn { Name = "count", HeaderText = "この月の休み日数", FlatStyle = FlatStyle.Flat };
            for (int i = 0; i <= 31; i++) staffHolidayCol.Items.Add(i.ToString());
            dgvStaffHoliday.Columns.Add(staffHolidayCol);
            dgvStaffHoliday.Columns.Add("note", "メモ");

            // The staff and type combos of the absence-request grid both start with no items.
            dgvAbsenceRequests.Columns.Add(new DataGridViewComboBoxColumn { Name = "staff", HeaderText = "職員名", FlatStyle = FlatStyle.Flat });
            dgvAbsenceRequests.Columns.Add("date", "日付");
            dgvAbsenceRequests.Columns.Add(new DataGridViewComboBoxColumn { Name = "type", HeaderText = "休みの種類", FlatStyle = FlatStyle.Flat });
            // The list holds overlapping spellings: 午後休 beside 午後休み, and 午前 and 午後 beside the 休み
            // forms. Values written in any of these forms pass the combo's check. The start and
            // end times beside it are plain text.
            dgvAbsenceRequests.Columns.Add(new DataGridViewComboBoxColumn { Name = "time", HeaderText = "休む時間", FlatStyle = FlatStyle.Flat, Items = { "終日", "午前休み", "午後休", "午後休み", "時間指定", "午前", "午後" } });
            dgvAbsenceRequests.Columns.Add("startTime", "開始時刻");
            dgvAbsenceRequests.Columns.Add("endTime", "終了時刻");
            dgvAbsenceRequests.Columns.Add("note", "メモ");

            // The monthly-event grid puts the date first, while the absence-request grid puts the
            // staff name first. A positional Rows.Add call must follow each grid's own column
            // order.
            dgvMonthlyEvents.Columns.Add("date", "日付");
            dgvMonthlyEvents.Columns.Add(new DataGridViewComboBoxColumn { Name = "staff", HeaderText = "職員名", FlatStyle = FlatStyle.Flat });
            dgvMonthlyEvents.Columns.Add(new DataGridViewComboBoxColumn { Name = "type", HeaderText = "予定の種類", FlatStyle = FlatStyle.Flat });
            dgvMonthlyEvents.Columns.Add(new DataGridViewComboBoxColumn { Name = "time", HeaderText = "時間", FlatStyle = FlatStyle.Flat, Items = { "", "終日", "午前", "午後", "時間指定", "09:00-10:00", "10:00-11:00", "13:00-14:00", "14:00-15:00", "15:00-16:00", "16:00-17:00" } });
            dgvMonthlyEvents.Columns.Add("note", "メモ");

            dgvSuddenChanges.Columns.Add("date", "日付");
            dgvSuddenChanges.Columns.Add(new DataGridViewComboBoxColumn { Name = "staff", HeaderText = "職員名", FlatStyle = FlatStyle.Flat });
            dgvSuddenChanges.Columns.Add(new DataGridViewComboBoxColumn { Name = "type", HeaderText = "変更内容", FlatStyle = FlatStyle.Flat, Items = { "", "急な欠勤", "勤務変更", "夜勤不可", "早番不可", "遅番不可", "研修追加", "出張追加", "応援要請", "その他" } });
            dgvSuddenChanges.Columns.Add("reason", "理由");
            // This is a bool checkbox with the same true, false and indeterminate settings as the
            // others.
            dgvSuddenChanges.Columns.Add(new DataGridViewCheckBoxColumn { Name = "replace", HeaderText = "代わりの職員が必要", TrueValue = true, FalseValue = false, IndeterminateValue = false });
            dgvSuddenChanges.Columns.Add("note", "メモ");

            // In the temporary-staff grid the name is plain text rather than a combo, so a name
            // here does not have to match any item list.
            dgvTemporaryStaff.Columns.Add("name", "職員名");
            dgvTemporaryStaff.Columns.Add(new DataGridViewComboBoxColumn { Name = "aff", HeaderText = "所属", FlatStyle = FlatStyle.Flat, Items = { "", "別フロア", "事務", "主任", "看護", "相談員", "本部", "外部応援", "その他" } });
            dgvTemporaryStaff.Columns.Add(new DataGridViewComboBoxColumn { Name = "role", HeaderText = "役割", FlatStyle = FlatStyle.Flat, Items = { "", "主任", "リーダー", "サブリーダー", "一般職員", "看護職", "事務", "応援" } });
            dgvTemporaryStaff.Columns.Add(new DataGridViewComboBoxColumn { Name = "qual", HeaderText = "資格", FlatStyle = FlatStyle.Flat, Items = { "", "介護福祉士", "実務者研修", "初任者研修", "無資格", "看護師", "准看護師", "その他" } });
            dgvTemporaryStaff.Columns.Add("codes", "入れる勤務");
            dgvTemporaryStaff.Columns.Add(new DataGridViewCheckBoxColumn { Name = "night", HeaderText = "夜勤できる", TrueValue = true, FalseValue = false, IndeterminateValue = false });
            // The items are written out with a leading blank entry. This column therefore accepts
            // a blank value that the staff grid's level column does not offer.
            dgvTemporaryStaff.Columns.Add(new DataGridViewComboBoxColumn { Name = "level", HeaderText = "介護力レベル", FlatStyle = FlatStyle.Flat, Items = { "", "1", "2", "3", "4", "5" } });
            dgvTemporaryStaff.Columns.Add("note", "メモ");

            dgvAllocationPriority.Columns.Add(new DataGridViewComboBoxColumn { Name = "condition", HeaderText = "状況", FlatStyle = FlatStyle.Flat, Items = { "", "人が少ない時", "人が多い時", "常時" } });
            // The allocation order runs from "1" to "10".
            var orderCol = new DataGridViewComboBoxColumn { Name = "priorityOrder", HeaderText = "優先する順番", FlatStyle = FlatStyle.Flat };
            for (int i = 1; i <= 10; i++) orderCol.Items.Add(i.ToString());
            dgvAllocationPriority.Columns.Add(orderCol);
            dgvAllocationPriority.Columns.Add(new DataGridViewComboBoxColumn { Name = "code", HeaderText = "入る勤務", FlatStyle = FlatStyle.Flat });
            dgvAllocationPriority.Columns.Add(new DataGridViewComboBoxColumn { Name = "policy", HeaderText = "割り振り方", FlatStyle = FlatStyle.Flat, Items = { "", "優先して埋める", "人不足でも削らない", "人不足なら削る候補", "人が多い時に厚くする", "余剰時だけ配置", "できれば配置", "配置を避ける" } });
            dgvAllocationPriority.Columns.Add(new DataGridViewComboBoxColumn { Name = "strict", HeaderText = "優先度", FlatStyle = FlatStyle.Flat, Items = { "", "絶対", "できれば", "参考" } });
            dgvAllocationPriority.Columns.Add("note", "メモ");

            // The rule type holds a single item, 連勤制限, which is the only value this column
            // accepts.
            dgvWorkloadRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "ruleType", HeaderText = "設定の種類", FlatStyle = FlatStyle.Flat, Items = { "連勤制限" } });
            dgvWorkloadRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "policy", HeaderText = "ルール内容", FlatStyle = FlatStyle.Flat, Items = { "", "4連勤以上禁止", "3連勤以上警告", "指定連勤数以上禁止", "指定連勤数以上警告" } });
            // The day count runs from "1" to "20".
            var valueCol = new DataGridViewComboBoxColumn { Name = "value", HeaderText = "日数", FlatStyle = FlatStyle.Flat };
            for (int i = 1; i <= 20; i++) valueCol.Items.Add(i.ToString());
            dgvWorkloadRules.Columns.Add(valueCol);
            dgvWorkloadRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "strict", HeaderText = "優先度", FlatStyle = FlatStyle.Flat, Items = { "", "絶対", "できれば", "参考" } });
            dgvWorkloadRules.Columns.Add("note", "メモ");
            // This starting rule is added only after all five columns exist, and its values map to
            // the columns by position. Each combo value is one of its column's items, with "4"
            // among the strings "1" to "20", so the row displays without a DataError. The policy
            // text and the count state the same limit: four consecutive days are barred, so three
            // is the maximum.
            dgvWorkloadRules.Rows.Add("連勤制限", "4連勤以上禁止", "4", "絶対", "4連勤以上は組まない。つまり3連勤までを上限にする");

            // The per-staff workload grid inserts a staff combo in second place. Its column order
            // is therefore shifted by one from the shared workload grid, and rows cannot be copied
            // between them by position. No starting row is added here.
            dgvPersonalWorkloadRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "ruleType", HeaderText = "設定の種類", FlatStyle = FlatStyle.Flat, Items = { "連勤制限" } });
            dgvPersonalWorkloadRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "staff", HeaderText = "職員名", FlatStyle = FlatStyle.Flat });
            dgvPersonalWorkloadRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "policy", HeaderText = "ルール内容", FlatStyle = FlatStyle.Flat, Items = { "", "4連勤以上禁止", "3連勤以上警告", "指定連勤数以上禁止", "指定連勤数以上警告" } });
            // This day count has the same "1" to "20" range as the shared workload grid, so a
            // value valid in one is valid in the other.
            var personalValueCol = new DataGridViewComboBoxColumn { Name = "value", HeaderText = "日数", FlatStyle = FlatStyle.Flat };
            for (int i = 1; i <= 20; i++) personalValueCol.Items.Add(i.ToString());
            dgvPersonalWorkloadRules.Columns.Add(personalValueCol);
            dgvPersonalWorkloadRules.Columns.Add(new DataGridViewComboBoxColumn { Name = "strict", HeaderText = "優先度", FlatStyle = FlatStyle.Flat, Items = { "", "絶対", "できれば", "参考" } });
            dgvPersonalWorkloadRules.Columns.Add("note", "メモ");

            // The staff and code combos of the temporary-assignment grid start with no items.
            dgvTemporaryAssignments.Columns.Add(new DataGridViewComboBoxColumn { Name = "staff", HeaderText = "職員名", FlatStyle = FlatStyle.Flat });
            dgvTemporaryAssignments.Columns.Add("date", "入る日");
            dgvTemporaryAssignments.Columns.Add(new DataGridViewComboBoxColumn { Name = "code", HeaderText = "入る勤務", FlatStyle = FlatStyle.Flat });
            dgvTemporaryAssignments.Columns.Add(new DataGridViewComboBoxColumn { Name = "type", HeaderText = "入れ方", FlatStyle = FlatStyle.Flat, Items = { "", "固定", "できれば", "応援", "代替", "臨時夜勤" } });
            // This uses the same bool checkbox as the work-code grid's counts column.
            dgvTemporaryAssignments.Columns.Add(new DataGridViewCheckBoxColumn { Name = "counts", HeaderText = "人数に数える", TrueValue = true, FalseValue = false, IndeterminateValue = false });
            dgvTemporaryAssignments.Columns.Add("note", "メモ");

            // The saved-request list uses only text columns, so no item check applies to its
            // values.
            dgvSavedRequests.Columns.Add("updated", "更新日");
            dgvSavedRequests.Columns.Add("name", "依頼管理名");
            dgvSavedRequests.Columns.Add("month", "シフト年月");
            dgvSavedRequests.Columns.Add("staff", "登録職員数");
            dgvSavedRequests.Columns.Add("note", "備考");
        }
}
