/*
 * Drives the skinned controls through a form and checks them by the colours of single pixels.
 * Skins are built from solid or bordered bitmaps in distinct colours, so a sampled pixel shows
 * which image, slice or mouse state painted it. Events are raised by calling the protected Control
 * handlers through reflection, mostly after the control has been shown in a form. The scroll bars
 * also need the screen cursor moved to the pressed point first, which Press does. Pixel renders
 * the whole control afresh on each call, so a check made after a state change sees the new paint.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using skinLibrary;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The controls as a form uses them: shown in a form, driven by the mouse events the form
    /// raises, and painted into a bitmap whose pixels are read.
    /// </summary>
    public class SkinTests
    {
        /// <summary>
        /// Rebuilt from their ARGB values because Color equality also compares the known-colour
        /// name, so Color.Red would not equal the unnamed colour that Pixel returns for the same
        /// red.
        /// </summary>
        private static readonly Color Red = Color.FromArgb(Color.Red.ToArgb());
        private static readonly Color Lime = Color.FromArgb(Color.Lime.ToArgb());
        private static readonly Color Blue = Color.FromArgb(Color.Blue.ToArgb());
        private static readonly Color Black = Color.FromArgb(Color.Black.ToArgb());
        private static readonly Color Gray = Color.FromArgb(Color.Gray.ToArgb());
        private static readonly Color White = Color.FromArgb(Color.White.ToArgb());
        private static readonly Color Yellow = Color.FromArgb(Color.Yellow.ToArgb());
        private static readonly Color Cyan = Color.FromArgb(Color.Cyan.ToArgb());
        private static readonly Color Magenta = Color.FromArgb(Color.Magenta.ToArgb());
        private static readonly Color Orange = Color.FromArgb(Color.Orange.ToArgb());

        /// <summary>
        /// A block with a border of the given width in one colour around a middle of another.
        /// Skins are made larger than the controls, so slices are shrunk, not stretched: libgdiplus
        /// 6.1 does not stretch a source rectangle along one axis.
        /// </summary>
        private static Bitmap Block(int width, int height, Color edge, Color middle, int border)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            using (SolidBrush brush = new SolidBrush(middle))
            {
                // Clearing paints the whole bitmap in the edge colour, and the fill then covers
                // all but a band of the border width. For example, Block(100, 21, Red, Lime, 3)
                // leaves a 94 by 15 lime middle starting at (3, 3).
                g.Clear(edge);
                g.FillRectangle(brush, border, border, width - 2 * border, height - 2 * border);
            }
            return bmp;
        }

        private static Bitmap Solid(int width, int height, Color color)
        {
            // A zero border makes the fill cover the whole bitmap, so edge and middle are the same
            // colour.
            return Block(width, height, color, color, 0);
        }

        private static Color Pixel(Control control, int x, int y)
        {
            using (Bitmap bmp = new Bitmap(control.Width, control.Height))
            {
                // The control is drawn at its current size into a new bitmap, which works whether
                // or not it sits in a shown form.
                control.DrawToBitmap(bmp, new Rectangle(0, 0, control.Width, control.Height));
                // The pixel is reduced to a plain ARGB colour so it compares equal to the colour
                // fields above.
                return Color.FromArgb(bmp.GetPixel(x, y).ToArgb());
            }
        }

        private static void Raise(Control control, string handler, EventArgs args)
        {
            // The handler is looked up on Control by name and by the exact runtime type of the
            // arguments. EventArgs.Empty finds the EventArgs overloads, and a MouseEventArgs finds
            // the mouse ones. Invoke dispatches virtually, so the skinned control's override runs.
            // A name that does not match leaves GetMethod returning null, and the call then
            // throws.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null)
                .Invoke(control, new object[] { args });
        }

        /// <summary>
        /// Presses at a point of the control: the scroll bars read the cursor's position.
        /// </summary>
        private static void Press(Control control, int x, int y)
        {
            // The cursor is placed before the event, because the handler reads the cursor's
            // position rather than the event's coordinates.
            Cursor.Position = control.PointToScreen(new Point(x, y));
            Raise(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        private static Form Show(Control control)
        {
            Form form = new Form();
            form.Controls.Add(control);
            form.Show();
            // Processing pending messages lets the newly shown form and its control create their
            // windows and lay out before any test reads or presses them.
            Application.DoEvents();
            return form;
        }

        private static skinData ScrollBarSkin()
        {
            skinData skin = new skinData();
            // Arrows are 16 px, and the track and thumb images are longer than any slice they
            // fill, so they are shrunk when drawn. The vertical set is the same with its width and
            // height swapped.
            skin.HScrollBarSkinUp = Solid(16, 16, Red);
            skin.HScrollBarSkinDown = Solid(16, 16, Blue);
            skin.HScrollBarSkinBottom = Solid(50, 16, Gray);
            skin.HScrollBarSkinMiddle = Solid(10, 16, Lime);
            skin.VScrollBarSkinUp = Solid(16, 16, Red);
            skin.VScrollBarSkinDown = Solid(16, 16, Blue);
            skin.VScrollBarSkinBottom = Solid(16, 50, Gray);
            skin.VScrollBarSkinMiddle = Solid(16, 10, Lime);
            return skin;
        }

        [Fact]
        public void SkinButtonPaintsTheImageOfItsTypeAndMouseState()
        {
            skinData skin = new skinData();
            skin.ButtonSkin = Block(100, 21, Red, Lime, 3);
            skin.ButtonSkinOver = Block(100, 21, Blue, Lime, 3);
            skin.ButtonSkinDown = Block(100, 21, Black, Lime, 3);
            skin.ButtonLeftWidth = 3;
            skin.ButtonRightWidth = 3;
            skinButton button = new skinButton();
            button.Skin = skin;
            Show(button);

            // The 3 px slices match the 3 px borders, so columns 1 and 71 fall in the red side
            // borders and columns 4 and 69 fall in the middle. That puts the right border at 70 to
            // 72, which means the button is 73 px wide.
            Assert.Equal(new[] { Red, Lime, Lime, Red },
                new[] { Pixel(button, 1, 10), Pixel(button, 4, 10), Pixel(button, 69, 10), Pixel(button, 71, 10) });
            Raise(button, "OnMouseEnter", EventArgs.Empty);
            Assert.Equal(Blue, Pixel(button, 1, 10));
            // Pressing while hovered shows the down image, and releasing returns to the over image
            // rather than to the normal one.
            Raise(button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(Black, Pixel(button, 71, 10));
            Raise(button, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(Blue, Pixel(button, 1, 10));
            Raise(button, "OnMouseLeave", EventArgs.Empty);
            Assert.Equal(Red, Pixel(button, 1, 10));

            Color[] colors = { Yellow, Cyan, Magenta, Orange };
            skin.MinimizeButtonSkin = Solid(16, 16, colors[0]);
            skin.MaximizeButtonSkin = Solid(16, 16, colors[1]);
            skin.CloseButtonSkin = Solid(16, 16, colors[2]);
            skin.MaxedButtonSkin = Solid(16, 16, colors[3]);
            // Types 1 to 4 select the minimize, maximize, close and maxed images in that order.
            // Each 16 px image is drawn at its own size, so (15, 15) shows its colour and (17,
            // 10), outside it, does not.
            for (byte type = 1; type <= 4; type++)
            {
                button.ButtonType = type;
                Assert.Equal(colors[type - 1], Pixel(button, 15, 15));
                Assert.NotEqual(colors[type - 1], Pixel(button, 17, 10));
            }
        }

        [Fact]
        public void SkinButtonWithoutSkinOrKnownTypeLooksLikeAStandardButton()
        {
            Button standard = new Button();
            standard.Size = new Size(73, 21);
            skinButton unskinned = new skinButton();
            skinButton unknownType = new skinButton();
            unknownType.Skin = new skinData();
            unknownType.Skin.ButtonSkin = Solid(73, 21, Red);
            unknownType.ButtonType = 5;

            foreach (Control button in new Control[] { unskinned, unknownType })
            {
                // Every sixth column of row 10 is compared, from 0 to 72, against a standard
                // Button of the same 73 by 21 size.
                for (int x = 0; x < 73; x += 6)
                {
                    Assert.Equal(Pixel(standard, x, 10), Pixel(button, x, 10));
                }
            }
        }

        [Fact]
        public void SkinImageButtonShowsTheImagesThatAreSet()
        {
            skinImageButton button = new skinImageButton();
            button.BGImage = Solid(30, 20, Red);
            Show(button);
            // The control takes the size of the background image.
            Assert.Equal(new Size(30, 20), button.Size);

            // With only the background image set, hover and press still show that image.
            Raise(button, "OnMouseEnter", EventArgs.Empty);
            Raise(button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(Red, Pixel(button, 15, 10));

            button.BGImageOver = Solid(30, 20, Blue);
            Raise(button, "OnMouseEnter", EventArgs.Empty);
            Raise(button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(Blue, Pixel(button, 15, 10));
            button.BGImageClick = Solid(30, 20, Lime);
            // The mouse is still over the control from the enter raised just before, so this press
            // alone switches to the click image.
            Raise(button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(Lime, Pixel(button, 15, 10));
            Raise(button, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(Blue, Pixel(button, 15, 10));
            Raise(button, "OnMouseLeave", EventArgs.Empty);
            Assert.Equal(Red, Pixel(button, 15, 10));
            // Selected shows the click image even while the mouse is outside the control.
            button.Selected = true;
            Assert.Equal(Lime, Pixel(button, 15, 10));
        }

        [Fact]
        public void SkinHScrollBarTakesTheSkinAndPlacesTheThumbByValue()
        {
            skinData skin = ScrollBarSkin();
            skinHScrollBar bar = new skinHScrollBar();
            bar.Skin = skin;
            // Assigning the skin hands over the thumb image itself and takes the bar's height from
            // the arrow images.
            Assert.Same(skin.HScrollBarSkinMiddle, bar.ThumbMiddleImage);
            Assert.Equal(16, bar.Height);
            bar.LargeChange = 10;
            bar.Maximum = 100;

            // 100 wide less two 16 px arrows and a 10 px thumb leaves 58 px of track.
            bar.Value = 5;
            // With these settings the arrows stop at Value 10, and Value 5 sits halfway along the
            // 58 px track, so the thumb's left edge is 29 px in. Each thumb sample is taken 5 px
            // in, at the middle of the 10 px thumb.
            Assert.Equal(new[] { Red, Gray, Lime, Blue },
                new[] { Pixel(bar, 8, 8), Pixel(bar, 30, 8), Pixel(bar, 16 + 29 + 5, 8), Pixel(bar, 92, 8) });
            // Values beyond the range put the thumb against either end of the track: 57 px in for
            // 20 and 1 px in for -3.
            bar.Value = 20;
            Assert.Equal(Lime, Pixel(bar, 16 + 57 + 5, 8));
            bar.Value = -3;
            Assert.Equal(Lime, Pixel(bar, 16 + 1 + 5, 8));
        }

        [Fact]
        public void SkinHScrollBarArrowsStepAndTheThumbDrags()
        {
            skinHScrollBar bar = new skinHScrollBar();
            bar.Skin = ScrollBarSkin();
            bar.LargeChange = 10;
            bar.Maximum = 100;
            int raised = 0;
            bar.ValueChanged += delegate { raised++; };
            Show(bar);

            // A press on the left arrow at Value 0 leaves the value at 0.
            Press(bar, 5, 5);
            Assert.Equal(0, bar.Value);
            Press(bar, 90, 5);
            Press(bar, 90, 5);
            Assert.Equal(new[] { 2, 3 }, new[] { bar.Value, raised });
            bar.Value = 10;
            // At Value 10 the right arrow does not step any further.
            Press(bar, 90, 5);
            Assert.Equal(10, bar.Value);

            bar.Value = 5;
            // The press lands 2 px inside the thumb, whose left edge is at 16 + 29 for Value 5.
            // Moving 15 px to 16 + 46 ends at Value 7.
            Press(bar, 16 + 29 + 2, 5);
            Raise(bar, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 16 + 46, 5, 0));
            Assert.Equal(7, bar.Value);
            Raise(bar, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 16 + 46, 5, 0));
            // After the button is released, movement no longer drags the thumb.
            Raise(bar, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 20, 5, 0));
            Assert.Equal(7, bar.Value);
        }

        [Fact]
        public void SkinVScrollBarStepsDragsAndScrollsByTen()
        {
            skinData skin = ScrollBarSkin();
            skinVScrollBar bar = new skinVScrollBar();
            bar.LargeChange = 10;
            bar.Maximum = 100;
            // Here the range is set before the skin, the reverse of the horizontal test, and the
            // skin still sets the width to 16.
            bar.Skin = skin;
            Assert.Same(skin.VScrollBarSkinMiddle, bar.ThumbMiddleImage);
            Assert.Equal(16, bar.Width);
            int raised = 0;
            bar.ValueChanged += delegate { raised++; };
            Show(bar);

            bar.Value = 5;
            Assert.Equal(new[] { Red, Gray, Lime, Blue },
                new[] { Pixel(bar, 8, 8), Pixel(bar, 8, 30), Pixel(bar, 8, 16 + 29 + 5), Pixel(bar, 8, 92) });
            // The bottom arrow steps down by one and the top arrow steps back up, the same as the
            // horizontal arrows.
            Press(bar, 5, 90);
            Assert.Equal(6, bar.Value);
            Press(bar, 5, 5);
            Assert.Equal(5, bar.Value);
            bar.OnScorllKeyUp();
            Assert.Equal(10, bar.Value);
            bar.OnScorllKeyDown();
            Assert.Equal(0, bar.Value);
            Assert.Equal(4, raised);

            bar.Value = 5;
            Press(bar, 5, 16 + 29 + 2);
            Raise(bar, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 5, 16 + 46, 0));
            Assert.Equal(7, bar.Value);
        }

        [Fact]
        public void SkinRichTextBoxSizesItsScrollBarDrawsItsBorderAndScrollsByWheel()
        {
            skinData skin = ScrollBarSkin();
            skin.RichTextBoxSkin = Block(300, 200, Red, White, 5);
            skin.RichTextBoxSkinEnter = Block(300, 200, Blue, White, 5);
            // The grid marks off the 5 px border, so the frame keeps its 5 px width when the 300
            // by 200 skin is drawn at 200 by 100.
            skin.RichTextBoxScale9Grid = new Rectangle(5, 5, 290, 190);
            skinRichTextBox box = new skinRichTextBox();
            box.Size = new Size(200, 100);
            box.Skin = skin;
            Show(box);
            skinVScrollBar bar = box.Controls.OfType<skinVScrollBar>().Single();
            string[] lines = Enumerable.Range(1, 20).Select(i => "line " + i).ToArray();

            // 96 px of text box at 16 px a line shows 5 of the 20 lines.
            box.Text = string.Join("\n", lines);
            // Maximum counts every line, and LargeChange is the 15 lines that do not fit: 20 - 5.
            Assert.Equal(new[] { 20, 15 }, new[] { bar.Maximum, bar.LargeChange });
            box.Lines = new[] { "one", "two" };
            // When all the lines fit, the range collapses to zero and the value resets.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { bar.Maximum, bar.LargeChange, bar.Value });
            box.Lines = lines;
            Assert.Equal(new[] { 20, 15 }, new[] { bar.Maximum, bar.LargeChange });

            // Shown in a form, the box has the focus.
            Assert.Equal(new[] { Blue, Blue, Blue },
                new[] { Pixel(box, 90, 1), Pixel(box, 1, 50), Pixel(box, 90, 98) });
            // Leaving swaps the frame to the normal skin, and entering swaps it back to the
            // focused skin.
            Raise(box, "OnLeave", EventArgs.Empty);
            Assert.Equal(Red, Pixel(box, 90, 1));
            Raise(box, "OnEnter", EventArgs.Empty);
            Assert.Equal(Blue, Pixel(box, 90, 1));

            RichTextBox text = box.Controls.OfType<RichTextBox>().Single();
            // The wheel is raised on the inner text box, and the box's scroll bar moves. One notch
            // down (delta -120) scrolls 10, and one notch up returns to 0.
            Raise(text, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 5, 5, -120));
            Assert.Equal(10, bar.Value);
            Raise(text, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 120));
            Assert.Equal(0, bar.Value);
        }
    }
}
