/*
 * Holds one skin as plain data. It keeps bitmaps grouped by control, with name suffixes Over,
 * Down, Selected and Enter, and the integer widths, sizes and Rectangle grids that go with them.
 * Each public property reads or writes exactly one private field, with no checks, copying or
 * change events, so a skin is built by assigning properties one at a time in any order. Deriving
 * from Component lets the object join a designer container and be disposed with it. skinHScrollBar
 * takes its four horizontal scroll bar bitmaps from here when its Skin is assigned.
 */
namespace skinLibrary
{
    using System.ComponentModel;
    using System.Drawing;

    /// <summary>
    /// Reference fields start null and int and Rectangle fields start at zero or empty until a
    /// setter runs. Nothing in this class loads or creates images, so readers such as
    /// skinHScrollBar check for null before drawing.
    /// </summary>
    public class skinData : Component
    {
        private Bitmap m_formSkin;
        private Rectangle m_formScale9Grid;
        /// <summary>
        /// Button edge widths are integers stored as given, with no range check; zero, negative or
        /// oversized values are accepted.
        /// </summary>
        private int m_ButtonRightWidth;
        private int m_ButtonLeftWidth;
        /// <summary>
        /// There are three bitmaps for the push button and three each for the minimize, maximize,
        /// close and Maxed buttons: a plain one and ones ending in Over and Down. Each slot is
        /// independent, so a skin may fill some and leave others null.
        /// </summary>
        private Bitmap m_buttonSkin;
        private Bitmap m_buttonSkinOver;
        private Bitmap m_buttonSkinDown;
        private Bitmap m_minimizeButtonSkin;
        private Bitmap m_minimizeButtonSkinOver;
        private Bitmap m_minimizeButtonSkinDown;
        private Bitmap m_maximizeButtonSkin;
        private Bitmap m_maximizeButtonSkinOver;
        private Bitmap m_maximizeButtonSkinDown;
        private Bitmap m_closeButtonSkin;
        private Bitmap m_closeButtonSkinOver;
        private Bitmap m_closeButtonSkinDown;
        private Bitmap m_maxedButtonSkin;
        private Bitmap m_maxedButtonSkinOver;
        private Bitmap m_maxedButtonSkinDown;
        /// <summary>
        /// Check boxes and radio buttons each pair an int size with a plain and a Selected bitmap;
        /// the size is not compared with the bitmaps' dimensions.
        /// </summary>
        private int m_checkBoxSize;
        private Bitmap m_checkBoxSkin;
        private Bitmap m_checkBoxSkinSelected;
        private int m_RadioButtonSize;
        private Bitmap m_RadioButtonSkin;
        private Bitmap m_RadioButtonSkinSelected;
        /// <summary>
        /// The combo box and text box groups each carry left and right widths plus two bitmaps. The
        /// combo box widths keep the ComboxBox spelling in both field and property names.
        /// </summary>
        private int m_ComboxBoxRightWidth;
        private int m_ComboxBoxLeftWidth;
        private Bitmap m_ComboBoxSkin;
        private Bitmap m_ComboBoxSkinSelected;
        private int m_TextBoxRightWidth;
        private int m_TextBoxLeftWidth;
        private Bitmap m_TextBoxSkin;
        private Bitmap m_TextBoxSkinEnter;
        private Rectangle m_RichTextBoxScale9Grid;
        private Bitmap m_RichTextBoxSkin;
        private Bitmap m_RichTextBoxSkinEnter;
        private Rectangle m_TabControlScale9Grid;
        private Bitmap m_TabControlSkin;
        /// <summary>
        /// There are eight scroll bar bitmaps, four per orientation. skinHScrollBar copies only the
        /// four H ones, into UpArrowImage, DownArrowImage, ThumbBottomImage and ThumbMiddleImage.
        /// </summary>
        private Bitmap m_HScrollBarSkinUp;
        private Bitmap m_HScrollBarSkinDown;
        private Bitmap m_HScrollBarSkinBottom;
        private Bitmap m_HScrollBarSkinMiddle;
        private Bitmap m_VScrollBarSkinUp;
        private Bitmap m_VScrollBarSkinDown;
        private Bitmap m_VScrollBarSkinBottom;
        private Bitmap m_VScrollBarSkinMiddle;

        /// <summary>
        /// Disposes only the designer container created in InitializeComponent. None of the Bitmap
        /// fields are disposed here, so whoever supplied the bitmaps keeps ownership of them. With
        /// disposing false, managed objects are left alone and only the base runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the empty container that Dispose later releases; both constructors call this, so
        /// components is set once construction completes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Returns and stores the same Bitmap reference with no copy, so drawing on or disposing
        /// the returned object affects every holder of this skin.
        /// </summary>
        public Bitmap FormSkin
        {
            get
            {
                return m_formSkin;
            }
            set
            {
                m_formSkin = value;
            }
        }

        /// <summary>
        /// Rectangle is a struct, so the getter returns a copy. To change the grid, assign a whole
        /// new Rectangle; C# rejects setting a field such as X directly on the property result.
        /// </summary>
        public Rectangle FormScale9Grid
        {
            get
            {
                return m_formScale9Grid;
            }
            set
            {
                m_formScale9Grid = value;
            }
        }

        /// <summary>
        /// Accepts any int; setting one width of a pair leaves the other at its previous value,
        /// zero by default.
        /// </summary>
        public int ButtonRightWidth
        {
            get
            {
                return m_ButtonRightWidth;
            }
            set
            {
                m_ButtonRightWidth = value;
            }
        }

        public int ButtonLeftWidth
        {
            get
            {
                return m_ButtonLeftWidth;
            }
            set
            {
                m_ButtonLeftWidth = value;
            }
        }

        public Bitmap ButtonSkin
        {
            get
            {
                return m_buttonSkin;
            }
            set
            {
                m_buttonSkin = value;
            }
        }

        public Bitmap ButtonSkinOver
        {
            get
            {
                return m_buttonSkinOver;
            }
            set
            {
                m_buttonSkinOver = value;
            }
        }

        public Bitmap ButtonSkinDown
        {
            get
            {
                return m_buttonSkinDown;
            }
            set
            {
                m_buttonSkinDown = value;
            }
        }

        /// <summary>
        /// The minimize, maximize, close and Maxed properties follow the same three-state pattern
        /// as ButtonSkin, and each is read and written independently.
        /// </summary>
        public Bitmap MinimizeButtonSkin
        {
            get
            {
                return m_minimizeButtonSkin;
            }
            set
            {
                m_minimizeButtonSkin = value;
            }
        }
        

        public Bitmap MinimizeButtonSkinOver
        {
            get
            {
                return m_minimizeButtonSkinOver;
            }
            set
            {
                m_minimizeButtonSkinOver = value;
            }
        }
        

        public Bitmap MinimizeButtonSkinDown
        {
            get
            {
                return m_minimizeButtonSkinDown;
            }
            set
            {
                m_minimizeButtonSkinDown = value;
            }
        }
        

        public Bitmap MaximizeButtonSkin
        {
            get
            {
                return m_maximizeButtonSkin;
            }
            set
            {
                m_maximizeButtonSkin = value;
            }
        }
        

        public Bitmap MaximizeButtonSkinOver
        {
            get
            {
                return m_maximizeButtonSkinOver;
            }
            set
            {
                m_maximizeButtonSkinOver = value;
            }
        }
        
        public Bitmap MaximizeButtonSkinDown
        {
            get
            {
                return m_maximizeButtonSkinDown;
            }
            set
            {
                m_maximizeButtonSkinDown = value;
            }
        }
        
        public Bitmap CloseButtonSkin
        {
            get
            {
                return m_closeButtonSkin;
            }
            set
            {
                m_closeButtonSkin = value;
            }
        }
        

        public Bitmap CloseButtonSkinOver
        {
            get
            {
                return m_closeButtonSkinOver;
            }
            set
            {
                m_closeButtonSkinOver = value;
            }
        }
        

        public Bitmap CloseButtonSkinDown
        {
            get
            {
                return m_closeButtonSkinDown;
            }
            set
            {
                m_closeButtonSkinDown = value;
            }
        }
        

        public Bitmap MaxedButtonSkin
        {
            get
            {
                return m_maxedButtonSkin;
            }
            set
            {
                m_maxedButtonSkin = value;
            }
        }
        

        public Bitmap MaxedButtonSkinOver
        {
            get
            {
                return m_maxedButtonSkinOver;
            }
            set
            {
                m_maxedButtonSkinOver = value;
            }
        }
        

        public Bitmap MaxedButtonSkinDown
        {
            get
            {
                return m_maxedButtonSkinDown;
            }
            set
            {
                m_maxedButtonSkinDown = value;
            }
        }
        
        public int CheckBoxSize
        {
            get
            {
                return m_checkBoxSize;
            }
            set
            {
                m_checkBoxSize = value;
            }
        }
        
        public Bitmap CheckBoxSkin
        {
            get
            {
                return m_checkBoxSkin;
            }
            set
            {
                m_checkBoxSkin = value;
            }
        }
        


        public Bitmap CheckBoxSkinSelected
        {
            get
            {
                return m_checkBoxSkinSelected;
            }
            set
            {
                m_checkBoxSkinSelected = value;
            }
        }
        
        public int RadioButtonSize
        {
            get
            {
                return m_RadioButtonSize;
            }
            set
            {
                m_RadioButtonSize = value;
            }
        }
        

        public Bitmap RadioButtonSkin
        {
            get
            {
                return m_RadioButtonSkin;
            }
            set
            {
                m_RadioButtonSkin = value;
            }
        }
        

        public Bitmap RadioButtonSkinSelected
        {
            get
            {
                return m_RadioButtonSkinSelected;
            }
            set
            {
                m_RadioButtonSkinSelected = value;
            }
        }
        
        public int ComboxBoxRightWidth
        {
            get
            {
                return m_ComboxBoxRightWidth;
            }
            set
            {
                m_ComboxBoxRightWidth = value;
            }
        }
        

        public int ComboxBoxLeftWidth
        {
            get
            {
                return m_ComboxBoxLeftWidth;
            }
            set
            {
                m_ComboxBoxLeftWidth = value;
            }
        }
        

        public Bitmap ComboBoxSkin
        {
            get
            {
                return m_ComboBoxSkin;
            }
            set
            {
                m_ComboBoxSkin = value;
            }
        }
        

        public Bitmap ComboBoxSkinSelected
        {
            get
            {
                return m_ComboBoxSkinSelected;
            }
            set
            {
                m_ComboBoxSkinSelected = value;
            }
        }
        
        public int TextBoxRightWidth
        {
            get
            {
                return m_TextBoxRightWidth;
            }
            set
            {
                m_TextBoxRightWidth = value;
            }
        }
        

        public int TextBoxLeftWidth
        {
            get
            {
                return m_TextBoxLeftWidth;
            }
            set
            {
                m_TextBoxLeftWidth = value;
            }
        }
        

        public Bitmap TextBoxSkin
        {
            get
            {
                return m_TextBoxSkin;
            }
            set
            {
                m_TextBoxSkin = value;
            }
        }
        

        public Bitmap TextBoxSkinEnter
        {
            get
            {
                return m_TextBoxSkinEnter;
            }
            set
            {
                m_TextBoxSkinEnter = value;
            }
        }
        

        /// <summary>
        /// Returns a copy as FormScale9Grid does; an unset grid reads back as Rectangle.Empty.
        /// </summary>
        public Rectangle RichTextBoxScale9Grid
        {
            get
            {
                return m_RichTextBoxScale9Grid;
            }
            set
            {
                m_RichTextBoxScale9Grid = value;
            }
        }
        

        public Bitmap RichTextBoxSkin
        {
            get
            {
                return m_RichTextBoxSkin;
            }
            set
            {
                m_RichTextBoxSkin = value;
            }
        }
        

        public Bitmap RichTextBoxSkinEnter
        {
            get
            {
                return m_RichTextBoxSkinEnter;
            }
            set
            {
                m_RichTextBoxSkinEnter = value;
            }
        }
        

        public Rectangle TabControlScale9Grid
        {
            get
            {
                return m_TabControlScale9Grid;
            }
            set
            {
                m_TabControlScale9Grid = value;
            }
        }
        

        public Bitmap TabControlSkin
        {
            get
            {
                return m_TabControlSkin;
            }
            set
            {
                m_TabControlSkin = value;
            }
        }


        /// <summary>
        /// Read once by skinHScrollBar's Skin setter into UpArrowImage. The scroll bar keeps its
        /// own reference, so replacing this property afterwards changes nothing there until Skin is
        /// assigned again.
        /// </summary>
        public Bitmap HScrollBarSkinUp
        {
            get
            {
                return m_HScrollBarSkinUp;
            }
            set
            {
                m_HScrollBarSkinUp = value;
            }
        }

        /// <summary>
        /// Copied into skinHScrollBar.DownArrowImage. The scroll bar's Skin setter resizes the
        /// height only when this and HScrollBarSkinUp are both non-null.
        /// </summary>
        public Bitmap HScrollBarSkinDown
        {
            get
            {
                return m_HScrollBarSkinDown;
            }
            set
            {
                m_HScrollBarSkinDown = value;
            }
        }

        /// <summary>
        /// Becomes skinHScrollBar.ThumbBottomImage, which OnPaint stretches across the track behind
        /// the thumb.
        /// </summary>
        public Bitmap HScrollBarSkinBottom
        {
            get
            {
                return m_HScrollBarSkinBottom;
            }
            set
            {
                m_HScrollBarSkinBottom = value;
            }
        }

        /// <summary>
        /// Becomes skinHScrollBar.ThumbMiddleImage. Its width is the thumb's drawn width and is
        /// subtracted from the track length when Value is mapped to a pixel offset.
        /// </summary>
        public Bitmap HScrollBarSkinMiddle
        {
            get
            {
                return m_HScrollBarSkinMiddle;
            }
            set
            {
                m_HScrollBarSkinMiddle = value;
            }
        }

        /// <summary>
        /// The V properties mirror the H set but are not read by skinHScrollBar.
        /// </summary>
        public Bitmap VScrollBarSkinUp
        {
            get
            {
                return m_VScrollBarSkinUp;
            }
            set
            {
                m_VScrollBarSkinUp = value;
            }
        }

        public Bitmap VScrollBarSkinDown
        {
            get
            {
                return m_VScrollBarSkinDown;
            }
            set
            {
                m_VScrollBarSkinDown = value;
            }
        }

        public Bitmap VScrollBarSkinBottom
        {
            get
            {
                return m_VScrollBarSkinBottom;
            }
            set
            {
                m_VScrollBarSkinBottom = value;
            }
        }

        public Bitmap VScrollBarSkinMiddle
        {
            get
            {
                return m_VScrollBarSkinMiddle;
            }
            set
            {
                m_VScrollBarSkinMiddle = value;
            }
        }

        #region Component 设计器生成的代码

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public skinData()
        {
            InitializeComponent();

        }
         /// <summary>
         /// Adds this component to the given container first, so disposing the container disposes
         /// this object too. A null container throws NullReferenceException at container.Add,
         /// before InitializeComponent runs.
         /// </summary>
         public skinData(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();

        }


        #endregion
    }
}
