/*
 * Checks three custom controls against plain WinForms behaviour: the wheel does not move a
 * NoScrollPanel while an ordinary Panel scrolls, FloatTrackBar keeps its float value as whole
 * steps of Precision, and AdaptiveSizeTextBox sizes itself to its measured text plus five pixels
 * with a floor of 25.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Drarivel.Tests
{
    public class ControlTests
    {
        [Fact]
        public void NoScrollPanelKeepsItsPositionOnTheWheel()
        {
            using (var okno = new Form { ClientSize = new Size(300, 200) })
            {
                var bezPosunu = new CustomControls.NoScrollPanel { AutoScroll = true, Size = new Size(100, 100) };
                var obycajny = new Panel { AutoScroll = true, Size = new Size(100, 100), Left = 150 };
                foreach (Panel panel in new[] { bezPosunu, obycajny })
                {
                    // A 1000-pixel label inside a 100-pixel panel makes the content overflow, so
                    // AutoScroll has a range the wheel could move through.
                    panel.Controls.Add(new Label { Size = new Size(50, 1000) });
                    okno.Controls.Add(panel);
                }
                // Showing the form creates the window handles that the messages below are
                // addressed to.
                okno.Show();
                MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
                // WndProc is protected, so reflection feeds each panel a WM_MOUSEWHEEL message
                // directly; -120 shifted into the high word is one wheel notch toward the user,
                // which scrolls the content down.
                foreach (Panel panel in new[] { bezPosunu, obycajny })
                    wndProc.Invoke(panel, new object[] { Message.Create(panel.Handle, 0x020A, (System.IntPtr)(-120 << 16), System.IntPtr.Zero) });

                Assert.Equal(Point.Empty, bezPosunu.AutoScrollPosition);
                Assert.NotEqual(Point.Empty, obycajny.AutoScrollPosition);
            }
        }

        [Fact]
        public void FloatTrackBarKeepsTruncatedMultiplesOfPrecision()
        {
            var lista = new CustomControls.FloatTrackBar { Precision = 0.01f, Maximum = 10f };
            lista.Value = 0.019f;

            // 0.019 / 0.01 = 1.9 steps, cut down to 1, so the underlying TrackBar holds 1 and the
            // float Value reads back 1 × 0.01; Maximum 10 / 0.01 gives 1000 steps.
            Assert.Equal(1, ((TrackBar)lista).Value);
            Assert.Equal(0.01f, lista.Value);
            Assert.Equal(1000, ((TrackBar)lista).Maximum);
        }

        [Fact]
        public void AdaptiveSizeTextBoxIsTextWidePlusFiveButNeverUnder25()
        {
            using (var okno = new Form())
            {
                var pole = new CustomControls.AdaptiveSizeTextBox();
                okno.Controls.Add(pole);
                okno.Show();

                pole.Text = "i";
                // A single narrow letter plus five pixels stays under the floor, so the width is
                // held at 25.
                Assert.Equal(25, pole.Width);
                pole.Text = "A much longer text than the box had";
                // The expected width is measured with the box's own Graphics and font, rounded up,
                // then five pixels added.
                using (Graphics g = pole.CreateGraphics())
                    Assert.Equal((int)System.Math.Ceiling(g.MeasureString(pole.Text, pole.Font).Width) + 5, pole.Width);
            }
        }
    }
}
