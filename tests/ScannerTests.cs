/*
 * Tests the scanner and file-type lookup directly, and media-info details through the main window.
 * A generated WAVE file must be described in General and Audio groups, with no folder path in its
 * stored data. A scan of a folder or of a single file must end with its last progress event at its
 * total, 100 percent. Image keys must match extensions written in upper case.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Xunit;

namespace mcat.Tests
{
	public class ScannerTests : ProgramTest
	{
		// One second of 8 kHz, 8-bit mono silence.
		static void WriteWave (string file)
		{
			using (BinaryWriter w = new BinaryWriter (File.Create (file))) {
				w.Write (Encoding.ASCII.GetBytes ("RIFF"));
				// The RIFF size counts what follows this field: 36 header bytes plus the 8000 data
				// bytes.
				w.Write (36 + 8000);
				w.Write (Encoding.ASCII.GetBytes ("WAVEfmt "));
				// A 16-byte format chunk: PCM (1), one channel, 8000 samples and 8000 bytes a
				// second, 1-byte blocks and 8 bits a sample.
				w.Write (16);
				w.Write ((short)1);
				w.Write ((short)1);
				w.Write (8000);
				w.Write (8000);
				w.Write ((short)1);
				w.Write ((short)8);
				w.Write (Encoding.ASCII.GetBytes ("data"));
				w.Write (8000);
				// 128 is the midpoint of unsigned 8-bit PCM samples, so every sample is silence.
				w.Write (Enumerable.Repeat ((byte)128, 8000).ToArray ());
			}
		}

		[Fact]
		public void MediaFileDetailsAreMediaInfoBlocksWithoutPaths ()
		{
			string folder = MakeFolder ();
			WriteWave (Path.Combine (folder, "tone.wav"));
			MainForm form = OpenMainForm (NewCatalog ());
			AddMedia (form, folder, "Sounds");
			TreeListView tree = Get<TreeListView> (form, "tvFiles");
			ScanEntry wave = tree.Objects.Cast<ScanEntry> ().Single ();
			// The stored media-info data must not carry the scanned folder's path.
			Assert.DoesNotContain (folder, wave.FileInfo.Data);

			tree.SelectObject (wave, true);
			ListView details = Get<ListView> (form, "lvMediaInfoDetails");
			Assert.Equal (new[] { "General", "Audio" }, details.Groups.Cast<ListViewGroup> ().Select (g => g.Header));
			Assert.Contains (details.Items.Cast<ListViewItem> (), i => i.Group.Header == "Audio" && i.Text == "Format" && i.SubItems [1].Text == "PCM");
			form.Close ();
		}

		[Fact]
		public void ScanOfAFolderOrASingleFileEndsAtItsTotal ()
		{
			string folder = MakeFolder ("a.txt", "a", "Sub/b.txt", "bb");
			foreach (string path in new[] { folder, Path.Combine (folder, "a.txt") }) {
				MediaScanner scanner = new MediaScanner ();
				EntryScannedEventArgs last = null;
				scanner.EntryScanned += (s, e) => last = e;
				// The last event seen is the final one, so the folder and the single-file scan
				// must each end with Current equal to Total.
				ScanEntry root = scanner.Scan (path, true);
				Assert.Equal (path, root.FileInfo.Path);
				Assert.Equal (last.Total, last.Current);
				Assert.Equal (100, last.Percentage);
			}
		}

		[Fact]
		public void FileTypesAreLookedUpInLowerCaseVideoFirst ()
		{
			FileTypes types = new FileTypes ();
			// Upper-case extensions still find their keys, and an empty extension falls back to
			// "file".
			Assert.Equal ("audio", types.GetImageKey (".DWD"));
			Assert.Equal ("video", types.GetImageKey (".MKV"));
			Assert.Equal ("video", types.GetImageKey (".mod"));
			Assert.Equal ("image", types.GetImageKey (".jpg"));
			Assert.Equal ("file", types.GetImageKey (""));
		}
	}
}
