/*
 * Shows an image-only button as a UserControl with a transparent background. It has three images
 * for normal, hover and pressed, chosen by a state of 0, 1 or 2 that the mouse handlers set. Each
 * handler changes the state only when the image for the new state exists, so a missing hover or
 * click image leaves the previous look in place. Selected overrides the state and shows the click
 * image, and OnPaint stretches whichever image is chosen over the whole client area.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace skinLibrary
{
    /// <summary>
    /// Makes MouseClick the event the designer opens when the control is double-clicked.
    /// </summary>
    [DefaultEvent("MouseClick")]
    public class skinImageButton : UserControl
    {
        /// <summary>
        /// 0 normal, 1 hover, 2 pressed; indexes the image OnPaint draws when not Selected.
        /// </summary>
        private int m_state = 0;
        private int m_PaintFlag = 0;
        private bool m_bSelected = false;
        private System.ComponentModel.IContainer components = null;

        public skinImageButton()
        {
            InitializeComponent();

            this.BackColor = System.Drawing.Color.Transparent;
            Width = 64;
            Height = 64;

            this.MouseEnter += new EventHandler(OnMouseEnter);
            this.MouseLeave += new EventHandler(OnMouseLeave);
            this.MouseDown += new MouseEventHandler(OnMouseDown);
            this.MouseUp += new MouseEventHandler(OnMouseUp);
        }

        private Image m_bgimg;
        public Image BGImage
        {
            get
            {
                return m_bgimg;
            }
            set
            {
                // Assigning a normal image resizes the control to that image and resets to the
                // normal state; it does not invalidate.
                m_bgimg = value;
                if (m_bgimg != null)
                {
                    Width = m_bgimg.Width;
                    Height = m_bgimg.Height;
                    m_state = 0;
                }
            }
        }

        private Image m_bgimgover;
        public Image BGImageOver
        {
            get
            {
                return m_bgimgover;
            }
            set
            {
                m_bgimgover = value;
            }
        }

        private Image m_bgimgclick;
        public Image BGImageClick
        {
            get
            {
                return m_bgimgclick;
            }
            set
            {
                m_bgimgclick = value;
            }
        }

        /// <summary>
        /// While true, the click image is drawn whatever the mouse does; with no click image set,
        /// nothing is drawn.
        /// </summary>
        public bool Selected
        {
            get { return this.m_bSelected; }
            set { m_bSelected = value; this.Invalidate(); }
        }

        private void OnMouseEnter(object sender, EventArgs e)
        {
            if (m_bgimgover != null)
            {
                m_state = 1;
                m_PaintFlag = 0;
                this.Invalidate();
            }
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            if (m_bgimg != null)
            {
                m_state = 0;
                m_PaintFlag = 0;
                this.Invalidate();
            }
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Without a click image the press is ignored and the hover look stays.
            if(m_bgimgclick!=null)
            {
                m_state = 2;
                m_PaintFlag = 0;
                this.Invalidate();
            }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // Release goes back to hover, assuming the pointer is still over the control;
            // MouseLeave restores normal.
            if (m_bgimgover != null)
            {
                m_state = 1;
                m_PaintFlag = 0;
                this.Invalidate();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            m_PaintFlag = 0;
        }

       protected override void OnPaint(PaintEventArgs e)
       {
           base.OnPaint(e);

            Image img=null;
            if(m_bSelected)
            {
                img = m_bgimgclick;
            }
            else
            {
                switch (m_state)
                {
                    case 0: img = m_bgimg; break;
                    case 1: img = m_bgimgover; break;
                    case 2: img = m_bgimgclick; break;
                }
            }

            if (img != null)
            {
                // The full source image is scaled to the client size, so hover or click images of
                // another size than the normal one are stretched to fit.
                e.Graphics.DrawImage(img,new Rectangle(0,0,Width,Height),
                        new Rectangle(0, 0, img.Width, img.Height),GraphicsUnit.Pixel);
            }
       }


        /// <summary>
        /// 清除所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // skinImageButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "skinImageButton";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
