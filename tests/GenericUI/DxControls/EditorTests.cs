using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using dTRANS_T07.Tests.GenericUI.Logic;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;

namespace dTRANS_T07.Tests.GenericUI.DxControls
{
    /// <summary>The text editor as the factory makes it: Enter accepts, Esc cancels (keys pressed in its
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
            GuiHost.Show(editor, new Size(200, 30), () => editor.IsHandleCreated, () =>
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

        /// <summary>A value typed into the text editor of the started DTM's menu and accepted with Enter reaches the
        /// device model's offline data through 014's edit state machine.</summary>
        [Fact]
        public void ATypedValueAcceptedWithEnterIsWrittenToTheDeviceModel()
        {
            using (GenericUIHost host = new GenericUIHost())
            {
                Control panel = GuiHost.MenuControl(host, "offline_parameters");
                EddTextBox tag = null;
                GuiHost.Show(panel, new Size(520, 300), () => (tag = DisplayAreaTests.All(panel).OfType<EddTextBox>().FirstOrDefault(e => e.Text == "TT-101")) != null, () =>
                {
                    tag.MaskBox.Focus();
                    tag.MaskBox.Text = "TT-202";
                    PressKey(tag.MaskBox, Keys.Enter);
                    for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                    Assert.Equal("TT-202", tag.Text);
                });

                Assert.Equal("TT-202", host.Offline.Model["Tag"].CoDIAValue.ToString());
            }
        }
    }
}
