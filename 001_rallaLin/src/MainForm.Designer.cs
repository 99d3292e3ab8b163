namespace rallaLin
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbSign = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbErase = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCancel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSaveToPDF = new System.Windows.Forms.ToolStripButton();
            this.tsbAbout = new System.Windows.Forms.ToolStripButton();
            this.pdfRenderer1 = new PdfiumViewer.PdfRenderer();
            this.pdfRenderer2 = new PdfiumViewer.PdfRenderer();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSign,
            this.toolStripSeparator1,
            this.tsbErase,
            this.toolStripSeparator4,
            this.tsbSave,
            this.toolStripSeparator3,
            this.tsbCancel,
            this.toolStripSeparator2,
            this.tsbSaveToPDF,
            this.toolStripSeparator5,
            this.tsbAbout});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(754, 90);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbSign
            // 
            this.tsbSign.Image = global::rallaLin.Properties.Resources.pen_64;
            this.tsbSign.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbSign.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSign.Name = "tsbSign";
            this.tsbSign.Size = new System.Drawing.Size(81, 87);
            this.tsbSign.Text = "Подписать";
            this.tsbSign.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.tsbSign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbSign.Click += new System.EventHandler(this.tsbSign_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 90);
            // 
            // tsbErase
            // 
            this.tsbErase.Image = global::rallaLin.Properties.Resources.delete_64;
            this.tsbErase.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbErase.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbErase.Name = "tsbErase";
            this.tsbErase.Size = new System.Drawing.Size(73, 87);
            this.tsbErase.Text = "Очистить";
            this.tsbErase.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.tsbErase.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbErase.Click += new System.EventHandler(this.tsbErase_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 90);
            // 
            // tsbSave
            // 
            this.tsbSave.Image = global::rallaLin.Properties.Resources.checked_64;
            this.tsbSave.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(80, 87);
            this.tsbSave.Text = "Сохранить";
            this.tsbSave.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.tsbSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 90);
            // 
            // tsbCancel
            // 
            this.tsbCancel.Image = global::rallaLin.Properties.Resources.cross_64;
            this.tsbCancel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCancel.Name = "tsbCancel";
            this.tsbCancel.Size = new System.Drawing.Size(76, 87);
            this.tsbCancel.Text = "Отменить";
            this.tsbCancel.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.tsbCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbCancel.Click += new System.EventHandler(this.tsbCancel_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 90);
            // 
            // tsbSaveToPDF
            // 
            this.tsbSaveToPDF.Image = global::rallaLin.Properties.Resources.save_64;
            this.tsbSaveToPDF.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbSaveToPDF.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveToPDF.Name = "tsbSaveToPDF";
            this.tsbSaveToPDF.Size = new System.Drawing.Size(120, 87);
            this.tsbSaveToPDF.Text = "Сохранить в PDF";
            this.tsbSaveToPDF.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbSaveToPDF.Click += new System.EventHandler(this.tsbSaveToPDF_Click);
            // 
            // tsbAbout
            // 
            this.tsbAbout.Image = ((System.Drawing.Image)(resources.GetObject("tsbAbout.Image")));
            this.tsbAbout.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAbout.Name = "tsbAbout";
            this.tsbAbout.Size = new System.Drawing.Size(99, 87);
            this.tsbAbout.Text = "О программе";
            this.tsbAbout.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbAbout.Click += new System.EventHandler(this.tsbAbout_Click);
            // 
            // pdfRenderer1
            // 
            this.pdfRenderer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pdfRenderer1.Location = new System.Drawing.Point(178, 86);
            this.pdfRenderer1.MouseWheelMode = PdfiumViewer.MouseWheelMode.Zoom;
            this.pdfRenderer1.Name = "pdfRenderer1";
            this.pdfRenderer1.Page = 0;
            this.pdfRenderer1.Rotation = PdfiumViewer.PdfRotation.Rotate0;
            this.pdfRenderer1.Size = new System.Drawing.Size(576, 545);
            this.pdfRenderer1.TabIndex = 1;
            this.pdfRenderer1.Text = "pdfRenderer1";
            this.pdfRenderer1.ZoomMode = PdfiumViewer.PdfViewerZoomMode.FitWidth;
            // 
            // pdfRenderer2
            // 
            this.pdfRenderer2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pdfRenderer2.Location = new System.Drawing.Point(0, 86);
            this.pdfRenderer2.MouseWheelMode = PdfiumViewer.MouseWheelMode.Zoom;
            this.pdfRenderer2.Name = "pdfRenderer2";
            this.pdfRenderer2.Page = 0;
            this.pdfRenderer2.Rotation = PdfiumViewer.PdfRotation.Rotate0;
            this.pdfRenderer2.Size = new System.Drawing.Size(172, 545);
            this.pdfRenderer2.TabIndex = 2;
            this.pdfRenderer2.Text = "pdfRenderer2";
            this.pdfRenderer2.ZoomMode = PdfiumViewer.PdfViewerZoomMode.FitWidth;
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 90);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(754, 631);
            this.Controls.Add(this.pdfRenderer2);
            this.Controls.Add(this.pdfRenderer1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "MainForm";
            this.Text = "Подписание документа";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbSign;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbErase;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton tsbSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbCancel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private PdfiumViewer.PdfRenderer pdfRenderer1;
        private System.Windows.Forms.ToolStripButton tsbAbout;
        private PdfiumViewer.PdfRenderer pdfRenderer2;
        private System.Windows.Forms.ToolStripButton tsbSaveToPDF;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    }
}
