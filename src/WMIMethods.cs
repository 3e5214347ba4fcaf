/*
 * Finds the volume label of the CD drive a path is on with two WMI queries: the letters of all
 * Win32_LogicalDisk drives of type 5, the compact disc type, then the VolumeName of the matching
 * one. A path on no such drive, or any failure, gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace mcat
{
	internal class WMIMethods
	{
		private static string[] _GetCDROMsLetters( )
		{
			List<string> letters = new List<string>( );
			// Get List of CD-ROM Drives
			using ( ManagementObjectSearcher query = new ManagementObjectSearcher( "select DeviceID from Win32_LogicalDisk where DriveType = 5" ) )
			using ( ManagementObjectCollection queryCollection = query.Get( ) ) {
				foreach ( ManagementObject mo in queryCollection ) {
					using ( mo )
						letters.Add( mo.Properties["DeviceID"].Value.ToString( ) );
				}
			}
			return letters.ToArray( );
		}

		public static string GetCDROMTitle( string path )
		{
			string cd_title = string.Empty;
			try {
				string[] letters = _GetCDROMsLetters( );
				bool isOnCD = false;
				string thisDrive = string.Empty;
				foreach ( string s in letters ) {
					// Case-insensitive prefix match: path "d:\films" matches DeviceID "D:", and
					// the first matching letter wins.
					if ( path.ToUpper( ).StartsWith( s.ToUpper( ) ) ) {
						isOnCD = true;
						thisDrive = s;
						break;
					}
				}

				if ( !isOnCD )
					return cd_title;  // aborta si no esta en el drive

				// Backslashes and single quotes are escaped so the drive letter fits inside the
				// quoted WQL string literal.
				using ( ManagementObjectSearcher query = new ManagementObjectSearcher( "select VolumeName from Win32_LogicalDisk where DeviceID = '" + thisDrive.Replace( "\\", "\\\\" ).Replace( "'", "\\'" ) + "'" ) )
				using ( ManagementObjectCollection queryCollection = query.Get( ) ) {
					foreach ( ManagementObject mo in queryCollection ) {
						using ( mo ) {
							object o = mo.Properties["VolumeName"].Value;
							// Returns the first result's label; a drive with no label yields the
							// empty default.
							return o == null ? cd_title : o.ToString( );
						}
					}
				}
			} catch { }
			return cd_title;
		}
	}
}
