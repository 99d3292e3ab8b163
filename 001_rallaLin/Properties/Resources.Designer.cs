namespace rallaLin.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx: the toolbar images of MainForm.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("rallaLin.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap pen_64 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("pen_64");

        internal static global::System.Drawing.Bitmap delete_64 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("delete_64");

        internal static global::System.Drawing.Bitmap checked_64 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("checked_64");

        internal static global::System.Drawing.Bitmap cross_64 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("cross_64");

        internal static global::System.Drawing.Bitmap save_64 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("save_64");
    }
}
