/*
 * Draws a vertical scrollbar from images: an up arrow at the top, a down arrow at the bottom, a
 * bottom image stretched down the channel, and a middle image used as the thumb. Value runs from 0
 * to LargeChange. The Value setter turns it into a pixel offset, moThumbTop, that OnPaint and the
 * mouse hit test both add below the up arrow. Arrow clicks step Value by 1, the two public key
 * methods by 10, and dragging the thumb maps the pointer back to a value through MoveThumb; each
 * of these raises ValueChanged. Setting Skin loads all four images and sizes the control from
 * them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace skinLibrary
{
    public class skinVScrollBar : System.Windows.Forms.UserControl
    {
        #region 控件标准代码

        private IContainer components = null;

        #region 控件性能
        protected Color moChannelColor = Color.Empty;
        protected Image moUpArrowImage = null;
        protected Image moDownArrowImage = null;
        protected Image moThumbArrowImage = null;
        protected Image moThumbTopImage = null;
        protected Image moThumbTopSpanImage = null;
        protected Image moThumbBottomImage = null;
        protected Image moThumbBottomSpanImage = null;
        protected Image moThumbMiddleImage = null;
        protected int moLargeChange = 0;
        protected int moSmallChange = 0;
        protected int moMinimum = 0;
        protected int moMaximum = 0;
        protected int moValue = 0;
        /// <summary>
        /// Pixel offset of the thumb below the up arrow, written only by the Value setter and
        /// clamped there to stay off both ends.
        /// </summary>
        protected int moThumbTop = 0;
        protected bool moAutoSize = false;
        /// <summary>
        /// Set when a press lands on the thumb; the next MouseMove turns on dragging, and MouseUp
        /// clears both flags.
        /// </summary>
        private bool moThumbDown = false;
        private bool moThumbDragging = false;
        private skinData m_skin;
        /// <summary>
        /// Distance from the thumb's top edge to the grab point, so dragging keeps that point under
        /// the pointer.
        /// </summary>
        private int nClickPoint;

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public skinVScrollBar()
        {
            InitializeComponent();
            // Repainting on resize and double buffering redraw the whole bar when its height
            // changes, without flicker.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            this.moChannelColor = Color.FromArgb(51, 166, 3);
            // Defaults until a skin sets the width from the up arrow image.
            this.Width = 14;
            this.Height = 100;
        }

        /// <summary>
        /// 清除占用的系统资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 自定义属性
        /// <summary>
        /// LargeChange 属性
        /// </summary>
        [
        DefaultValue(false),
        Category("Behavior"),
        Description("LargeChange"),
        Browsable(true),
        EditorBrowsable(EditorBrowsableState.Always)
        ]
        public int LargeChange
        {
            // Acts as the top of the value range: arrows, keys and dragging all cap Value at it,
            // and the Value setter scales by it.
            get { return moLargeChange; }
            set { moLargeChange = value; Invalidate(); }
        }

        /// <summary>
        /// SmallChange 属性
        /// </summary>
        [
        Browsable(true),
        Description("SmallChange"),
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(false),
        Category("Behavior"),
        ]
        public int SmallChange
        {
            get { return moSmallChange; }
            set { moSmallChange = value; Invalidate(); }
        }

        /// <summary>
        /// Minimum属性
        /// </summary>
        [
        DefaultValue(false),
        Description("Minimum"),
        Category("Behavior"),
        EditorBrowsable(EditorBrowsableState.Always),
        Browsable(true),
        ]
        public int Minimum
        {
            get { return moMinimum; }
            set { moMinimum = value; Invalidate(); }
        }

        /// <summary>
        /// Maximum属性
        /// </summary>
        [
        Category("Behavior"),
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(false),
        Description("Maximum"),
        Browsable(true),
        ]
        public int Maximum
        {
            // Only sets the thumb hit-box height as LargeChange / Maximum of the space between the
            // arrows, and whether the thumb is drawn at all; at 0 or less no thumb is painted.
            get { return moMaximum; }
            set { moMaximum = value; Invalidate(); }
        }

        /// <summary>
        /// value属性
        /// </summary>
        [
        Description("Value"),
        DefaultValue(false),
        EditorBrowsable(EditorBrowsableState.Always),
        Category("Behavior"),
        Browsable(true),
        ]
        public int Value
        {
            // The number is stored before the image checks, so without images Value still changes
            // but the thumb position does not; setting it directly never raises ValueChanged.
            get { return moValue; }
            set
            {
                moValue = value;

                //Don't bother doing any calculations if we are buggered already!
                if (UpArrowImage == null) return;
                if (DownArrowImage == null) return;
                if (moThumbMiddleImage == null) return;

                // Travel is the height left after both arrows and the thumb. Example: Height 100,
                // arrows of 14, a 10-pixel thumb and LargeChange 10 give travel 62, so Value 5
                // puts the thumb top at 31.
                int nTotalHeightForMovement = this.Height - (UpArrowImage.Height + DownArrowImage.Height) - moThumbMiddleImage.Height;
                float percent = (float)moValue / LargeChange;
                float fThumbHeight = percent * nTotalHeightForMovement;
                moThumbTop = (int)fThumbHeight;
                // A result at or past the travel stops one pixel short: Value 10 in the example
                // gives 62, drawn at 61.
                if (moThumbTop >= nTotalHeightForMovement) moThumbTop = nTotalHeightForMovement - 1;
                if (moThumbTop <= 0) moThumbTop = 1; //must not be 0 or the thumb won't draw!
                Invalidate();
            }
        }

        /// <summary>
        /// channel color property
        /// </summary>
        [
        DefaultValue(false),
        Description("Channel Color"),
        Category("Skin"),
        Browsable(true),
        EditorBrowsable(EditorBrowsableState.Always),
        ]
        public Color ChannelColor
        {
            get { return moChannelColor; }
            set { moChannelColor = value; }
        }

        /// <summary>
        /// UpArrowImage 属性
        /// </summary>
        [
        DefaultValue(false),
        Description("Up Arrow Graphic"),
        Category("Skin"),
        Browsable(true),
        EditorBrowsable(EditorBrowsableState.Always),
        ]
        public Image UpArrowImage
        {
            get { return moUpArrowImage; }
            set { moUpArrowImage = value; }
        }

        /// <summary>
        /// DownArrowImage 属性
        /// </summary>
        [
        DefaultValue(false),
        Description("Up Arrow Graphic"),
        Category("Skin"),
        Browsable(true),
        EditorBrowsable(EditorBrowsableState.Always),
        ]
        public Image DownArrowImage
        {
            get { return moDownArrowImage; }
            set { moDownArrowImage = value; }
        }

        /// <summary>
        /// ThumbBottomImage 属性
        /// </summary>
        [
        DefaultValue(false),
        Description("Up Arrow Graphic"),
        Category("Skin"),
        Browsable(true),
        EditorBrowsable(EditorBrowsableState.Always),
        ]
        public Image ThumbBottomImage
        {
            get { return moThumbBottomImage; }
            set { moThumbBottomImage = value; }
        }

        /// <summary>
        /// ThumbMiddleImage 属性
        /// </summary>
        [
        DefaultValue(false),
        Description("Up Arrow Graphic"),
        Category("Skin"),
        Browsable(true),
        EditorBrowsable(EditorBrowsableState.Always),
        ]
        public Image ThumbMiddleImage
        {
            get { return moThumbMiddleImage; }
            set { moThumbMiddleImage = value; }
        }
        #endregion

        #region 重绘函数


        /// <summary>
        /// 重绘函数
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Nothing is drawn until the arrow, middle and bottom images are all set.
            if (UpArrowImage == null || DownArrowImage == null || moThumbMiddleImage == null || moThumbBottomImage == null)
                return;

            // Nearest-neighbour keeps stretched skin pixels sharp instead of blending them.
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

            //First Draw the Arrow Buttons

            //Up Arrow
            if (UpArrowImage != null)
            {
                e.Graphics.DrawImage(UpArrowImage, new Rectangle(new Point(0, 0), new Size(this.Width, UpArrowImage.Height)));
            }

            //The Channel
            SolidBrush lineBrush = new SolidBrush(Color.FromArgb(255, 255, 255));
            // One-pixel white lines run down both edges from below the up arrow; the down arrow,
            // drawn last, covers any part that reaches into its area.
            e.Graphics.FillRectangle(lineBrush, new Rectangle(0, UpArrowImage.Height, 1, this.Height - DownArrowImage.Height));
            e.Graphics.FillRectangle(lineBrush, new Rectangle(Width - 1, UpArrowImage.Height, 1, this.Height - DownArrowImage.Height));
            // The bottom image is stretched to the full control height starting below the up
            // arrow, so its lower part falls outside and is clipped; the thumb and down arrow are
            // painted over it.
            e.Graphics.DrawImage(ThumbBottomImage, new Rectangle(0, UpArrowImage.Height, Width, this.Height));
            //Then draw the scroller

            int nThumbTop = moThumbTop + UpArrowImage.Height;



            // The thumb keeps its image height and sits moThumbTop pixels below the up arrow.
            if (Maximum > 0)
                e.Graphics.DrawImage(ThumbMiddleImage, new Rectangle(0, nThumbTop, Width, ThumbMiddleImage.Height));


            //Finally the DownArrow
            if (DownArrowImage != null)
            {
                // Drawn last so it sits on top of the channel lines and the bottom image.
                e.Graphics.DrawImage(DownArrowImage, new Rectangle(new Point(0, this.Height - DownArrowImage.Height), new Size(this.Width, DownArrowImage.Height)));
            }
            lineBrush.Dispose();
        }

        /// <summary>
        /// AutoSize 属性
        /// </summary>
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
                base.AutoSize = value;
                // Turning AutoSize on with an up arrow set snaps the width to that image; the
                // height is left alone.
                if (base.AutoSize && moUpArrowImage != null)
                {
                    Width = moUpArrowImage.Width;
                }
            }
        }


        #endregion

        #region 构造和析构函数

        /// <summary>
        /// Initializes 函数
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "VScrollbar";

            this.MouseDown += new MouseEventHandler(CustomScrollbar_MouseDown);
            this.MouseMove += new MouseEventHandler(CustomScrollbar_MouseMove);
            this.MouseUp += new MouseEventHandler(CustomScrollbar_MouseUp);
            this.ResumeLayout(false);
        }

        private void CustomScrollbar_MouseDown(object sender, MouseEventArgs e)
        {
            if (UpArrowImage == null || DownArrowImage == null || ThumbMiddleImage == null)
                return;

            Point pt = PointToClient(Cursor.Position);

            // The thumb hit box scales the full space between the arrows by LargeChange / Maximum,
            // so its height need not match the thumb image. With 72 pixels between the arrows,
            // LargeChange 10 and Maximum 40, it is 18 pixels tall.
            int nTotalHeightForMovement = this.Height - (UpArrowImage.Height + DownArrowImage.Height);
            float percent = (float)LargeChange / Maximum;

            float fThumbHeight = percent * nTotalHeightForMovement;

            int nThumbHeight = (int)fThumbHeight;
            int nThumbTop = moThumbTop + UpArrowImage.Height;

            //Work out where user has clicked
            Rectangle rcThumb = new Rectangle(new Point(1, nThumbTop), new Size(ThumbMiddleImage.Width, nThumbHeight));
            if (rcThumb.Contains(pt))
            {
                // Remembers where on the thumb the press landed, for MoveThumb to subtract.
                nClickPoint = pt.Y - nThumbTop;
                moThumbDown = true;
            }

            // The up arrow box takes the image's size at x 1; a hit lowers Value by one, never
            // below 0.
            Rectangle rcUpArrow = new Rectangle(new Point(1, 0), new Size(UpArrowImage.Width, UpArrowImage.Height));
            if (rcUpArrow.Contains(pt))
            {
                int n = Value - 1;
                if (n < 0) n = 0;
                Value = n;
                // ValueChanged is raised even when clamping leaves Value unchanged, as when
                // clicking up at 0.
                if (m_valueChanged != null) m_valueChanged.Invoke(this, new EventArgs());
            }

            // The box starts at Height minus the down arrow's height but uses the up arrow's width
            // and height.
            Rectangle rcDownArrow = new Rectangle(new Point(1, UpArrowImage.Height + nTotalHeightForMovement), new Size(UpArrowImage.Width, UpArrowImage.Height));
            if (rcDownArrow.Contains(pt))
            {
                // Raising by one stops at LargeChange, e.g. 10 stays 10 when LargeChange is 10.
                int n = Value + 1;
                if (n > LargeChange) n = LargeChange;
                Value = n;
                if (m_valueChanged != null) m_valueChanged.Invoke(this, new EventArgs());
            }
        }

        public void OnScorllKeyUp()
        {
            // Moves Value 10 toward LargeChange, e.g. 95 becomes 100 when LargeChange is 100.
            int n = Value + 10;
            if (n > LargeChange) n = LargeChange;
            Value = n;
            if (m_valueChanged != null) m_valueChanged.Invoke(this, new EventArgs());
        }

        public void OnScorllKeyDown()
        {
            // Moves Value 10 toward 0; 4 becomes 0.
            int n = Value - 10;
            if (n < 0) n = 0;
            Value = n;
            if (m_valueChanged != null) m_valueChanged.Invoke(this, new EventArgs());
        }

        private void CustomScrollbar_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing ends any drag; a later press must land on the thumb again before moves
            // change Value.
            moThumbDown = false;
            moThumbDragging = false;
        }

        /// <summary>
        /// Maps a client y, less the point where the thumb was grabbed, to a value. With 62 pixels
        /// of travel, a 14-pixel up arrow, LargeChange 10 and the thumb grabbed at its top edge,
        /// y = 45 gives 31 / 62 × 10 = 5. It is only reached while dragging, which MouseDown starts
        /// only after reading the arrow and middle images.
        /// </summary>
        private void MoveThumb(int y)
        {
            int nTotalHeightForMovement = this.Height - (UpArrowImage.Height + DownArrowImage.Height) - moThumbMiddleImage.Height;
            y -= UpArrowImage.Height + nClickPoint;

            // Clamping holds the value at 0 or LargeChange when the pointer is dragged past either
            // end.
            int n = (int)((float)y / nTotalHeightForMovement * LargeChange);
            if (n < 0) n = 0;
            if (n > LargeChange) n = LargeChange;
            Value = n;
            if (m_valueChanged != null) m_valueChanged.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Same height as the thumb hit box in MouseDown, based on the current Height; 0 while
        /// Maximum is 0 or less, when no thumb is drawn.
        /// </summary>
        private int GetThumbHeight()
        {
            if (Maximum <= 0) return 0;
            int nTotalHeightForMovement = this.Height - (UpArrowImage.Height + DownArrowImage.Height);
            float fThumbHeight = (float)LargeChange / Maximum * nTotalHeightForMovement;
            return (int)fThumbHeight;
        }

        private void CustomScrollbar_MouseMove(object sender, MouseEventArgs e)
        {
            // The first move after a press on the thumb starts dragging, and dragging continues
            // until MouseUp even if the pointer leaves the thumb.
            if (moThumbDown)
            {
                moThumbDragging = true;
            }

            if (moThumbDragging)
            {
                // Passes the client y; MoveThumb subtracts the arrow height and grab offset
                // itself.
                MoveThumb(e.Y);
            }
        }

        /// <summary>
        /// Backing delegate for ValueChanged; the handlers above invoke it directly after each
        /// change they make.
        /// </summary>
        private EventHandler m_valueChanged = null;
        public event EventHandler ValueChanged
        {
            add { m_valueChanged += value; }
            remove { m_valueChanged -= value; }
        }

        #endregion

        #region 自制皮肤控件
        public skinData Skin
        {
            get
            {
                return m_skin;
            }
            set
            {
                m_skin = value;
                // A null skin is stored, but the images already loaded stay in place.
                if (m_skin == null)
                    return;

                // All four images are replaced, with null where the skin lacks one; no repaint is
                // requested here.
                UpArrowImage = m_skin.VScrollBarSkinUp;
                DownArrowImage = m_skin.VScrollBarSkinDown;
                ThumbBottomImage = m_skin.VScrollBarSkinBottom;
                ThumbMiddleImage = m_skin.VScrollBarSkinMiddle;

                // Sizing needs both arrows; without them the images are still assigned but the
                // size is left as it was.
                if ((UpArrowImage == null) || (DownArrowImage == null))
                    return;

                //根据皮肤设置宽度、高度
                Width = UpArrowImage.Width;
                // Minimum height fits both arrows plus GetThumbHeight at the current height: 14 +
                // 14 + 18 = 46 with the numbers above. Set LargeChange and Maximum before Skin for
                // the thumb to count; while Maximum is 0 it adds nothing.
                MinimumSize = new System.Drawing.Size(UpArrowImage.Width, UpArrowImage.Height + DownArrowImage.Height + GetThumbHeight());
            }
        }

        #endregion
    }

}
