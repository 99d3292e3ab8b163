namespace rallaLin.Core
{
    /// <summary>
    /// Representation of the electric pen contemplated by the tablet used for the signature
    /// rdy: Pen read
    /// sw: Interaction of the pen with the tablet
    /// pressure: Pen pressure
    /// x, y: Pen coordinates
    /// </summary>
    public class SignPenData
    {
        /// <summary>
        /// Pen read
        /// </summary>
        public bool rdy { get; set; }

        /// <summary>
        /// Interaction of the pen with the tablet
        /// </summary>
        public byte sw { get; set; }

        /// <summary>
        /// Pen pressure
        /// </summary>
        public ushort pressure { get; set; }

        /// <summary>
        /// Pen x coordinate
        /// </summary>
        public ushort x { get; set; }

        /// <summary>
        /// Pen y coordinate
        /// </summary>
        public ushort y { get; set; }
    }
}
