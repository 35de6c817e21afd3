namespace JPEG2000.Boxes
{
    /// <summary>
    /// One top-level box of a JP2 file, as JPEG2000_Manage.get_box_data lists it.
    /// </summary>
    public class jp2_box_data
    {
        /// <summary>TBox: the four-character box type.</summary>
        public string box_label;

        /// <summary>Offset of the box's first byte (its LBox) from the start of the file.</summary>
        public ulong position;

        /// <summary>The whole box with its header. For LBox 0 this is the distance to the end of the file.</summary>
        public ulong length;

        /// <summary>8, or 16 when an XLBox follows TBox.</summary>
        public uint header_length;

        /// <summary>LBox as stored: 0 means the box runs to the end of the file, 1 that XLBox holds the length.</summary>
        public uint lbox;
    }
}
