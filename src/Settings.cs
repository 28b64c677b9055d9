/*
 * Holds the application's options as static fields that are read from a per-user registry key when
 * the class is first used. Each field falls back to a built-in default when the key or the value
 * is absent. Every value is stored as a string and parsed back with bool.Parse, int.Parse or
 * Enum.Parse, so a stored value that a parser rejects throws during type initialization. Callers
 * assign the fields directly and then call SaveSettings to write them all back.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace PandoraCapture
{
    public static class Settings
    {
        /// <summary>
        /// Returns the named value, or defaultValue when either the key or the value does not
        /// exist. The key is opened read-only and released by the using block.
        /// </summary>
        static string GetRegSetting(string setting, string defaultValue)
        {
            using (RegistryKey reg = Registry.CurrentUser.OpenSubKey(@"Software\GARTALIN\PandoraCapture\Settings"))
            {
                if (reg == null)
                    return defaultValue;

                return (string)reg.GetValue(setting, defaultValue);
            }
        }

        /// <summary>
        /// CreateSubKey opens the key for writing and creates it on the first save.
        /// </summary>
        static void SetRegSetting(string setting, string value)
        {
            using (RegistryKey reg = Registry.CurrentUser.CreateSubKey(@"Software\GARTALIN\PandoraCapture\Settings"))
            {
                reg.SetValue(setting, value);
            }
        }

        /// <summary>
        /// Writes every field back as a string. Enums are stored by member name, so renaming an
        /// OrganizationMethods member makes previously stored values fail Enum.Parse.
        /// </summary>
        public static void SaveSettings()
        {
            SetRegSetting("SetSystemProxy", Settings.SetSystemProxy.ToString());
            SetRegSetting("ProxyPort", Settings.ProxyPort.ToString());
            SetRegSetting("PandoraPath", Settings.PandoraPath);
            SetRegSetting("LastFmPath", Settings.LastFmPath);
            SetRegSetting("OrganizeFiles", Settings.OrganizeFiles.ToString());
            SetRegSetting("OrganizationMethod", Settings.OrganizationMethod.ToString());
            SetRegSetting("UseLastFmStationAsGenre", Settings.UseLastFmStationAsGenre.ToString());
            SetRegSetting("FfmpegPath", Settings.FfmpegPath ?? string.Empty);
            SetRegSetting("FfmpegArgs", Settings.FfmpegArgs ?? string.Empty);
        }

        /// <summary>
        /// Static initializers run in textual order, so this must stay above FfmpegPath, whose
        /// default combines it with "ffmpeg".
        /// </summary>
        public static string AppPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);

        public static bool SetSystemProxy = bool.Parse(GetRegSetting("SetSystemProxy", false.ToString()));
        public static int ProxyPort = int.Parse(GetRegSetting("ProxyPort", 9999.ToString()));
        public static string PandoraPath = GetRegSetting("PandoraPath", @"c:\testdata\pandora");
        public static string LastFmPath = GetRegSetting("LastFmPath", @"c:\testdata\lastFm");
        public static bool OrganizeFiles = bool.Parse(GetRegSetting("OrganizeFiles", false.ToString()));
        public static OrganizationMethods OrganizationMethod = (OrganizationMethods)Enum.Parse(typeof(OrganizationMethods), GetRegSetting("OrganizationMethod", OrganizationMethods.Genre.ToString()));
        public static bool UseLastFmStationAsGenre = bool.Parse(GetRegSetting("UseLastFmStationAsGenre", true.ToString()));
        public static string FfmpegPath = GetRegSetting("FfmpegPath", System.IO.Path.Combine(AppPath, "ffmpeg"));
        public static String FfmpegArgs = GetRegSetting("FfmpegArgs", "-i \"{0}\" -acodec libmp3lame -ab 128k -id3v2_version 3 \"{1}\"");

        public enum OrganizationMethods
        {
            ArtistAlbumTitle,
            ArtistTitle,
            Genre
        }
    }
}
