/*
 * Subclasses standard WinForms controls, nesting them in one holder class, to change how they
 * paint, scroll, size themselves or scale values. The label draws its parent's name vertically.
 * The panel swallows mouse-wheel events. The text box fits its width to its text. The track bar
 * exposes its integer range as floats scaled by a precision factor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Drarivel
{
    class CustomControls
    {
        public class RotatedLabel : Label
        {
            protected override void OnPaint(PaintEventArgs e)
            {
                // The text drawn is the parent control's Name, not the label's own Text, so the
                // label needs a parent when it paints. Base painting is not called, so this string
                // is all that appears.
                string name = this.Parent.Name;
                using (Font font = new Font("Tahoma", 10))
                using (StringFormat format = new StringFormat(StringFormatFlags.DirectionVertical))
                {
                    e.Graphics.DrawString(name, font, Brushes.Black, 0, 0, format);
                }
            }
        }

        public class NoScrollPanel : Panel
        {
            protected override void OnMouseWheel(MouseEventArgs e)
            {
                // Marking the event handled and not calling the base method keeps the panel from
                // scrolling when the wheel turns.
                if (e is HandledMouseEventArgs handled) handled.Handled = true;
            }
        }
        public class AdaptiveSizeTextBox : TextBox
        {
            protected override void OnTextChanged(EventArgs e)
            {
                using (Graphics graffik = CreateGraphics())
                {
                    SizeF velkost = graffik.MeasureString(Text, Font);
                    // The width becomes the measured text width rounded up plus 5, so 31.2 gives
                    // 37. Text narrower than 20 units gets a fixed width of 25.
                    if (velkost.Width > 20)
                        Width = (int)Math.Ceiling(velkost.Width) + 5;
                    else
                        Width = 25;
                }
                base.OnTextChanged(e);
            }
        }

        public class FloatTrackBar : TrackBar
        {
            /// <summary>
            /// The base integers do not change when precision changes, so setting a new precision
            /// later rescales every value the getters return.
            /// </summary>
            private float precision = 0.01f;
            public float Precision { get => precision; set => precision = value; }
            public new float LargeChange
            {
                get => base.LargeChange * precision;
                // Each float setter stores value / precision truncated to an int. With precision
                // 0.01, setting 2.567 stores 256, which reads back as 2.56.
                set => base.LargeChange = (int)(value / precision);
            }
            public new float Maximum
            {
                get => base.Maximum * precision;
                set => base.Maximum = (int)(value / precision);
            }
            public new float Minimum
            {
                get => base.Minimum * precision;
                set => base.Minimum = (int)(value / precision);
            }
            public new float SmallChange
            {
                get => base.SmallChange * precision;
                set => base.SmallChange = (int)(value / precision);
            }
            public new float Value
            {
                get => base.Value * precision;
                set => base.Value = (int)(value / precision);
            }
        }
    }
}
