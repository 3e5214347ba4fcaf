// Stand-in for the ExifUtils library, which no registry serves: only what MediaScanner calls.
// ExifReader.GetExifData hands on to MetadataExtractor (NuGet) to read the file's EXIF tags, those
// of its Exif IFD0, SubIFD, Interop, GPS and thumbnail directories.
using System.Collections.Generic;
using System.IO;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;

namespace ExifUtils.Exif
{
	/// <summary>
	/// Binary marks a value held as raw bytes. Every other value is Unknown.
	/// </summary>
	public enum ExifType { Unknown, Binary }

	public class ExifProperty
	{
		public string DisplayName { get; set; }
		public string DisplayValue { get; set; }
		public ExifType Type { get; set; }
	}

	public class ExifPropertyCollection : List<ExifProperty> { }
}

namespace ExifUtils.Exif.IO
{
	public static class ExifReader
	{
		/// <summary>
		/// One property per EXIF tag, in the order MetadataExtractor reads them. A picture without
		/// EXIF, and a file MetadataExtractor cannot read as a picture, give an empty collection.
		/// </summary>
		public static ExifPropertyCollection GetExifData (string path)
		{
			ExifPropertyCollection properties = new ExifPropertyCollection ();
			IEnumerable<MetadataExtractor.Directory> directories;
			try {
				directories = ImageMetadataReader.ReadMetadata (path);
			} catch (ImageProcessingException) {
				return properties;
			} catch (IOException) {
				return properties;
			}
			foreach (MetadataExtractor.Directory directory in directories) {
				if (!(directory is ExifDirectoryBase))
					continue;
				foreach (Tag tag in directory.Tags) {
					ExifProperty property = new ExifProperty ();
					property.DisplayName = tag.Name;
					property.DisplayValue = tag.Description ?? directory.GetString (tag.Type) ?? "";
					property.Type = directory.GetObject (tag.Type) is byte[] ? ExifType.Binary : ExifType.Unknown;
					properties.Add (property);
				}
			}
			return properties;
		}
	}
}
