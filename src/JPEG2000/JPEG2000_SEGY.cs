namespace JPEG2000
{
    /// <summary>
    /// The SEG-Y information of a .sgyjp2 file, read from its sxml box.
    /// </summary>
    public class JPEG2000_SEGY
    {
        public segy_file_info FileInfo;

        public JPEG2000_SEGY(string path)
        {
            JPEG2000_Manage manage = new JPEG2000_Manage();
            using (System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                this.FileInfo = (segy_file_info)manage.read_xml_box(typeof(segy_file_info), "sxml", stream);
            }
            if (this.FileInfo == null)
                throw new System.IO.InvalidDataException(path + " has no sxml box.");
        }
    }
}
