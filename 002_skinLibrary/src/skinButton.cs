/*
 * Draws a Button from images held in a skinData, switching images as the mouse moves over it. The
 * mouse handlers set a state of 0 (outside), 1 (over) or 2 (pressed) and invalidate. OnPaint uses
 * ButtonType to pick one of five image sets, then uses that state to pick the image within the
 * set. Type 0 is drawn as a stretchable three-slice image with centred black text and a clipping
 * region with cut corners; types 1 to 4 draw their image once at its own size. While Skin is null
 * only the base button is painted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace skinLibrary
{
    public class skinButton : Button
    {
        private IContainer components = null;
        private skinData m_skin;
        /// <summary>
        /// Chooses the image set in OnPaint: 0 the ButtonSkin images, 1 Minimize, 2 Maximize, 3
        /// Close, 4 Maxed; any other value leaves every image null, so only the base button shows.
        /// </summary>
        private byte m_ButtonType = 0;
        /// <summary>
        /// 0 outside, 1 over, 2 held down; written by the four mouse handlers and read only by
        /// OnPaint.
        /// </summary>
        private int m_mouseState = 0;

        public skinButton()
        {
            m_mouseState = 0;
            // Default size is 73 by 21 pixels; type 0 stretches its middle slice to whatever width
            // is set later.
            this.Height = 21;
            this.Width = 73;
            this.MouseLeave += new EventHandler(onMouseLeave);
            this.MouseEnter += new EventHandler(OnMouseEnter);
            this.MouseDown += new MouseEventHandler(onMouseDown);
            this.MouseUp += new MouseEventHandler(onMouseUp);
            InitializeComponent();
        }
        private void OnMouseEnter(object sender, EventArgs e)
        {
            m_mouseState = 1;
            Invalidate();
        }
        private void onMouseDown(object sender, MouseEventArgs e)
        {
            m_mouseState = 2;
            Invalidate();
        }
        private void onMouseUp(object sender, MouseEventArgs e)
        {
            // Releasing returns to the hover image rather than the normal one; MouseLeave is what
            // brings the state back to 0.
            m_mouseState = 1;
            Invalidate();
        }
        private void onMouseLeave(object sender, EventArgs e)
        {
            m_mouseState = 0;
            Invalidate();
        }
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

        /// <summary>
        /// Setting Skin does not invalidate, so new images appear on the next repaint, such as the
        /// next mouse event.
        /// </summary>
        public skinData Skin
        {
            get
            {
                return m_skin;
            }
            set
            {
                m_skin = value;
            }
        }
        /// <summary>
        /// Like Skin, changing the type does not repaint by itself.
        /// </summary>
        public byte ButtonType
        {
            get
            {
                return m_ButtonType;
            }
            set
            {
                m_ButtonType = value;
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (m_skin == null)
                return;
            Bitmap current = null;
            Bitmap normal = null;
            Bitmap over = null;
            Bitmap down = null;

            switch (m_ButtonType)
            {
                case 0:
                    normal = m_skin.ButtonSkin;
                    over = m_skin.ButtonSkinOver;
                    down = m_skin.ButtonSkinDown;
                    break;
                case 1:
                    normal = m_skin.MinimizeButtonSkin;
                    over = m_skin.MinimizeButtonSkinOver;
                    down = m_skin.MinimizeButtonSkinDown;
                    break;
                case 2:
                    normal = m_skin.MaximizeButtonSkin;
                    over = m_skin.MaximizeButtonSkinOver;
                    down = m_skin.MaximizeButtonSkinDown;
                    break;
                case 3:
                    normal = m_skin.CloseButtonSkin;
                    over = m_skin.CloseButtonSkinOver;
                    down = m_skin.CloseButtonSkinDown;
                    break;
                case 4:
                    normal = m_skin.MaxedButtonSkin;
                    over = m_skin.MaxedButtonSkinOver;
                    down = m_skin.MaxedButtonSkinDown;
                    break;
            }

            switch (m_mouseState)
            {
                case 0: current = normal; break;
                case 1: current = over; break;
                case 2: current = down; break;
                // Any state outside 0 to 2 falls back to the normal image.
                default: current = normal; break;
            }
            // A null image for the current state means nothing is drawn over the base button in
            // that state.
            if (current != null)
            {
                if (m_ButtonType == 0)
                {
                    // Both edges keep their pixel widths and the middle strip stretches to fill
                    // the rest. Example: with a 60-pixel image, edges of 5 and a 73-pixel button,
                    // source x 5 to 55 is stretched to x 5 to 68, and the right edge is copied
                    // from source x 55 to 60 onto x 68 to 73. Every slice uses the image's own
                    // height, not the control's.
                    int nLeftWidth = m_skin.ButtonLeftWidth;
                    int nRightWidth = m_skin.ButtonRightWidth;
                    pevent.Graphics.DrawImage(current, new Rectangle(0, 0, nLeftWidth, current.Height),
                            new Rectangle(0, 0, nLeftWidth, current.Height), GraphicsUnit.Pixel);
                    pevent.Graphics.DrawImage(current, new Rectangle(nLeftWidth, 0, this.Width - nLeftWidth - nRightWidth, current.Height),
                            new Rectangle(nLeftWidth, 0, current.Width - nLeftWidth - nRightWidth, current.Height), GraphicsUnit.Pixel);
                    pevent.Graphics.DrawImage(current, new Rectangle(this.Width - nRightWidth, 0, nRightWidth, current.Height),
                        new Rectangle(current.Width - nRightWidth, 0, nRightWidth, current.Height), GraphicsUnit.Pixel);
                    // Text is centred in the whole client area; the format and font are created
                    // and disposed on every paint.
                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    Font font = new Font("宋体", 9);
                    pevent.Graphics.DrawString(this.Text, font, Brushes.Black, new Rectangle(0, 0, this.Width, this.Height),format);
                    font.Dispose();
                    format.Dispose();
                    // The polygon shaves one or two pixels off each corner, so the control's
                    // region leaves those corner pixels out.
                    GraphicsPath path = new GraphicsPath();
                    Point[] points ={ new Point(1,0),
                                        new Point(this.Width-1, 0),
                                        new Point(this.Width, 1),
                                        new Point(this.Width, this.Height-2),
                                        new Point(this.Width-1, this.Height-1),
                                        new Point(this.Width-2, this.Height),
                                        new Point(2, this.Height),
                                        new Point(1, this.Height-1),
                                        new Point(0, this.Height-2),
                                        new Point(0, 1),
                                        new Point(1, 0)
                                    };
                    path.AddPolygon(points);
                    // The new region is assigned before the old one is disposed, so the control
                    // never holds a disposed region; this runs on every paint of a type-0 button.
                    Region oldRegion = this.Region;
                    this.Region = new Region(path);
                    path.Dispose();
                    if (oldRegion != null)
                        oldRegion.Dispose();
                }
                else
                {
                    // Types 1 to 4 copy the image unscaled at the top-left corner, whatever the
                    // control's size.
                    pevent.Graphics.DrawImage(current, new Rectangle(0, 0, current.Width, current.Height),
                        new Rectangle(0, 0, current.Width, current.Height), GraphicsUnit.Pixel);
                }
            }
        }
    }
}
