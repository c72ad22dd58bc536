/*
 * Builds a demo window with each skinned control, all drawing their images from one shared
 * skinData. Block makes every image: a plain rectangle in an edge colour with an inset fill in a
 * middle colour, so edges and middle are easy to tell apart on screen. Main fills the skin first,
 * then creates the controls, adds them to the form and hands the form to Application.Run.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using skinLibrary;

namespace SkinDemo
{
    /// <summary>
    /// One window with each skinned control, all sharing one skinData filled with placeholder
    /// blocks whose edges differ in colour from their middle.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The fill is inset by border on every side, so the middle is width - 2*border by height -
        /// 2*border: Block(200, 24, ..., 4) leaves a 192 by 16 middle starting at (4, 4). A border
        /// of 0 fills the whole bitmap with the middle colour.
        /// </summary>
        private static Bitmap Block(int width, int height, Color edge, Color middle, int border)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            using (SolidBrush brush = new SolidBrush(middle))
            {
                g.Clear(edge);
                g.FillRectangle(brush, border, border, width - 2 * border, height - 2 * border);
            }
            return bmp;
        }

        [STAThread]
        public static void Main()
        {
            skinData skin = new skinData();
            skin.ButtonSkin = Block(200, 24, Color.SteelBlue, Color.LightSkyBlue, 4);
            skin.ButtonSkinOver = Block(200, 24, Color.DarkOrange, Color.Moccasin, 4);
            skin.ButtonSkinDown = Block(200, 24, Color.DarkRed, Color.Salmon, 4);
            // These 4-pixel widths match the 4-pixel border that Block gave the three button
            // images above.
            skin.ButtonLeftWidth = 4;
            skin.ButtonRightWidth = 4;
            // Chained assignment stores one bitmap object in all three state slots of each button,
            // so these states cannot differ in look.
            skin.MinimizeButtonSkin = skin.MinimizeButtonSkinOver = skin.MinimizeButtonSkinDown = Block(20, 20, Color.Navy, Color.Gold, 3);
            skin.MaximizeButtonSkin = skin.MaximizeButtonSkinOver = skin.MaximizeButtonSkinDown = Block(20, 20, Color.Navy, Color.LimeGreen, 3);
            skin.CloseButtonSkin = skin.CloseButtonSkinOver = skin.CloseButtonSkinDown = Block(20, 20, Color.Navy, Color.Red, 3);
            skin.MaxedButtonSkin = skin.MaxedButtonSkinOver = skin.MaxedButtonSkinDown = Block(20, 20, Color.Navy, Color.Violet, 3);
            skin.HScrollBarSkinUp = skin.VScrollBarSkinUp = Block(16, 16, Color.DarkGreen, Color.PaleGreen, 3);
            skin.HScrollBarSkinDown = skin.VScrollBarSkinDown = Block(16, 16, Color.DarkGreen, Color.PaleGreen, 3);
            skin.HScrollBarSkinBottom = skin.VScrollBarSkinBottom = Block(16, 16, Color.Gainsboro, Color.Gainsboro, 0);
            skin.HScrollBarSkinMiddle = Block(24, 16, Color.DarkGreen, Color.MediumSeaGreen, 2);
            skin.VScrollBarSkinMiddle = Block(16, 24, Color.DarkGreen, Color.MediumSeaGreen, 2);
            skin.RichTextBoxSkin = Block(400, 300, Color.SteelBlue, Color.White, 4);
            skin.RichTextBoxSkinEnter = Block(400, 300, Color.DarkOrange, Color.White, 4);
            // The rectangle starts at the 4-pixel border and spans 400 - 2*4 = 392 by 300 - 2*4 =
            // 292, which is exactly the middle that Block filled in both 400 by 300 images.
            skin.RichTextBoxScale9Grid = new Rectangle(4, 4, 392, 292);

            Form form = new Form();
            form.Text = "skinLibrary demo";
            form.ClientSize = new Size(420, 300);
            // Type 0 is the text button at (10, 10). Types 1 to 4 are 20 by 20 buttons at x = 100
            // + 30 * type, so type 1 sits at 130 and type 4 at 220, with 10 pixels between
            // neighbours.
            for (byte type = 0; type <= 4; type++)
            {
                skinButton button = new skinButton();
                button.Skin = skin;
                button.ButtonType = type;
                if (type == 0)
                {
                    button.Text = "Button";
                    button.Location = new Point(10, 10);
                }
                else
                {
                    button.Size = new Size(20, 20);
                    button.Location = new Point(100 + 30 * type, 12);
                }
                form.Controls.Add(button);
            }

            skinImageButton imageButton = new skinImageButton();
            imageButton.BGImage = Block(48, 48, Color.Purple, Color.Plum, 6);
            imageButton.BGImageOver = Block(48, 48, Color.Purple, Color.Orchid, 6);
            imageButton.BGImageClick = Block(48, 48, Color.Purple, Color.DarkMagenta, 6);
            imageButton.Location = new Point(280, 5);
            form.Controls.Add(imageButton);

            skinHScrollBar hbar = new skinHScrollBar();
            hbar.Skin = skin;
            hbar.Location = new Point(10, 60);
            hbar.Width = 300;
            hbar.LargeChange = 20;
            hbar.Maximum = 100;
            hbar.Value = 5;
            form.Controls.Add(hbar);

            skinVScrollBar vbar = new skinVScrollBar();
            vbar.LargeChange = 20;
            vbar.Maximum = 100;
            vbar.Skin = skin;
            vbar.Location = new Point(380, 60);
            vbar.Height = 200;
            vbar.Value = 5;
            form.Controls.Add(vbar);

            skinRichTextBox text = new skinRichTextBox();
            text.Skin = skin;
            text.Location = new Point(10, 90);
            text.Size = new Size(300, 150);
            form.Controls.Add(text);
            text.Lines = Enumerable.Range(1, 30).Select(i => "Line " + i + " of the rich text box").ToArray();

            // Run shows the form and processes its messages until it closes; WinForms needs Main
            // marked STAThread for that.
            Application.Run(form);
        }
    }
}
