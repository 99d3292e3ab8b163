/*
 * A transparent overlay lets the user mark a rectangle on a parent control by pressing and
 * releasing the mouse. Attach covers the parent and brings the overlay to the front, and
 * StartCapture arms one capture. On release the rectangle is reported through CapturedBounds in
 * overlay coordinates, and the release handler then unhooks itself, so each further capture needs
 * a new StartCapture call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace rallaLin.UserControls
{
    public class PlaceholderBoundsCatcher : UserControl
    {
        public event EventHandler<CapturedBoundsEventArgs> CapturedBounds;

        /// <summary>
        /// Drags shorter than minOffset pixels on either axis count as a click; accepted drags are
        /// widened to at least minWidth by minHeight.
        /// </summary>
        const int minOffset = 5;
        const int minWidth = 100;
        const int minHeight = 100;

        private Point mouseDownLocation;
        private Point mouseCurrentLocation;

        private IContainer components;

        public PlaceholderBoundsCatcher()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Sizes the overlay to the parent and brings it to the front so it receives mouse input
        /// over the parent's other children.
        /// </summary>
        public void Attach(Control parent)
        {
            this.SuspendLayout();
            this.Location = new Point(0, 0);
            this.Size = parent.Size;
            this.Parent = parent;

            parent.Controls.Add(this);
            this.BringToFront();

            this.ResumeLayout();
        }

        public void Detach(Control parent)
        {
            parent.Controls.Remove(this);
            this.Parent = null;
        }

        public void StartCapture()
        {
            this.MouseDown += (o, e) => mouseDownLocation = e.Location;
            this.MouseUp += PlaceholderBoundsCatcher_MouseUp;
            this.Cursor = Cursors.Cross;

            mouseDownLocation = Point.Empty;
        }

        /// <summary>
        /// Normalizes the press and release points so either drag direction works. Pressing at
        /// (50,80) and releasing at (20,200) gives X 20 and Y 80, with the width raised from 30 to
        /// 100 and a height of 120; releasing at (53,200) moves only 3 pixels across, which gives a
        /// zero-size rectangle at (50,80). A release exactly at (0,0) also gives a zero-size
        /// rectangle.
        /// </summary>
        private Rectangle GetRectangle()
        {
            var minTop = Math.Min(mouseDownLocation.Y, mouseCurrentLocation.Y);
            var minLeft = Math.Min(mouseDownLocation.X, mouseCurrentLocation.X);
            var offsetX = Math.Abs(mouseDownLocation.X - mouseCurrentLocation.X);
            var offsetY = Math.Abs(mouseDownLocation.Y - mouseCurrentLocation.Y);

            if (mouseCurrentLocation == Point.Empty || offsetX < minOffset || offsetY < minOffset)
            {
                return new Rectangle(mouseDownLocation.X, mouseDownLocation.Y, 0, 0);
            }
            else
            {
                return new Rectangle(
                    minLeft,
                    minTop,
                    Math.Max(offsetX, minWidth),
                    Math.Max(offsetY, minHeight));
            }
        }

        private void PlaceholderBoundsCatcher_MouseUp(object sender, MouseEventArgs e)
        {
            this.MouseUp -= PlaceholderBoundsCatcher_MouseUp;
            this.Cursor = Cursors.Default;

            mouseCurrentLocation = e.Location;
            if (this.CapturedBounds != null)
            {
                CapturedBounds(this, new CapturedBoundsEventArgs(GetRectangle()));
            }

            // Both points are reset after the event so a later capture does not reuse them.
            mouseDownLocation = Point.Empty;
            mouseCurrentLocation = Point.Empty;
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
            this.SuspendLayout();
            //
            // PlaceholderBoundsCatcher
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.BackgroundImageLayout = ImageLayout.None;
            this.ImeMode = ImeMode.AlphaFull;
            this.Name = "PlaceholderBoundsCatcher";
            this.ResumeLayout(false);
        }
    }

    public class CapturedBoundsEventArgs : EventArgs
    {
        public Rectangle CapturedBounds { get; private set; }

        public CapturedBoundsEventArgs(Rectangle capturedBounds)
        {
            this.CapturedBounds = capturedBounds;
        }
    }
}
