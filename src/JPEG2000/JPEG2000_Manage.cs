using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml.Serialization;
using JPEG2000.Boxes;

namespace JPEG2000
{
    /// <summary>
    /// Reads and writes the top-level boxes of a .sgyjp2 (JP2) file. A box is LBox (big-endian
    /// uint32, the whole box with its 8-byte header) and TBox (four ASCII characters), then XLBox
    /// (big-endian uint64) when LBox is 1. LBox 0 means the box runs to the end of the file.
    /// </summary>
    public class JPEG2000_Manage
    {
        public FileStream filestream;

        /// <summary>Opens the file for reading and writing.</summary>
        public void open(string path)
        {
            this.filestream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
        }

        public void close()
        {
            if (this.filestream != null)
            {
                this.filestream.Close();
                this.filestream = null;
            }
        }

        /// <summary>True when the file has a top-level box with this label.</summary>
        public bool find_box(string label)
        {
            foreach (jp2_box_data box in get_box_data())
            {
                if (box.box_label == label)
                    return true;
            }
            return false;
        }

        /// <summary>The file's top-level boxes in file order.</summary>
        public ArrayList get_box_data()
        {
            return read_boxes(this.filestream);
        }

        /// <summary>
        /// Writes the real length into a box whose LBox is 0, so that another box can follow it.
        /// </summary>
        public void fix_zero_length_box()
        {
            long keep = this.filestream.Position;
            foreach (jp2_box_data box in get_box_data())
            {
                if (box.lbox != 0)
                    continue;
                this.filestream.Position = (long)box.position;
                write_uint(this.filestream, (uint)box.length);
            }
            this.filestream.Flush();
            this.filestream.Position = keep;
        }

        /// <summary>
        /// Writes a whole box at the stream's position: the header, then the gzip-compressed
        /// XmlSerializer XML of the object. The stream is left at the end of the box.
        /// </summary>
        public void write_compressed_xml_box(object data, string label, Stream stream)
        {
            MemoryStream packed = new MemoryStream();
            using (GZipStream zip = new GZipStream(packed, CompressionMode.Compress, true))
            {
                new XmlSerializer(data.GetType()).Serialize(zip, data);
            }

            write_uint(stream, (uint)packed.Length + 8);
            stream.Write(Encoding.ASCII.GetBytes(label), 0, 4);
            packed.WriteTo(stream);
            stream.Flush();
        }

        /// <summary>
        /// Deserializes the last box with this label: its contents are gzip-compressed XML of the
        /// type. Returns null when the stream has no such box.
        /// </summary>
        public object read_xml_box(Type type, string label, Stream stream)
        {
            jp2_box_data last = null;
            foreach (jp2_box_data box in read_boxes(stream))
            {
                if (box.box_label == label)
                    last = box;
            }
            if (last == null)
                return null;

            byte[] contents = new byte[last.length - last.header_length];
            stream.Position = (long)(last.position + last.header_length);
            int done = 0;
            while (done < contents.Length)
            {
                int n = stream.Read(contents, done, contents.Length - done);
                if (n <= 0)
                    throw new EndOfStreamException("The " + label + " box ends early.");
                done += n;
            }

            using (GZipStream unzip = new GZipStream(new MemoryStream(contents), CompressionMode.Decompress))
            {
                return new XmlSerializer(type).Deserialize(unzip);
            }
        }

        /// <summary>
        /// Walks the top-level boxes from the start of the stream. The walk stops at the end of
        /// the stream, after a box that runs to the end (LBox 0), or at a header that cannot be a
        /// box. The stream's position is kept.
        /// </summary>
        private static ArrayList read_boxes(Stream stream)
        {
            ArrayList boxes = new ArrayList();
            long keep = stream.Position;
            long end = stream.Length;
            long pos = 0;
            byte[] header = new byte[16];

            while (pos + 8 <= end)
            {
                stream.Position = pos;
                if (stream.Read(header, 0, 8) != 8)
                    break;

                jp2_box_data box = new jp2_box_data();
                box.position = (ulong)pos;
                box.lbox = Module1.swap(BitConverter.ToUInt32(header, 0));
                box.box_label = Encoding.ASCII.GetString(header, 4, 4);
                box.header_length = 8;

                if (box.lbox == 1)
                {
                    if (pos + 16 > end || stream.Read(header, 8, 8) != 8)
                        break;
                    box.header_length = 16;
                    box.length = ((ulong)Module1.swap(BitConverter.ToUInt32(header, 8)) << 32)
                        | Module1.swap(BitConverter.ToUInt32(header, 12));
                }
                else if (box.lbox == 0)
                {
                    box.length = (ulong)(end - pos);
                }
                else
                {
                    box.length = box.lbox;
                }

                if (box.length < box.header_length)
                    break;
                boxes.Add(box);
                if (box.lbox == 0)
                    break;
                pos += (long)box.length;
            }

            stream.Position = keep;
            return boxes;
        }

        private static void write_uint(Stream stream, uint value)
        {
            stream.Write(BitConverter.GetBytes(Module1.swap(value)), 0, 4);
        }
    }
}
