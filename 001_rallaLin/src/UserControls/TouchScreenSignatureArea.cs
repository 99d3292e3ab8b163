/*
 * A dialog collects a hand-drawn signature: mouse or touch strokes on the picture box are drawn as
 * black lines onto a bitmap. That bitmap is created on the first move with the button down, at the
 * picture box's size. Clear disposes the bitmap, the Sign and Cancel buttons set the dialog result
 * to OK or Cancel, and the caller reads the drawing through GetImage.
 */
using rallaLin.Core;
using rallaLin.Core.Extensions;

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace rallaLin.UserControls
{
    public class TouchScreenSignatureArea : Form
    {
        private bool isMouseDown = false;

        private IContainer components;
        private Button bCancel;
        private Button bClear;
        private Button bSign;
        private PictureBox pictureBox1;

        private System.Drawing.Point lastPoint = System.Drawing.Point.Empty;

        public TouchScreenSignatureArea()
        {
            this.InitializeComponent();
            this.SetIconFromResources("Logo.ico");

            // для рисования на picturebox
            pictureBox1.MouseDown += pictureBox1_MouseDown;
            pictureBox1.MouseMove += pictureBox1_MouseMove;
            pictureBox1.MouseUp += pictureBox1_MouseUp;

            // очистка рисунка
            bClear.Click += clearButton_Click;
        }

        /// <summary>
        /// Starting each stroke at the press point keeps it from being joined to the previous
        /// stroke.
        /// </summary>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            lastPoint = e.Location;
            isMouseDown = true;
        }

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMouseDown)
            {
                // The bitmap takes the picture box size at the moment of the first stroke and
                // keeps that size afterwards.
                if (pictureBox1.Image == null)
                {
                    var bmp = new System.Drawing.Bitmap(pictureBox1.Width, pictureBox1.Height);
                    pictureBox1.Image = bmp;
                }

                using (var g = System.Drawing.Graphics.FromImage(pictureBox1.Image))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    // An antialiased segment of the set thickness from the previous point joins the
                    // moves into one continuous stroke.
                    g.DrawLine(new System.Drawing.Pen(System.Drawing.Color.Black, (float)AppSettings.Instance.SignatureThickness), lastPoint, e.Location);
                }

                pictureBox1.Invalidate();
                lastPoint = e.Location;
            }
        }

        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            isMouseDown = false;
            lastPoint = System.Drawing.Point.Empty;
        }

        /// <summary>
        /// Disposes and drops the bitmap, so the next stroke creates a fresh blank one and GetImage
        /// returns null until then.
        /// </summary>
        private void clearButton_Click(object sender, EventArgs e)
        {
            if (pictureBox1.Image != null)
            {
                pictureBox1.Image.Dispose();
                pictureBox1.Image = null;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Returns the picture box's own image object, or null if nothing has been drawn since the
        /// dialog opened or since the last clear.
        /// </summary>
        public System.Drawing.Image GetImage() => pictureBox1.Image;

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
            this.bCancel = new Button();
            this.bClear = new Button();
            this.bSign = new Button();
            this.pictureBox1 = new PictureBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            //
            // bCancel
            //
            this.bCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bCancel.BackColor = System.Drawing.Color.White;
            this.bCancel.DialogResult = DialogResult.Cancel;
            this.bCancel.Font = new System.Drawing.Font("Segoe UI", 20.29091F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.bCancel.Location = new System.Drawing.Point(1040, 679);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(210, 65);
            this.bCancel.TabIndex = 1;
            this.bCancel.Text = "Отмена";
            this.bCancel.UseVisualStyleBackColor = false;
            //
            // bClear
            //
            this.bClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bClear.BackColor = System.Drawing.Color.White;
            this.bClear.Font = new System.Drawing.Font("Segoe UI", 20.29091F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.bClear.Location = new System.Drawing.Point(824, 679);
            this.bClear.Name = "bClear";
            this.bClear.Size = new System.Drawing.Size(210, 65);
            this.bClear.TabIndex = 1;
            this.bClear.Text = "Очистить";
            this.bClear.UseVisualStyleBackColor = false;
            //
            // bSign
            //
            this.bSign.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bSign.BackColor = System.Drawing.Color.White;
            this.bSign.DialogResult = DialogResult.OK;
            this.bSign.Font = new System.Drawing.Font("Segoe UI", 20.29091F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.bSign.Location = new System.Drawing.Point(608, 679);
            this.bSign.Name = "bSign";
            this.bSign.Size = new System.Drawing.Size(210, 65);
            this.bSign.TabIndex = 1;
            this.bSign.Text = "Подписать";
            this.bSign.UseVisualStyleBackColor = false;
            //
            // pictureBox1
            //
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.Cursor = Cursors.Cross;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(1238, 661);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            //
            // TouchScreenSignatureArea
            //
            this.AcceptButton = this.bSign;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(1262, 756);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.bSign);
            this.Controls.Add(this.bClear);
            this.Controls.Add(this.bCancel);
            this.Name = "TouchScreenSignatureArea";
            this.Text = "Подписание документа";
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
