/*
 * Draws a skinned horizontal scroll bar and turns mouse presses and drags into an integer Value.
 * Images come one by one through the image properties or all at once from a skinData via Skin, and
 * painting and mouse handling return early while required images are null. The Value setter maps
 * 0..LargeChange linearly onto the pixel track between the arrows to give moThumbLeft, which
 * OnPaint and the thumb hit test read; MoveThumb applies the inverse during a drag. Arrow clicks
 * and drags raise ValueChanged, but setting Value directly does not.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime;
using System.Windows.Forms;
namespace skinLibrary
{
    public class skinHScrollBar : UserControl
    {
        private skinData m_skin;
        /// <summary>
        /// Copies the four horizontal bitmaps at assignment time; a null skin is stored but keeps
        /// the current images. The height snaps to the up arrow's height only when both arrow
        /// images are present.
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
                if (m_skin == null)
                {
                    return;
                }
                UpArrowImage = m_skin.HScrollBarSkinUp;
                DownArrowImage = m_skin.HScrollBarSkinDown;
                ThumbBottomImage = m_skin.HScrollBarSkinBottom;
                ThumbMiddleImage = m_skin.HScrollBarSkinMiddle;

                if (UpArrowImage != null & DownArrowImage != null)
                {
                    this.Height = UpArrowImage.Height;
                }
            }
        }
        /// <summary>
        /// moThumbLeft is the thumb's pixel offset inside the track, measured from the up arrow's
        /// right edge; only the Value setter computes it.
        /// </summary>
        protected Color moChannelColor = System.Drawing.Color.Empty;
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
        protected int moThumbLeft = 0;
        protected bool moAutoSize = false;
        /// <summary>
        /// A press inside the thumb sets moThumbDown, the next mouse move sets moThumbDragging, and
        /// MouseUp clears both.
        /// </summary>
        private bool moThumbDown = false;
        private bool moThumbDragging = false;
        private EventHandler m_valueChanged = null;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent runs first to attach the mouse handlers. ResizeRedraw repaints on
        /// every resize, and AllPaintingInWmPaint with DoubleBuffer paints through an off-screen
        /// buffer to avoid flicker. The control starts at 100 by 14 pixels until a skin resizes it.
        /// </summary>
        public skinHScrollBar()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Enable design-time support for double buffered paint handling.
            //
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            moChannelColor = Color.FromArgb(51, 166, 3);
            this.Width = 100;
            this.Height = 14;
        }

        /// <summary>
        /// Acts as the top of Value's range: the Value setter divides by it, and the arrow and drag
        /// code clamp to it. Changing it repaints but does not recompute moThumbLeft, so the thumb
        /// stays put until Value is set again.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("LargeChange")]
        [Browsable(true)]
        public int LargeChange
        {
            get
            {
                return moLargeChange;
            }
            set
            {
                moLargeChange = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("SmallChange")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public int SmallChange
        {
            get
            {
                return moSmallChange;
            }
            set
            {
                moSmallChange = value;
                Invalidate();
            }
        }

        [Description("Minimum")]
        [Category("Behavior")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DefaultValue(false)]
        public int Minimum
        {
            get
            {
                return moMinimum;
            }
            set
            {
                moMinimum = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Read only by OnPaint, which draws the thumb only when Maximum is above zero, and by
        /// GetThumbWidth, which divides by it.
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        [Description("Maximum")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(false)]
        public int Maximum
        {
            get
            {
                return moMaximum;
            }
            set
            {
                moMaximum = value;
                Invalidate();
            }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Value")]
        [DefaultValue(false)]
        [Category("Behavior")]
        public int Value
        {
            get
            {
                return moValue;
            }
            set
            {
                // The value is stored unclamped. If any of the three images is still null, the
                // thumb offset is left as it was and no repaint is requested.
                moValue = value;
                if (UpArrowImage == null)
                    return;
                if (DownArrowImage == null)
                    return;
                if (moThumbMiddleImage == null)
                    return;
                // The track excludes both arrows and the thumb's own width. Example: Width 100,
                // 14-pixel arrows and a 10-pixel thumb give 100 - 28 - 10 = 62, and Value 5 with
                // LargeChange 10 gives 0.5 * 62 = 31. Value 10 gives 62, which the clamp below
                // turns into 61.
                int nTotalWidthForMovement = Width - (UpArrowImage.Width + DownArrowImage.Width) - moThumbMiddleImage.Width;
                float percent = this.moValue / (float)LargeChange;
                float fThumbLeft = percent * nTotalWidthForMovement;
                moThumbLeft = (int)fThumbLeft;
                // Clamped to 1..nTotalWidthForMovement-1 so the thumb stays off both arrows, even
                // for values outside 0..LargeChange.
                if (moThumbLeft >= nTotalWidthForMovement)
                    moThumbLeft = nTotalWidthForMovement - 1;

                if (moThumbLeft <= 0)
                    moThumbLeft = 1;

                Invalidate();


            }
        }

        [DefaultValue(false)]
        [Category("Skin")]
        [Description("Channel Color")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public System.Drawing.Color ChannelColor
        {
            get
            {
                return moChannelColor;
            }
            set
            {
                moChannelColor = value;
            }
        }

        [Description("Up Arrow Graphic")]
        [DefaultValue(false)]
        [Category("Skin")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public System.Drawing.Image UpArrowImage
        {
            get
            {
                return moUpArrowImage;
            }
            set
            {
                moUpArrowImage = value;
            }
        }

        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [Description("Up Arrow Graphic")]
        [Category("Skin")]
        public System.Drawing.Image DownArrowImage
        {
            get
            {
                return moDownArrowImage;
            }
            set
            {
                moDownArrowImage = value;
            }
        }

        [Description("Up Arrow Graphic")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Skin")]
        public System.Drawing.Image ThumbBottomImage
        {
            get
            {
                return moThumbBottomImage;
            }
            set
            {
                moThumbBottomImage = value;
            }
        }

        [DefaultValue(false)]
        [Category("Skin")]
        [Description("Up Arrow Graphic")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public System.Drawing.Image ThumbMiddleImage
        {
            get
            {
                return moThumbMiddleImage;
            }
            set
            {
                moThumbMiddleImage = value;
            }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {

            if (UpArrowImage == null || DownArrowImage == null || moThumbMiddleImage == null || moThumbBottomImage==null)
            {
                return;
            }
             // Images are stretched to the control height, and nearest-neighbor sampling keeps the
             // stretched pixels hard-edged instead of blended.
             e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

            if (UpArrowImage != null)
            {
                e.Graphics.DrawImage(UpArrowImage, new Rectangle(new Point(0, 0), new Size(UpArrowImage.Width, this.Height)));
            }

            // The track is drawn from the up arrow's edge with the full control width, so it runs
            // past the right side. The down arrow, drawn last, covers that overrun, so it must
            // stay after this call.
            e.Graphics.DrawImage(ThumbBottomImage, new Rectangle(UpArrowImage.Width,0, this.Width,this.Height));

            // Continuing the example above, Value 5 puts the thumb at 31 + 14 = 45.
            int nPos = moThumbLeft + UpArrowImage.Width;
            if (Maximum > 0)
                e.Graphics.DrawImage(ThumbMiddleImage, new Rectangle(nPos, 0, ThumbMiddleImage.Width, this.Height));

            if (DownArrowImage != null)
            {
                e.Graphics.DrawImage(DownArrowImage, new Rectangle(new Point(this.Width - DownArrowImage.Width, 0), new Size(DownArrowImage.Width, this.Height)));
            }
        }

        /// <summary>
        /// When turned on with an up arrow image set, the height follows that image.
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
                if (base.AutoSize && moUpArrowImage != null)
                {
                    Height = moUpArrowImage.Height;
                }
            }
        }
        /// <summary>
        /// Holds the distance from the thumb's left edge to the pointer at the press. MoveThumb
        /// subtracts it so the thumb does not jump to put its left edge under the cursor.
        /// </summary>
        int nClickPoint;//标记点击时的偏移量
        /// <summary>
        /// Reads the pointer from Cursor.Position and ignores which button was pressed. Each arrow
        /// press steps Value once, with no repeat while the button is held.
        /// </summary>
        private void CustomScrollbar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (UpArrowImage == null || DownArrowImage == null || ThumbMiddleImage == null)
                return;
            Point mousePoint = this.PointToClient(Cursor.Position);


            int nTotalWidthForMovement = Width - (UpArrowImage.Width + DownArrowImage.Width);

            // The hit width comes from GetThumbWidth rather than ThumbMiddleImage's width. With a
            // 72-pixel track, LargeChange 10 and Maximum 100, it is 7.
            int nThumbWidth = GetThumbWidth();

            int nPos = moThumbLeft + UpArrowImage.Width;
            //左边的坐标
            Rectangle rcThumb = new Rectangle(new Point(nPos, 1), new Size(nThumbWidth, ThumbMiddleImage.Height));
            
            //判断鼠标的点击是否在滑块内
            if (rcThumb.Contains(mousePoint))
            {
                nClickPoint = mousePoint.X - nPos;//记录偏移量
                moThumbDown = true;
            }

            //判断鼠标的按下是否是左边的按键
            Rectangle rcLeftArrow = new Rectangle(new Point(1, 0), new Size(UpArrowImage.Width, UpArrowImage.Height));
            if (rcLeftArrow.Contains(mousePoint))
            {
                // A left arrow press steps down by one with a floor of 0, then raises
                // ValueChanged.
                int n = Value - 1;
                if (n < 0)
                    n = 0;
                Value = n;
                if (m_valueChanged != null)
                {
                    m_valueChanged.Invoke(this, new EventArgs());
                }

            }



            // The right arrow box starts at Width - DownArrowImage.Width (86 for a 100-pixel
            // control with 14-pixel arrows) and is sized by the up arrow image. A press there
            // steps up by one, capped at LargeChange.
            Rectangle rcRightArrow = new Rectangle(new Point(UpArrowImage.Width + nTotalWidthForMovement, 1), new Size(UpArrowImage.Width, UpArrowImage.Height));
            if (rcRightArrow.Contains(mousePoint))
            {
                int n = Value + 1;
                if (n > LargeChange)
                    n = LargeChange;
                Value = n;
                if (m_valueChanged != null)
                {
                    m_valueChanged.Invoke(this, new EventArgs());
                }

            }

        }

        /// <summary>
        /// Ends any drag; later mouse moves do nothing until the thumb is pressed again.
        /// </summary>
        private void CustomScrollbar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            moThumbDown = false;
            moThumbDragging = false;
        }

        private void MoveThumb(int x)
        {
            // Inverse of the Value setter mapping, with x less the point where the thumb was
            // grabbed. Example with a 62-pixel track and LargeChange 10, grabbed at the thumb's
            // left edge: x = 45 gives (45 - 14) / 62 * 10 = 5. The cast truncates toward zero.
            int nTotalWidthForMovement = Width - (UpArrowImage.Width + DownArrowImage.Width) - moThumbMiddleImage.Width;
            x -= UpArrowImage.Width + nClickPoint;
            int n = (int)(((float)x / nTotalWidthForMovement) * LargeChange);
            // Clamps to 0..LargeChange, so dragging past either end pins Value at that end.
            if (n < 0)
                n = 0;
            if (n > LargeChange)
                n = LargeChange;
            this.Value = n;
            // ValueChanged fires on every move during a drag, even when n equals the previous
            // Value.
            if (m_valueChanged != null)
            {
                m_valueChanged.Invoke(this, new EventArgs());
            }

        }

        private void CustomScrollbar_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // MoveThumb reads the images without null checks. It is reached only after MouseDown
            // has passed its own checks and set moThumbDown.
            if (moThumbDown)
            {
                moThumbDragging = true;
            }
            if (moThumbDragging)
            {
                // The thumb follows the pointer, keeping the point where it was grabbed under it.
                MoveThumb(e.X);
            }
        }

        /// <summary>
        /// Uses explicit accessors on the private delegate, which the mouse handlers invoke
        /// synchronously.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add
            {
                m_valueChanged += value;
            }
            remove
            {
                m_valueChanged -= value;
            }
        }

        /// <summary>
        /// The skin images are not disposed here, since they may be shared with a skinData.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Attaches the three mouse handlers that the drag logic depends on; the second Name
        /// assignment replaces the first.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // skinHScrollBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "skinHScrollBar";
            this.Name = "HScrollbar";

            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CustomScrollbar_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CustomScrollbar_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CustomScrollbar_MouseUp);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Width of the thumb hit area that the MouseDown handler tests.
        /// </summary>
        int GetThumbWidth()
        {
            // This track subtracts only the arrows, not the thumb image. Example: 100 - 28 = 72,
            // and LargeChange 10 over Maximum 100 gives 0.1 * 72 = 7.2, which the cast truncates
            // to 7.
            int nTotalWidthForMovement = Width - (UpArrowImage.Width + DownArrowImage.Width);

            float fThumbWidth = LargeChange / (float)Maximum * nTotalWidthForMovement;
            return (int)fThumbWidth;
        }
        #endregion
    }
}
