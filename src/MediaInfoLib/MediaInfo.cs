// Binds Debian's libmediainfo0v5 (libmediainfo.so.0) through its MediaInfoA_* C functions, which
// take and return char* as UTF-8. A file's details are the library's own text: the "General",
// "Video", "Audio"... blocks of "Name   : Value" lines.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MediaInfoLib
{
    public class MediaInfo
    {
        const string Library = "libmediainfo.so.0";

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr MediaInfoA_New();

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        static extern UIntPtr MediaInfoA_Open(IntPtr handle, byte[] fileName);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr MediaInfoA_Inform(IntPtr handle, UIntPtr reserved);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        static extern void MediaInfoA_Close(IntPtr handle);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        static extern void MediaInfoA_Delete(IntPtr handle);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr MediaInfoA_Option(IntPtr handle, byte[] option, byte[] value);

        IntPtr _handle;

        /// <summary>
        /// The library is told to treat char* as UTF-8. Otherwise it follows the process locale and
        /// loses non-ASCII text under a non-UTF-8 one.
        /// </summary>
        public MediaInfo()
        {
            _handle = MediaInfoA_New();
            MediaInfoA_Option(_handle, ToUtf8("CharSet"), ToUtf8("UTF-8"));
        }

        /// <summary>
        /// The handle is freed when the object is collected.
        /// </summary>
        ~MediaInfo()
        {
            if (_handle != IntPtr.Zero)
            {
                MediaInfoA_Delete(_handle);
                _handle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Returns 1 when the library opened the file, 0 when it could not.
        /// </summary>
        public int Open(string path)
        {
            return (int)MediaInfoA_Open(_handle, ToUtf8(path)).ToUInt32();
        }

        /// <summary>
        /// The text of the file last opened, or "" when none is open.
        /// </summary>
        public string Inform()
        {
            return FromUtf8(MediaInfoA_Inform(_handle, UIntPtr.Zero));
        }

        public void Close()
        {
            MediaInfoA_Close(_handle);
        }

        /// <summary>
        /// The string as null-terminated UTF-8 bytes.
        /// </summary>
        static byte[] ToUtf8(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            byte[] terminated = new byte[bytes.Length + 1];
            Array.Copy(bytes, terminated, bytes.Length);
            return terminated;
        }

        /// <summary>
        /// Reads a null-terminated UTF-8 string the library owns. A null pointer gives "".
        /// </summary>
        static string FromUtf8(IntPtr text)
        {
            if (text == IntPtr.Zero)
            {
                return "";
            }
            int length = 0;
            while (Marshal.ReadByte(text, length) != 0)
            {
                length++;
            }
            byte[] bytes = new byte[length];
            Marshal.Copy(text, bytes, 0, length);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
