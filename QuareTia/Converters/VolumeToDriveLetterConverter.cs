/*
 * Converts a volume GUID path string to display text for a mounted drive: the drive's label and
 * letter separated by a blank, or a localized offline label when no mounted drive matches. Any
 * other non-null string yields an empty string, and a non-string value is shown as its text
 * trimmed of slashes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Data;
using ObsaVio.Backup;
using ObsaVio.Backup.BackupServices;
using WDLocale;

namespace QuareTia.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class VolumeToDriveLetterConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only strings are recognized; any other value goes straight to the final conversion.
            string volumeName = value as string;
            if (volumeName != null)
            {
                // drive letter for vol name
                if (volumeName.StartsWith("\\\\?\\Volume{", StringComparison.InvariantCultureIgnoreCase))
                {
                    // If drive enumeration throws, the error is swallowed and the volume path
                    // itself is returned trimmed by the final conversion.
                    try
                    {
                        // Find the drive and return it's VolumeLabel and drive letter
                        DriveInfo[] allDrives = DriveInfo.GetDrives();
                        foreach (DriveInfo d in allDrives)
                        {
                            if (volumeName.StartsWith(Utilities.GetAbstractPathWithTrailingDirectorySeparatorChar(d.RootDirectory.Name)))
                            {
                                StringBuilder pathStr = new StringBuilder();
                                pathStr.Append(d.VolumeLabel);    // the drive's label, if it has one
                                if (pathStr.Length > 0)
                                {
                                    pathStr.Append(' ');      // blank separator
                                }
                                // No parentheses here, so a labeled drive gives "Backup E:" and an
                                // unlabeled one gives just "E:".
                                pathStr.AppendFormat("{0}", d.RootDirectory.Name.Trim(new Char[] { Path.DirectorySeparatorChar }));   // the drive letter without its trailing backslash
                                return pathStr.ToString();
                            }
                        }// no drive was found so the volume is offline

                        return WDLocale.LocaleMgr.Instance.LookupString("VOLUME_OFFLINE_lbl", "WDBackup");
                    }
                    catch { }

                }
                else
                {
                    // Every non-volume string, including an empty one, is shown as an empty
                    // string.
                    return string.Empty;
                }
            }

            // Otherwise normal conversion
            if (value == null)
                return null;
            // Reached only for non-string values or after drive enumeration failed.
            return value.ToString().Trim(new Char[] { Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar });
        }
        public object ConvertBack(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
