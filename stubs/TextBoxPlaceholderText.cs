// 代替実装（スタブ）：.NET 5 以降の TextBox.PlaceholderText の代わり。
// .NET Framework 4.8 と Mono の TextBox にはこのプロパティが無いため、C# 14 の拡張プロパティとして用意する。
// 入力欄が空でフォーカスが無い間だけ、入力欄の中に灰色のラベルでヒントを表示する。
using System.Drawing;
using System.Runtime.CompilerServices;

namespace System.Windows.Forms;

public static class TextBoxPlaceholderText
{
    private static readonly ConditionalWeakTable<TextBox, Label> Hints = new();

    extension(TextBox textBox)
    {
        public string PlaceholderText
        {
            get => Hints.TryGetValue(textBox, out Label hint) ? hint.Text : string.Empty;
            set
            {
                if (!Hints.TryGetValue(textBox, out Label hint))
                {
                    hint = new Label
                    {
                        AutoSize = true,
                        Location = new Point(1, 1),
                        ForeColor = SystemColors.GrayText,
                        Cursor = Cursors.IBeam
                    };
                    hint.Click += (sender, e) => textBox.Focus();
                    // Unlike .NET, which paints the hint itself, this stub adds a gray Label as a
                    // child at a fixed spot, so it shows up in textBox.Controls and ignores
                    // TextAlign.
                    textBox.Controls.Add(hint);
                    textBox.TextChanged += (sender, e) => UpdateHint(textBox, hint);
                    textBox.GotFocus += (sender, e) => UpdateHint(textBox, hint);
                    textBox.LostFocus += (sender, e) => UpdateHint(textBox, hint);
                    Hints.Add(textBox, hint);
                }

                hint.Text = value ?? string.Empty;
                UpdateHint(textBox, hint);
            }
        }
    }

    private static void UpdateHint(TextBox textBox, Label hint)
    {
        hint.Visible = textBox.TextLength == 0 && !textBox.Focused && hint.Text.Length > 0;
    }
}
