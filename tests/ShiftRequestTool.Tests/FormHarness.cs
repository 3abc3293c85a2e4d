/*
 * Lets tests drive a real Form1 through reflection. Call invokes any method by name and rethrows
 * the inner exception. Get and Set reach fields, and Get also reaches properties. Other helpers
 * list data rows, add staff rows and raise control events through their protected On methods.
 * StartForm rewrites the shared config file to point at fresh temp folders before loading the
 * form, which is why test parallelization is disabled for the whole assembly.
 */
using System.Reflection;
using System.Text;
using ShiftRequestTool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShiftRequestTool.Tests;

/// <summary>
/// 本物の Form1 を作り、非公開メンバーへリフレクションで触れるためのヘルパー。
/// </summary>
internal static class FormHarness
{
    /// <summary>
    /// Matches instance and static members of any visibility, so private methods and the static
    /// DirectoryConfigPath property both resolve.
    /// </summary>
    private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public static string NewTempFolder()
    {
        // A GUID without hyphens gives each call its own folder under one shared test directory.
        string path = Path.Combine(Path.GetTempPath(), "ShiftRequestToolTests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    public static string ConfigPath => (string)typeof(Form1).GetProperty("DirectoryConfigPath", Any).GetValue(null);

    /// <summary>保存先を一時フォルダにした設定を書いてから、起動（Load）まで済ませたフォームを返す。</summary>
    public static Form1 StartForm()
    {
        string root = NewTempFolder();
        // Backslashes are doubled so that Windows paths form valid JSON string escapes.
        File.WriteAllText(ConfigPath,
            "{\"settingsFolder\": \"" + Path.Combine(root, "settings").Replace("\\", "\\\\") + "\", \"exportFolder\": \"" + Path.Combine(root, "export").Replace("\\", "\\\\") + "\"}",
            Encoding.UTF8);
        Form1 form = new Form1();
        form.Call("Form1_Load", null, EventArgs.Empty);
        return form;
    }

    public static object Call(this Form1 form, string name, params object[] args)
    {
        try
        {
            // Invoke wraps exceptions in TargetInvocationException. Rethrowing the inner exception
            // lets tests catch the real exception type, although the rethrow starts a new stack
            // trace.
            return typeof(Form1).GetMethod(name, Any).Invoke(form, args);
        }
        catch (TargetInvocationException ex)
        {
            throw ex.InnerException;
        }
    }

    public static T Get<T>(this Form1 form, string name)
    {
        FieldInfo field = typeof(Form1).GetField(name, Any);
        // A field is tried first, then a property with the same name.
        return field != null ? (T)field.GetValue(form) : (T)typeof(Form1).GetProperty(name, Any).GetValue(form);
    }

    public static void Set(this Form1 form, string name, object value) => typeof(Form1).GetField(name, Any).SetValue(form, value);

    public static DataGridView Grid(this Form1 form, string name) => form.Get<DataGridView>(name);

    public static List<DataGridViewRow> DataRows(this DataGridView grid) => grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();

    public static void AddStaff(this Form1 form, params string[] names)
    {
        foreach (string name in names)
        {
            // Each name gets the same fixed values in the remaining columns, placed by column
            // position. The 4 at index 8 is the cell that BuildYamlPreview reads for maximum
            // consecutive days.
            form.Grid("dgvStaff").Rows.Add(name, "女性", "常勤", "", "", true, "3", false, "4", "5", "5", "5", "", "");
        }
    }

    /// <summary>コントロールの保護メソッド（OnClick など）を呼び、実際の配線どおりにイベントを起こす。</summary>
    public static void Raise(Control control, string method, EventArgs args)
    {
        Type type = control.GetType();
        MethodInfo info = null;
        while (info == null && type != null)
        {
            // DeclaredOnly, combined with the walk up BaseType, finds the protected method on the
            // class that declares it, however deep the control's own type is.
            info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            type = type.BaseType;
        }

        // Calling the On method raises the event the same way the control does, so every attached
        // handler runs.
        info.Invoke(control, [args]);
    }
}
