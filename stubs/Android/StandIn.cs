// Stand-in for the Android API surface, not the real one: written from the app's callers in
// src/OperatorApp.UI/Droid. This file holds the stand-in's own plumbing (no Android type):
// the app-data root setting and the record of what the "device" was asked to do.
using System;
using System.Collections.Generic;
using System.IO;

namespace AndroidStandIn
{
    /// <summary>
    /// Where the stand-in keeps the app's files. The root comes from the environment variable
    /// OPERATOR_APP_DATA; without it, a folder "operator-app-data" under the temp dir is used.
    /// It is read on every call, so a test can point it elsewhere before it touches files.
    /// </summary>
    public static class AppData
    {
        public const string SettingName = "OPERATOR_APP_DATA";

        public static string Root
        {
            get
            {
                var configured = System.Environment.GetEnvironmentVariable(SettingName);
                var root = string.IsNullOrWhiteSpace(configured)
                    ? Path.Combine(Path.GetTempPath(), "operator-app-data")
                    : configured;
                return Path.GetFullPath(root);
            }
        }

        /// <summary>
        /// Makes the app's files folder (Context.FilesDir on a device, APPDATA/files here) the
        /// process's documents folder, as .NET for Android does, so that
        /// Environment.GetFolderPath(MyDocuments) names it (FileService.AppFolder). Created if missing.
        /// </summary>
        internal static void UseFilesFolderAsDocuments()
        {
            var files = Path.Combine(Root, "files");
            Directory.CreateDirectory(files);
            System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", files);
        }
    }

    /// <summary>One thing the stand-in "device" did: a toast, a notification, an intent, a focus change...</summary>
    public sealed record StandInEvent(DateTime Time, string Kind, string Text);

    /// <summary>
    /// Everything the stand-in shows or does on the app's behalf is written to the console as
    /// "[android KIND] text" and kept here in order.
    /// </summary>
    public static class StandInLog
    {
        static readonly List<StandInEvent> events = new List<StandInEvent>();

        public static IReadOnlyList<StandInEvent> Events
        {
            get { lock (events) return events.ToArray(); }
        }

        internal static void Add(string kind, string text)
        {
            var e = new StandInEvent(DateTime.Now, kind, text);
            lock (events) events.Add(e);
            Console.WriteLine($"[android {kind}] {text}");
        }
    }
}
