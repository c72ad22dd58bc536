/*
 * Wraps a borderless, non-wrapping RichTextBox and a skinVScrollBar in a UserControl, and paints a
 * skin bitmap around them as a nine-slice border. The text box's own scroll bars are off. Each
 * change of Text, Lines or the selection recomputes the line counts and resets the
 * skinVScrollBar's range, and each change of the bar's Value is posted back to the text box handle
 * as a pixel offset. Mouse-wheel input over the text box is routed to the bar. Focus entering or
 * leaving swaps between two skin bitmaps, and each paint with a skin set also clips the control to
 * a polygon with trimmed left corners.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

namespace skinLibrary
{
    public class skinRichTextBox:UserControl
    {
        private System.ComponentModel.IContainer components = null;

        private skinVScrollBar vscrollbar;
        /// <summary>
        /// Refreshed from the skin on each paint. X and Y are the left and top border sizes in the
        /// bitmap, and Width and Height are its stretchable middle.
        /// </summary>
        private Rectangle m_scale9Grid;
        /// <summary>
        /// Fixed pixel height of one text line, not measured from the font. It turns the text box
        /// height into a visible-line count and a scroll Value into a pixel offset.
        /// </summary>
        private int m_charheight = 16;
        private RichTextBox m_textbox;
        private skinData m_skin;
        private int m_PaintFlag = 0;
        /// <summary>
        /// The bitmap OnPaint draws. The Skin setter sets it to the normal image, and OnEnter and
        /// OnLeave swap it.
        /// </summary>
        private Bitmap m_sourcebmp;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        public skinData Skin
        {
            get { return m_skin; }
            set
            {
                m_skin = value;
                if (vscrollbar != null)
                {
                    vscrollbar.Skin = m_skin;
                }
                // A null value reaches this line and throws a NullReferenceException, after m_skin
                // already holds null.
                m_sourcebmp = m_skin.RichTextBoxSkin;
            }
        }

        public string[] Lines
        {
            get { return m_textbox.Lines; }
            set
            {
                m_textbox.Lines = value;
                if (vscrollbar != null)
                {
                    // firstindex and firstline are computed here but not used in this setter.
                    int firstindex = m_textbox.GetCharIndexFromPosition(new Point(0, 2));
                    int firstline = 1 + m_textbox.GetLineFromCharIndex(firstindex);
                    // The line index of the last character, plus one, is the total line count, so
                    // empty text counts as one line.
                    int textlinecount = 1 + m_textbox.GetLineFromCharIndex(m_textbox.Text.Length);
                    // One pixel is taken off before dividing, so only whole lines count. A
                    // 100-pixel control gives a 96-pixel text box, and 95 / 16 gives 5 visible
                    // lines; 12 text lines then give Maximum 12 and LargeChange 7.
                    int visiblelinecount = (m_textbox.Height - 1) / m_charheight;
                    if (textlinecount > visiblelinecount)
                    {
                        vscrollbar.Maximum = textlinecount;
                        vscrollbar.Minimum = 0;
                        // LargeChange is the number of lines that do not fit. The same number is
                        // the SmallChange divisor, so SmallChange always comes out as m_charheight
                        // (16). The divisor is at least 1 because this branch needs more lines
                        // than fit.
                        vscrollbar.LargeChange = textlinecount - visiblelinecount;
                        vscrollbar.SmallChange = (int)((float)(vscrollbar.LargeChange * m_charheight) / (textlinecount - visiblelinecount));
                        vscrollbar.Value = 0;
                    }
                    else
                    {
                        // When all lines fit, every range value is zeroed, so the bar has no
                        // travel.
                        vscrollbar.Maximum = 0;
                        vscrollbar.Minimum = 0;
                        vscrollbar.LargeChange = 0;
                        vscrollbar.SmallChange = 0;
                        vscrollbar.Value = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Sizes come from the control's default size at construction, and OnResize keeps them in
        /// step afterwards. For a 200x100 control the text box spans x 2 to 182 and y 2 to 98, and
        /// the bar starts at x 186.
        /// </summary>
        public skinRichTextBox()
        {
            InitializeComponent();
            m_textbox = new RichTextBox();
            m_textbox.ScrollBars = RichTextBoxScrollBars.None;
            m_textbox.BorderStyle = BorderStyle.None;
            m_textbox.Width = this.Width - 20;
            m_textbox.WordWrap = false;
            m_textbox.Height = this.Height - 4;
            m_textbox.Left = 2;
            m_textbox.Top = 2;
            this.Controls.Add(m_textbox);
            vscrollbar = new skinVScrollBar();
            vscrollbar.Left = this.Width - 14;
            vscrollbar.Height = this.Height;
            vscrollbar.Maximum = 0;
            // The bar drives the text box through OnScrollValueChange. The text box drives the bar
            // back through OnSelectionChanged.
            vscrollbar.ValueChanged += new EventHandler(OnScrollValueChange);
            this.Controls.Add(vscrollbar);
            this.BackColor = Color.Transparent;
            this.Leave += new EventHandler(OnLeave);
            this.Enter += new EventHandler(OnEnter);
            m_textbox.SelectionChanged += new EventHandler(OnSelectionChanged);
            m_textbox.MouseWheel += new MouseEventHandler(frmMouseScroll_MouseWheel);
        }
        /// <summary>
        /// A positive Delta calls OnScorllKeyDown. A zero or negative Delta calls OnScorllKeyUp.
        /// </summary>
        public void frmMouseScroll_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                vscrollbar.OnScorllKeyDown();
            }
            else
            {
                vscrollbar.OnScorllKeyUp();
            }
        }
        private void OnEnter(object sender, EventArgs e)
        {
            // Without a skin there is no border to switch; paint then draws none.
            if (m_skin == null)
                return;
            m_sourcebmp = m_skin.RichTextBoxSkinEnter;
            this.Invalidate();
        }
        private void OnLeave(object sender, EventArgs e)
        {
            if (m_skin == null)
                return;
            m_sourcebmp = m_skin.RichTextBoxSkin;
            this.Invalidate();
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            m_PaintFlag = 0 ;
            if (m_textbox != null)
            {
                // The same offsets as the constructor: 20 pixels less width, 4 less height, and
                // the bar 14 pixels from the right edge.
                m_textbox.Width = this.Width - 20;
                m_textbox.Height = this.Height - 4;
            }
            if (vscrollbar != null)
            {
                vscrollbar.Left = this.Width - 14;
                vscrollbar.Height = this.Height;
            }
        }
        public override string Text
        {
            get 
            {
                // m_textbox is null until the constructor body creates it, so any earlier read
                // returns an empty string.
                if (m_textbox != null)
                {
                    return m_textbox.Text;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (m_textbox != null)
                {
                    // The setter recomputes the bar's range the same way the Lines setter does,
                    // and resets Value to the top.
                    m_textbox.Text = value;
                    int firstindex = m_textbox.GetCharIndexFromPosition(new Point(0, 2));
                    int firstline = 1 + m_textbox.GetLineFromCharIndex(firstindex);
                    int textlinecount = 1 + m_textbox.GetLineFromCharIndex(m_textbox.Text.Length);
                    int visiblelinecount = (m_textbox.Height - 1) / m_charheight;
                    if (textlinecount > visiblelinecount)
                    {
                        vscrollbar.Maximum = textlinecount;
                        vscrollbar.Minimum = 0;
                        vscrollbar.LargeChange = textlinecount - visiblelinecount;
                        vscrollbar.SmallChange = (int)((float)(vscrollbar.LargeChange * m_charheight) / (textlinecount - visiblelinecount));
                        vscrollbar.Value = 0;
                    }
                    else
                    {
                        vscrollbar.Maximum = 0;
                        vscrollbar.Minimum = 0;
                        vscrollbar.LargeChange = 0;
                        vscrollbar.SmallChange = 0;
                        vscrollbar.Value = 0;
                    }
                }
            }
        }
        private void OnScrollValueChange(object sender, EventArgs e)
        {
            // The bar counts in lines, so Value is turned into pixels: Value 3 gives an offset of
            // 48.
            int nOffset = vscrollbar.Value * m_charheight;
            // The (short) cast keeps only 16 bits, so an offset above 32767 (Value above 2047)
            // wraps around.
            Win32API.PostMessage(m_textbox.Handle, 277, Win32API.MakeLong(5, (short)nOffset), 0);
        }

        /// <summary>
        /// Runs on caret and selection moves, which can scroll the text box by itself. The bar's
        /// range is rebuilt and its Value follows the top visible line.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // The character at (0, 2) is at the top-left of the text box's client area, so its
            // line is the first visible line.
            int firstindex = m_textbox.GetCharIndexFromPosition(new Point(0, 2));
            int firstline = 1 + m_textbox.GetLineFromCharIndex(firstindex);
            int textlinecount =1+ m_textbox.GetLineFromCharIndex(m_textbox.Text.Length);
            int visiblelinecount = (m_textbox.Height - 1) / m_charheight;
            if (textlinecount > visiblelinecount)
            {
                vscrollbar.Maximum = textlinecount;
                vscrollbar.Minimum = 0;
                vscrollbar.LargeChange = textlinecount - visiblelinecount;
                vscrollbar.SmallChange = (int)((float)vscrollbar.LargeChange * m_charheight / (textlinecount - visiblelinecount));
                // firstline is 1-based and Value is 0-based. A top visible line of 4 gives Value
                // 3.
                vscrollbar.Value = firstline - 1;
            }
            else
            {
                vscrollbar.Maximum = 0;
                vscrollbar.Minimum = 0;
                vscrollbar.LargeChange = 0;
                vscrollbar.SmallChange = 0;
                vscrollbar.Value = 0;
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_skin == null)
                return;
            int H = this.Height;
            // The border stops 14 pixels short of the right edge, where the scroll bar begins.
            int W = this.Width - 14;
            m_scale9Grid = m_skin.RichTextBoxScale9Grid;
            Bitmap bmp = m_sourcebmp;
            if (bmp == null)
                bmp = m_skin.RichTextBoxSkin;
            if (bmp != null)
            {
                // Nine DrawImage calls: the four corners are copied at their bitmap size, the
                // edges are stretched along one axis, and the center is stretched both ways. Here
                // the top-left corner is grid.X by grid.Y.
                e.Graphics.DrawImage(bmp, new Rectangle(0, 0, m_scale9Grid.X, m_scale9Grid.Y), new Rectangle(0, 0, m_scale9Grid.X, m_scale9Grid.Y), GraphicsUnit.Pixel);
                // The right border width is bmp.Width - grid.X - grid.Width. For a 20x20 bitmap
                // with grid (5,5,10,10) and W 186, the top edge is stretched from 10 to 176
                // pixels.
                e.Graphics.DrawImage(bmp, new Rectangle(m_scale9Grid.X, 0, W - m_scale9Grid.X - (bmp.Width - m_scale9Grid.X - m_scale9Grid.Width), m_scale9Grid.Y), new Rectangle(m_scale9Grid.X, 0, m_scale9Grid.Width, m_scale9Grid.Y), GraphicsUnit.Pixel);
                e.Graphics.DrawImage(bmp, new Rectangle(W - (bmp.Width - m_scale9Grid.X - m_scale9Grid.Width), 0, bmp.Width - m_scale9Grid.X - m_scale9Grid.Width, m_scale9Grid.Y), new Rectangle(m_scale9Grid.X + m_scale9Grid.Width, 0, bmp.Width - m_scale9Grid.X - m_scale9Grid.Width, m_scale9Grid.Y), GraphicsUnit.Pixel);
                // The bottom border height is bmp.Height - grid.Y - grid.Height. With the same
                // grid and a height of 100, the left edge is stretched to 90 pixels. this.Height
                // here equals H.
                e.Graphics.DrawImage(bmp, new Rectangle(0, m_scale9Grid.Y, m_scale9Grid.X, this.Height - m_scale9Grid.Y - (bmp.Height - m_scale9Grid.Y - m_scale9Grid.Height)), new Rectangle(0, m_scale9Grid.Y, m_scale9Grid.X, m_scale9Grid.Height), GraphicsUnit.Pixel);
                e.Graphics.DrawImage(bmp, new Rectangle(m_scale9Grid.X, m_scale9Grid.Y, W - m_scale9Grid.X - (bmp.Width - m_scale9Grid.X - m_scale9Grid.Width), H - m_scale9Grid.Y - (bmp.Height - m_scale9Grid.Y - m_scale9Grid.Height)), new Rectangle(m_scale9Grid.X, m_scale9Grid.Y, m_scale9Grid.Width, m_scale9Grid.Height), GraphicsUnit.Pixel);
                e.Graphics.DrawImage(bmp, new Rectangle(W - (bmp.Width - m_scale9Grid.X - m_scale9Grid.Width), m_scale9Grid.Y, bmp.Width - m_scale9Grid.X - m_scale9Grid.Width, H - m_scale9Grid.Y - (bmp.Height - m_scale9Grid.Y - m_scale9Grid.Height)), new Rectangle(m_scale9Grid.X + m_scale9Grid.Width, m_scale9Grid.Y, bmp.Width - m_scale9Grid.X - m_scale9Grid.Width, m_scale9Grid.Height), GraphicsUnit.Pixel);
                e.Graphics.DrawImage(bmp, new Rectangle(0, H - (bmp.Height - m_scale9Grid.Y - m_scale9Grid.Height), m_scale9Grid.X, bmp.Height - m_scale9Grid.Y - m_scale9Grid.Height), new Rectangle(0, m_scale9Grid.Y + m_scale9Grid.Height, m_scale9Grid.X, bmp.Height - m_scale9Grid.Y - m_scale9Grid.Height), GraphicsUnit.Pixel);
                e.Graphics.DrawImage(bmp, new Rectangle(m_scale9Grid.X, H - (bmp.Height - m_scale9Grid.Y - m_scale9Grid.Height), W - m_scale9Grid.X - (bmp.Width - m_scale9Grid.X - m_scale9Grid.Width), bmp.Height - m_scale9Grid.Y - m_scale9Grid.Height), new Rectangle(m_scale9Grid.X, m_scale9Grid.Y + m_scale9Grid.Height, m_scale9Grid.Width, bmp.Height - m_scale9Grid.Y - m_scale9Grid.Height), GraphicsUnit.Pixel);
                // The bottom-right corner lands at (W - right, H - bottom), which is (181, 95) in
                // the example above.
                e.Graphics.DrawImage(bmp, new Rectangle(W - (bmp.Width - m_scale9Grid.X - m_scale9Grid.Width), H - (bmp.Height - m_scale9Grid.Y - m_scale9Grid.Height), bmp.Width - m_scale9Grid.X - m_scale9Grid.Width, bmp.Height - m_scale9Grid.Y - m_scale9Grid.Height), new Rectangle(m_scale9Grid.X + m_scale9Grid.Width, m_scale9Grid.Y + m_scale9Grid.Height, bmp.Width - m_scale9Grid.X - m_scale9Grid.Width, bmp.Height - m_scale9Grid.Y - m_scale9Grid.Height), GraphicsUnit.Pixel);
            }
            System.Drawing.Drawing2D.GraphicsPath shape = new System.Drawing.Drawing2D.GraphicsPath();
            // The right corners stay square. The top-left corner loses one pixel on a diagonal,
            // and the bottom-left corner is cut back by two pixels.
            Point[] polygon ={ new Point(1, 0), new Point(this.Width - 1, 0), 
                               new Point(this.Width, 0), new Point(this.Width, this.Height),
                               new Point(2, this.Height), new Point(1, this.Height-1),new Point(0, this.Height-2),
                               new Point(0,1),new Point(1,0)};
            shape.AddPolygon(polygon);
            // The previous Region is kept and disposed only after the new one is assigned, so the
            // control always has a live region object.
            Region oldRegion = this.Region;
            this.Region = new Region(shape);
            shape.Dispose();
            if (oldRegion != null)
                oldRegion.Dispose();
        }
    }
}
