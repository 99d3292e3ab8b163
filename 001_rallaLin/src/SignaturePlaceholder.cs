/*
 * A placeholder control marks where a signature sits on a page shown by a PdfRenderer, keeping two
 * positions in step: the on-screen Bounds and PdfBounds, the same area in PDF page terms obtained
 * from pdfRenderer.BoundsToPdf. Editable instances let the user drag the inner panel to move it
 * and drag one of four corner buttons to resize it at a fixed aspect ratio. Each gesture ends by
 * recomputing PdfBounds from Bounds and then raising CustomMouseUp, while RecalcSize maps
 * PdfBounds back to Bounds. Read-only instances attach no handlers and hide the delete menu item.
 * Every instance takes its panel tint from a static color queue shared by all placeholders.
 */
using rallaLin.Core;
using rallaLin.Core.Extensions;
using rallaLin.Core.TabletProviders;

using PdfiumViewer;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace rallaLin
{
    public class SignaturePlaceholder : UserControl
    {
        /// <summary>
        /// Renderer used for the conversions between screen Bounds and PdfBounds and for the page
        /// lookups below; set by the constructor.
        /// </summary>
        public PdfRenderer pdfRenderer;
        // стартовый размер подписи при изменении размеров визуальной подписи
        private Rectangle StartBounds;
        // страница, на которой размещена подпись
        public int Page;
        // коэффициент размера подписи
        private float scaleKoeff;
        /// <summary>
        /// Alpha out of 255 for each queued tint, so the panel is only faintly colored over the
        /// page beneath it.
        /// </summary>
        const int PLACEHOLDER_ALPHA = 12;

        /// <summary>
        /// Static, so successive placeholders across all instances draw successive colors; it
        /// starts empty and is filled on the first NextColor call.
        /// </summary>
        private static Queue<Color> PossibleColors = new Queue<Color>();

        private bool isSelected;

        private IContainer components;
        private Button button4;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem deleteSignToolStripMenuItem;
        private Button button3;
        private Button button2;
        private Button button1;
        private Panel signPanel;

        public Signature Signature
        {
            get; private set;
        }

        /// <summary>
        /// Signature may be null for an unsigned placeholder, which signPanel_Paint tolerates by
        /// drawing no signature.
        /// </summary>
        public bool IsSigned()
        {
            return Signature != null;
        }

        public SignInfo SignInfo { get; }

        public bool IsReadOnly { get; }

        public bool ShowFrames
        {
            get; set;
        }

        /// <summary>
        /// Placeholder area in PDF page terms; it is recomputed from Bounds at the end of every
        /// move or resize and read by RecalcSize to rebuild Bounds. When its IsValid is false, the
        /// panel gets a red border and IsPlaceValid fails.
        /// </summary>
        public PdfRectangle PdfBounds
        {
            get; set;
        }

        /// <summary>
        /// Raised with this placeholder as sender when a left-button move or resize starts;
        /// CustomMouseUp is raised only after PdfBounds has been refreshed at the end of either
        /// gesture.
        /// </summary>
        public EventHandler CustomMouseDown;

        public EventHandler CustomMouseUp;

        /// <summary>
        /// Replaces the exhausted queue with five tints that share PLACEHOLDER_ALPHA.
        /// </summary>
        private static void ResetColorQueue()
        {
            PossibleColors = new Queue<Color>(new Color[] {
                Color.FromArgb(PLACEHOLDER_ALPHA, 255, 251, 181),
                Color.FromArgb(PLACEHOLDER_ALPHA, 187, 251, 181),
                Color.FromArgb(PLACEHOLDER_ALPHA, 181, 251, 246),
                Color.FromArgb(PLACEHOLDER_ALPHA, 192, 181, 250),
                Color.FromArgb(PLACEHOLDER_ALPHA, 250, 181, 236),
            });
        }

        /// <summary>
        /// Refills the queue when it is empty, so colors repeat in a cycle of five: the sixth call
        /// returns the same tint as the first.
        /// </summary>
        public static Color NextColor()
        {
            if (PossibleColors.Count == 0)
            {
                ResetColorQueue();
            }

            return PossibleColors.Dequeue();
        }

        /// <summary>
        /// InitializeComponent has to run first, because AttachEvents and the menu-item changes use
        /// the controls it creates.
        /// </summary>
        public SignaturePlaceholder(PdfRenderer pdfRenderer, Signature signature, SignInfo signInfo, Rectangle bounds, bool isReadOnly, bool showFrames)
        {
            this.InitializeComponent();
            this.ShowFrames = showFrames;
            this.IsReadOnly = isReadOnly;

            if (!this.IsReadOnly)
            {
                this.AttachEvents();
            }
            else
            {
                deleteSignToolStripMenuItem.Enabled = false;
                deleteSignToolStripMenuItem.Visible = false;
            }

            this.pdfRenderer = pdfRenderer;
            this.SignInfo = signInfo;
            this.Signature = signature;
            this.Bounds = bounds;
            // The given rectangle is treated as screen coordinates of the renderer; PdfBounds and
            // then Page are derived from it.
            PdfBounds = pdfRenderer.BoundsToPdf(bounds);
            Page = PdfBounds.Page;
            // Width-to-height ratio fixed at creation and kept by every corner resize; bounds of
            // 300x200 give 1.5.
            scaleKoeff = (float)this.Size.Width / this.Size.Height;
            this.ResumeLayout();
            this.Name = "signaturePlaceholder1";
            this.Visible = true;

            // для избежания мерцания
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Wires panel dragging for moving and the four corner buttons for resizing. All four
        /// corners share the same MouseDown and MouseUp handlers and differ only in MouseMove,
        /// which decides which edges stay fixed.
        /// </summary>
        private void AttachEvents()
        {
            this.deleteSignToolStripMenuItem.Click += this.DeleteSignToolStripMenuItem_Click;
            //позиция подписи
            signPanel.MouseDown += this.Sign_MouseDown;
            signPanel.MouseMove += this.Sign_MouseMove;
            signPanel.MouseUp += this.Sign_MouseUp;

            //размер подписи
            button1.MouseDown += this.ResizeBtn_MouseDown;
            button1.MouseMove += this.button1_MouseMove;
            button1.MouseUp += this.ResizeBtn_MouseUp;

            button2.MouseDown += this.ResizeBtn_MouseDown;
            button2.MouseMove += this.button2_MouseMove;
            button2.MouseUp += this.ResizeBtn_MouseUp;

            button3.MouseDown += this.ResizeBtn_MouseDown;
            button3.MouseMove += this.button3_MouseMove;
            button3.MouseUp += this.ResizeBtn_MouseUp;

            button4.MouseDown += this.ResizeBtn_MouseDown;
            button4.MouseMove += this.button4_MouseMove;
            button4.MouseUp += this.ResizeBtn_MouseUp;
        }

        /// <summary>
        /// Undoes AttachEvents and also hides the four corner buttons, leaving the placeholder with
        /// no move, resize or delete handling.
        /// </summary>
        private void DetachEvents()
        {
            this.deleteSignToolStripMenuItem.Click -= this.DeleteSignToolStripMenuItem_Click;

            //позиция подписи
            signPanel.MouseDown -= this.Sign_MouseDown;
            signPanel.MouseMove -= this.Sign_MouseMove;
            signPanel.MouseUp -= this.Sign_MouseUp;

            //размер подписи
            button1.Visible = false;
            button1.MouseDown -= this.ResizeBtn_MouseDown;
            button1.MouseMove -= this.button1_MouseMove;
            button1.MouseUp -= this.ResizeBtn_MouseUp;

            button2.Visible = false;
            button2.MouseDown -= this.ResizeBtn_MouseDown;
            button2.MouseMove -= this.button2_MouseMove;
            button2.MouseUp -= this.ResizeBtn_MouseUp;

            button3.Visible = false;
            button3.MouseDown -= this.ResizeBtn_MouseDown;
            button3.MouseMove -= this.button3_MouseMove;
            button3.MouseUp -= this.ResizeBtn_MouseUp;

            button4.Visible = false;

            button4.MouseDown -= this.ResizeBtn_MouseDown;
            button4.MouseMove -= this.button4_MouseMove;
            button4.MouseUp -= this.ResizeBtn_MouseUp;
        }

        /// <summary>
        /// Valid only when PdfBounds is valid and its right edge, X plus Width, lies strictly left
        /// of the width of the page found from the control's vertical position. For a page width of
        /// 595, X 400 and Width 200 give 600, so the check fails.
        /// </summary>
        public bool IsPlaceValid()
        {
            if (PdfBounds.IsValid)
            {
                // Vertical offset of the control against the renderer's display area, passed to
                // GetPageByYLocation to pick the page.
                var location = this.pdfRenderer.DisplayRectangle.Y - this.Bounds.Y;
                var page = this.pdfRenderer.GetPageByYLocation(location);
                var pageWidth = (int)this.pdfRenderer.Document.PageSizes[page].Width;
                return PdfBounds.Bounds.X + PdfBounds.Bounds.Width < pageWidth;
            }

            return false;
        }

        /// <summary>
        /// Looks up pages for two vertical positions one control Height apart, and succeeds only
        /// when both give the same page and neither lookup returns -1.
        /// </summary>
        public bool IsNotBetweenPages()
        {
            var location = this.pdfRenderer.DisplayRectangle.Y - this.Bounds.Y;
            var location2 = location - this.Height;
            var page = this.pdfRenderer.GetPageByYLocation(location);
            var page2 = this.pdfRenderer.GetPageByYLocation(location2);
            if (page != page2)
            {
                return false;
            }

            if (page == -1 || page2 == -1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Paints on signPanel but uses this control's ClientRectangle, which matches because the
        /// panel is docked to fill the control. The red border for an invalid PdfBounds takes
        /// precedence over the blue selection border, which appears only when the placeholder is
        /// editable, selected and ShowFrames is set.
        /// </summary>
        private void signPanel_Paint(object sender, PaintEventArgs e)
        {
            this.Signature?.RenderSignature(e.Graphics, this.ClientSize, AppSettings.Instance.TabletFont, 1f);
            if (!PdfBounds.IsValid)
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, Color.Red, ButtonBorderStyle.Solid);
            }
            else if(!IsReadOnly && this.IsSelected && this.ShowFrames)
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, Color.Blue, ButtonBorderStyle.Solid);
            }
        }

        /// <summary>
        /// Rebuilds screen Bounds from the stored PdfBounds through the renderer; an invalid
        /// PdfBounds leaves Bounds unchanged.
        /// </summary>
        internal void RecalcSize()
        {
            if (!PdfBounds.IsValid)
            {
                return;
            }

            this.Bounds = pdfRenderer.BoundsFromPdf(PdfBounds);
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                // Acts only on a real change: it raises the control above its siblings and
                // invalidates it so that it repaints.
                if (isSelected != value)
                {
                    isSelected = value;
                    this.BringToFront();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Deleting disposes the placeholder itself; this handler is hooked up only for editable
        /// instances.
        /// </summary>
        private void DeleteSignToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Dispose();
        }

        // для изменения размеров
        private Point MouseDownLocation;
        /// <summary>
        /// Cursor travel in screen coordinates since the resize press, meaningful only after
        /// ResizeBtn_MouseDown has stored a screen position in MouseDownLocation. Sign_MouseDown
        /// stores a panel-relative point in the same field instead.
        /// </summary>
        private Point MouseOffset
        {
            get
            {
                var value = Cursor.Position;
                return new Point(value.X - MouseDownLocation.X, value.Y - MouseDownLocation.Y);
            }
        }
        /// <summary>
        /// Set by either MouseDown handler and required by every MouseMove handler, so movement
        /// before a left press changes nothing.
        /// </summary>
        private bool mouseDown;
        int minWidth = 100; //min ширина подписи

        /// <summary>
        /// Saves the screen cursor position and StartBounds, so each MouseMove computes the new
        /// size from the start rectangle plus the total cursor travel rather than by adding small
        /// steps.
        /// </summary>
        private void ResizeBtn_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                MouseDownLocation = Cursor.Position;
                // запоминаем изначальный размер подписи
                StartBounds = this.Bounds;
                mouseDown = true;
                if (this.CustomMouseDown != null)
                {
                    CustomMouseDown(this, new EventArgs());
                }
            }
        }

        private void ResizeBtn_MouseUp(object sender, MouseEventArgs e)
        {
            this.mouseDown = false;
            // Bounds changed during the drag, so PdfBounds is refreshed before listeners receive
            // CustomMouseUp.
            PdfBounds = pdfRenderer.BoundsToPdf(Bounds);
            if (this.CustomMouseUp != null)
            {
                CustomMouseUp(this, new EventArgs());
            }
        }

        /// <summary>
        /// Bottom-right corner: left and top stay put, the width follows the horizontal travel but
        /// never drops below minWidth, and the height follows from scaleKoeff. With a start width
        /// of 300, ratio 1.5 and travel +150, the width becomes 450 and the height 300; dragging
        /// far left clamps the width to 100 and the height to 66 after truncation.
        /// </summary>
        private void button4_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && mouseDown)
            {
                // нижний правый угол
                int left = Left;
                int newW = Math.Max(StartBounds.Width + MouseOffset.X, minWidth);
                int newH = (int)(newW * 1d / scaleKoeff);
                int top = Top;
                this.Bounds = new Rectangle()
                {
                    X = left,
                    Width = newW,
                    Height = newH,
                    Y = top,
                };
                this.Invalidate();
            }
        }

        /// <summary>
        /// Bottom-left corner: leftward travel grows the width, and X shifts so the right edge
        /// stays where it was. With a start X of 50 and width 300, travel of -40 gives width 340
        /// and X 10, keeping the right edge at 350; top is unchanged.
        /// </summary>
        private void button3_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && mouseDown)
            {
                // нижний левый угол
                int newW = Math.Max(StartBounds.Width - MouseOffset.X, minWidth);
                int left = StartBounds.X + StartBounds.Width - newW;
                int newH = (int)(newW * 1d / scaleKoeff);
                int top = Top;
                this.Bounds = new Rectangle()
                {
                    X = left,
                    Width = newW,
                    Height = newH,
                    Y = top,
                };
                this.Invalidate();
            }
        }

        /// <summary>
        /// Top-left corner: both the right and bottom edges of StartBounds stay fixed, so X and Y
        /// are recomputed from the new width and the height derived from the ratio.
        /// </summary>
        private void button2_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && mouseDown)
            {
                // верхний левый угол
                int newW = Math.Max(StartBounds.Width - MouseOffset.X, minWidth);
                int left = StartBounds.X + StartBounds.Width - newW;
                int newH = (int)(newW * 1d / scaleKoeff);
                int top = StartBounds.Y + StartBounds.Height - newH;
                this.Bounds = new Rectangle()
                {
                    X = left,
                    Width = newW,
                    Height = newH,
                    Y = top,
                };
                this.Invalidate();
            }
        }

        /// <summary>
        /// Top-right corner: the left and bottom edges stay fixed, and Y moves up as the height
        /// grows; a start Y of 100 and height of 200 with a new height of 260 gives Y 40.
        /// </summary>
        private void button1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && mouseDown)
            {
                // верхний правый угол
                int left = Left;
                int newW = Math.Max(StartBounds.Width + MouseOffset.X, minWidth);
                int newH = (int)(newW * 1d / scaleKoeff);
                int top = StartBounds.Y + StartBounds.Height - newH;
                this.Bounds = new Rectangle()
                {
                    X = left,
                    Width = newW,
                    Height = newH,
                    Y = top,
                };
                this.Invalidate();
            }
        }

        // для изменения расположения
        private void Sign_MouseDown(object sender, MouseEventArgs e)
        {
            // Records the press point relative to signPanel, not the screen, and shows the move
            // cursor until release.
            if (e.Button == MouseButtons.Left)
            {
                this.Cursor = Cursors.SizeAll;
                MouseDownLocation = e.Location;
                mouseDown = true;
                if (this.CustomMouseDown != null)
                {
                    CustomMouseDown(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Shifts the control by the difference between the current and pressed panel-relative
        /// points. Because the panel moves with the control, the pressed point returns under the
        /// cursor after each step, so each event applies only the new travel; pressing at (10,10)
        /// and moving to (15,12) shifts the control by 5 and 2.
        /// </summary>
        private void Sign_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && mouseDown)
            {
                this.Left += e.X - MouseDownLocation.X;
                this.Top += e.Y - MouseDownLocation.Y;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Ends a move: restores the cursor, maps the new Bounds to PdfBounds, updates Page from
        /// it, and then raises CustomMouseUp.
        /// </summary>
        private void Sign_MouseUp(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Default;
            PdfBounds = pdfRenderer.BoundsToPdf(Bounds);
            Page = PdfBounds.Page;
            mouseDown = false;
            if (this.CustomMouseUp != null)
            {
                CustomMouseUp(this, new EventArgs());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the panel fills the control and carries the context menu, and four
        /// transparent 22-pixel buttons sit in its corners, anchored so they follow their corners
        /// as the control resizes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.deleteSignToolStripMenuItem = new ToolStripMenuItem();
            this.signPanel = new Panel();
            this.button3 = new Button();
            this.button2 = new Button();
            this.button1 = new Button();
            this.button4 = new Button();
            this.contextMenuStrip.SuspendLayout();
            this.signPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // contextMenuStrip
            //
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.deleteSignToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new Size(168, 26);
            //
            // deleteSignToolStripMenuItem
            //
            this.deleteSignToolStripMenuItem.Name = "deleteSignToolStripMenuItem";
            this.deleteSignToolStripMenuItem.Size = new Size(167, 22);
            this.deleteSignToolStripMenuItem.Text = "Удалить подпись";
            //
            // signPanel
            //
            this.signPanel.BackColor = NextColor();
            this.signPanel.BackgroundImageLayout = ImageLayout.Stretch;
            this.signPanel.ContextMenuStrip = this.contextMenuStrip;
            this.signPanel.Controls.Add(this.button3);
            this.signPanel.Controls.Add(this.button2);
            this.signPanel.Controls.Add(this.button1);
            this.signPanel.Controls.Add(this.button4);
            this.signPanel.Dock = DockStyle.Fill;
            this.signPanel.Location = new Point(0, 0);
            this.signPanel.Name = "signPanel";
            this.signPanel.Size = new Size(266, 178);
            this.signPanel.TabIndex = 0;
            this.signPanel.Paint += new PaintEventHandler(this.signPanel_Paint);
            //
            // button3
            //
            this.button3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button3.BackColor = Color.Transparent;
            this.button3.BackgroundImageLayout = ImageLayout.None;
            this.button3.Cursor = Cursors.SizeNESW;
            this.button3.FlatAppearance.BorderColor = Color.White;
            this.button3.FlatAppearance.BorderSize = 0;
            this.button3.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.button3.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.button3.FlatStyle = FlatStyle.Flat;
            this.button3.Location = new Point(0, 156);
            this.button3.Name = "button3";
            this.button3.Size = new Size(22, 22);
            this.button3.TabIndex = 13;
            this.button3.UseVisualStyleBackColor = false;
            //
            // button2
            //
            this.button2.BackColor = Color.Transparent;
            this.button2.BackgroundImageLayout = ImageLayout.None;
            this.button2.Cursor = Cursors.SizeNWSE;
            this.button2.FlatAppearance.BorderColor = Color.White;
            this.button2.FlatAppearance.BorderSize = 0;
            this.button2.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.button2.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.button2.FlatStyle = FlatStyle.Flat;
            this.button2.Location = new Point(0, 0);
            this.button2.Name = "button2";
            this.button2.Size = new Size(22, 22);
            this.button2.TabIndex = 13;
            this.button2.UseVisualStyleBackColor = false;
            //
            // button1
            //
            this.button1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button1.BackColor = Color.Transparent;
            this.button1.BackgroundImageLayout = ImageLayout.None;
            this.button1.Cursor = Cursors.SizeNESW;
            this.button1.FlatAppearance.BorderColor = Color.White;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.button1.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Location = new Point(244, 0);
            this.button1.Name = "button1";
            this.button1.Size = new Size(22, 22);
            this.button1.TabIndex = 13;
            this.button1.UseVisualStyleBackColor = false;
            //
            // button4
            //
            this.button4.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button4.BackColor = Color.Transparent;
            this.button4.BackgroundImageLayout = ImageLayout.None;
            this.button4.Cursor = Cursors.SizeNWSE;
            this.button4.FlatAppearance.BorderColor = Color.White;
            this.button4.FlatAppearance.BorderSize = 0;
            this.button4.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.button4.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.button4.FlatStyle = FlatStyle.Flat;
            this.button4.Location = new Point(244, 156);
            this.button4.Name = "button4";
            this.button4.Size = new Size(22, 22);
            this.button4.TabIndex = 12;
            this.button4.UseVisualStyleBackColor = false;
            //
            // SignaturePlaceholder
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.signPanel);
            this.Name = "SignaturePlaceholder";
            this.Size = new Size(266, 178);
            this.contextMenuStrip.ResumeLayout(false);
            this.signPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
