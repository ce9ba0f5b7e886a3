using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;

namespace dTRANS_T07.Tests.GenericUI.DxControls
{
    /// <summary>J6: the text editor as the factory makes it: Enter accepts, Esc cancels (keys pressed in its
    /// text box), a wrong value is shown pink.</summary>
    public class EditorTests
    {
        private static void PressKey(Control focused, Keys key)
        {
            // The key as the text box gets it: its dialog-key processing goes up to the editor.
            typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(focused, new object[] { key });
        }

        [Fact]
        public void EnterAcceptsEscapeCancelsAndAWrongValueIsShownPink()
        {
            EddTextBox editor = (EddTextBox)new GuiHost().Factory.CreateEddTextBox();
            int accepted = 0, cancelled = 0;
            editor.AcceptValueChanges += (o, e) => accepted++;
            editor.CancelValueChanges += (o, e) => cancelled++;
            GuiHost.Show(editor, new Size(200, 30), () => editor.IsHandleCreated, null, () =>
            {
                editor.MaskBox.Focus();
                editor.MaskBox.Text = "TT-202";
                Assert.Equal("TT-202", editor.Value);
                PressKey(editor.MaskBox, Keys.Enter);
                Assert.Equal(1, accepted);
                PressKey(editor.MaskBox, Keys.Escape);
                Assert.Equal(1, cancelled);

                editor.ShowingWrongValue = true;
                Assert.Equal(Color.LightPink.ToArgb(), editor.MaskBox.BackColor.ToArgb());
            });
        }
    }
}
